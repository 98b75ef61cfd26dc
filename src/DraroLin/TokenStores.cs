/*
 * Holds one store for the login token on a single lazily created object that survives scene loads,
 * and reports loads and saves through the two callbacks. Init must run before Authenticate,
 * LoadToken or SaveToken, because each of them uses _store without a null check. Results are read
 * back through the TokenStore base class, so the store object must derive from it.
 */
using System;
using UnityEngine;

namespace DraroLin
{
    /// <summary>
    /// Keeps the user's login token in the device's token store (the platform's store chosen in
    /// Init), so the same account comes back after a reinstall.
    /// </summary>
    public class TokenStores : MonoBehaviour
    {
        public enum TokenStatus
        {
            SUCCESS,
            NO_TOKEN,
            LOAD_ERROR
        }

        public enum Platforms
        {
            NONE,
            AMAZON
        }

        public enum Achievements
        {
            NONE
        }

        private static TokenStores _instance;
        private ITokenStore _store;

        public Action<TokenStatus, string> OnTokenLoaded;
        public Action<TokenStatus, string> OnTokenSaved;

        public static bool IsInitiated
        {
            // Unlike Instance, this does not create the object, and it turns true only once Init
            // has set a store.
            get { return _instance != null && _instance._store != null; }
        }

        public static TokenStores Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new GameObject("TokenStores").AddComponent<TokenStores>();
                    // This keeps the object, its store and its callbacks across scene loads.
                    DontDestroyOnLoad(_instance.gameObject);
                }
                return _instance;
            }
        }

        public bool IsAuthenticated
        {
            // This cast throws unless the store derives from TokenStore.
            get { return _store != null && ((TokenStore)_store).IsAuthenticated; }
        }

        /// <summary>
        /// Every platform this build knows keeps its token in the keychain store.
        /// </summary>
        public void Init(bool debug, Platforms platform)
        {
            _store = new AppleKeyChainTokenStore();
            _store.Init();
        }

        public void Authenticate(Action<bool> callback)
        {
            _store.Authenticate(callback);
        }

        public void LoadToken()
        {
            _store.LoadToken();
            // The token is read from the store right after LoadToken returns; a null or empty
            // token reports NO_TOKEN, so "" arrives as NO_TOKEN with "".
            string token = ((TokenStore)_store).Token;
            if (OnTokenLoaded != null)
            {
                OnTokenLoaded(string.IsNullOrEmpty(token) ? TokenStatus.NO_TOKEN : TokenStatus.SUCCESS, token);
            }
        }

        public void SaveToken(string token)
        {
            // The token is set on the store before it is saved, and OnTokenSaved then reports
            // SUCCESS without checking the save.
            _store.SetToken(token);
            _store.SaveToken(token);
            if (OnTokenSaved != null)
            {
                OnTokenSaved(TokenStatus.SUCCESS, token);
            }
        }

        public static string GenerateToken()
        {
            // The "N" format gives 32 hexadecimal digits with no hyphens.
            return Guid.NewGuid().ToString("N");
        }
    }

    /// <summary>
    /// What every platform token store does.
    /// </summary>
    public interface ITokenStore
    {
        void Init();
        void Authenticate(Action<bool> callback);
        string GetUserName();
        string GetUserId();
        void LoadToken();
        void SetToken(string token);
        void SaveToken(string token);
        void UnlockAchievement(TokenStores.Achievements ach);
    }

    /// <summary>
    /// The state every platform token store shares.
    /// </summary>
    public class TokenStore
    {
        /// <summary>
        /// Derived stores set this, and IsAuthenticated reads it.
        /// </summary>
        protected bool _isAuthenticated;

        public string Token { get; set; }

        public bool IsAuthenticated
        {
            get { return _isAuthenticated; }
        }
    }
}
