/*
 * Converts the JSON result of a finished match into a PostMatch object. GetPostMatch checks each
 * top-level key with JsonUtilityFunctions.CheckIfJTokenExists and fills the matching property. It
 * uses MakeXP, MakeTeamXP and MakeRatings for the nested XP and rating maps, and inline code for
 * the home/away cash, personnel text, routine and possession pairs. Properties whose key is
 * missing stay null or 0. There is no try/catch here, so a malformed value throws out to the
 * caller instead of producing a partial object.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json.Linq;
using UnityEngine;

namespace Privelia
{
    /// <summary>
    /// Holds one match result with values for both the home and the away side. Most nested classes
    /// below are small home/away pairs or per-key maps.
    /// </summary>
    public class PostMatch
    {
        public PostMatch()
        { }

        /// <summary>
        /// Builds the container key by key. When Config.DEBUG is on, the raw token is first echoed
        /// to the Unity console in red rich text. A null postMatchToken throws a
        /// NullReferenceException at the first key lookup.
        /// </summary>
        public static PostMatch GetPostMatch(JToken postMatchToken)
        {
            if (Config.DEBUG)
                Debug.Log("<color=red>Post Match: " + postMatchToken + "</color>");

            PostMatch postMatchContainer = new PostMatch();

            if (JsonUtilityFunctions.CheckIfJTokenExists(postMatchToken["xp"]))
            {
                postMatchContainer.xp = MakeXP(postMatchToken["xp"]);
            }

            if (JsonUtilityFunctions.CheckIfJTokenExists(postMatchToken["achievements"]))
            {
                postMatchContainer.achievements = MakeAchievements(postMatchToken["achievements"]);
            }
            if (JsonUtilityFunctions.CheckIfJTokenExists(postMatchToken["ratings"]))
            {
                postMatchContainer.ratings = MakeRatings(postMatchToken["ratings"]);
            }

            if (JsonUtilityFunctions.CheckIfJTokenExists(postMatchToken["ladder_pts"]))
            {
                // The JSON key "ladder_pts" is stored as challengePoints.
                postMatchContainer.challengePoints = postMatchToken["ladder_pts"].ToObject<int>();
            }

            if (JsonUtilityFunctions.CheckIfJTokenExists(postMatchToken["score"]))
            {
                postMatchContainer.score = postMatchToken["score"].ToObject<string>();
            }

            if (JsonUtilityFunctions.CheckIfJTokenExists(postMatchToken["mom"]))
            {
                postMatchContainer.mom = postMatchToken["mom"].ToObject<long>();
            }

            // The cash, routine and possession blocks share one pattern. The pair object is
            // created whenever its key passes the check, and each side is set only if present, so
            // {"home": 500} gives home 500 and away 0.
            if (JsonUtilityFunctions.CheckIfJTokenExists(postMatchToken["attendance_cash"]))
            {
                JToken attToken = postMatchToken["attendance_cash"];
                AttendanceCash att = new AttendanceCash();

                if (JsonUtilityFunctions.CheckIfJTokenExists(attToken["home"]))
                {
                    att.home = attToken["home"].ToObject<long>();
                }

                if (JsonUtilityFunctions.CheckIfJTokenExists(attToken["away"]))
                {
                    att.away = attToken["away"].ToObject<long>();
                }

                postMatchContainer.attendanceCash = att;
            }

            if (JsonUtilityFunctions.CheckIfJTokenExists(postMatchToken["bonus_cash"]))
            {
                JToken bonToken = postMatchToken["bonus_cash"];
                BonusCash bon = new BonusCash();

                if (JsonUtilityFunctions.CheckIfJTokenExists(bonToken["home"]))
                {
                    bon.home = bonToken["home"].ToObject<long>();
                }

                if (JsonUtilityFunctions.CheckIfJTokenExists(bonToken["away"]))
                {
                    bon.away = bonToken["away"].ToObject<long>();
                }
                postMatchContainer.bonusCash = bon;
            }

            if (JsonUtilityFunctions.CheckIfJTokenExists(postMatchToken["personnel_text"]))
            {
                JToken persToken = postMatchToken["personnel_text"];
                PersonnelText pers = new PersonnelText();

                // personnel_text may arrive either as an object holding home and away strings or
                // as a single value. In the second case the whole value goes into home and away
                // stays null; for example, "personnel_text": "ok" gives home "ok".
                if (persToken.Type == JTokenType.Object)
                {
                    if (JsonUtilityFunctions.CheckIfJTokenExists(persToken["home"]))
                    {
                        pers.home = persToken["home"].ToObject<string>();
                    }

                    if (JsonUtilityFunctions.CheckIfJTokenExists(persToken["away"]))
                    {
                        pers.away = persToken["away"].ToObject<string>();
                    }
                }
                else
                {
                    pers.home = persToken.ToObject<string>();
                }
                postMatchContainer.personnelText = pers;
            }

            if (JsonUtilityFunctions.CheckIfJTokenExists(postMatchToken["routine"]))
            {
                JToken routToken = postMatchToken["routine"];
                Routine rout = new Routine();

                if (JsonUtilityFunctions.CheckIfJTokenExists(routToken["home"]))
                {
                    rout.home = routToken["home"].ToObject<float>();
                }

                if (JsonUtilityFunctions.CheckIfJTokenExists(routToken["away"]))
                {
                    rout.away = routToken["away"].ToObject<float>();
                }
                postMatchContainer.routine = rout;
            }

            if (JsonUtilityFunctions.CheckIfJTokenExists(postMatchToken["possession"]))
            {
                JToken possToken = postMatchToken["possession"];
                Possession poss = new Possession();

                if (JsonUtilityFunctions.CheckIfJTokenExists(possToken["home"]))
                {
                    poss.home = possToken["home"].ToObject<int>();
                }

                if (JsonUtilityFunctions.CheckIfJTokenExists(possToken["away"]))
                {
                    poss.away = possToken["away"].ToObject<int>();
                }

                postMatchContainer.possession = poss;
            }

            return postMatchContainer;
        }

        /// <summary>
        /// Builds the Xp pair, calling MakeTeamXP for each side that is present. A missing side
        /// stays null.
        /// </summary>
        private static Xp MakeXP(JToken xpToken)
        {
            Xp xp = new Xp();

            if (JsonUtilityFunctions.CheckIfJTokenExists(xpToken["home"]))
            {
                xp.home = MakeTeamXP(xpToken["home"]);
            }

            if (JsonUtilityFunctions.CheckIfJTokenExists(xpToken["away"]))
            {
                xp.away = MakeTeamXP(xpToken["away"]);
            }

            return xp;
        }

        /// <summary>
        /// Reads total_xp and turns the "breakdown" object into a string-to-int map with one entry
        /// per property. For example, {"a": 30, "b": 50} yields breakdown["a"] = 30 and
        /// breakdown["b"] = 50. Each value must convert to int, or ToObject throws to the caller.
        /// </summary>
        private static TeamXP MakeTeamXP(JToken teamXpToken)
        {
            TeamXP teamXP = new TeamXP();

            if (JsonUtilityFunctions.CheckIfJTokenExists(teamXpToken["total_xp"]))
            {
                teamXP.total_xp = teamXpToken["total_xp"].ToObject<int>();
            }

            if (JsonUtilityFunctions.CheckIfJTokenExists(teamXpToken["breakdown"]))
            {
                JObject content = teamXpToken["breakdown"].ToObject<JObject>();
                var xpList = new Dictionary<string, int>();
                foreach (var kvp in content)
                {
                    xpList.Add(kvp.Key, kvp.Value.ToObject<int>());
                }
                teamXP.breakdown = xpList;
            }

            return teamXP;
        }

        private static Achievements MakeAchievements(JToken atcheivementsToken)
        {
            Achievements ach = new Achievements();

            return ach;
        }

        /// <summary>
        /// Uses the same map-building as MakeTeamXP, applied to the "home" and "away" objects with
        /// float values. For example, "home": {"7": 6.5} gives ratings.home["7"] = 6.5f. Keys stay
        /// as the JSON strings and are not parsed.
        /// </summary>
        private static Ratings MakeRatings(JToken ratingsToken)
        {
            Ratings ratings = new Ratings();

            if (JsonUtilityFunctions.CheckIfJTokenExists(ratingsToken["home"]))
            {
                JObject content = ratingsToken["home"].ToObject<JObject>();
                var rList = new Dictionary<string, float>();
                foreach (var kvp in content)
                {
                    rList.Add(kvp.Key, kvp.Value.ToObject<float>());
                }
                ratings.home = rList;
            }

            if (JsonUtilityFunctions.CheckIfJTokenExists(ratingsToken["away"]))
            {
                JObject content = ratingsToken["away"].ToObject<JObject>();
                var rList = new Dictionary<string, float>();
                foreach (var kvp in content)
                {
                    rList.Add(kvp.Key, kvp.Value.ToObject<float>());
                }
                ratings.away = rList;
            }

            return ratings;
        }

        public int challengePoints { get; set; }
        public long mom { get; set; }
        public string score { get; set; }
        public Xp xp { get; set; }
        public Achievements achievements { get; set; }
        public AttendanceCash attendanceCash { get; set; }
        public BonusCash bonusCash { get; set; }
        public PersonnelText personnelText { get; set; }
        public Routine routine { get; set; }
        public Ratings ratings { get; set; }
        public Possession possession { get; set; }

        /// <summary>
        /// MemberwiseClone makes a shallow copy. Value fields are copied, but the clone shares the
        /// same Xp, Ratings and other nested objects and dictionaries with the original, so a
        /// change to nested data through one is seen through the other.
        /// </summary>
        public PostMatch Clone()
        {
            return (PostMatch)MemberwiseClone();
        }

        public class Xp
        {
            public Xp()
            { }

            public TeamXP home { get; set; }
            public TeamXP away { get; set; }
        }

        /// <summary>
        /// One side's XP: total_xp plus a per-key breakdown map, which is null when "breakdown" is
        /// absent.
        /// </summary>
        public class TeamXP
        {
            public TeamXP()
            { }

            public int total_xp { get; set; }
            public Dictionary<string, int> breakdown { get; set; }
        }

        public class Achievements
        {
            public Achievements()
            { }

            public Dictionary<string, Achievement> home { get; set; }
            public Dictionary<string, Achievement> away { get; set; }
        }

        public class Achievement
        {
            public Achievement()
            { }

            public bool owned { get; set; }
            public int time_earned { get; set; }
            public int group { get; set; }
        }

        /// <summary>
        /// AttendanceCash and BonusCash use long for both sides, matching the ToObject&lt;long&gt;
        /// reads in GetPostMatch.
        /// </summary>
        public class AttendanceCash
        {
            public AttendanceCash()
            { }

            public long home { get; set; }
            public long away { get; set; }
        }

        public class BonusCash
        {
            public BonusCash()
            { }

            public long home { get; set; }
            public long away { get; set; }
        }

        public class Routine
        {
            public Routine()
            { }

            public float home { get; set; }
            public float away { get; set; }
        }

        public class PersonnelText
        {
            public PersonnelText()
            { }

            public string home { get; set; }
            public string away { get; set; }
        }

        /// <summary>
        /// Per-key float maps for each side. Either map is null when its side is missing from
        /// "ratings".
        /// </summary>
        public class Ratings
        {
            public Ratings()
            { }

            public Dictionary<string, float> home { get; set; }
            public Dictionary<string, float> away { get; set; }
        }

        public class Possession
        {
            public Possession()
            { }

            public int home { get; set; }
            public int away { get; set; }
        }
    }
}
