/*
 * Turns JSON player records, given as Newtonsoft JTokens, into Player objects and derives extra
 * values from them. PlayerFromToken creates an empty Player and hands it to
 * PlayerFromJTokenConstructor. That method reads each known key only when
 * JsonUtilityFunctions.CheckIfJTokenExists accepts it, so absent keys keep their defaults or get
 * explicit fallbacks. PlayersFromToken and PlayersFromObjects run the same path over arrays and
 * keyed objects. While parsing it fills nested holder classes and computes topSkillValue,
 * is_youth, is_retired, canPlay, type_simplified and the training sums; a failure partway through
 * is caught and leaves a partly filled player. GetBestQualityVal and FieldPosToInt read skillSum
 * afterwards, so they need a record that carried skill_sum.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json;
using System.Linq;
using System.Security.Cryptography;

namespace Privelia
{
    /// <summary>
    /// Mutable data holder for one player, with public members set by the parsing path or by
    /// callers; the nested classes group the sub-objects of the JSON record.
    /// </summary>
    public class Player
    {
        public long id { get; set; }

        /// <summary>
        /// Both position strings are kept exactly as sent under field_position and fp; nothing here
        /// validates or maps them.
        /// </summary>
        public string fieldPosition { get; set; }
        public string favoritePosition { get; set; }

        /// <summary>
        /// Null unless the record had a skills key; skillsArray is set at the same moment.
        /// </summary>
        public Skills skills { get; set; }
        /// <summary>
        /// Ten skill values in the record's array order: strength, stamina, pacing, tackling,
        /// heading, positioning, crossing, passing, technique, finishing. This is not the
        /// declaration order of Skills, so index 4 is heading, not positioning.
        /// </summary>
        public int[] skillsArray { get; set; }
        /// <summary>
        /// Null unless the record had skill_sum; GetBestQualityVal and FieldPosToInt dereference it
        /// without a check.
        /// </summary>
        public SkillSum skillSum { get; set; }
        /// <summary>
        /// Largest relevant skill-group total taken from skill_sum, with the goalkeeper total
        /// taking priority; stays 0 when skill_sum is absent.
        /// </summary>
        public int topSkillValue { get; set; }
        /// <summary>
        /// wage and wagePerSeason come from separate keys, wage and wage_season; neither is
        /// computed from the other here.
        /// </summary>
        public long wage { get; set; }
        public long wagePerSeason { get; set; }
        public Age age { get; set; }
        /// <summary>
        /// Formatted text of the born value, produced by Pro11Helper.TimeConverter; born_seconds
        /// keeps the raw number it was built from.
        /// </summary>
        public string dateOfBirth { get; set; }
        public long born_seconds;
        public Name name { get; set; }
        public long clubID { get; set; }
        public int picture { get; set; }
        public long sellPrice { get; set; }
        public string country { get; set; }
        public int shirtNumber { get; set; }
        /// <summary>
        /// The four potential values are each read from their own key, with no relation between
        /// them enforced by this code.
        /// </summary>
        public long potentialCurrent { get; set; }
        public long potentialLeft { get; set; }
        public long potentialCap { get; set; }
        public long potential { get; set; }
        public float routine { get; set; }
        public bool hasBeenReduced;
        public int rarity { get; set; }
        public string type { get; set; }
        /// <summary>
        /// Read from extra_training_cost; -1 marks a record without that key, so that 0 stays a
        /// real cost.
        /// </summary>
        public long trainingCost { get; set; }
        public TrainingArrows trainingArrows { get; set; }
        /// <summary>
        /// Null unless the record had a status object; canPlay inside it is derived during parsing,
        /// not read.
        /// </summary>
        public Status status { get; set; }

        public Club club { get; set; }
        /// <summary>
        /// Per-season block from the stats key; the flat goals, assists and similar properties
        /// below come from separate player_ keys and may hold different numbers.
        /// </summary>
        public Stats stats { get; set; }

        public PlayerTransfer playerTransfer { get; set; }

        public Transfer transfer { get; set; }

        /// <summary>
        /// True exactly when the record carried a transfer object, in which case transfer holds the
        /// listing values.
        /// </summary>
        public bool isForSale { get; set; }
        /// <summary>
        /// Read straight from is_gk; independent of type_int and of the goalkeeper skill total, so
        /// the three can disagree.
        /// </summary>
        public bool isGoalkeeper{ get; set; }
        /// <summary>
        /// Read from type_int; when the key is absent it keeps its default 0, technical_goalkeeper,
        /// which then maps type_simplified to goalkeeper.
        /// </summary>
        public PlayerType type_int { get; set; }
        /// <summary>
        /// Derived from type_int by value ranges during parsing, never read from the record.
        /// </summary>
        public PlayerTypeSimplified type_simplified { get; set; }

        /// <summary>
        /// Flat counters read from the player_-prefixed keys of the record.
        /// </summary>
        public int goals { get; set; }
        public int assists { get; set; }
        public int productivity { get; set; }
        public int cards { get; set; }
        public int mom { get; set; }
        public int rating { get; set; }
        public bool showAvgRating { get; set; }
        public float averageRating { get; set; }
        public int matches { get; set; }
        public int leagueDivision { get; set; }
        public int leagueGroup { get; set; }

        public bool ownedByYou { get; set; }
        public long time { get; set; }
        public long sold { get; set; }
        public bool is_new { get; set; }
        /// <summary>
        /// Set from the age block by a day count; stays false when the record has no age.
        /// </summary>
        public bool is_youth { get; set; }
        /// <summary>
        /// Set true only for a contract_status of retiring or retired; the parser never sets it
        /// back to false.
        /// </summary>
        public bool is_retired { get; set; }
        public string contractStatus { get; set; }
        public TrainingGains trainingGains { get; set; }
        public TrainingGainQualities trainingGainQualities { get; set; }
        public PlayerAppearance appearance { get; set; }

        /// <summary>
        /// Roles come in runs of three, technical, powerful, committed, in ascending value. The
        /// type_simplified mapping compares against the last value of each run, so inserting or
        /// reordering members shifts that mapping.
        /// </summary>
        public enum PlayerType
        {
            technical_goalkeeper = 0,
            powerful_goalkeeper = 1,
            committed_goalkeeper = 2,

            technical_defender = 3,
            powerful_defender = 4,
            committed_defender = 5,

            technical_fullback = 6,
            powerful_fullback = 7,
            committed_fullback = 8,

            technical_midfield = 9,
            powerful_midfield = 10,
            committed_midfield = 11,

            technical_winger = 12,
            powerful_winger = 13,
            committed_winger = 14,

            technical_forward = 15,
            powerful_forward = 16,
            committed_forward = 17
        }

        /// <summary>
        /// Coarse role derived from PlayerType: fullbacks count as defenders and wingers as
        /// midfielders.
        /// </summary>
        public enum PlayerTypeSimplified
        {
            goalkeeper = 0,
            defender = 1,
            midfielder = 2,
            attacker = 3
        }

        /// <summary>
        /// Position-group totals from the skill_sum keys a, m, d and g; SkillSumArray repeats them
        /// in the order attack, midfield, defense, goalkeeper.
        /// </summary>
        public class SkillSum
        {
            public int attack { get; set; }
            public int midfield { get; set; }
            public int defense { get; set; }
            public int goalkeeper { get; set; }
            public int[] SkillSumArray { get; set; }
        }

        /// <summary>
        /// canPlay is false when red is above 0, isFit is false or injury is above 0; the other
        /// members are set straight from the status keys.
        /// </summary>
        public class Status
        {
            public long injury { get; set; }
            public long injuryEnd { get; set; }
            public long ban { get; set; }
            public long banEnd { get; set; }
            public bool isFit { get; set; }
            public long yellow { get; set; }
            public long red { get; set; }
            public bool canPlay { get; set; }
        }

        /// <summary>
        /// Numeric ids and ready-made name strings are kept as sent; nothing here assembles
        /// fullName or shortName from the parts.
        /// </summary>
        public class Name
        {
            public long firstNameId { get; set; }
            public long lastNameId { get; set; }
            public string firstName { get; set; }
            public string lastName { get; set; }
            public string fullName { get; set; }
            public string shortName { get; set; }
        }

        /// <summary>
        /// Field order here differs from the record's array order; skillsArray shows the index
        /// mapping the parser uses.
        /// </summary>
        public class Skills
        {
            public int strength { get; set; }
            public int stamina { get; set; }
            public int pacing { get; set; }
            public int tackling { get; set; }
            public int positioning { get; set; }
            public int passing { get; set; }
            public int crossing { get; set; }
            public int technique { get; set; }
            public int heading { get; set; }
            public int finishing { get; set; }
        }

        /// <summary>
        /// Years, months and days are separate parts of one age, not three views of the same total;
        /// is_youth combines them into a day count.
        /// </summary>
        public class Age
        {
            public int ageInYears { get; set; }
            public int ageInMonths { get; set; }
            public int ageInDays { get; set; }
        }

        /// <summary>
        /// Filled from training_arrows using the same ten-index order as skills; entries the array
        /// lacks stay 0.
        /// </summary>
        public class TrainingArrows
        {
            public int strength { get; set; }
            public int stamina { get; set; }
            public int pacing { get; set; }
            public int tackling { get; set; }
            public int positioning { get; set; }
            public int passing { get; set; }
            public int crossing { get; set; }
            public int technique { get; set; }
            public int heading { get; set; }
            public int finishing { get; set; }
        }

        /// <summary>
        /// Per-skill gains from training_gains in the skills index order; trainigGainSum totals
        /// only the entries actually present.
        /// </summary>
        public class TrainingGains
        {
            public int strength { get; set; }
            public int stamina { get; set; }
            public int pacing { get; set; }
            public int tackling { get; set; }
            public int positioning { get; set; }
            public int passing { get; set; }
            public int crossing { get; set; }
            public int technique { get; set; }
            public int heading { get; set; }
            public int finishing { get; set; }
            public int trainigGainSum { get; set; }
        }

        /// <summary>
        /// Per-group increases from the training_skillsum_increases keys a, m, d and g, with
        /// TrainingGainQualitiesSum as their total.
        /// </summary>
        public class TrainingGainQualities
        {
            public int attack { get; set; }
            public int midfield { get; set; }
            public int defense { get; set; }
            public int goalkeeper { get; set; }
            public int TrainingGainQualitiesSum { get; set; }
        }

        /// <summary>
        /// One season's figures as sent under stats; division and group are stored as given for
        /// that block.
        /// </summary>
        public class Stats
        {
            public int season { get; set; }
            public int goals { get; set; }
            public int assists { get; set; }
            public int cards { get; set; }
            public int mom { get; set; }
            public int rating { get; set; }
            public float avg_rating { get; set; }
            public bool display_avg_rating { get; set; }
            public int matches { get; set; }
            public string type { get; set; }
            public int division { get; set; }
            public int group { get; set; }
        }

        /// <summary>
        /// Listing data read from the transfer object; every value is kept as the raw long sent,
        /// with no unit conversion.
        /// </summary>
        public class Transfer
        {
            public long price { get; set; }
            public long initial_price { get; set; }
            public long expiry { get; set; }
            public long time_left { get; set; }
            public long time_on_list { get; set; }
            public long market_price { get; set; }
            public long max_time_on_list { get; set; }
            public long min_price { get; set; }
            public long drop_per_second { get; set; }
            /// <summary>
            /// Debug text; it leaves out time_on_list and drop_per_second.
            /// </summary>
            public override string ToString()
            {
                return string.Format("[Transfer: price={0}, initial_price={1}, expiry={2}, time_left={3}, market_price={4}, max_time_on_list={5}, min_price={6}]", price, initial_price, expiry, time_left, market_price, max_time_on_list, min_price);
            }
        }

        /// <summary>
        /// Never returns null. Parsing errors are swallowed inside PlayerFromJTokenConstructor, so
        /// a bad token yields a Player holding only the keys read before the failure.
        /// </summary>
        public static Player PlayerFromToken(JToken playerData)
        {
            Player player = new Player();
            PlayerFromJTokenConstructor(playerData, player);

            return player;
        }

        public static List<Player> PlayersFromToken(JToken players)
        {
            List<Player> temp = new List<Player>();
            // The token is converted to an array first, so players must be a JSON array; each
            // element is then parsed on its own.
            JToken[] tempPlayers = players.ToObject<JToken[]>();
            foreach (JToken j in tempPlayers)
            {
                // Skips null entries and entries with no child values, such as empty objects or
                // bare numbers, so the result can be shorter than the input.
                if (j != null && j.HasValues)
                {
                    temp.Add(PlayerFromToken(j));
                }
            }
            return temp;
        }

        /// <summary>
        /// Parses each property value of the object; the property names are dropped, and the list
        /// follows the object's property order.
        /// </summary>
        public static List<Player> PlayersFromObjects(JObject players)
        {
             List<Player> temp = new List<Player>();
             foreach (var j in players)
             {
                // Same skip rule as the array version: null or childless values are left out.
                if (j.Value != null && j.Value.HasValues)
                 {
                    temp.Add(PlayerFromToken(j.Value));
                 }
             }
             return temp;
        }

        /// <summary>
        /// Runs the full player parse on the token; the returned Player has its transfer filled
        /// when the token holds a transfer object.
        /// </summary>
        public static Player TransferFromToken(JToken transferData)
        {
            return PlayerFromToken(transferData);
        }

        /// <summary>
        /// Runs the same player parse as PlayerFromToken and returns its Player.
        /// </summary>
        public static Player ClubFromToken(JToken clubdata)
        {
            return PlayerFromToken(clubdata);
        }

        /// <summary>
        /// Fills an existing player in place, key by key. Most keys are read only when the
        /// existence check passes, so on an already filled player, absent keys leave earlier values
        /// untouched. The exceptions are country, isForSale, trainingCost and type_simplified,
        /// which always get a value. Order matters where a later step reads an earlier result, as
        /// type_simplified reads type_int.
        /// </summary>
        public static void PlayerFromJTokenConstructor(JToken playerData, Player player)
        {
            // An exception anywhere inside stops parsing at that point; fields assigned before it
            // stay set and the rest keep whatever they held.
            try
            {
                if (JsonUtilityFunctions.CheckIfJTokenExists(playerData["id"]))
                {
                    // ToObject<long> converts the JSON value; a value that cannot convert throws,
                    // and the catch below ends the parse.
                    player.id = playerData["id"].ToObject<long>();
                }

                if (JsonUtilityFunctions.CheckIfJTokenExists(playerData["club_id"]))
                {
                    player.clubID = playerData["club_id"].ToObject<long>();
                }

                if (JsonUtilityFunctions.CheckIfJTokenExists(playerData["field_position"]))
                {
                    player.fieldPosition = playerData["field_position"].ToObject<string>();
                }
                if (JsonUtilityFunctions.CheckIfJTokenExists(playerData["is_gk"]))
                {
                    player.isGoalkeeper = playerData["is_gk"].ToObject<bool>();
                }
                if (JsonUtilityFunctions.CheckIfJTokenExists(playerData["fp"]))
                {
                    player.favoritePosition = playerData["fp"].ToObject<string>();
                }
                if (JsonUtilityFunctions.CheckIfJTokenExists(playerData["country"]))
                {
                    player.country = playerData["country"].ToObject<string>();
                }
                else
                {
                    // country is never left null by this step: a missing key gives the empty
                    // string.
                    player.country = string.Empty;
                }
                if (JsonUtilityFunctions.CheckIfJTokenExists(playerData["is_new"]))
                {
                    player.is_new = playerData["is_new"].ToObject<bool>();
                }
                if (JsonUtilityFunctions.CheckIfJTokenExists(playerData["skills"]))
                {
                    JToken playerSkills = playerData["skills"];
                    Skills tempSkills = new Skills();
                    // Indices follow the record's skill order, which puts heading at 4 and
                    // positioning at 5, unlike the Skills field order.
                    if (playerSkills[0] != null)
                    {
                        tempSkills.strength = playerSkills[0].ToObject<int>();
                    }
                    if (playerSkills[1] != null)
                    {
                        tempSkills.stamina = playerSkills[1].ToObject<int>();
                    }
                    if (playerSkills[2] != null)
                    {
                        tempSkills.pacing = playerSkills[2].ToObject<int>();
                    }
                    if (playerSkills[3] != null)
                    {
                        tempSkills.tackling = playerSkills[3].ToObject<int>();
                    }
                    if (playerSkills[4] != null)
                    {
                        tempSkills.heading = playerSkills[4].ToObject<int>();
                    }
                    if (playerSkills[5] != null)
                    {
                        tempSkills.positioning = playerSkills[5].ToObject<int>();
                    }
                    if (playerSkills[6] != null)
                    {
                        tempSkills.crossing = playerSkills[6].ToObject<int>();
                    }
                    if (playerSkills[7] != null)
                    {
                        tempSkills.passing = playerSkills[7].ToObject<int>();
                    }
                    if (playerSkills[8] != null)
                    {
                        tempSkills.technique = playerSkills[8].ToObject<int>();
                    }
                    if (playerSkills[9] != null)
                    {
                        tempSkills.finishing = playerSkills[9].ToObject<int>();
                    }
                    // Built from tempSkills after all reads, so a skipped index leaves 0 in its
                    // slot.
                    player.skillsArray = new int[] { tempSkills.strength, tempSkills.stamina, tempSkills.pacing, tempSkills.tackling, tempSkills.heading, tempSkills.positioning, tempSkills.crossing, tempSkills.passing, tempSkills.technique, tempSkills.finishing };
                    player.skills = tempSkills;
                }
                if (JsonUtilityFunctions.CheckIfJTokenExists(playerData["transfer"]))
                {
                    // Presence of the transfer object alone marks the player for sale; none of its
                    // fields are checked for this.
                    player.isForSale = true;

                    JToken transfer = playerData["transfer"];
                    Transfer tempTransfer = new Transfer();
                    if (JsonUtilityFunctions.CheckIfJTokenExists(transfer["price"]))
                    {
                        tempTransfer.price = transfer["price"].ToObject<long>();
                    }
                    if (JsonUtilityFunctions.CheckIfJTokenExists(transfer["initial_price"]))
                    {
                        tempTransfer.initial_price = transfer["initial_price"].ToObject<long>();
                    }
                    if (JsonUtilityFunctions.CheckIfJTokenExists(transfer["expiry"]))
                    {
                        tempTransfer.expiry = transfer["expiry"].ToObject<long>();
                    }
                    if (JsonUtilityFunctions.CheckIfJTokenExists(transfer["time_left"]))
                    {
                        tempTransfer.time_left = transfer["time_left"].ToObject<long>();
                    }
                    if (JsonUtilityFunctions.CheckIfJTokenExists(transfer["time_on_list"]))
                    {
                        tempTransfer.time_on_list = transfer["time_on_list"].ToObject<long>();
                    }
                    if (JsonUtilityFunctions.CheckIfJTokenExists(transfer["market_price"]))
                    {
                        tempTransfer.market_price = transfer["market_price"].ToObject<long>();
                    }
                    if (JsonUtilityFunctions.CheckIfJTokenExists(transfer["max_time_on_list"]))
                    {
                        tempTransfer.max_time_on_list = transfer["max_time_on_list"].ToObject<long>();
                    }
                    if (JsonUtilityFunctions.CheckIfJTokenExists(transfer["min_price"]))
                    {
                        tempTransfer.min_price = transfer["min_price"].ToObject<long>();
                    }
                    if (JsonUtilityFunctions.CheckIfJTokenExists(transfer["drop_per_second"]))
                    {
                        tempTransfer.drop_per_second = transfer["drop_per_second"].ToObject<long>();
                    }

                    player.transfer = tempTransfer;
                }
                else
                {
                    // Cleared explicitly, so refilling an existing player with a record lacking
                    // transfer drops an earlier for-sale flag.
                    player.isForSale = false;
                }
                if (JsonUtilityFunctions.CheckIfJTokenExists(playerData["skill_sum"]))
                {
                    JToken skillsum = playerData["skill_sum"];
                    SkillSum tempSkill = new SkillSum();
                    // A missing group key gives 0 explicitly, which the top-skill choice below
                    // relies on.
                    if (JsonUtilityFunctions.CheckIfJTokenExists(skillsum["a"]))
                    {
                        tempSkill.attack = skillsum["a"].ToObject<int>();
                    }
                    else
                    {
                        tempSkill.attack = 0;
                    }
                    if (JsonUtilityFunctions.CheckIfJTokenExists(skillsum["m"]))
                    {
                        tempSkill.midfield = skillsum["m"].ToObject<int>();
                    }
                    else
                    {
                        tempSkill.midfield = 0;
                    }
                    if (JsonUtilityFunctions.CheckIfJTokenExists(skillsum["d"]))
                    {
                        tempSkill.defense = skillsum["d"].ToObject<int>();
                    }
                    else
                    {
                        tempSkill.defense = 0;
                    }
                    if (JsonUtilityFunctions.CheckIfJTokenExists(skillsum["g"]))
                    {
                        tempSkill.goalkeeper = skillsum["g"].ToObject<int>();
                        // A present but zero g becomes 1, so any record with the g key counts as a
                        // goalkeeper in the choice below; only a missing g leaves 0.
                        if (tempSkill.goalkeeper == 0)
                        {
                            tempSkill.goalkeeper = 1;
                        }
                    }
                    else
                    {
                        tempSkill.goalkeeper = 0;
                    }

                    // Array order attack, midfield, defense, goalkeeper is fixed here.
                    tempSkill.SkillSumArray = new int[] { tempSkill.attack, tempSkill.midfield, tempSkill.defense, tempSkill.goalkeeper };
                    player.skillSum = tempSkill;
                    // A non-zero goalkeeper total always wins. Otherwise ties favour attack over
                    // midfield and defense, and midfield over defense: a=50, m=50, d=40 gives 50
                    // from attack; a=30, m=40, d=40 gives midfield; a=30, m=35, d=40 gives
                    // defense.
                    if (tempSkill.goalkeeper != 0)
                    {
                        player.topSkillValue = tempSkill.goalkeeper;
                    }
                    else if (tempSkill.attack >= tempSkill.midfield && tempSkill.attack >= tempSkill.defense)
                    {
                        player.topSkillValue = tempSkill.attack;
                    }
                    else if (tempSkill.midfield > tempSkill.attack && tempSkill.midfield >= tempSkill.defense)
                    {
                        player.topSkillValue = tempSkill.midfield;
                    }
                    else
                    {
                        player.topSkillValue = tempSkill.defense;
                    }
                }
                if (JsonUtilityFunctions.CheckIfJTokenExists(playerData["wage"]))
                {
                    player.wage = playerData["wage"].ToObject<long>();
                }
                if (JsonUtilityFunctions.CheckIfJTokenExists(playerData["wage_season"]))
                {
                    player.wagePerSeason = playerData["wage_season"].ToObject<long>();
                }
                if (JsonUtilityFunctions.CheckIfJTokenExists(playerData["age"]))
                {
                    JToken ageToken = playerData["age"];
                    Age tempAge = new Age();
                    // Each age part is optional; a missing part counts as 0 in the day total
                    // below.
                    if (JsonUtilityFunctions.CheckIfJTokenExists(ageToken["years"]))
                    {
                        tempAge.ageInYears = ageToken["years"].ToObject<int>();
                    }
                    if (JsonUtilityFunctions.CheckIfJTokenExists(ageToken["months"]))
                    {
                        tempAge.ageInMonths = ageToken["months"].ToObject<int>();
                    }
                    if (JsonUtilityFunctions.CheckIfJTokenExists(ageToken["days"]))
                    {
                        tempAge.ageInDays = ageToken["days"].ToObject<int>();
                    }
                    player.age = tempAge;

                    // Approximates age in days with 365.25 days per year and 30.44 per month,
                    // truncated to int. For example, 17 years, 0 months, 0 days gives 6209, so
                    // is_youth; 18 years gives 6574, so not.
                    int totalDays = (int)(player.age.ageInYears * 365.25f + player.age.ageInMonths * 30.44f + player.age.ageInDays);
                    if (totalDays <= 6278)
                    {
                        player.is_youth = true;
                    }
                    else
                    {
                        player.is_youth = false;
                    }
                }
                if (JsonUtilityFunctions.CheckIfJTokenExists(playerData["contract_status"]))
                {
                    player.contractStatus = playerData["contract_status"].ToObject<string>();
                    // The match is exact and case-sensitive; any other status leaves is_retired as
                    // it was.
                    if (player.contractStatus.Equals("retiring") || player.contractStatus.Equals("retired"))
                    {
                        player.is_retired = true;
                    }
                }
                if (JsonUtilityFunctions.CheckIfJTokenExists(playerData["born"]))
                {
                    // Raw value kept alongside the formatted text built from the same key.
                    player.born_seconds = playerData["born"].ToObject<long>();
                    player.dateOfBirth = Pro11Helper.TimeConverter(playerData["born"].ToObject<long>(), Pro11Helper.TimeConvertOptionsEnum.HourMinuteDateMonthYear, false);
                }
                // Each name part is optional; a name object with none of them still produces an
                // empty Name rather than null.
                if (JsonUtilityFunctions.CheckIfJTokenExists(playerData["name"]))
                {
                    JToken name = playerData["name"];
                    Name tempName = new Name();
                    if (JsonUtilityFunctions.CheckIfJTokenExists(name["first_name_id"]))
                    {
                        tempName.firstNameId = name["first_name_id"].ToObject<long>();
                    }
                    if (JsonUtilityFunctions.CheckIfJTokenExists(name["last_name_id"]))
                    {
                        tempName.lastNameId = name["last_name_id"].ToObject<long>();
                    }
                    if (JsonUtilityFunctions.CheckIfJTokenExists(name["first_name"]))
                    {
                        tempName.firstName = name["first_name"].ToObject<string>();
                    }
                    if (JsonUtilityFunctions.CheckIfJTokenExists(name["last_name"]))
                    {
                        tempName.lastName = name["last_name"].ToObject<string>();
                    }
                    if (JsonUtilityFunctions.CheckIfJTokenExists(name["full_name"]))
                    {
                        tempName.fullName = name["full_name"].ToObject<string>();
                    }
                    if (JsonUtilityFunctions.CheckIfJTokenExists(name["short_name"]))
                    {
                        tempName.shortName = name["short_name"].ToObject<string>();
                    }
                    player.name = tempName;
                }
                if (JsonUtilityFunctions.CheckIfJTokenExists(playerData["picture"]))
                {
                    player.picture = playerData["picture"].ToObject<int>();
                }
                if (JsonUtilityFunctions.CheckIfJTokenExists(playerData["sell_price"]))
                {
                    player.sellPrice = playerData["sell_price"].ToObject<long>();
                }
                // Reads country a second time; when the key is missing, the empty string set
                // earlier stays.
                if (JsonUtilityFunctions.CheckIfJTokenExists(playerData["country"]))
                {
                    player.country = playerData["country"].ToObject<string>();
                }
                if (JsonUtilityFunctions.CheckIfJTokenExists(playerData["shirt_number"]))
                {
                    player.shirtNumber = playerData["shirt_number"].ToObject<int>();
                }
                if (JsonUtilityFunctions.CheckIfJTokenExists(playerData["potential_current"]))
                {
                    player.potentialCurrent = playerData["potential_current"].ToObject<long>();
                }
                if (JsonUtilityFunctions.CheckIfJTokenExists(playerData["potential_left"]))
                {
                    player.potentialLeft = playerData["potential_left"].ToObject<long>();
                }
                if (JsonUtilityFunctions.CheckIfJTokenExists(playerData["potential_cap"]))
                {
                    player.potentialCap = playerData["potential_cap"].ToObject<long>();
                }
                if (JsonUtilityFunctions.CheckIfJTokenExists(playerData["potential"]))
                {
                    player.potential = playerData["potential"].ToObject<long>();
                }
                if (JsonUtilityFunctions.CheckIfJTokenExists(playerData["routine"]))
                {
                    player.routine = playerData["routine"].ToObject<float>();
                }
                if (JsonUtilityFunctions.CheckIfJTokenExists(playerData["status"]))
                {
                    JToken st = playerData["status"];
                    Status s = new Status();
                    // Starts true and is turned off only by the check after all status keys are
                    // read.
                    s.canPlay = true;
                    if (JsonUtilityFunctions.CheckIfJTokenExists(st["injury"]))
                    {
                        s.injury = st["injury"].ToObject<long>();
                    }
                    else
                    {
                        s.injury = 0;
                    }
                    // No fallback here: a status block without is_fit leaves isFit false, which
                    // makes canPlay false below.
                    if (JsonUtilityFunctions.CheckIfJTokenExists(st["is_fit"]))
                    {
                        s.isFit = st["is_fit"].ToObject<bool>();
                    }
                    if (JsonUtilityFunctions.CheckIfJTokenExists(st["yellow"]))
                    {
                        s.yellow = st["yellow"].ToObject<long>();
                    }
                    else
                    {
                        s.yellow = 0;
                    }
                    if (JsonUtilityFunctions.CheckIfJTokenExists(st["red"]))
                    {
                        s.red = st["red"].ToObject<long>();
                    }
                    else
                    {
                        s.red = 0;
                    }
                    if (JsonUtilityFunctions.CheckIfJTokenExists(st["injury_end"]))
                    {
                        s.injuryEnd = st["injury_end"].ToObject<long>();
                    }
                    else
                    {
                        s.injuryEnd = 0;
                    }
                    // For example, red 0, isFit true and injury 0 keep canPlay true; yellow and
                    // injuryEnd do not affect the result.
                    if (s.red > 0 || !s.isFit || s.injury > 0)
                    {
                        s.canPlay = false;
                    }
                    player.status = s;
                }
                if (JsonUtilityFunctions.CheckIfJTokenExists(playerData["rarity"]))
                {
                    player.rarity = playerData["rarity"].ToObject<int>();
                }
                // type is the raw text label, while type_int drives the enum and the derived role.
                if (JsonUtilityFunctions.CheckIfJTokenExists(playerData["type"]))
                {
                    player.type = playerData["type"].ToObject<string>();
                }
                if (JsonUtilityFunctions.CheckIfJTokenExists(playerData["type_int"]))
                {
                    // A numeric value converts to the PlayerType with that value; a number with no
                    // named member is still stored, and the range checks below still classify it.
                    player.type_int = playerData["type_int"].ToObject<PlayerType>();
                }

                // Runs even when type_int was absent. The thresholds are the last member of each
                // role run: 0 to 2 goalkeeper, 3 to 8 defender, 9 to 14 midfielder, anything above
                // attacker; 16 gives attacker.
                if (player.type_int <= PlayerType.committed_goalkeeper)
                {
                    player.type_simplified = PlayerTypeSimplified.goalkeeper;
                }
                else if (player.type_int <= PlayerType.committed_fullback)
                {
                    player.type_simplified = PlayerTypeSimplified.defender;
                }
                else if (player.type_int <= PlayerType.committed_winger)
                {
                    player.type_simplified = PlayerTypeSimplified.midfielder;
                }
                else
                {
                    player.type_simplified = PlayerTypeSimplified.attacker;
                }

                if (JsonUtilityFunctions.CheckIfJTokenExists(playerData["extra_training_cost"]))
                {
                    player.trainingCost = playerData["extra_training_cost"].ToObject<long>();
                }
                else
                {
                    player.trainingCost = -1;
                }
                if (JsonUtilityFunctions.CheckIfJTokenExists(playerData["training_gains"]))
                {
                    // Converted to a JArray, so training_gains must be an array; a shorter array
                    // fills only its leading skills, in the skills index order.
                    JArray gains = playerData["training_gains"].ToObject<JArray>();
                    TrainingGains tempTrainingGains = new TrainingGains();

                    int trainigGainSum = 0;

                    // Each index is bounds-checked, so any length up to ten is accepted; entries
                    // past index 9 are ignored.
                    if (gains.Count > 0)
                    {
                        if (gains.Count > 0 && gains[0] != null)
                        {
                            tempTrainingGains.strength = gains[0].ToObject<int>();
                            trainigGainSum += tempTrainingGains.strength;
                        }
                        if (gains.Count > 1 && gains[1] != null)
                        {
                            tempTrainingGains.stamina = gains[1].ToObject<int>();
                            trainigGainSum += tempTrainingGains.stamina;
                        }
                        if (gains.Count > 2 && gains[2] != null)
                        {
                            tempTrainingGains.pacing = gains[2].ToObject<int>();
                            trainigGainSum += tempTrainingGains.pacing;
                        }
                        if (gains.Count > 3 && gains[3] != null)
                        {
                            tempTrainingGains.tackling = gains[3].ToObject<int>();
                            trainigGainSum += tempTrainingGains.tackling;
                        }
                        if (gains.Count > 4 && gains[4] != null)
                        {
                            tempTrainingGains.heading = gains[4].ToObject<int>();
                            trainigGainSum += tempTrainingGains.heading;
                        }
                        if (gains.Count > 5 && gains[5] != null)
                        {
                            tempTrainingGains.positioning = gains[5].ToObject<int>();
                            trainigGainSum += tempTrainingGains.positioning;
                        }
                        if (gains.Count > 6 && gains[6] != null)
                        {
                            tempTrainingGains.crossing = gains[6].ToObject<int>();
                            trainigGainSum += tempTrainingGains.crossing;
                        }
                        if (gains.Count > 7 && gains[7] != null)
                        {
                            tempTrainingGains.passing = gains[7].ToObject<int>();
                            trainigGainSum += tempTrainingGains.passing;
                        }
                        if (gains.Count > 8 && gains[8] != null)
                        {
                            tempTrainingGains.technique = gains[8].ToObject<int>();
                            trainigGainSum += tempTrainingGains.technique;
                        }
                        if (gains.Count > 9 && gains[9] != null)
                        {
                            tempTrainingGains.finishing = gains[9].ToObject<int>();
                            trainigGainSum += tempTrainingGains.finishing;
                        }
                    }
                    
                    // Total of the entries read. For example, [1, 0, 2] sets strength 1, stamina
                    // 0, pacing 2 and a total of 3.
                    tempTrainingGains.trainigGainSum = trainigGainSum;
                    player.trainingGains = tempTrainingGains;
                }

                if (JsonUtilityFunctions.CheckIfJTokenExists(playerData["training_skillsum_increases"]))
                {
                    JToken trainingGainq = playerData["training_skillsum_increases"];

                    // An empty object leaves trainingGainQualities null rather than a zeroed
                    // instance.
                    if (trainingGainq.HasValues)
                    {
                        TrainingGainQualities tempTrainingGainsq = new TrainingGainQualities();

                        int sumOfTrainingGainq = 0;

                        if (JsonUtilityFunctions.CheckIfJTokenExists(trainingGainq["a"]))
                        {
                            tempTrainingGainsq.attack = trainingGainq["a"].ToObject<int>();
                        }
                        // Added after each optional read, so a missing key adds 0. For example,
                        // a=2, m=1 and no d or g give a total of 3.
                        sumOfTrainingGainq += tempTrainingGainsq.attack;
                        if (JsonUtilityFunctions.CheckIfJTokenExists(trainingGainq["m"]))
                        {
                            tempTrainingGainsq.midfield = trainingGainq["m"].ToObject<int>();
                        }
                        sumOfTrainingGainq += tempTrainingGainsq.midfield;
                        if (JsonUtilityFunctions.CheckIfJTokenExists(trainingGainq["d"]))
                        {
                            tempTrainingGainsq.defense = trainingGainq["d"].ToObject<int>();
                        }
                        sumOfTrainingGainq += tempTrainingGainsq.defense;
                        if (JsonUtilityFunctions.CheckIfJTokenExists(trainingGainq["g"]))
                        {
                            tempTrainingGainsq.goalkeeper = trainingGainq["g"].ToObject<int>();
                        }
                        sumOfTrainingGainq += tempTrainingGainsq.goalkeeper;

                        tempTrainingGainsq.TrainingGainQualitiesSum = sumOfTrainingGainq;
                        player.trainingGainQualities = tempTrainingGainsq;
                    }
                }
                if (JsonUtilityFunctions.CheckIfJTokenExists(playerData["training_arrows"]))
                {
                    JArray arrows = playerData["training_arrows"].ToObject<JArray>();
                    TrainingArrows tempArrows = new TrainingArrows();

                    // Same bounds-checked index order as training_gains, without a total.
                    if (arrows.Count > 0)
                    {
                        if (arrows.Count > 0 && arrows[0] != null)
                        {
                            tempArrows.strength = arrows[0].ToObject<int>();
                        }
                        if (arrows.Count > 1 && arrows[1] != null)
                        {
                            tempArrows.stamina = arrows[1].ToObject<int>();
                        }
                        if (arrows.Count > 2 && arrows[2] != null)
                        {
                            tempArrows.pacing = arrows[2].ToObject<int>();
                        }
                        if (arrows.Count > 3 && arrows[3] != null)
                        {
                            tempArrows.tackling = arrows[3].ToObject<int>();
                        }
                        if (arrows.Count > 4 && arrows[4] != null)
                        {
                            tempArrows.heading = arrows[4].ToObject<int>();
                        }
                        if (arrows.Count > 5 && arrows[5] != null)
                        {
                            tempArrows.positioning = arrows[5].ToObject<int>();
                        }
                        if (arrows.Count > 6 && arrows[6] != null)
                        {
                            tempArrows.crossing = arrows[6].ToObject<int>();
                        }
                        if (arrows.Count > 7 && arrows[7] != null)
                        {
                            tempArrows.passing = arrows[7].ToObject<int>();
                        }
                        if (arrows.Count > 8 && arrows[8] != null)
                        {
                            tempArrows.technique = arrows[8].ToObject<int>();
                        }
                        if (arrows.Count > 9 && arrows[9] != null)
                        {
                            tempArrows.finishing = arrows[9].ToObject<int>();
                        }
                    }
                    player.trainingArrows = tempArrows;
                }
                if (JsonUtilityFunctions.CheckIfJTokenExists(playerData["club"]))
                {
                    JToken clubdata = playerData["club"];
                    // Nested club data is parsed by Club's own routine; an exception from it also
                    // ends this parse, through the outer catch.
                    Club tempClub = Club.ClubFromToken(clubdata);
                    player.club = tempClub;
                }
                if (JsonUtilityFunctions.CheckIfJTokenExists(playerData["history"]))
                {
                    JToken history = playerData["history"];
                    // The history key fills playerTransfer, a different type from the transfer
                    // listing read above.
                    PlayerTransfer tempTransfer = PlayerTransfer.TransferFromToken(history);
                    player.playerTransfer = tempTransfer;
                }
                if (JsonUtilityFunctions.CheckIfJTokenExists(playerData["player_goals"]))
                {
                    player.goals = playerData["player_goals"].ToObject<int>();
                }
                if (JsonUtilityFunctions.CheckIfJTokenExists(playerData["player_assists"]))
                {
                    player.assists = playerData["player_assists"].ToObject<int>();
                }
                if (JsonUtilityFunctions.CheckIfJTokenExists(playerData["player_productivity"]))
                {
                    player.productivity = playerData["player_productivity"].ToObject<int>();
                }
                if (JsonUtilityFunctions.CheckIfJTokenExists(playerData["player_cards"]))
                {
                    player.cards = playerData["player_cards"].ToObject<int>();
                }
                if (JsonUtilityFunctions.CheckIfJTokenExists(playerData["player_mom"]))
                {
                    player.mom = playerData["player_mom"].ToObject<int>();
                }
                if (JsonUtilityFunctions.CheckIfJTokenExists(playerData["player_rating"]))
                {
                    player.rating = playerData["player_rating"].ToObject<int>();
                }
                if (JsonUtilityFunctions.CheckIfJTokenExists(playerData["display_league_avg_rating"]))
                {
                    player.showAvgRating = playerData["display_league_avg_rating"].ToObject<bool>();
                }
                if (JsonUtilityFunctions.CheckIfJTokenExists(playerData["player_average_rating"]))
                {
                    player.averageRating = playerData["player_average_rating"].ToObject<float>();
                }
                if (JsonUtilityFunctions.CheckIfJTokenExists(playerData["player_matches"]))
                {
                    player.matches = playerData["player_matches"].ToObject<int>();
                }
                if (JsonUtilityFunctions.CheckIfJTokenExists(playerData["league_division"]))
                {
                    player.leagueDivision = playerData["league_division"].ToObject<int>();
                }
                if (JsonUtilityFunctions.CheckIfJTokenExists(playerData["league_group"]))
                {
                    player.leagueGroup = playerData["league_group"].ToObject<int>();
                }
                if (JsonUtilityFunctions.CheckIfJTokenExists(playerData["time"]))
                {
                    // time and sold are stored as raw longs without conversion.
                    player.time = playerData["time"].ToObject<long>();
                }
                if (JsonUtilityFunctions.CheckIfJTokenExists(playerData["sold"]))
                {
                    player.sold = playerData["sold"].ToObject<long>();
                }
                if (JsonUtilityFunctions.CheckIfJTokenExists(playerData["stats"]))
                {
                    JToken stats = playerData["stats"];
                    // Each stats key is read independently; missing ones stay 0, null or false.
                    Stats tempStats = new Stats();
                    if (JsonUtilityFunctions.CheckIfJTokenExists(stats["season"]))
                    {
                        tempStats.season = stats["season"].ToObject<int>();
                    }
                    if (JsonUtilityFunctions.CheckIfJTokenExists(stats["goals"]))
                    {
                        tempStats.goals = stats["goals"].ToObject<int>();
                    }
                    if (JsonUtilityFunctions.CheckIfJTokenExists(stats["assists"]))
                    {
                        tempStats.assists = stats["assists"].ToObject<int>();
                    }
                    if (JsonUtilityFunctions.CheckIfJTokenExists(stats["cards"]))
                    {
                        tempStats.cards = stats["cards"].ToObject<int>();
                    }
                    if (JsonUtilityFunctions.CheckIfJTokenExists(stats["mom"]))
                    {
                        tempStats.mom = stats["mom"].ToObject<int>();
                    }
                    if (JsonUtilityFunctions.CheckIfJTokenExists(stats["rating"]))
                    {
                        tempStats.rating = stats["rating"].ToObject<int>();
                    }
                    if (JsonUtilityFunctions.CheckIfJTokenExists(stats["avg_rating"]))
                    {
                        tempStats.avg_rating = stats["avg_rating"].ToObject<float>();
                    }
                    if (JsonUtilityFunctions.CheckIfJTokenExists(stats["display_avg_rating"]))
                    {
                        tempStats.display_avg_rating = stats["display_avg_rating"].ToObject<bool>();
                    }
                    if (JsonUtilityFunctions.CheckIfJTokenExists(stats["matches"]))
                    {
                        tempStats.matches = stats["matches"].ToObject<int>();
                    }
                    if (JsonUtilityFunctions.CheckIfJTokenExists(stats["type"]))
                    {
                        tempStats.type = stats["type"].ToObject<string>();
                    }
                    if (JsonUtilityFunctions.CheckIfJTokenExists(stats["division"]))
                    {
                        tempStats.division = stats["division"].ToObject<int>();
                    }
                    if (JsonUtilityFunctions.CheckIfJTokenExists(stats["group"]))
                    {
                        tempStats.group = stats["group"].ToObject<int>();
                    }

                    player.stats = tempStats;
                }
                if(JsonUtilityFunctions.CheckIfJTokenExists(playerData["appearance"])) {
                    // Appearance parsing is handed to PlayerAppearance.FromJToken.
                    player.appearance = PlayerAppearance.FromJToken(playerData["appearance"]);
                }
            }
            catch (Exception e)
            {
                // Errors are logged only when Config.DEBUG is on, and then only the stack trace,
                // not the message; otherwise the caller gets no signal of the failure.
                if (Config.DEBUG)
                {
                    Debug.LogError("Construct player error " + e.StackTrace);
                }
            }
        }

        /// <summary>
        /// Highest of the four group totals. Unlike topSkillValue it gives the goalkeeper total no
        /// priority. It needs skillSum, which is set only when the record had skill_sum; with
        /// skillSum null the member access throws.
        /// </summary>
        public int GetBestQualityVal()
        {
            return Mathf.Max(new int[]{skillSum.attack, skillSum.midfield, skillSum.defense, skillSum.goalkeeper});
        }

        /// <summary>
        /// Maps the highest group total to a code, checking attack, midfield, defense, goalkeeper
        /// in that order, so ties go to the earlier group: a=60, m=60, d=40, g=0 returns 1. Like
        /// GetBestQualityVal, it needs skillSum to be set.
        /// </summary>
        public int FieldPosToInt()
        {
            if(Mathf.Max(new int[]{skillSum.attack, skillSum.midfield, skillSum.defense, skillSum.goalkeeper}) == skillSum.attack){
                return 1; // FWD
            } else if(Mathf.Max(new int[]{skillSum.attack, skillSum.midfield, skillSum.defense, skillSum.goalkeeper}) == skillSum.midfield) {
                return 2; // MID
            } else if(Mathf.Max(new int[]{skillSum.attack, skillSum.midfield, skillSum.defense, skillSum.goalkeeper}) == skillSum.defense) {
                return 3; // DEF
            } else if(Mathf.Max(new int[]{skillSum.attack, skillSum.midfield, skillSum.defense, skillSum.goalkeeper}) == skillSum.goalkeeper) {
                return 4; // GK
            } else{
                return 0;
            }
        }

        /// <summary>
        /// Shallow copy through MemberwiseClone: value members are copied, but nested objects and
        /// arrays such as skills, skillsArray, status, transfer and club are shared, so changing
        /// their contents through the clone also changes the original.
        /// </summary>
        public Player Clone()
        {
            Player retVal = (Player) MemberwiseClone();
            return retVal;
        }
    }
}
