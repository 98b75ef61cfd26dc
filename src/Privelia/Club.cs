/*
 * Club is a plain data model that is filled from Newtonsoft JSON tokens and read by other code
 * through its public properties. ClubFromToken(JToken) creates an empty Club and hands it to the
 * two-argument overload, which copies each known key into a property only when CheckIfJTokenExists
 * accepts that key. ClubsFromToken and ClubsFromObj run the same parser over every usable entry of
 * a JSON array or object. The static helpers turn the league codes "ll", "sl" and "pd" into
 * LeaguelLevelType values, icons and localized division labels, and turn the enum back into a
 * code. Clone returns a shallow copy.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;
using UnityEngine;

namespace Privelia
{
	/// <summary>
	/// One club as the client sees it, built mainly by the static parsers below; nested objects
	/// stay null until their JSON key is seen.
	/// </summary>
	public class Club
	{
		//User id to which this club belongs
		public long userId{ get; set; }
		public long id{ get; set; }

		public string name{ get; set; }

		public string nameShort{ get; set; }

		public string nameMed{ get; set; }

		public Franchise franchise{ get; set; }

		public long franchiseId{ get; set; }

		public string managerName{ get; set; }

		public string managerCountry{ get; set; }

		public int fans{ get; set; }

		public string fanclub{ get; set; }

		public long cash{ get; set; }

		public string country{ get; set; }

		public int division { get; set; }

		public int group { get; set; }

		public int status { get; set; }

		public int league_level{ get; set; }

		public int league_division{ get; set; }
		/// <summary>
		/// Worked out from the "league_type" code together with league_division, not read directly;
		/// see the switch in ClubFromToken.
		/// </summary>
		public Club.LeaguelLevelType league_type{ get; set; }
		/// <summary>
		/// Keeps the raw code exactly as received, even when the code is unknown and league_type
		/// has fallen back to normal.
		/// </summary>
		public string LeagueLevelTypeAbbr{ get; set; }

		public int reputation_level{ get; set; }

		public long created{ get; set; }

		public string createdString{ get; set; }

		/// <summary>
		/// Set on every parse: true when "league_type" was present and false otherwise, so it tells
		/// whether league_type and LeagueLevelTypeAbbr came from this token.
		/// </summary>
		public bool hasLeagueType{ get; set; }

		public int cup{ get; set; }

		public int cl{ get; set; }

		public string stadium { get; set; }

		public string city { get; set; }

		public bool is_facebook_friend{ get; set; }

		public string facebook_id{ get; set; }

		public string facebook_name{ get; set; }

		public bool has_profile_image{ get; set; }

		//Returned from manager profile to find position in the respective club list
		public int listRank{ get; set; }

		public bool isOwnClub{ get; set; }

		public bool isBlocked{ get; set; }

		//Sponsor status to show sponsor icon.
		public int sponsor{ get; set; }

		//Sponsor expiry.
		public int sponsorExpiry{ get; set; }

		/// <summary>
		/// Filled from the "team_strength" object, whose single-letter keys a, m, d and g map to
		/// attacking, midfeilding, defending and goalkeeping.
		/// </summary>
		public Strenght strenght{ get; set; }

		public ClubKit kit{ get; set; }

		public FullClubKit kits{ get; set; }

		//Ranking
		public Rank ranks{get; set;}

		//Reputation
		public ReputationNextLevel reputationNextLevel{ get; set;}

		//Club form - (match1, match2, match3, match4,match5)
		public Club_form club_form{ get; set; }

		//League Stats 
		public League_info league_info{ get; set; }

		//Manager level for an specific club
		public Manager_level manager_level{ get; set; }

		/// <summary>
		/// Built from a two-element JSON array read by position rather than from a keyed object.
		/// </summary>
		public class ReputationNextLevel
		{
			public ReputationNextLevel(){}

			public int currentExperience{ get; set; }

			public int nextLevelExperience{ get; set; }
		}

		public class Strenght
		{
			public Strenght(){}

			public int goalkeeping{ get; set; }

			public int defending { get; set; }

			public int midfeilding { get; set; }

			public int attacking { get; set; }
		}

		public class Rank
		{
			public Rank(){}

			public int world{ get; set; }

			public int country{ get; set; }

			public int club{ get; set; }
		}

		/// <summary>
		/// Parsed by hand from "manager_level"; the JSON key "available_boosters" feeds
		/// boostersAvailable.
		/// </summary>
		public class Manager_level
		{
			public Manager_level(){}

			public long xp{ get; set; }

			//{"level":6,"xp":7500}
			public LevelInfo current { get; set; }

			public LevelInfo next { get; set; }

			public int percent{ get; set; }

			public int spent_levels{ get; set; }

			public int boostersAvailable{ get; set; }
		}

		public class LevelInfo
		{
			public LevelInfo(){}

			public int level{ get; set; }

			public long xp{ get; set; }
		}

		/// <summary>
		/// Holds five result slots; the parser sets every slot, using outcome.na where the array
		/// has no entry.
		/// </summary>
		public class Club_form
		{
			public Club_form(){}

			public outcome Match1 { get; set; }

			public outcome Match2 { get; set; }

			public outcome Match3 { get; set; }

			public outcome Match4 { get; set; }

			public outcome Match5 { get; set; }
		}

		public class League_info
		{
			public League_info(){}

			public int position { get; set; }

			public int won { get; set; }

			public int lost { get; set; }

			public int drawn { get; set; }

			public int points { get; set; }

			public int goals { get; set; }

			public int goals_against { get; set; }

			public int games_played { get; set; }

		}

		/// <summary>
		/// The numbers rise from normal to gold, but the parser assigns members only by name, so
		/// code that depends on the order should rely on these explicit values.
		/// </summary>
		public enum LeaguelLevelType
		{
			normal = 1,
			bronze = 2,
			silver = 3,
			gold = 4
		}

		/// <summary>
		/// Integers from the club_form array are cast straight to this enum, so a number other than
		/// -1, 0, 1 or 3 is stored as an unnamed value and is not rejected.
		/// </summary>
		public enum outcome
		{
			na = -1,
			loss = 0,
			draw = 1,
			win = 3
		}

		public Club()
		{
		}

		/// <summary>
		/// Convenience wrapper that always returns a new Club, even if parsing stopped early inside
		/// the overload.
		/// </summary>
		public static Club ClubFromToken (JToken clubdata)
		{
			Club club = new Club ();
			ClubFromToken (clubdata, club);
			return club;
		}

		/// <summary>
		/// Converts the token to an array and keeps its order, but leaves out null entries and
		/// entries without child values, such as an empty object or a bare number; [{...}, {},
		/// {...}] gives two clubs.
		/// </summary>
		public static List<Club> ClubsFromToken(JToken clubs){
			var returnClubs = new List<Club> ();

			// ToObject<JToken[]> expects an array token; any other shape makes the conversion
			// throw here, and nothing in this method catches it.
			var jsonData = clubs.ToObject<JToken[]>();
			foreach (JToken clubData in jsonData) { 
				if (clubData != null && clubData.HasValues) {
					returnClubs.Add(ClubFromToken(clubData)); 
				}
			}
			return returnClubs;
		}

		/// <summary>
		/// Walks the object's properties and parses only their values, so the property names, such
		/// as ids used as keys, are dropped. Empty or null values are skipped just as in
		/// ClubsFromToken.
		/// </summary>
		public static List<Club> ClubsFromObj (JObject clubs)
		{
			var returnClubs = new List<Club> ();

			foreach (var clubData in clubs) {
				if (clubData.Value != null && clubData.Value.HasValues) {
					returnClubs.Add (ClubFromToken (clubData.Value));
				}
			}
			return returnClubs;
		}

		/// <summary>
		/// Fills the given club in place, so a key missing from the token leaves that property's
		/// earlier value untouched, except for hasLeagueType and club_form, which are always
		/// reassigned. If a conversion throws, every property set before that point keeps its new
		/// value and every later one is left alone.
		/// </summary>
		public static void ClubFromToken (JToken clubdata, Club club)
		{
			try {
				if (JsonUtilityFunctions.CheckIfJTokenExists(clubdata ["franchise"])) {
					club.franchise = Franchise.FranchiseFromToken (clubdata ["franchise"]);
				}
				if (JsonUtilityFunctions.CheckIfJTokenExists(clubdata ["user_id"])) {
					club.userId = clubdata ["user_id"].ToObject<long> ();
				}
				if (JsonUtilityFunctions.CheckIfJTokenExists(clubdata ["id"])) {
					club.id = clubdata ["id"].ToObject<long> ();
				}
				if (JsonUtilityFunctions.CheckIfJTokenExists(clubdata ["name"])) {
					club.name = clubdata ["name"].ToObject<string> ();
				}
				if (JsonUtilityFunctions.CheckIfJTokenExists(clubdata ["name_short"])) {
					club.nameShort = clubdata ["name_short"].ToObject<string> ();
				}
				if (JsonUtilityFunctions.CheckIfJTokenExists(clubdata ["name_medium"])) {
					club.nameMed = clubdata ["name_medium"].ToObject<string> ();
				}
				if (JsonUtilityFunctions.CheckIfJTokenExists(clubdata ["franchise_id"])) {
					club.franchiseId = clubdata ["franchise_id"].ToObject<long> ();
				}
				if (JsonUtilityFunctions.CheckIfJTokenExists(clubdata ["manager_name"])) {
					club.managerName = clubdata ["manager_name"].ToObject<string> ();
				}
				if (JsonUtilityFunctions.CheckIfJTokenExists(clubdata ["manager_country"])) {
					club.managerCountry = clubdata ["manager_country"].ToObject<string> ();
				}
				if (JsonUtilityFunctions.CheckIfJTokenExists(clubdata ["fans"])) {
					club.fans = clubdata ["fans"].ToObject<int> ();
				}
				if (JsonUtilityFunctions.CheckIfJTokenExists(clubdata ["fanclub"])) {
					club.fanclub = clubdata ["fanclub"].ToObject<string> ();
				}
				if (JsonUtilityFunctions.CheckIfJTokenExists(clubdata ["stadium"])) {
					club.stadium = clubdata ["stadium"].ToObject<string> ();
				}
				if (JsonUtilityFunctions.CheckIfJTokenExists(clubdata ["city"])) {
					club.city = clubdata ["city"].ToObject<string> ();
				}
				if (JsonUtilityFunctions.CheckIfJTokenExists(clubdata ["cash"])) {
					club.cash = clubdata ["cash"].ToObject<long> ();
				}
				if (JsonUtilityFunctions.CheckIfJTokenExists(clubdata ["country"])) {
					// ToLower uses the current culture, so the stored country code is lower case,
					// for example "DE" becomes "de".
					club.country = clubdata ["country"].ToObject<string> ().ToLower ();
				}
				if (JsonUtilityFunctions.CheckIfJTokenExists(clubdata ["division"])) {
					club.division = clubdata ["division"].ToObject<int> ();
				}
				if (JsonUtilityFunctions.CheckIfJTokenExists(clubdata ["group"])) {
					club.group = clubdata ["group"].ToObject<int> ();
				}
				if (JsonUtilityFunctions.CheckIfJTokenExists(clubdata ["status"])) {
					club.status = clubdata ["status"].ToObject<int> ();
				}
				// This read must stay ahead of the "league_type" block, because the "sl" case
				// there reads league_division to choose silver or bronze.
				if (JsonUtilityFunctions.CheckIfJTokenExists(clubdata ["league_division"])) {
					club.league_division = clubdata ["league_division"].ToObject<int> ();
				}
				if (JsonUtilityFunctions.CheckIfJTokenExists(clubdata ["is_facebook_friend"])) {
					club.is_facebook_friend = clubdata ["is_facebook_friend"].ToObject<bool> ();
				}
				if (JsonUtilityFunctions.CheckIfJTokenExists(clubdata ["facebook_id"])) {
					club.facebook_id = clubdata ["facebook_id"].ToObject<string> ();
				}
				if (JsonUtilityFunctions.CheckIfJTokenExists(clubdata ["facebook_name"])) {
					club.facebook_name = clubdata ["facebook_name"].ToObject<string> ();
				}
				if (JsonUtilityFunctions.CheckIfJTokenExists(clubdata ["has_profile_image"])) {
					club.has_profile_image = clubdata ["has_profile_image"].ToObject<bool> ();
				}
				if (JsonUtilityFunctions.CheckIfJTokenExists(clubdata ["league_type"])) {
					club.hasLeagueType = true;
					// The switch also stores the raw code. Examples: "sl" with division 2 gives
					// silver, "sl" with division 5 gives bronze, and an unknown code such as "xx"
					// gives normal while the abbreviation stays "xx".
					switch(club.LeagueLevelTypeAbbr = clubdata ["league_type"].ToObject<string> ()){
					case "ll":
						club.league_type = LeaguelLevelType.normal;
						break;
					case "sl":
						if (club.league_division <= 3) {
							club.league_type = LeaguelLevelType.silver;
						} else {
							club.league_type = LeaguelLevelType.bronze;
						}
						break;
					case "pd":
						club.league_type = LeaguelLevelType.gold;
						break;
					default:
						club.league_type = LeaguelLevelType.normal;
						break;
					}
				} else {
					club.hasLeagueType = false;
				}
				if (JsonUtilityFunctions.CheckIfJTokenExists(clubdata ["manager_level"])) {
					// current and next are created up front, so once "manager_level" is present
					// both are non-null even when their sub-objects are missing; absent values
					// stay 0.
					var manager_level_data = clubdata ["manager_level"];
					var manager_level = new Manager_level ();
					manager_level.current = new LevelInfo ();
					manager_level.next = new LevelInfo ();
					if(JsonUtilityFunctions.CheckIfJTokenExists(manager_level_data ["current"]))
					{
						if(JsonUtilityFunctions.CheckIfJTokenExists(manager_level_data ["current"]["xp"]))
						{
							// The value is read as an int and widened into the long xp field, so a
							// number outside the int range throws and stops the rest of the parse.
							manager_level.current.xp = manager_level_data ["current"]["xp"].ToObject<int>();
						}
						if(JsonUtilityFunctions.CheckIfJTokenExists(manager_level_data ["current"]["level"]))
						{
							manager_level.current.level = manager_level_data ["current"]["level"].ToObject<int>();
						}
					}

					if(JsonUtilityFunctions.CheckIfJTokenExists(manager_level_data ["next"]))
					{
						if(JsonUtilityFunctions.CheckIfJTokenExists(manager_level_data ["next"]["xp"]))
						{
							manager_level.next.xp = manager_level_data ["next"]["xp"].ToObject<int>();
						}
						if(JsonUtilityFunctions.CheckIfJTokenExists(manager_level_data ["next"]["level"]))
						{
							manager_level.next.level = manager_level_data ["next"]["level"].ToObject<int>();
						}
					}
					if(JsonUtilityFunctions.CheckIfJTokenExists(manager_level_data ["xp"]))
					{
						manager_level.xp = manager_level_data ["xp"].ToObject<int>();
					}
					if(JsonUtilityFunctions.CheckIfJTokenExists(manager_level_data ["percent"]))
					{
						manager_level.percent = manager_level_data ["percent"].ToObject<int>();
					}
					if(JsonUtilityFunctions.CheckIfJTokenExists(manager_level_data ["spent_levels"]))
					{
						manager_level.spent_levels = manager_level_data ["spent_levels"].ToObject<int>();
					}
					if(JsonUtilityFunctions.CheckIfJTokenExists(manager_level_data ["available_boosters"]))
					{
						manager_level.boostersAvailable = manager_level_data ["available_boosters"].ToObject<int>();
					}
					club.manager_level = manager_level;
				}
				// reputation_level is read separately from the two-element progress array that
				// follows.
				if (JsonUtilityFunctions.CheckIfJTokenExists(clubdata ["reputation_level"])) {
					club.reputation_level = clubdata ["reputation_level"].ToObject<int> ();
				}
				if(JsonUtilityFunctions.CheckIfJTokenExists(clubdata ["reputation_next_level"]))
				{
					var reputationToken = clubdata ["reputation_next_level"];
					var nextLevel = new ReputationNextLevel ();
					// reputationToken is read by position rather than by key: index 0 is the
					// current experience and index 1 is the next level's threshold.
					if(JsonUtilityFunctions.CheckIfJTokenExists(reputationToken[0]))
					{
						nextLevel.currentExperience = reputationToken [0].ToObject<int> ();
					}
					if(JsonUtilityFunctions.CheckIfJTokenExists(reputationToken[1]))
					{
						nextLevel.nextLevelExperience = reputationToken [1].ToObject<int> ();
					}
					club.reputationNextLevel = nextLevel;
				}
				if(JsonUtilityFunctions.CheckIfJTokenExists(clubdata ["created"]))
				{
					club.created = clubdata ["created"].ToObject<long> ();
				}
				if(JsonUtilityFunctions.CheckIfJTokenExists(clubdata ["created_date"]))
				{
					club.createdString = clubdata ["created_date"].ToObject<string> ();
				}
				if (JsonUtilityFunctions.CheckIfJTokenExists(clubdata ["cup"])) {
					club.cup = clubdata ["cup"].ToObject<int> ();
				}
				if (JsonUtilityFunctions.CheckIfJTokenExists(clubdata ["cl"])) {
					club.cl = clubdata ["cl"].ToObject<int> ();
				}
				if (JsonUtilityFunctions.CheckIfJTokenExists(clubdata ["sponsor"])) {
					club.sponsor = clubdata ["sponsor"].ToObject<int> ();
				}
				if (JsonUtilityFunctions.CheckIfJTokenExists(clubdata ["sponsor_expiry"])) {
					club.sponsorExpiry = clubdata ["sponsor_expiry"].ToObject<int> ();
				}
				if (JsonUtilityFunctions.CheckIfJTokenExists(clubdata ["own_club"])) {
					club.isOwnClub = clubdata ["own_club"].ToObject<bool> ();
				}
				if (JsonUtilityFunctions.CheckIfJTokenExists(clubdata ["is_blocked"])) {
					club.isBlocked = clubdata ["is_blocked"].ToObject<bool> ();
				}
				if (JsonUtilityFunctions.CheckIfJTokenExists(clubdata ["ranks"])) {
					var clubRanks = clubdata ["ranks"];
					var rank = new Rank ();
					// Accepts either key name for each rank: "world" wins over "global" and "club"
					// wins over "franchise". With {"global":12,"franchise":4}, world becomes 12
					// and club becomes 4. A rank missing under both names stays 0.
					if(JsonUtilityFunctions.CheckIfJTokenExists(clubRanks["world"])) {
						rank.world = clubRanks ["world"].ToObject<int> ();
					}else if(JsonUtilityFunctions.CheckIfJTokenExists(clubRanks["global"])) {
						rank.world = clubRanks ["global"].ToObject<int> ();
					}
					if(JsonUtilityFunctions.CheckIfJTokenExists(clubRanks["country"])) {
						rank.country = clubRanks ["country"].ToObject<int> ();
					}
					if(JsonUtilityFunctions.CheckIfJTokenExists(clubRanks["club"])) {
						rank.club = clubRanks ["club"].ToObject<int> ();
					}else if(JsonUtilityFunctions.CheckIfJTokenExists(clubRanks["franchise"])) {
						rank.club = clubRanks ["franchise"].ToObject<int> ();
					}
					club.ranks = rank;
				}
				// The flat "rank" key is the club's position in a list and is separate from the
				// "ranks" object above.
				if (JsonUtilityFunctions.CheckIfJTokenExists(clubdata ["rank"])) {
					club.listRank = clubdata ["rank"].ToObject<int> ();
				}
				if (JsonUtilityFunctions.CheckIfJTokenExists(clubdata ["club_form"])) {
					// Index 0 goes to Match1 and so on. Each slot is filled only if the array is
					// long enough and the element exists, so [3,1] gives Match1 win, Match2 draw
					// and Match3 to Match5 na, and extra elements past five are ignored.
					JArray clubform = clubdata ["club_form"].ToObject<JArray> ();
					var Club_form = new Club_form ();
					if (clubform.Count > 0 && JsonUtilityFunctions.CheckIfJTokenExists (clubform [0])) {
						Club_form.Match1 = (outcome)clubform [0].ToObject<int> ();
					} else {
						Club_form.Match1 = outcome.na;
					}
					if (clubform.Count > 1 && JsonUtilityFunctions.CheckIfJTokenExists (clubform [1])) {
						Club_form.Match2 = (outcome)clubform [1].ToObject<int> ();
					} else {
						Club_form.Match2 = outcome.na;
					}
					if (clubform.Count > 2 && JsonUtilityFunctions.CheckIfJTokenExists (clubform [2])) {
						Club_form.Match3 = (outcome)clubform [2].ToObject<int> ();
					} else {
						Club_form.Match3 = outcome.na;
					}
					if (clubform.Count > 3 && JsonUtilityFunctions.CheckIfJTokenExists (clubform [3])) {
						Club_form.Match4 = (outcome)clubform [3].ToObject<int> ();
					} else {
						Club_form.Match4 = outcome.na;
					}
					if (clubform.Count > 4 && JsonUtilityFunctions.CheckIfJTokenExists (clubform [4])) {
						Club_form.Match5 = (outcome)clubform [4].ToObject<int> ();
					} else {
						Club_form.Match5 = outcome.na;
					}
					club.club_form = Club_form;
				} else {
					// When the key is absent the form is still created with every slot set to na,
					// so a parse that reaches this point always leaves club_form non-null.
					var Club_form = new Club_form ();
					Club_form.Match1 = outcome.na;
					Club_form.Match2 = outcome.na;
					Club_form.Match3 = outcome.na;
					Club_form.Match4 = outcome.na;
					Club_form.Match5 = outcome.na;
					club.club_form = Club_form;
				}
				// Each league statistic defaults to 0 when its key is missing; the object is
				// stored whenever "league_info" exists, even if empty.
				if (JsonUtilityFunctions.CheckIfJTokenExists (clubdata ["league_info"])) {
					var leagueInfo = clubdata ["league_info"];
					var League_info = new League_info ();
					if (JsonUtilityFunctions.CheckIfJTokenExists (leagueInfo ["position"])) {
						League_info.position = leagueInfo ["position"].ToObject<int> ();
					} 
					if (JsonUtilityFunctions.CheckIfJTokenExists (leagueInfo ["won"])) {
						League_info.won = leagueInfo ["won"].ToObject<int> ();
					} 
					if (JsonUtilityFunctions.CheckIfJTokenExists (leagueInfo ["lost"])) {
						League_info.lost = leagueInfo ["lost"].ToObject<int> ();
					} 
					if (JsonUtilityFunctions.CheckIfJTokenExists (leagueInfo ["drawn"])) {
						League_info.drawn = leagueInfo ["drawn"].ToObject<int> ();
					} 
					if (JsonUtilityFunctions.CheckIfJTokenExists (leagueInfo ["points"])) {
						League_info.points = leagueInfo ["points"].ToObject<int> ();
					} 
					if (JsonUtilityFunctions.CheckIfJTokenExists (leagueInfo ["goals"])) {
						League_info.goals = leagueInfo ["goals"].ToObject<int> ();
					} 
					if (JsonUtilityFunctions.CheckIfJTokenExists (leagueInfo ["goals_against"])) {
						League_info.goals_against = leagueInfo ["goals_against"].ToObject<int> ();
					} 
					if (JsonUtilityFunctions.CheckIfJTokenExists (leagueInfo ["games_played"])) {
						League_info.games_played = leagueInfo ["games_played"].ToObject<int> ();
					} 
					club.league_info = League_info;

				}
				// Kit parsing is delegated to ClubKit and FullClubKit; any exception thrown there
				// ends up in the catch below.
				if (JsonUtilityFunctions.CheckIfJTokenExists (clubdata ["kit"])) {
					club.kit = ClubKit.FromJToken (clubdata ["kit"]);
				}
				if (JsonUtilityFunctions.CheckIfJTokenExists (clubdata ["kits"])) {
					club.kits = FullClubKit.FromJToken (clubdata ["kits"]);
				}
				if (JsonUtilityFunctions.CheckIfJTokenExists (clubdata ["team_strength"])) {
					var team_strength = clubdata ["team_strength"];
					var Strenght = new Strenght ();
					if (JsonUtilityFunctions.CheckIfJTokenExists (team_strength ["a"])) {
						Strenght.attacking = team_strength ["a"].ToObject<int> ();
					} 
					if (JsonUtilityFunctions.CheckIfJTokenExists (team_strength ["m"])) {
						Strenght.midfeilding = team_strength ["m"].ToObject<int> ();
					} 
					if (JsonUtilityFunctions.CheckIfJTokenExists (team_strength ["d"])) {
						Strenght.defending = team_strength ["d"].ToObject<int> ();
					} 
					if (JsonUtilityFunctions.CheckIfJTokenExists (team_strength ["g"])) {
						Strenght.goalkeeping = team_strength ["g"].ToObject<int> ();
					} 
					club.strenght = Strenght;
				}
			} catch (Exception e) {
				// Errors are swallowed; the stack trace is logged only when Config.DEBUG is set,
				// and the caller gets a partly filled club with no other signal.
				if (Config.DEBUG) {
					Debug.LogError ("Construct player error " + e.StackTrace);
				}
			}
		}

		//Utility Functions

		public static LeaguelLevelType ClubLeagueTypeFromToken(string leagueTypeData, int leagueDivisionNumber){
			// Uses the same mapping as the parser: "sl" splits at division 3, so divisions 1 to 3
			// are silver and 4 or more are bronze. A null or unknown code falls through the switch
			// and returns normal.
			LeaguelLevelType league = LeaguelLevelType.normal;
			switch(leagueTypeData){
			case "ll":
				league = LeaguelLevelType.normal;
				break;
			case "sl":
				if (leagueDivisionNumber <= 3) {
					league = LeaguelLevelType.silver;
				} else {
					league = LeaguelLevelType.bronze;
				}
				break;
			case "pd":
				league = LeaguelLevelType.gold;
				break;
			};
			return league;
		 }

		public static Sprite ClubLeagueTypeIconFromToken(LeaguelLevelType leagueTypeData){
			// Starts from the normal-league icon, so any enum value not listed, such as a number
			// cast to the enum, still gets that icon. Icons come from the shared ConfigManager
			// instance, which must exist before this is called.
			Sprite icon = new Sprite();
			icon = ConfigManager.Instance.iconsConfig.normalLeague;
			switch(leagueTypeData){
			case LeaguelLevelType.normal:
				icon = ConfigManager.Instance.iconsConfig.normalLeague;
				break;
			case LeaguelLevelType.silver:
				icon = ConfigManager.Instance.iconsConfig.superLeagueSilver;
				break;
			case LeaguelLevelType.bronze:
				icon = ConfigManager.Instance.iconsConfig.superLeagueBronze;
				break;
			case LeaguelLevelType.gold:
				icon = ConfigManager.Instance.iconsConfig.premierLeague;
				break;
			};
			return icon;
		}

		/// <summary>
		/// normal gives only the number, for example "4". silver and bronze give the localized
		/// Super League abbreviation followed by the number, for example abbreviation + "2". gold
		/// gives the Premier Division abbreviation with no number. An unlisted value gives an empty
		/// string.
		/// </summary>
		public static string GetLeagueDivisionText(LeaguelLevelType leagueTypeData, int leagueDivision){
			string leagueDivisionToSend = string.Empty;
			switch(leagueTypeData){
			case LeaguelLevelType.normal:
				leagueDivisionToSend = string.Format ("{0}", leagueDivision);
				break;
			case LeaguelLevelType.silver:
				leagueDivisionToSend = I2.Loc.ScriptLocalization.Get("Tournaments/TourneyNames/Super League.abbr") + leagueDivision;
				break;
			case LeaguelLevelType.bronze:
				leagueDivisionToSend = I2.Loc.ScriptLocalization.Get("Tournaments/TourneyNames/Super League.abbr") + leagueDivision;
				break;
			case LeaguelLevelType.gold:
				leagueDivisionToSend = I2.Loc.ScriptLocalization.Get("Tournaments/TourneyNames/Premier Division.abbr");
				break;
			}
			return leagueDivisionToSend + string.Empty;
		}

		/// <summary>
		/// Same labels keyed by the raw code. The two "sl" branches build identical text, so the
		/// division number does not change the result; an unknown code gives an empty string.
		/// </summary>
		public static string GetLeagueDivisionText(string leagueTypeData, int leagueDivision){
			string leagueDivisionToSend = string.Empty;
			switch(leagueTypeData){
			case "ll":
				leagueDivisionToSend = string.Format ("{0}",leagueDivision);
				break;
			case "sl":
				if (leagueDivision <= 3) {
					leagueDivisionToSend = I2.Loc.ScriptLocalization.Get("Tournaments/TourneyNames/Super League.abbr") + leagueDivision;
				} else {
					leagueDivisionToSend = I2.Loc.ScriptLocalization.Get("Tournaments/TourneyNames/Super League.abbr") + leagueDivision;
				}
				break;
			case "pd":
				leagueDivisionToSend = I2.Loc.ScriptLocalization.Get("Tournaments/TourneyNames/Premier Division.abbr");
				break;
			}
			return leagueDivisionToSend + string.Empty;
		}

		/// <summary>
		/// Reverse of ClubLeagueTypeFromToken: bronze and silver both become "sl", so a round trip
		/// can tell them apart again only through the division number. Any other value gives "ll".
		/// </summary>
		public static string GetLeagueTypeString(LeaguelLevelType leagueTypeToConvert){
			string leagueTypeString = "ll";
			if (leagueTypeToConvert == LeaguelLevelType.normal) {
				leagueTypeString = "ll";
			} else if (leagueTypeToConvert == LeaguelLevelType.bronze) {
				leagueTypeString = "sl";
			} else if (leagueTypeToConvert == LeaguelLevelType.silver) {
				leagueTypeString = "sl";
			} else if (leagueTypeToConvert == LeaguelLevelType.gold) {
				leagueTypeString = "pd";
			}
			return leagueTypeString;
		}

		/// <summary>
		/// MemberwiseClone copies the fields only, so the copy shares franchise, kit, kits, ranks,
		/// club_form, league_info, manager_level, strenght and reputationNextLevel with the
		/// original; changing one of those objects changes both clubs.
		/// </summary>
		public Club Clone ()
		{
			return (Club)this.MemberwiseClone ();
		}
	}
}
