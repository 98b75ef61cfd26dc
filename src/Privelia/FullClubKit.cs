/*
 * Reads a club's primary, secondary and keeper kits from one JSON token. Each key that is present
 * is parsed with ClubKit.FromJToken, and absent ones stay null.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using UnityEngine.Networking;


namespace Privelia
{
    public class FullClubKit
    {
        public FullClubKit()
        {

        }

        public ClubKit primary { get; set; }

        public ClubKit secondary { get; set; }

        public ClubKit keeper { get; set; }

        public static FullClubKit FromJToken(JToken token)
        {
            FullClubKit fullKit = new FullClubKit();

            if (JsonUtilityFunctions.CheckIfJTokenExists(token["primary"])) {
                fullKit.primary = ClubKit.FromJToken(token["primary"]);
            }

            if (JsonUtilityFunctions.CheckIfJTokenExists(token["secondary"])) {
                fullKit.secondary = ClubKit.FromJToken(token["secondary"]);
            }

            if (JsonUtilityFunctions.CheckIfJTokenExists(token["keeper"]))
            {
                fullKit.keeper = ClubKit.FromJToken(token["keeper"]);
                // ClubKit.FromJToken never reads keeper, so the flag is set here to mark this as
                // the goalkeeper kit.
                fullKit.keeper.keeper = true;
            }

            return fullKit;
        }
    }
}
