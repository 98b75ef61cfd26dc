/*
 * Turns a JSON object of team and player records, read with Newtonsoft.Json's LINQ types, into a
 * Record whose nested classes each hold one record. There are four shapes: a player record (id,
 * name, amount, sometimes country and season), a match record (result, time, opponent), a streak
 * (amount with a start and end time), and a season total (amount and season). RecordFromToken
 * creates an empty Record and hands it to RecordFromJTokenConstructor. That method reads each
 * known top-level key in a fixed order; for each key present it builds a fresh section object,
 * copies the sub-fields that are present, then assigns the section to the Record. The nested
 * classes carry no logic.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Privelia {
/// <summary>
/// Plain data holder: each section property stays null, and first_season stays false, until the
/// parser assigns it, so readers must expect any section to be absent when its JSON key was missing
/// or rejected.
/// </summary>
public class Record
{


	public Record()
	{
	}


	/// <summary>
	/// Set from the top-level "first_season" key; stays false when that key is absent or fails the
	/// existence check.
	/// </summary>
	public bool first_season { get; set; }


	public MatchRecordTotal matchRecordTotal { get; set; }

	public MatchRecord matchRecord { get; set; }

	/// <summary>
	/// Filled from "most_expensive_purchase" and "most_expensive_sale"; both carry a season but no
	/// player_country.
	/// </summary>
	public MostExpensivePurchase mostExpensivePurchase { get; set; }
	public MostExpensiveSale mostExpensiveSale { get; set; }

	/// <summary>
	/// Filled from "most_goals_in_a_season", "most_assists_in_a_season" and
	/// "highest_rating_in_a_season" respectively.
	/// </summary>
	public SeasonGoals seasonGoals { get; set; }
	public SeasonAssists seasonAssists { get; set; }
	
	public SeasonRating seasonRating { get; set; }


	/// <summary>
	/// Filled from "most_goals", "most_assists" and "most_matches_played"; these player records
	/// have no season field.
	/// </summary>
	public MostGoals mostGoals { get; set; }
	public MostAssists mostAssists { get; set; }
	public MostMatches mostMatches { get; set; }



	/// <summary>
	/// The JSON keys differ from the property names: biggestDefeat comes from "greatest_loss" and
	/// biggestVictory from "biggest_win".
	/// </summary>
	public BiggestDefeat biggestDefeat { get; set; }
	public BiggestVictory biggestVictory { get; set; }
	public MostGoalsInMatch mostGoalsInMatch { get; set; }
	public MatchesWonInARow matchesWonInARow { get; set; }



	/// <summary>
	/// Streak sections: their time property is filled from the JSON key "time_from", not "time".
	/// </summary>
	public MatchesLostInARow matchesLostInARow { get; set; }
	public MatchesWithoutScoring matchesWithoutScoring { get; set; }
	public MatchesWithoutConceding matchesWithoutConceding { get; set; }

	/// <summary>
	/// Filled from "fewest_goals_against_season", "fewest_goals_scored_season",
	/// "fewest_points_season", "most_points_season", "most_goals_scored_season" and
	/// "most_goals_against_season".
	/// </summary>
	public FewestGoalsAgainstSeason fewestGoalsAgainstSeason { get; set; }
	public FewestGoalsSeason fewestGoalsSeason { get; set; }
	public FewestPointsSeason fewestPointsSeason { get; set; }
	public MostPointsSeason mostPointsSeason { get; set; }
	public MostGoalsSeason mostGoalsSeason { get; set; }
	public MostGoalsAgainstSeason mostGoalsAgainstSeason { get; set; }
	
	/// <summary>
	/// Same members as MostExpensiveSale, but a separate type, so a value of one cannot be assigned
	/// to the other without copying each field.
	/// </summary>
	public class MostExpensivePurchase
	{
		public MostExpensivePurchase()
		{
		}

		public long player_id { get; set; }

		public string player_name { get; set; }

		public long amount { get; set; }

		public long season { get; set; }
	}
	public class MostExpensiveSale
	{
		public MostExpensiveSale()
		{
		}

		public long player_id { get; set; }

		public string player_name { get; set; }

		public long amount { get; set; }

		public long season { get; set; }
	}


	/// <summary>
	/// SeasonAssists, SeasonGoals and SeasonRating share the same five members; amount is a long in
	/// all three, including the rating section.
	/// </summary>
	public class SeasonAssists
	{
		public SeasonAssists()
		{
		}

		public long player_id { get; set; }

		public string player_name { get; set; }

		public long amount { get; set; }

		public string player_country { get; set; }

		public long season { get; set; }
	}
	public class SeasonGoals
	{
		public SeasonGoals()
		{
		}

		public long player_id { get; set; }

		public string player_name { get; set; }

		public long amount { get; set; }

		public string player_country { get; set; }

		public long season { get; set; }
	}
	public class SeasonRating
	{
		public SeasonRating()
		{
		}

		public long player_id { get; set; }

		public string player_name { get; set; }

		public long amount { get; set; }

		public string player_country { get; set; }

		public long season { get; set; }
	}
	 
	/// <summary>
	/// MostGoals, MostAssists and MostMatches have the members of SeasonGoals minus season.
	/// </summary>
	public class MostGoals
	{
		public MostGoals()
		{
		}

		public long player_id { get; set; }

		public string player_name { get; set; }

		public long amount { get; set; }

		public string player_country { get; set; }
	}
	public class MostAssists
	{
		public MostAssists()
		{
		}

		public long player_id { get; set; }

		public string player_name { get; set; }

		public long amount { get; set; }

		public string player_country { get; set; }
	}
	public class MostMatches
	{
		public MostMatches()
		{
		}

		public long player_id { get; set; }

		public string player_name { get; set; }

		public long amount { get; set; }

		public string player_country { get; set; }
	}


	/// <summary>
	/// result and opponent keep the strings found in the JSON; time is the long read from the
	/// "time" key, with no conversion to a date type.
	/// </summary>
	public class BiggestDefeat
	{
		public BiggestDefeat()
		{
		}

		public string result { get; set; }

		public long time { get; set; }

		public string opponent { get; set; }
	}
	public class BiggestVictory
	{
		public BiggestVictory()
		{
		}

		public string result { get; set; }

		public long time { get; set; }

		public string opponent { get; set; }
	}
	public class MostGoalsInMatch
	{
		public MostGoalsInMatch()
		{
		}

		public string result { get; set; }

		public long time { get; set; }

		public string opponent { get; set; }
	}

	/// <summary>
	/// time holds the streak's start, read from "time_from", and time_to its end; amount is the
	/// count given in the JSON "amount" key.
	/// </summary>
	public class MatchesWonInARow
	{
		public MatchesWonInARow()
		{
		}

		public long amount { get; set; }

		public long time { get; set; }

		public long time_to { get; set; }
	}
	public class MatchesLostInARow
	{
		public MatchesLostInARow()
		{
		}

		public long amount { get; set; }

		public long time { get; set; }

		public long time_to { get; set; }
	}
	public class MatchesWithoutConceding
	{
		public MatchesWithoutConceding()
		{
		}

		public long amount { get; set; }

		public long time { get; set; }

		public long time_to { get; set; }
	}
	public class MatchesWithoutScoring
	{
		public MatchesWithoutScoring()
		{
		}

		public long amount { get; set; }

		public long time { get; set; }

		public long time_to { get; set; }
	}

	/// <summary>
	/// The six season-total classes each hold only a value and the season it belongs to.
	/// </summary>
	public class FewestPointsSeason
	{
		public FewestPointsSeason()
		{
		}

		public long amount { get; set; }

		public long season { get; set; }
	}
	public class FewestGoalsSeason
	{
		public FewestGoalsSeason()
		{
		}

		public long amount { get; set; }

		public long season { get; set; }
	}
	public class FewestGoalsAgainstSeason
	{
		public FewestGoalsAgainstSeason()
		{
		}

		public long amount { get; set; }

		public long season { get; set; }
	}

	public class MostPointsSeason
	{
		public MostPointsSeason()
		{
		}

		public long amount { get; set; }

		public long season { get; set; }
	}
	public class MostGoalsSeason
	{
		public MostGoalsSeason()
		{
		}

		public long amount { get; set; }

		public long season { get; set; }
	}
	public class MostGoalsAgainstSeason
	{
		public MostGoalsAgainstSeason()
		{
		}

		public long amount { get; set; }

		public long season { get; set; }
	}




	/// <summary>
	/// Tallies with goals_for and no goals_diff, unlike MatchRecordTotal, which names its scored
	/// count goals.
	/// </summary>
	public class MatchRecord
	{
		public MatchRecord()
		{
		}

		public long won { get; set; }

		public long drawn { get; set; }

		public long lost { get; set; }

		public long goals_for { get; set; }

		public long goals_against { get; set; }

		public long matches { get; set; }

		public long points { get; set; }
	}
	/// <summary>
	/// goals_diff is stored as its own value; nothing here derives it from goals and goals_against.
	/// </summary>
	public class MatchRecordTotal
	{
		public MatchRecordTotal()
		{
		}

		public long matches { get; set; }

		public long won { get; set; }

		public long lost { get; set; }

		public long drawn { get; set; }

		public long goals { get; set; }

		public long goals_against { get; set; }

		public long points { get; set; }

		public long goals_diff { get; set; }
	}



	/// <summary>
	/// Entry point: allocates a new Record and fills it, so every property absent from recordData
	/// keeps its default. It never returns null, because any parse failure is caught inside the
	/// constructor method and the partly filled object is still returned.
	/// </summary>
	public static Record RecordFromToken(JToken recordData)
	{
		Record Record = new Record();

		RecordFromJTokenConstructor(recordData, Record);

		return Record;
	}

	/// <summary>
	/// Fills an existing Record in place. A key missing from recordData leaves the matching
	/// property untouched, so calling this on an already filled Record merges rather than resets.
	/// Example: if a first call set mostGoals and a second JSON lacks "most_goals", mostGoals keeps
	/// the first value.
	/// </summary>
	public static void RecordFromJTokenConstructor(JToken recordData, Record Record)
	{
		// The empty catch swallows every exception, so a bad value, such as text where
		// ToObject<long> needs a number, stops parsing at that point. Sections handled earlier
		// stay assigned; the failing section and every later one are skipped. A null recordData
		// also ends here, leaving the Record unchanged.
		try
		{
			// first_season is read before every section, so it survives a failure in any of them.
			if (JsonUtilityFunctions.CheckIfJTokenExists(recordData["first_season"])) {
				Record.first_season = recordData["first_season"].ToObject<bool>();
			}


			//SeasonGoals
			if (JsonUtilityFunctions.CheckIfJTokenExists(recordData["most_goals_in_a_season"]))
			{
				// Each section follows the same steps: take the sub-token, build a new object,
				// copy each sub-field only if it passes the existence check, then assign. A
				// sub-field that fails the check keeps its default of 0 or null, so an empty JSON
				// object still yields a section of zeros and nulls.
				JToken sectionToken = recordData["most_goals_in_a_season"];

				SeasonGoals section = new SeasonGoals();

				if (JsonUtilityFunctions.CheckIfJTokenExists(sectionToken["player_id"]))
				{
					section.player_id = sectionToken["player_id"].ToObject<long>();
				}
				if (JsonUtilityFunctions.CheckIfJTokenExists(sectionToken["amount"]))
				{
					section.amount = sectionToken["amount"].ToObject<long>();
				}
				if (JsonUtilityFunctions.CheckIfJTokenExists(sectionToken["player_name"]))
				{
					section.player_name = sectionToken["player_name"].ToObject<string>();
				}
				if (JsonUtilityFunctions.CheckIfJTokenExists(sectionToken["player_country"]))
				{
					section.player_country = sectionToken["player_country"].ToObject<string>();
				}
				if (JsonUtilityFunctions.CheckIfJTokenExists(sectionToken["season"]))
				{
					section.season = sectionToken["season"].ToObject<long>();
				}
			 	// Assigning only after all sub-fields are read means a throw midway leaves
			 	// seasonGoals as it was, never half filled; the same holds for every later
			 	// section.
			 	Record.seasonGoals = section;

			}

			//SeasonAssists
			if (JsonUtilityFunctions.CheckIfJTokenExists(recordData["most_assists_in_a_season"]))
			{
				JToken sectionToken = recordData["most_assists_in_a_season"];

				SeasonAssists section = new SeasonAssists();

				if (JsonUtilityFunctions.CheckIfJTokenExists(sectionToken["player_id"]))
				{
					section.player_id = sectionToken["player_id"].ToObject<long>();
				}
				if (JsonUtilityFunctions.CheckIfJTokenExists(sectionToken["amount"]))
				{
					section.amount = sectionToken["amount"].ToObject<long>();
				}
				if (JsonUtilityFunctions.CheckIfJTokenExists(sectionToken["player_name"]))
				{
					section.player_name = sectionToken["player_name"].ToObject<string>();
				}
				if (JsonUtilityFunctions.CheckIfJTokenExists(sectionToken["player_country"]))
				{
					section.player_country = sectionToken["player_country"].ToObject<string>();
				}
				if (JsonUtilityFunctions.CheckIfJTokenExists(sectionToken["season"]))
				{
					section.season = sectionToken["season"].ToObject<long>();
				}
			 	Record.seasonAssists = section;
			 
			}

			//SeasonRating
			if (JsonUtilityFunctions.CheckIfJTokenExists(recordData["highest_rating_in_a_season"]))
			{
				// Rating amounts are read with ToObject<long>, like the goal and assist counts.
				JToken sectionToken = recordData["highest_rating_in_a_season"];

				SeasonRating section = new SeasonRating();

				if (JsonUtilityFunctions.CheckIfJTokenExists(sectionToken["player_id"]))
				{
					section.player_id = sectionToken["player_id"].ToObject<long>();
				}
				if (JsonUtilityFunctions.CheckIfJTokenExists(sectionToken["amount"]))
				{
					section.amount = sectionToken["amount"].ToObject<long>();
				}
				if (JsonUtilityFunctions.CheckIfJTokenExists(sectionToken["player_name"]))
				{
					section.player_name = sectionToken["player_name"].ToObject<string>();
				}
				if (JsonUtilityFunctions.CheckIfJTokenExists(sectionToken["player_country"]))
				{
					section.player_country = sectionToken["player_country"].ToObject<string>();
				}
				if (JsonUtilityFunctions.CheckIfJTokenExists(sectionToken["season"]))
				{
					section.season = sectionToken["season"].ToObject<long>();
				}
			 	Record.seasonRating = section;
			 
			}



			//MostMatches
			if (JsonUtilityFunctions.CheckIfJTokenExists(recordData["most_matches_played"]))
			{
				// These player sections read no "season" key, since their classes have no such
				// property.
				JToken sectionToken = recordData["most_matches_played"];

				MostMatches section = new MostMatches();

				if (JsonUtilityFunctions.CheckIfJTokenExists(sectionToken["player_id"]))
				{
					section.player_id = sectionToken["player_id"].ToObject<long>();
				}
				if (JsonUtilityFunctions.CheckIfJTokenExists(sectionToken["amount"]))
				{
					section.amount = sectionToken["amount"].ToObject<long>();
				}
				if (JsonUtilityFunctions.CheckIfJTokenExists(sectionToken["player_name"]))
				{
					section.player_name = sectionToken["player_name"].ToObject<string>();
				}
				if (JsonUtilityFunctions.CheckIfJTokenExists(sectionToken["player_country"]))
				{
					section.player_country = sectionToken["player_country"].ToObject<string>();
				}
				Record.mostMatches = section;
				 
			}




			//MostGoals
			if (JsonUtilityFunctions.CheckIfJTokenExists(recordData["most_goals"]))
			{
				JToken sectionToken = recordData["most_goals"];

				MostGoals section = new MostGoals();

				if (JsonUtilityFunctions.CheckIfJTokenExists(sectionToken["player_id"]))
				{
					section.player_id = sectionToken["player_id"].ToObject<long>();
				}
				if (JsonUtilityFunctions.CheckIfJTokenExists(sectionToken["amount"]))
				{
					section.amount = sectionToken["amount"].ToObject<long>();
				}
				if (JsonUtilityFunctions.CheckIfJTokenExists(sectionToken["player_name"]))
				{
					section.player_name = sectionToken["player_name"].ToObject<string>();
				}
				if (JsonUtilityFunctions.CheckIfJTokenExists(sectionToken["player_country"]))
				{
					section.player_country = sectionToken["player_country"].ToObject<string>();
				}
				Record.mostGoals = section;
				 
			}

			//MostAssists
			if (JsonUtilityFunctions.CheckIfJTokenExists(recordData["most_assists"]))
			{
				JToken sectionToken = recordData["most_assists"];

				MostAssists section = new MostAssists();

				if (JsonUtilityFunctions.CheckIfJTokenExists(sectionToken["player_id"]))
				{
					section.player_id = sectionToken["player_id"].ToObject<long>();
				}
				if (JsonUtilityFunctions.CheckIfJTokenExists(sectionToken["amount"]))
				{
					section.amount = sectionToken["amount"].ToObject<long>();
				}
				if (JsonUtilityFunctions.CheckIfJTokenExists(sectionToken["player_name"]))
				{
					section.player_name = sectionToken["player_name"].ToObject<string>();
				}
				if (JsonUtilityFunctions.CheckIfJTokenExists(sectionToken["player_country"]))
				{
					section.player_country = sectionToken["player_country"].ToObject<string>();
				}
				Record.mostAssists = section;
				 
			}




			// Purchase and sale read "season" but no "player_country", matching their classes.
			if (JsonUtilityFunctions.CheckIfJTokenExists(recordData["most_expensive_purchase"]))
			{
				JToken sectionToken = recordData["most_expensive_purchase"];

				MostExpensivePurchase section = new MostExpensivePurchase();

				if (JsonUtilityFunctions.CheckIfJTokenExists(sectionToken["player_id"]))
				{
					section.player_id = sectionToken["player_id"].ToObject<long>();
				}
				if (JsonUtilityFunctions.CheckIfJTokenExists(sectionToken["amount"]))
				{
					section.amount = sectionToken["amount"].ToObject<long>();
				}
				if (JsonUtilityFunctions.CheckIfJTokenExists(sectionToken["player_name"]))
				{
					section.player_name = sectionToken["player_name"].ToObject<string>();
				}
				if (JsonUtilityFunctions.CheckIfJTokenExists(sectionToken["season"]))
				{
					section.season = sectionToken["season"].ToObject<long>();
				}
				Record.mostExpensivePurchase = section;
				 
			}


			if (JsonUtilityFunctions.CheckIfJTokenExists(recordData["most_expensive_sale"]))
			{
				JToken sectionToken = recordData["most_expensive_sale"];

				MostExpensiveSale section = new MostExpensiveSale();

				if (JsonUtilityFunctions.CheckIfJTokenExists(sectionToken["player_id"]))
				{
					section.player_id = sectionToken["player_id"].ToObject<long>();
				}
				if (JsonUtilityFunctions.CheckIfJTokenExists(sectionToken["amount"]))
				{
					section.amount = sectionToken["amount"].ToObject<long>();
				}
				if (JsonUtilityFunctions.CheckIfJTokenExists(sectionToken["player_name"]))
				{
					section.player_name = sectionToken["player_name"].ToObject<string>();
				}
				if (JsonUtilityFunctions.CheckIfJTokenExists(sectionToken["season"]))
				{
					section.season = sectionToken["season"].ToObject<long>();
				}
				Record.mostExpensiveSale = section;
				 
			}



			// The JSON key "greatest_loss" feeds biggestDefeat, so renaming either side means
			// updating this mapping.
			if (JsonUtilityFunctions.CheckIfJTokenExists(recordData["greatest_loss"]))
			{
				JToken sectionToken = recordData["greatest_loss"];

				BiggestDefeat section = new BiggestDefeat();

				if (JsonUtilityFunctions.CheckIfJTokenExists(sectionToken["result"]))
				{
					section.result = sectionToken["result"].ToObject<string>();
				}
				if (JsonUtilityFunctions.CheckIfJTokenExists(sectionToken["time"]))
				{
					section.time = sectionToken["time"].ToObject<long>();
				}
				if (JsonUtilityFunctions.CheckIfJTokenExists(sectionToken["opponent"]))
				{
					section.opponent = sectionToken["opponent"].ToObject<string>();
				}
				Record.biggestDefeat = section;
				 
			}

			// The JSON key "biggest_win" feeds biggestVictory.
			if (JsonUtilityFunctions.CheckIfJTokenExists(recordData["biggest_win"]))
			{
				JToken sectionToken = recordData["biggest_win"];

				BiggestVictory section = new BiggestVictory();

				if (JsonUtilityFunctions.CheckIfJTokenExists(sectionToken["result"]))
				{
					section.result = sectionToken["result"].ToObject<string>();
				}
				if (JsonUtilityFunctions.CheckIfJTokenExists(sectionToken["time"]))
				{
					section.time = sectionToken["time"].ToObject<long>();
				}
				if (JsonUtilityFunctions.CheckIfJTokenExists(sectionToken["opponent"]))
				{
					section.opponent = sectionToken["opponent"].ToObject<string>();
				}
				Record.biggestVictory = section;

			}

			// Uses the same result, time and opponent shape as the two sections above.
			if (JsonUtilityFunctions.CheckIfJTokenExists(recordData["most_goals_in_a_match"]))
			{
				JToken sectionToken = recordData["most_goals_in_a_match"];

				MostGoalsInMatch section = new MostGoalsInMatch();

				if (JsonUtilityFunctions.CheckIfJTokenExists(sectionToken["result"]))
				{
					section.result = sectionToken["result"].ToObject<string>();
				}
				if (JsonUtilityFunctions.CheckIfJTokenExists(sectionToken["time"]))
				{
					section.time = sectionToken["time"].ToObject<long>();
				}
				if (JsonUtilityFunctions.CheckIfJTokenExists(sectionToken["opponent"]))
				{
					section.opponent = sectionToken["opponent"].ToObject<string>();
				}
				Record.mostGoalsInMatch = section;
			}

			// In streak sections a JSON "time" key is ignored; only "time_from" and "time_to" are
			// read.
			if (JsonUtilityFunctions.CheckIfJTokenExists(recordData["most_matches_won_in_a_row"]))
			{
				JToken sectionToken = recordData["most_matches_won_in_a_row"];

				MatchesWonInARow section = new MatchesWonInARow();

				if (JsonUtilityFunctions.CheckIfJTokenExists(sectionToken["amount"]))
				{
					section.amount = sectionToken["amount"].ToObject<long>();
				}
				// "time_from" is copied into the property named time.
				if (JsonUtilityFunctions.CheckIfJTokenExists(sectionToken["time_from"]))
				{
					section.time = sectionToken["time_from"].ToObject<long>();
				}
				if (JsonUtilityFunctions.CheckIfJTokenExists(sectionToken["time_to"]))
				{
					section.time_to = sectionToken["time_to"].ToObject<long>();
				}
				Record.matchesWonInARow = section;
			}

			if (JsonUtilityFunctions.CheckIfJTokenExists(recordData["most_matches_lost_in_a_row"]))
			{
				JToken sectionToken = recordData["most_matches_lost_in_a_row"];

				MatchesLostInARow section = new MatchesLostInARow();

				if (JsonUtilityFunctions.CheckIfJTokenExists(sectionToken["amount"]))
				{
					section.amount = sectionToken["amount"].ToObject<long>();
				}
				if (JsonUtilityFunctions.CheckIfJTokenExists(sectionToken["time_from"]))
				{
					section.time = sectionToken["time_from"].ToObject<long>();
				}
				if (JsonUtilityFunctions.CheckIfJTokenExists(sectionToken["time_to"]))
				{
					section.time_to = sectionToken["time_to"].ToObject<long>();
				}
				Record.matchesLostInARow = section;
			}

			if (JsonUtilityFunctions.CheckIfJTokenExists(recordData["longest_streak_without_conceding"]))
			{
				JToken sectionToken = recordData["longest_streak_without_conceding"];

				MatchesWithoutConceding section = new MatchesWithoutConceding();

				if (JsonUtilityFunctions.CheckIfJTokenExists(sectionToken["amount"]))
				{
					section.amount = sectionToken["amount"].ToObject<long>();
				}
				if (JsonUtilityFunctions.CheckIfJTokenExists(sectionToken["time_from"]))
				{
					section.time = sectionToken["time_from"].ToObject<long>();
				}
				if (JsonUtilityFunctions.CheckIfJTokenExists(sectionToken["time_to"]))
				{
					section.time_to = sectionToken["time_to"].ToObject<long>();
				}
				Record.matchesWithoutConceding = section;
			}

			if (JsonUtilityFunctions.CheckIfJTokenExists(recordData["longest_streak_without_scoring"]))
			{
				JToken sectionToken = recordData["longest_streak_without_scoring"];

				MatchesWithoutScoring section = new MatchesWithoutScoring();

				if (JsonUtilityFunctions.CheckIfJTokenExists(sectionToken["amount"]))
				{
					section.amount = sectionToken["amount"].ToObject<long>();
				}
				if (JsonUtilityFunctions.CheckIfJTokenExists(sectionToken["time_from"]))
				{
					section.time = sectionToken["time_from"].ToObject<long>();
				}
				if (JsonUtilityFunctions.CheckIfJTokenExists(sectionToken["time_to"]))
				{
					section.time_to = sectionToken["time_to"].ToObject<long>();
				}
				Record.matchesWithoutScoring = section;

			}

			// The last six sections copy only amount and season; their keys end in "_season"
			// rather than "in_a_season".
			if (JsonUtilityFunctions.CheckIfJTokenExists(recordData["fewest_points_season"]))
			{
				JToken sectionToken = recordData["fewest_points_season"];

				FewestPointsSeason section = new FewestPointsSeason();

				if (JsonUtilityFunctions.CheckIfJTokenExists(sectionToken["amount"]))
				{
					section.amount = sectionToken["amount"].ToObject<long>();
				}
				if (JsonUtilityFunctions.CheckIfJTokenExists(sectionToken["season"]))
				{
					section.season = sectionToken["season"].ToObject<long>();
				}
				Record.fewestPointsSeason = section;
			}
			// The JSON key "fewest_goals_scored_season" feeds fewestGoalsSeason.
			if (JsonUtilityFunctions.CheckIfJTokenExists(recordData["fewest_goals_scored_season"]))
			{
				JToken sectionToken = recordData["fewest_goals_scored_season"];

				FewestGoalsSeason section = new FewestGoalsSeason();

				if (JsonUtilityFunctions.CheckIfJTokenExists(sectionToken["amount"]))
				{
					section.amount = sectionToken["amount"].ToObject<long>();
				}
				if (JsonUtilityFunctions.CheckIfJTokenExists(sectionToken["season"]))
				{
					section.season = sectionToken["season"].ToObject<long>();
				}
				Record.fewestGoalsSeason = section;
			}
			if (JsonUtilityFunctions.CheckIfJTokenExists(recordData["fewest_goals_against_season"]))
			{
				JToken sectionToken = recordData["fewest_goals_against_season"];

				FewestGoalsAgainstSeason section = new FewestGoalsAgainstSeason();

				if (JsonUtilityFunctions.CheckIfJTokenExists(sectionToken["amount"]))
				{
					section.amount = sectionToken["amount"].ToObject<long>();
				}
				if (JsonUtilityFunctions.CheckIfJTokenExists(sectionToken["season"]))
				{
					section.season = sectionToken["season"].ToObject<long>();
				}
				Record.fewestGoalsAgainstSeason = section;
			}



			if (JsonUtilityFunctions.CheckIfJTokenExists(recordData["most_points_season"]))
			{
				JToken sectionToken = recordData["most_points_season"];

				MostPointsSeason section = new MostPointsSeason();

				if (JsonUtilityFunctions.CheckIfJTokenExists(sectionToken["amount"]))
				{
					section.amount = sectionToken["amount"].ToObject<long>();
				}
				if (JsonUtilityFunctions.CheckIfJTokenExists(sectionToken["season"]))
				{
					section.season = sectionToken["season"].ToObject<long>();
				}
				Record.mostPointsSeason = section;
			}
			if (JsonUtilityFunctions.CheckIfJTokenExists(recordData["most_goals_scored_season"]))
			{
				JToken sectionToken = recordData["most_goals_scored_season"];

				MostGoalsSeason section = new MostGoalsSeason();

				if (JsonUtilityFunctions.CheckIfJTokenExists(sectionToken["amount"]))
				{
					section.amount = sectionToken["amount"].ToObject<long>();
				}
				if (JsonUtilityFunctions.CheckIfJTokenExists(sectionToken["season"]))
				{
					section.season = sectionToken["season"].ToObject<long>();
				}
				Record.mostGoalsSeason = section;
			}
			// This is the last section read, so a failure here leaves every earlier section
			// assigned.
			if (JsonUtilityFunctions.CheckIfJTokenExists(recordData["most_goals_against_season"]))
			{
				JToken sectionToken = recordData["most_goals_against_season"];

				MostGoalsAgainstSeason section = new MostGoalsAgainstSeason();

				if (JsonUtilityFunctions.CheckIfJTokenExists(sectionToken["amount"]))
				{
					section.amount = sectionToken["amount"].ToObject<long>();
				}
				if (JsonUtilityFunctions.CheckIfJTokenExists(sectionToken["season"]))
				{
					section.season = sectionToken["season"].ToObject<long>();
				}
				Record.mostGoalsAgainstSeason = section;
			}



		}
		catch
		{

		}
	}
}

}
