/*
 * Signs the player in to Play Games through PlayGamesPlatform, and reads or writes a login token.
 * Each outcome goes to the OnTokenLoaded or OnTokenSaved callback. Instance builds one persistent
 * object on first use. IsAuthenticated needs Init to have run, so LoadToken and SaveToken report
 * LOAD_ERROR until Init has run and the player is signed in.
 */
using System;
using UnityEngine;
using GooglePlayGamesPlugin;

namespace DraroLin
{
    /// <summary>
    /// The Google Play Games account: signs the player in and keeps the game's login token with
    /// the account, so the club can be found again on another device.
    /// </summary>
    public class GooglePlayGames : MonoBehaviour
    {
        public enum TokenStatus
        {
            SUCCESS,
            NO_TOKEN,
            LOAD_ERROR
        }

        private static GooglePlayGames _instance;

        public Action<TokenStatus, string> OnTokenLoaded;
        public Action<TokenStatus, string> OnTokenSaved;

        public bool IsInitiated { get; private set; }
        public string Token { get; set; }

        public static bool IsAvailable
        {
            get { return true; }
        }

        public static GooglePlayGames Instance
        {
            get
            {
                if (_instance == null)
                {
                    // Created on first access; DontDestroyOnLoad keeps the same object across
                    // scene loads.
                    _instance = new GameObject("GooglePlayGames").AddComponent<GooglePlayGames>();
                    DontDestroyOnLoad(_instance.gameObject);
                }
                return _instance;
            }
        }

        public bool IsAuthenticated
        {
            // IsInitiated is checked first, so localUser is not read before Init has activated the
            // platform.
            get { return IsInitiated && PlayGamesPlatform.Instance.localUser.authenticated; }
        }

        /// <summary>
        /// The debug flag is not read.
        /// </summary>
        public void Init(bool debug)
        {
            PlayGamesPlatform.Activate();
            IsInitiated = true;
        }

        public void Authenticate(Action<bool> callback)
        {
            PlayGamesPlatform.Instance.Authenticate(callback);
        }

        public void SetNotAuthenticated()
        {
            PlayGamesPlatform.Instance.SignOut();
        }

        public string GetUserName()
        {
            return PlayGamesPlatform.Instance.localUser.userName;
        }

        public void LoadToken()
        {
            // LOAD_ERROR stays when the player is not signed in, and the callback still fires with
            // the previous Token.
            TokenStatus status = TokenStatus.LOAD_ERROR;
            if (IsAuthenticated)
            {
                Token = GooglePlayStandIn.Token;
                // A null or empty stored token reads as NO_TOKEN, not SUCCESS.
                status = string.IsNullOrEmpty(Token) ? TokenStatus.NO_TOKEN : TokenStatus.SUCCESS;
            }
            if (OnTokenLoaded != null)
            {
                OnTokenLoaded(status, Token);
            }
        }

        public void SaveToken(string token)
        {
            // A save made while signed out also reports LOAD_ERROR, as there is no separate save
            // error.
            TokenStatus status = TokenStatus.LOAD_ERROR;
            if (IsAuthenticated)
            {
                Token = token;
                GooglePlayStandIn.Token = token;
                status = TokenStatus.SUCCESS;
            }
            if (OnTokenSaved != null)
            {
                OnTokenSaved(status, token);
            }
        }
    }
}
