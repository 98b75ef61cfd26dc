/*
 * A token store that keeps authentication local: Authenticate marks the store authenticated and
 * reports success at once, and SetToken writes the inherited Token. The loading, saving, identity
 * and achievement members do nothing or return null.
 */
namespace DraroLin
{
    public class AppleKeyChainTokenStore : TokenStore, ITokenStore
    {
        public const string PLAYER_PREF_TOKENSTORE_APPLE_UUID = "token_store_apple_uuid";

        public AppleKeyChainTokenStore()
        {

        }

        public void Init()
        {

        }

        public void Authenticate(System.Action<bool> callback)
        {
            // The flag is set before the callback runs, so a caller that checks it inside the
            // callback already sees true.
            _isAuthenticated = true;
            callback(true);
        }

        public string GetUserName()
        {
            return null;
        }

        public string GetUserId()
        {
            return null;
        }

        public void LoadToken()
        {
        }

        public void SetToken(string token)
        {
            Token = token;
        }

        public void SaveToken(string token)
        {
        }
        public void UnlockAchievement(TokenStores.Achievements ach)
        {

        }
    }



}
