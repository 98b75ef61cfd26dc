/*
 * Turns a server JSON token into a User whose fields stay at their defaults unless the matching
 * key passes JsonUtilityFunctions.CheckIfJTokenExists, then lets callers adjust the manager name,
 * starter-pack flag and credits afterward. UserFromToken is the only path that fills every field;
 * the constructor leaves all of them at zero, null or false.
 */
namespace Privelia
{
    using Newtonsoft.Json.Linq;

    /// <summary>
    /// Player profile built from server JSON; setters are private so only UserFromToken and the
    /// Set methods change state after parsing.
    /// </summary>
    public class User
    {
        public long id { get; private set; }
        public string managerName { get; private set; }

        public long credits { get; private set; }

        public string picture { get; private set; }
        public string language { get; private set; }
        public string unityLanguage { get; private set; }
        public string facebookId { get; private set; }
        public bool googlePlay { get; private set; }
        public bool hasPurchasedStarterPack { get; private set; }
        public bool hasCompletedTutorial { get; private set; }
        public long userCreated { get; private set; }
        public bool hasGottenRetentionRewards { get; private set; }
        public bool hasStartedRetentionFlow { get; private set; }

        public User() {}

        /// <summary>
        /// Builds a fresh User on each call and copies each recognised key independently, so a
        /// token holding only "id" and "credits" yields a user with those two set, every string
        /// null and every flag false.
        /// </summary>
        public static User UserFromToken(JToken userdata) 
        {
            User user = new User();


            // ToObject converts the JSON value to the property's type, so a value that cannot
            // convert, such as a non-numeric string for id, throws and aborts the whole parse.
            if (JsonUtilityFunctions.CheckIfJTokenExists(userdata["id"])) { user.id = userdata["id"].ToObject<long>(); }
            if (JsonUtilityFunctions.CheckIfJTokenExists(userdata["name"])) { user.managerName = userdata["name"].ToObject<string>(); }
            if (JsonUtilityFunctions.CheckIfJTokenExists(userdata["picture"])) { user.picture = userdata["picture"].ToObject<string>(); }
            if (JsonUtilityFunctions.CheckIfJTokenExists(userdata["credits"])) { user.credits = userdata["credits"].ToObject<long>(); }
            if (JsonUtilityFunctions.CheckIfJTokenExists(userdata["language"])) { user.language = userdata["language"].ToObject<string>(); }
            // The server's "language_unity" key fills unityLanguage, separately from the plain
            // "language" key above.
            if (JsonUtilityFunctions.CheckIfJTokenExists(userdata["language_unity"])) { user.unityLanguage = userdata["language_unity"].ToObject<string>(); }
            if (JsonUtilityFunctions.CheckIfJTokenExists(userdata["facebook_id"])) { user.facebookId = userdata["facebook_id"].ToObject<string>(); }           
            if (JsonUtilityFunctions.CheckIfJTokenExists(userdata["google_play"])) { user.googlePlay = userdata["google_play"].ToObject<bool>(); }
            if (JsonUtilityFunctions.CheckIfJTokenExists(userdata["starter_pack_purchased"])) { user.hasPurchasedStarterPack = userdata["starter_pack_purchased"].ToObject<bool>(); }
            if (JsonUtilityFunctions.CheckIfJTokenExists(userdata["starter_pack_purchased"])) { user.hasPurchasedStarterPack = userdata["starter_pack_purchased"].ToObject<bool>(); }
            if (JsonUtilityFunctions.CheckIfJTokenExists(userdata["tutorial_done"])) { user.hasCompletedTutorial = userdata["tutorial_done"].ToObject<bool>(); }
            // The keys retention_day1_received and retention_started fill
            // hasGottenRetentionRewards and hasStartedRetentionFlow; the property names differ
            // from the keys.
            if (JsonUtilityFunctions.CheckIfJTokenExists(userdata["retention_day1_received"])) { user.hasGottenRetentionRewards = userdata["retention_day1_received"].ToObject<bool>(); }
            if (JsonUtilityFunctions.CheckIfJTokenExists(userdata["retention_started"])) { user.hasStartedRetentionFlow = userdata["retention_started"].ToObject<bool>(); }
            // created is read as a long, in whatever unit the server sends it.
            if (JsonUtilityFunctions.CheckIfJTokenExists(userdata["created"])) { user.userCreated = userdata["created"].ToObject<long>(); }

            AlreRix.Log(userdata["starter_pack_purchased"], user.hasPurchasedStarterPack);


            return user;
        }

        /// <summary>
        /// Replaces the manager name locally only; nothing here sends it back to the server.
        /// </summary>
        public void SetManagerName(string name)
        {
            this.managerName = name;
        }

        public void SetHasPurchasedStarterPack(bool val)
        {
            hasPurchasedStarterPack = val;
        }

        /// <summary>
        /// Takes the credits a later server answer reports.
        /// </summary>
        public void SetCredits(long val)
        {
            credits = val;
        }
    }
}
