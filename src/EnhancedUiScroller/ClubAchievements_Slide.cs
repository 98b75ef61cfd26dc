using System.Collections.Generic;
using Newtonsoft.Json.Linq;
using UnityEngine;

namespace EnhancedUiScroller
{
    /// <summary>
    /// Lists a club's achievements, one AchievementPrefabController cell per achievement, the owned
    /// ones apart from the locked. The club is the club_id of the page options; without one the
    /// own club is asked for as club 0, as on the club history pages.
    /// </summary>
    public class ClubAchievements_Slide : Slide
    {
        public AchievementPrefabController achievementCell;
        public Transform ownedHolder;
        public Transform lockedHolder;

        public override string GetSlideName()
        {
            return string.Empty;
        }

        protected override void OnShow()
        {
            ShowLoadingOverlay();
            Dictionary<string, string> data = new Dictionary<string, string>();
            data["club_id"] = PageManager.Instance.GetPageOptions().GetLong("club_id", 0) + string.Empty;
            APICallManager.Instance.Post(data, "club/get-achievements", OnDataSuccess);
        }

        /// <summary>
        /// data.achievements holds one entry per achievement, keyed by its Achievements name, with
        /// the owned, time_earned and group values the cell reads.
        /// </summary>
        void OnDataSuccess(JObject data)
        {
            HideLoadingOverlay();
            if (!JsonUtilityFunctions.CheckIfJTokenExists(data["error"]) && JsonUtilityFunctions.CheckIfJTokenExists(data["data"]))
            {
                foreach (KeyValuePair<string, JToken> achievement in data["data"]["achievements"].ToObject<JObject>())
                {
                    AchievementPrefabController cell = Instantiate(achievementCell);
                    cell.SetupInfo(achievement.Key, achievement.Value);
                    cell.transform.SetParent(cell.owned ? ownedHolder : lockedHolder, false);
                }
            }
        }
    }
}
