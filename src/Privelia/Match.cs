/*
 * Builds an in-memory match model from a server JSON token, using Newtonsoft's JToken API. The
 * Match constructor walks the token one section at a time (started_by, settings, match_data,
 * clubs, report). It creates each nested holder only when its key passes
 * JsonUtilityFunctions.CheckIfJTokenExists, so an absent section leaves its property null and an
 * absent number stays 0. MatchClub.ClubFromToken fills the base Club fields and then the roster
 * through MatchPlayer.PlayersFromToken and PlayerFromToken, which map position strings onto the
 * FieldPositions enum. Clubs offers player lookups across both rosters, and MatchPlayer.IsSub
 * reads the parsed positions.
 */
using System.Collections.Generic;
using UnityEngine;
using Newtonsoft.Json.Linq;
using System;

namespace Privelia
{

    /// <summary>
    /// Match root object: all nested holders below are plain property bags, and the constructor is
    /// the only place shown that fills them.
    /// </summary>
    public class Match
    {
        /// <summary>
        /// Plain holder for a forfeit's side, text and result; the Match constructor never assigns
        /// one, so Match.forfeit stays null unless other code sets it.
        /// </summary>
        public class Forfeit
        {
            public string side { get; set; }
            public string text { get; set; }
            public string result { get; set; }
        }
        /// <summary>
        /// Filled from the "settings" token; priorityLevel comes from the "priority_level" key,
        /// while the other integers use their own names as keys.
        /// </summary>
        public class MatchSettings
        {
            public int timeout { get; set; }
            public int timeout_empty { get; set; }
            public int priorityLevel { get; set; }
            public EffectsTimeings effects { get; set; }
            public ReliveTimeouts reliveTimes { get; set; }

        }

        /// <summary>
        /// One integer per match effect, read from the key of the same name under settings.effects;
        /// any key that is missing leaves its field at 0.
        /// </summary>
        public class EffectsTimeings
        {
            public int whistle { get; set; }
            public int goal { get; set; }
            public int yellow { get; set; }
            public int red { get; set; }
            public int injury { get; set; }
            public int sub { get; set; }
            public int pen_given { get; set; }
            public int pen_miss { get; set; }
            public int halftime { get; set; }
        }

        /// <summary>
        /// Filled from settings.relive_timeouts, where the keys "1", "2" and "3" go to x1, x2 and
        /// x3 as floats, and "base" goes to baseValue as an int.
        /// </summary>
        public class ReliveTimeouts
        {

            public float x1 { get; set; }
            public float x2 { get; set; }
            public float x3 { get; set; }
            public int baseValue { get; set; }
        }

        /// <summary>
        /// The constructor sets only preMatch and postMatch, so last_min stays 0 and injuryTime
        /// keeps its initializer value of 2 unless other code changes them.
        /// </summary>
        public class MatchData
        {
            /// <summary>
            /// Default of 2 applies to every new MatchData; it is separate from
            /// PostMatchData.injuryTime, which the constructor also leaves unset.
            /// </summary>
            public int injuryTime = 2;
            public PreMatch preMatch { get; set; }
            public PostMatchData postMatch { get; set; }
            public int last_min { get; set; }

        }
        public class PreMatch
        {
            public string matchType { get; set; }

            /// <summary>
            /// Derived from matchType by uppercasing it and parsing it as Fixture.Match_Types, so
            /// "league" is parsed as "LEAGUE".
            /// </summary>
            public Fixture.Match_Types matchTypeEnum { get; set; }
        }

        public class PostMatchData
        {
            public Possession possesion { get; set; }
            public Ratings ratings { get; set; }
            public int injuryTime { get; set; }
            public long manOfMatch { get; set; }

            /// <summary>
            /// Never assigned by the Match constructor; it stays null unless other code stores the
            /// raw postmatch token here.
            /// </summary>
            public JToken postmatchToken { get; set; }
        }

        public class Possession
        {
            public int home { get; set; }
            public int away { get; set; }

        }
        /// <summary>
        /// Per-side maps from the JSON property name to a float rating, copied key by key from
        /// ratings.home and ratings.away.
        /// </summary>
        public class Ratings
        {
            public Dictionary<string, float> home { get; set; }
            public Dictionary<string, float> away { get; set; }

        }

        public class Clubs
        {
            public MatchClub home { get; set; }
            public MatchClub away { get; set; }
            /// <summary>
            /// Searches the home roster first and then the away roster, and returns null if neither
            /// has the id. home, away and both players lists must be non-null, or the member access
            /// throws.
            /// </summary>
            public MatchPlayer FindPlayer(long id)
            {
                MatchPlayer plr = home.players.Find(p => p.id == id);
                if (plr == null)
                {
                    plr = away.players.Find(p => p.id == id);
                }
                return plr;
            }
            /// <summary>
            /// Here id is a club id, not a player id. The home roster is always searched first, and
            /// if id equals away.id that result is replaced by the away search. For example, with
            /// away.id 7, FindPlayerByPos(7, GK) returns the away keeper (or null), and any other
            /// id returns the home keeper.
            /// </summary>
            public MatchPlayer FindPlayerByPos(long id, MatchPlayer.FieldPositions pos)
            {
                MatchPlayer plr = home.players.Find(p => p.fieldPositionEnum == pos);
                if (away.id == id)
                {
                    plr = away.players.Find(p => p.fieldPositionEnum == pos);
                }
                return plr;
            }

            /// <summary>
            /// Only the home roster is checked: a player found there yields home.id, and any other
            /// id yields away.id, even one that is on neither roster.
            /// </summary>
            public long FindPlayerClubId(long id)
            {
                MatchPlayer plr = home.players.Find(p => p.id == id);
                if (plr != null)
                {
                    return home.id;
                }
                return away.id;
            }
        }

        /// <summary>
        /// Filled from "started_by" when it is present, otherwise 0.
        /// </summary>
        public long startedBy;
        /// <summary>
        /// MemberwiseClone makes a shallow copy, so the clone shares the same data, report, clubs,
        /// settings and forfeit objects with the original.
        /// </summary>
        public Match Clone()
        {
            return (Match)this.MemberwiseClone();
        }

        /// <summary>
        /// Every section is parsed inside one try block, so the first exception (for example a
        /// non-numeric value passed to ToObject&lt;int&gt;) abandons every later section.
        /// Properties assigned before the failure keep their values, and the rest stay null or 0.
        /// </summary>
        public Match(JToken match)
        {
            if (Config.DEBUG)
                Debug.Log("MATCH" + match);
            try
            {
                if (JsonUtilityFunctions.CheckIfJTokenExists(match["started_by"]))
                {
                    startedBy = match["started_by"].ToObject<Int64>();
                }
                if (JsonUtilityFunctions.CheckIfJTokenExists(match["settings"]))
                {
                    if (Config.DEBUG)
                        AlreRix.LogWithColor("Settings: " + match["settings"]);
                    JToken matchSettingsToken = match["settings"];
                    // The settings object is assigned to the settings property only after all of
                    // its sub-sections are read, so a failure partway through leaves settings
                    // null.
                    MatchSettings mSettings = new MatchSettings();
                    if (JsonUtilityFunctions.CheckIfJTokenExists(matchSettingsToken["timeout"]))
                    {
                        mSettings.timeout = matchSettingsToken["timeout"].ToObject<int>();
                    }
                    if (JsonUtilityFunctions.CheckIfJTokenExists(matchSettingsToken["timeout_empty"]))
                    {
                        mSettings.timeout_empty = matchSettingsToken["timeout_empty"].ToObject<int>();
                    }
                    if (JsonUtilityFunctions.CheckIfJTokenExists(matchSettingsToken["priority_level"]))
                    {
                        mSettings.priorityLevel = matchSettingsToken["priority_level"].ToObject<int>();
                    }
                    if (JsonUtilityFunctions.CheckIfJTokenExists(matchSettingsToken["effects"]))
                    {
                        JToken effects = matchSettingsToken["effects"];
                        EffectsTimeings timings = new EffectsTimeings();
                        if (JsonUtilityFunctions.CheckIfJTokenExists(effects["whistle"]))
                        {
                            timings.whistle = effects["whistle"].ToObject<int>();
                        }
                        if (JsonUtilityFunctions.CheckIfJTokenExists(effects["goal"]))
                        {
                            timings.goal = effects["goal"].ToObject<int>();
                        }
                        if (JsonUtilityFunctions.CheckIfJTokenExists(effects["yellow"]))
                        {
                            timings.yellow = effects["yellow"].ToObject<int>();
                        }
                        if (JsonUtilityFunctions.CheckIfJTokenExists(effects["red"]))
                        {
                            timings.red = effects["red"].ToObject<int>();
                        }
                        if (JsonUtilityFunctions.CheckIfJTokenExists(effects["injury"]))
                        {
                            timings.injury = effects["injury"].ToObject<int>();
                        }
                        if (JsonUtilityFunctions.CheckIfJTokenExists(effects["sub"]))
                        {
                            timings.sub = effects["sub"].ToObject<int>();
                        }
                        if (JsonUtilityFunctions.CheckIfJTokenExists(effects["pen_given"]))
                        {
                            timings.pen_given = effects["pen_given"].ToObject<int>();
                        }
                        if (JsonUtilityFunctions.CheckIfJTokenExists(effects["pen_miss"]))
                        {
                            timings.pen_miss = effects["pen_miss"].ToObject<int>();
                        }
                        if (JsonUtilityFunctions.CheckIfJTokenExists(effects["halftime"]))
                        {
                            timings.halftime = effects["halftime"].ToObject<int>();
                        }
                        mSettings.effects = timings;
                    }
                    // Each relive key is optional: a missing one leaves its field at 0, and "base"
                    // is read as an int while "1" to "3" are read as floats.
                    if (JsonUtilityFunctions.CheckIfJTokenExists(matchSettingsToken["relive_timeouts"]))
                    {
                        JToken reliveTokens = matchSettingsToken["relive_timeouts"];
                        ReliveTimeouts reliveTimes = new ReliveTimeouts();
                        if (JsonUtilityFunctions.CheckIfJTokenExists(reliveTokens["1"]))
                        {
                            reliveTimes.x1 = reliveTokens["1"].ToObject<float>();
                        }
                        if (JsonUtilityFunctions.CheckIfJTokenExists(reliveTokens["2"]))
                        {
                            reliveTimes.x2 = reliveTokens["2"].ToObject<float>();
                        }
                        if (JsonUtilityFunctions.CheckIfJTokenExists(reliveTokens["3"]))
                        {
                            reliveTimes.x3 = reliveTokens["3"].ToObject<float>();
                        }
                        if (JsonUtilityFunctions.CheckIfJTokenExists(reliveTokens["base"]))
                        {
                            reliveTimes.baseValue = reliveTokens["base"].ToObject<int>();
                        }
                        mSettings.reliveTimes = reliveTimes;
                    }
                    settings = mSettings;
                }
                if (JsonUtilityFunctions.CheckIfJTokenExists(match["match_data"]))
                {
                    JToken matchdata = match["match_data"];
                    // This log runs whether or not Config.DEBUG is set, unlike the other logging
                    // in this constructor.
                    Debug.Log("match_data" + matchdata);
                    MatchData mdata = new MatchData();
                    if (JsonUtilityFunctions.CheckIfJTokenExists(matchdata["postmatch"]))
                    {
                        JToken postmatchTokens = matchdata["postmatch"];

                        PostMatchData pdata = new PostMatchData();
                        if (JsonUtilityFunctions.CheckIfJTokenExists(postmatchTokens["possession"]))
                        {
                            JToken possessionToken = postmatchTokens["possession"];
                            Possession possesion = new Possession();
                            if (JsonUtilityFunctions.CheckIfJTokenExists(possessionToken["home"]))
                            {
                                possesion.home = possessionToken["home"].ToObject<int>();
                            }
                            if (JsonUtilityFunctions.CheckIfJTokenExists(possessionToken["away"]))
                            {
                                possesion.away = possessionToken["away"].ToObject<int>();
                            }
                            pdata.possesion = possesion;
                        }
                        if (JsonUtilityFunctions.CheckIfJTokenExists(postmatchTokens["ratings"]))
                        {
                            JToken ratingsToken = postmatchTokens["ratings"];
                            Ratings ratings = new Ratings();
                            {
                                if (JsonUtilityFunctions.CheckIfJTokenExists(ratingsToken["home"]))
                                {
                                    Dictionary<string, float> homeRatings = new Dictionary<string, float>();
                                    // Converts the home rating block to a JObject and enumerates
                                    // its properties; each value must convert to float, or the
                                    // exception drops to the outer catch.
                                    foreach (KeyValuePair<string, JToken> rating in ratingsToken["home"].ToObject<JObject>())
                                    {
                                        // Data is accessible through the KeyValuePair<string, JToken>:
                                        homeRatings.Add(rating.Key, rating.Value.ToObject<float>());
                                    }
                                    ratings.home = homeRatings;
                                }
                                if (JsonUtilityFunctions.CheckIfJTokenExists(ratingsToken["away"]))
                                {
                                    Dictionary<string, float> awayRatings = new Dictionary<string, float>();
                                    // Same conversion as the home ratings, applied to
                                    // ratings.away.
                                    foreach (KeyValuePair<string, JToken> rating in ratingsToken["away"].ToObject<JObject>())
                                    {
                                        // Data is accessible through the KeyValuePair<string, JToken>:
                                        awayRatings.Add(rating.Key, rating.Value.ToObject<float>());
                                    }
                                    ratings.away = awayRatings;
                                }
                            }
                            pdata.ratings = ratings;
                        }
                        if (JsonUtilityFunctions.CheckIfJTokenExists(postmatchTokens["mom"]))
                        {
                            // The "mom" value is stored as a 64-bit id, which Clubs.FindPlayer can
                            // resolve against either roster.
                            pdata.manOfMatch = postmatchTokens["mom"].ToObject<Int64>();
                        }
                        mdata.postMatch = pdata;
                    }

                    // prematch is looked up on the top-level match token, not on match_data, yet
                    // it is only reached when match_data is present.
                    if (JsonUtilityFunctions.CheckIfJTokenExists(match["prematch"]))
                    {
                        JObject prematchTokens = match["prematch"].ToObject<JObject>();

                        PreMatch pmatch = new PreMatch();
                        if (JsonUtilityFunctions.CheckIfJTokenExists(prematchTokens["match_type"]))
                        {
                            pmatch.matchType = prematchTokens["match_type"].ToObject<string>();
                            // The uppercase form is what gets parsed, so the stored matchType
                            // keeps the server's original casing while matchTypeEnum holds the
                            // parsed value.
                            pmatch.matchTypeEnum = UtilityFunctions.EnumUtils.ParseNotNull<Fixture.Match_Types>(pmatch.matchType.ToUpper());

                        }
                        mdata.preMatch = pmatch;
                    }
                    // data is assigned only after both postmatch and prematch are handled.
                    data = mdata;
                }

                if (JsonUtilityFunctions.CheckIfJTokenExists(match["clubs"]))
                {
                    JObject clubsToken = match["clubs"].ToObject<JObject>();
                    if (Config.DEBUG)
                        Debug.Log("********************!!!!CLUB HOME!!!!!" + clubsToken["home"]);
                    Clubs clubs = new Clubs();
                    // Each side is optional, so clubs.home or clubs.away can be null, which the
                    // Clubs lookup methods do not allow for.
                    if (JsonUtilityFunctions.CheckIfJTokenExists(clubsToken["home"]))
                    {
                        clubs.home = MatchClub.ClubFromToken(clubsToken["home"]);
                    }
                    if (Config.DEBUG)
                        Debug.Log("*******************!!!!CLUB AWAY!!!!!" + clubsToken["away"]);
                    if (JsonUtilityFunctions.CheckIfJTokenExists(clubsToken["away"]))
                    {
                        clubs.away = MatchClub.ClubFromToken(clubsToken["away"]);
                    }
                    this.clubs = clubs;
                }
                if (JsonUtilityFunctions.CheckIfJTokenExists(match["report"]))
                {
                    JObject matchReports = match["report"].ToObject<JObject>();
                    // Report parsing is handed to MatchReport.GetMatchReport as a JObject.
                    MatchReport mreport = MatchReport.GetMatchReport(matchReports);
                    this.report = mreport;
                }
            }

            catch (Exception ex)
            {
                // The exception is swallowed; when Config.DEBUG is off nothing is logged, and the
                // caller receives a partly filled Match.
                if (Config.DEBUG)
                    Debug.LogError("Construct Matches error " + ex.StackTrace);
            }
        }
        public MatchData data { get; set; }
        public MatchReport report { get; set; }
        public Clubs clubs { get; set; }
        public MatchSettings settings { get; set; }
        public Forfeit forfeit { get; set; }
    }


    /// <summary>
    /// Adds a match roster and tactical match data to the base Club fields.
    /// </summary>
    public class MatchClub : Club
    {
        /// <summary>
        /// Shadows Match.MatchData inside this class; captain is never assigned by ClubFromToken,
        /// so it stays 0 here.
        /// </summary>
        public class MatchData
        {
            public int mentality { get; set; }
            public int attackingStyle { get; set; }
            public int focus { get; set; }
            public Int64 captain { get; set; }

        }


        public List<MatchPlayer> players { get; set; }
        public MatchData matchData { get; set; }

        /// <summary>
        /// Creates the instance first and lets Club.ClubFromToken fill the inherited fields on that
        /// same object, then adds match_data and players. These keys are tested with != null rather
        /// than CheckIfJTokenExists, so a key that is present but null in the JSON still enters its
        /// block.
        /// </summary>
        public static MatchClub ClubFromToken(JToken clubdata)
        {
            MatchClub club = new MatchClub();
            Club.ClubFromToken(clubdata, club);
            if (clubdata["match_data"] != null)
            {
                JToken data = clubdata["match_data"];
                MatchData mdata = new MatchData();
                if (data["attacking_style"] != null)
                {
                    mdata.attackingStyle = data["attacking_style"].ToObject<int>();
                }
                if (data["mentality"] != null)
                {
                    mdata.mentality = data["mentality"].ToObject<int>();
                }
                if (data["focus"] != null)
                {
                    mdata.focus = data["focus"].ToObject<int>();
                }
                club.matchData = mdata;
            }
            if (clubdata["players"] != null)
            {
                // The players token is converted with ToObject<JArray>, so it must be an array;
                // the resulting list replaces any players value.
                club.players = MatchPlayer.PlayersFromToken(clubdata["players"].ToObject<JArray>());
            }
            return club;

        }


        /// <summary>
        /// Linear search by id that returns null when the id is not in the list.
        /// </summary>
        public static MatchPlayer FindPlayer(List<MatchPlayer> plrs, int id)
        {
            return plrs.Find(p => p.id == id);
        }
    }


    /// <summary>
    /// Roster entry for a match: it adds the on-field state, the match events and two parsed
    /// positions to the base Player fields.
    /// </summary>
    public class MatchPlayer : Player
    {
        public bool onField = false;

        public bool subbedOut = false;
        /// <summary>
        /// Each instance starts with its own empty list; Clone shares this list between the copy
        /// and the original.
        /// </summary>
        public List<MatchController.MatchIcon> matchEvents = new List<MatchController.MatchIcon>();

        /// <summary>
        /// Numbered from 1, so a parsed value of 0 matches no member, and PlayerFromToken maps that
        /// case to NONE. SUB1 to SUB5 (25 to 29) are bench slots, and SUBOUT (30) is a separate
        /// value.
        /// </summary>
        public enum FieldPositions
        {
            GK = 1, DL = 2, DCL = 3, DC = 4, DCR = 5, DR = 6, DML = 7, DMCL = 8, DMC = 9, DMCR = 10, DMR = 11, ML = 12, MCL = 13, MC = 14, MCR = 15, MR = 16, OML = 17, OMCL = 18, OMC = 19, OMCR = 20, OMR = 21,
            FCL = 22, FC = 23, FCR = 24, SUB1 = 25, SUB2 = 26, SUB3 = 27, SUB4 = 28, SUB5 = 29, SUBOUT = 30, NONE = 31
        }

        public MatchPlayer()
        {
        }
        /// <summary>
        /// Fills the base Player fields on the new instance first, then parses field_position and
        /// match_position with the same rules: the value is uppercased and parsed, a result of 0
        /// becomes NONE, OMC becomes OMCL and DMC becomes DMCL. For example "omc" is parsed as OMC
        /// (19) and stored as OMCL (18).
        /// </summary>
        public static MatchPlayer PlayerFromToken(JToken playerdata)
        {
            MatchPlayer player = new MatchPlayer();
            Player.PlayerFromJTokenConstructor(playerdata, player);
            if (playerdata["field_position"] != null)
            {
                player.fieldPositionEnum = UtilityFunctions.EnumUtils.ParseNotNull<MatchPlayer.FieldPositions>(playerdata["field_position"].ToObject<string>().ToUpper());
                if (player.fieldPositionEnum == 0)
                {
                    player.fieldPositionEnum = MatchPlayer.FieldPositions.NONE;
                }
                // Central attacking and defensive midfield positions are folded into their
                // left-centre slots, so code reading this value never sees OMC or DMC.
                if (player.fieldPositionEnum == MatchPlayer.FieldPositions.OMC)
                {
                    player.fieldPositionEnum = MatchPlayer.FieldPositions.OMCL;
                }
                if (player.fieldPositionEnum == MatchPlayer.FieldPositions.DMC)
                {
                    player.fieldPositionEnum = MatchPlayer.FieldPositions.DMCL;
                }
            }
            // match_position goes through the same mapping as field_position but is stored in
            // matchPositionEnum, so the two can differ for one player.
            if (playerdata["match_position"] != null)
            {
                player.matchPositionEnum = UtilityFunctions.EnumUtils.ParseNotNull<MatchPlayer.FieldPositions>(playerdata["match_position"].ToObject<string>().ToUpper());
                if (player.matchPositionEnum == 0)
                {
                    player.matchPositionEnum = MatchPlayer.FieldPositions.NONE;
                }
                if (player.matchPositionEnum == MatchPlayer.FieldPositions.OMC)
                {
                    player.matchPositionEnum = MatchPlayer.FieldPositions.OMCL;
                }
                if (player.matchPositionEnum == MatchPlayer.FieldPositions.DMC)
                {
                    player.matchPositionEnum = MatchPlayer.FieldPositions.DMCL;
                }
            }
            return player;
        }

        /// <summary>
        /// Skips null entries and entries without child values, such as empty objects or plain
        /// scalars, so the result can be shorter than the input array; an empty array gives an
        /// empty list.
        /// </summary>
        public static List<MatchPlayer> PlayersFromToken(JArray players)
        {
            List<MatchPlayer> plrs = new List<MatchPlayer>();
            foreach (JToken tok in players)
            {
                if (tok != null && tok.HasValues)
                {
                    plrs.Add(PlayerFromToken(tok));
                }
            }
            return plrs;
        }

        public MatchPlayer.FieldPositions fieldPositionEnum { get; set; }
        public MatchPlayer.FieldPositions matchPositionEnum { get; set; }

        /// <summary>
        /// Checks the match position when matchPos is true and the field position otherwise, with
        /// no fallback to the other one. Only SUB1 to SUB5 count, so SUBOUT and NONE return false.
        /// </summary>
        public bool IsSub(bool matchPos = false)
        {
            if (matchPos)
            {
                if (matchPositionEnum == MatchPlayer.FieldPositions.SUB1 || matchPositionEnum == MatchPlayer.FieldPositions.SUB2 || matchPositionEnum == MatchPlayer.FieldPositions.SUB3 || matchPositionEnum == MatchPlayer.FieldPositions.SUB4 || matchPositionEnum == MatchPlayer.FieldPositions.SUB5)
                {
                    return true;
                }
            }
            else if (fieldPositionEnum == MatchPlayer.FieldPositions.SUB1 || fieldPositionEnum == MatchPlayer.FieldPositions.SUB2 || fieldPositionEnum == MatchPlayer.FieldPositions.SUB3 || fieldPositionEnum == MatchPlayer.FieldPositions.SUB4 || fieldPositionEnum == MatchPlayer.FieldPositions.SUB5)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Shallow copy: the clone shares matchEvents and any other reference fields with the
        /// original, so adding an event through one shows up in the other.
        /// </summary>
        public MatchPlayer Clone()
        {
            return (MatchPlayer)this.MemberwiseClone();
        }
    }
}
