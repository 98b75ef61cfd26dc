using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Privelia {
public class Record
{


	public Record()
	{
	}


	public bool first_season { get; set; }


	public MatchRecordTotal matchRecordTotal { get; set; }

	public MatchRecord matchRecord { get; set; }

	public MostExpensivePurchase mostExpensivePurchase { get; set; }
	public MostExpensiveSale mostExpensiveSale { get; set; }

	public SeasonGoals seasonGoals { get; set; }
	public SeasonAssists seasonAssists { get; set; }
	
	public SeasonRating seasonRating { get; set; }


	public MostGoals mostGoals { get; set; }
	public MostAssists mostAssists { get; set; }
	public MostMatches mostMatches { get; set; }



	public BiggestDefeat biggestDefeat { get; set; }
	public BiggestVictory biggestVictory { get; set; }
	public MostGoalsInMatch mostGoalsInMatch { get; set; }
	public MatchesWonInARow matchesWonInARow { get; set; }



	public MatchesLostInARow matchesLostInARow { get; set; }
	public MatchesWithoutScoring matchesWithoutScoring { get; set; }
	public MatchesWithoutConceding matchesWithoutConceding { get; set; }

	public FewestGoalsAgainstSeason fewestGoalsAgainstSeason { get; set; }
	public FewestGoalsSeason fewestGoalsSeason { get; set; }
	public FewestPointsSeason fewestPointsSeason { get; set; }
	public MostPointsSeason mostPointsSeason { get; set; }
	public MostGoalsSeason mostGoalsSeason { get; set; }
	public MostGoalsAgainstSeason mostGoalsAgainstSeason { get; set; }
	
	/// <summary>
	/// Highest transfer fee paid, with the season it happened in.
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
	/// Match records store the score as text and time as a long. Their time comes from the "time"
	/// key, unlike the streak records.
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
	/// Streak records hold the length in amount and the span from time to time_to.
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
	/// Builds a new Record and fills it from the token. Because errors are swallowed, this always
	/// returns a Record, though it may be only partly filled.
	/// </summary>
	public static Record RecordFromToken(JToken recordData)
	{
		Record Record = new Record();

		RecordFromJTokenConstructor(recordData, Record);

		return Record;
	}

	/// <summary>
	/// Fills the given Record in place from server JSON. Each section is read only when its key is
	/// present, and each field only when its own key is present, so absent keys leave the property
	/// at its default: null for sections and strings, 0 for numbers, false for first_season.
	/// </summary>
	public static void RecordFromJTokenConstructor(JToken recordData, Record Record)
	{
		// Any exception from a section or field conversion is swallowed here. Parsing stops at the
		// failing point, so sections earlier in this order stay filled and later ones stay null.
		// Reordering the blocks changes which records survive a bad payload.
		try
		{
			// first_season keeps false both when the key is missing and when it is present as
			// false, so callers cannot tell the two apart.
			if (JsonUtilityFunctions.CheckIfJTokenExists(recordData["first_season"])) {
				Record.first_season = recordData["first_season"].ToObject<bool>();
			}


			//SeasonGoals
			if (JsonUtilityFunctions.CheckIfJTokenExists(recordData["most_goals_in_a_season"]))
			{
				// The server key says "goals in a season", but it fills seasonGoals: a per-player
				// best for one season, with the season number.
				JToken Elem1 = recordData["most_goals_in_a_season"];

				// A fresh object per section means a section is either fully replaced or left
				// untouched. Sub-fields missing from the JSON stay at 0 or null inside it.
				SeasonGoals Elem = new SeasonGoals();

				if (JsonUtilityFunctions.CheckIfJTokenExists(Elem1["player_id"]))
				{
					Elem.player_id = Elem1["player_id"].ToObject<long>();
				}
				if (JsonUtilityFunctions.CheckIfJTokenExists(Elem1["amount"]))
				{
					Elem.amount = Elem1["amount"].ToObject<long>();
				}
				if (JsonUtilityFunctions.CheckIfJTokenExists(Elem1["player_name"]))
				{
					Elem.player_name = Elem1["player_name"].ToObject<string>();
				}
				if (JsonUtilityFunctions.CheckIfJTokenExists(Elem1["player_country"]))
				{
					Elem.player_country = Elem1["player_country"].ToObject<string>();
				}
				if (JsonUtilityFunctions.CheckIfJTokenExists(Elem1["season"]))
				{
					Elem.season = Elem1["season"].ToObject<long>();
				}
			 	Record.seasonGoals = Elem;

			}

			//SeasonAssists
			if (JsonUtilityFunctions.CheckIfJTokenExists(recordData["most_assists_in_a_season"]))
			{
				JToken Elem1 = recordData["most_assists_in_a_season"];

				SeasonAssists Elem = new SeasonAssists();

				if (JsonUtilityFunctions.CheckIfJTokenExists(Elem1["player_id"]))
				{
					Elem.player_id = Elem1["player_id"].ToObject<long>();
				}
				if (JsonUtilityFunctions.CheckIfJTokenExists(Elem1["amount"]))
				{
					Elem.amount = Elem1["amount"].ToObject<long>();
				}
				if (JsonUtilityFunctions.CheckIfJTokenExists(Elem1["player_name"]))
				{
					Elem.player_name = Elem1["player_name"].ToObject<string>();
				}
				if (JsonUtilityFunctions.CheckIfJTokenExists(Elem1["player_country"]))
				{
					Elem.player_country = Elem1["player_country"].ToObject<string>();
				}
				if (JsonUtilityFunctions.CheckIfJTokenExists(Elem1["season"]))
				{
					Elem.season = Elem1["season"].ToObject<long>();
				}
			 	Record.seasonAssists = Elem;
			 
			}

			//SeasonRating
			if (JsonUtilityFunctions.CheckIfJTokenExists(recordData["highest_rating_in_a_season"]))
			{
				// Rating is read as a long, like every other amount. A fractional rating here
				// would be converted to a whole number or fail, and a failure ends parsing for
				// every later section.
				JToken Elem1 = recordData["highest_rating_in_a_season"];

				SeasonRating Elem = new SeasonRating();

				if (JsonUtilityFunctions.CheckIfJTokenExists(Elem1["player_id"]))
				{
					Elem.player_id = Elem1["player_id"].ToObject<long>();
				}
				if (JsonUtilityFunctions.CheckIfJTokenExists(Elem1["amount"]))
				{
					Elem.amount = Elem1["amount"].ToObject<long>();
				}
				if (JsonUtilityFunctions.CheckIfJTokenExists(Elem1["player_name"]))
				{
					Elem.player_name = Elem1["player_name"].ToObject<string>();
				}
				if (JsonUtilityFunctions.CheckIfJTokenExists(Elem1["player_country"]))
				{
					Elem.player_country = Elem1["player_country"].ToObject<string>();
				}
				if (JsonUtilityFunctions.CheckIfJTokenExists(Elem1["season"]))
				{
					Elem.season = Elem1["season"].ToObject<long>();
				}
			 	Record.seasonRating = Elem;
			 
			}



			//MostMatches
			if (JsonUtilityFunctions.CheckIfJTokenExists(recordData["most_matches_played"]))
			{
				// All-time player records (matches, goals, assists) carry no season field.
				JToken Elem1 = recordData["most_matches_played"];

				MostMatches Elem = new MostMatches();

				if (JsonUtilityFunctions.CheckIfJTokenExists(Elem1["player_id"]))
				{
					Elem.player_id = Elem1["player_id"].ToObject<long>();
				}
				if (JsonUtilityFunctions.CheckIfJTokenExists(Elem1["amount"]))
				{
					Elem.amount = Elem1["amount"].ToObject<long>();
				}
				if (JsonUtilityFunctions.CheckIfJTokenExists(Elem1["player_name"]))
				{
					Elem.player_name = Elem1["player_name"].ToObject<string>();
				}
				if (JsonUtilityFunctions.CheckIfJTokenExists(Elem1["player_country"]))
				{
					Elem.player_country = Elem1["player_country"].ToObject<string>();
				}
				Record.mostMatches = Elem;
				 
			}




			//MostGoals
			if (JsonUtilityFunctions.CheckIfJTokenExists(recordData["most_goals"]))
			{
				JToken Elem1 = recordData["most_goals"];

				MostGoals Elem = new MostGoals();

				if (JsonUtilityFunctions.CheckIfJTokenExists(Elem1["player_id"]))
				{
					Elem.player_id = Elem1["player_id"].ToObject<long>();
				}
				if (JsonUtilityFunctions.CheckIfJTokenExists(Elem1["amount"]))
				{
					Elem.amount = Elem1["amount"].ToObject<long>();
				}
				if (JsonUtilityFunctions.CheckIfJTokenExists(Elem1["player_name"]))
				{
					Elem.player_name = Elem1["player_name"].ToObject<string>();
				}
				if (JsonUtilityFunctions.CheckIfJTokenExists(Elem1["player_country"]))
				{
					Elem.player_country = Elem1["player_country"].ToObject<string>();
				}
				Record.mostGoals = Elem;
				 
			}

			//MostAssists
			if (JsonUtilityFunctions.CheckIfJTokenExists(recordData["most_assists"]))
			{
				JToken Elem1 = recordData["most_assists"];

				MostAssists Elem = new MostAssists();

				if (JsonUtilityFunctions.CheckIfJTokenExists(Elem1["player_id"]))
				{
					Elem.player_id = Elem1["player_id"].ToObject<long>();
				}
				if (JsonUtilityFunctions.CheckIfJTokenExists(Elem1["amount"]))
				{
					Elem.amount = Elem1["amount"].ToObject<long>();
				}
				if (JsonUtilityFunctions.CheckIfJTokenExists(Elem1["player_name"]))
				{
					Elem.player_name = Elem1["player_name"].ToObject<string>();
				}
				if (JsonUtilityFunctions.CheckIfJTokenExists(Elem1["player_country"]))
				{
					Elem.player_country = Elem1["player_country"].ToObject<string>();
				}
				Record.mostAssists = Elem;
				 
			}




			// Transfer records carry no player_country, unlike the per-player stat records.
			if (JsonUtilityFunctions.CheckIfJTokenExists(recordData["most_expensive_purchase"]))
			{
				JToken Elem1 = recordData["most_expensive_purchase"];

				MostExpensivePurchase Elem = new MostExpensivePurchase();

				if (JsonUtilityFunctions.CheckIfJTokenExists(Elem1["player_id"]))
				{
					Elem.player_id = Elem1["player_id"].ToObject<long>();
				}
				if (JsonUtilityFunctions.CheckIfJTokenExists(Elem1["amount"]))
				{
					Elem.amount = Elem1["amount"].ToObject<long>();
				}
				if (JsonUtilityFunctions.CheckIfJTokenExists(Elem1["player_name"]))
				{
					Elem.player_name = Elem1["player_name"].ToObject<string>();
				}
				if (JsonUtilityFunctions.CheckIfJTokenExists(Elem1["season"]))
				{
					Elem.season = Elem1["season"].ToObject<long>();
				}
				Record.mostExpensivePurchase = Elem;
				 
			}


			if (JsonUtilityFunctions.CheckIfJTokenExists(recordData["most_expensive_sale"]))
			{
				JToken Elem1 = recordData["most_expensive_sale"];

				MostExpensiveSale Elem = new MostExpensiveSale();

				if (JsonUtilityFunctions.CheckIfJTokenExists(Elem1["player_id"]))
				{
					Elem.player_id = Elem1["player_id"].ToObject<long>();
				}
				if (JsonUtilityFunctions.CheckIfJTokenExists(Elem1["amount"]))
				{
					Elem.amount = Elem1["amount"].ToObject<long>();
				}
				if (JsonUtilityFunctions.CheckIfJTokenExists(Elem1["player_name"]))
				{
					Elem.player_name = Elem1["player_name"].ToObject<string>();
				}
				if (JsonUtilityFunctions.CheckIfJTokenExists(Elem1["season"]))
				{
					Elem.season = Elem1["season"].ToObject<long>();
				}
				Record.mostExpensiveSale = Elem;
				 
			}



			// The server key "greatest_loss" fills biggestDefeat. result and opponent are kept as
			// raw strings and are not parsed into scores here.
			if (JsonUtilityFunctions.CheckIfJTokenExists(recordData["greatest_loss"]))
			{
				JToken Elem1 = recordData["greatest_loss"];

				BiggestDefeat Elem = new BiggestDefeat();

				if (JsonUtilityFunctions.CheckIfJTokenExists(Elem1["result"]))
				{
					Elem.result = Elem1["result"].ToObject<string>();
				}
				if (JsonUtilityFunctions.CheckIfJTokenExists(Elem1["time"]))
				{
					Elem.time = Elem1["time"].ToObject<long>();
				}
				if (JsonUtilityFunctions.CheckIfJTokenExists(Elem1["opponent"]))
				{
					Elem.opponent = Elem1["opponent"].ToObject<string>();
				}
				Record.biggestDefeat = Elem;
				 
			}

			if (JsonUtilityFunctions.CheckIfJTokenExists(recordData["biggest_win"]))
			{
				JToken Elem1 = recordData["biggest_win"];

				BiggestVictory Elem = new BiggestVictory();

				if (JsonUtilityFunctions.CheckIfJTokenExists(Elem1["result"]))
				{
					Elem.result = Elem1["result"].ToObject<string>();
				}
				if (JsonUtilityFunctions.CheckIfJTokenExists(Elem1["time"]))
				{
					Elem.time = Elem1["time"].ToObject<long>();
				}
				if (JsonUtilityFunctions.CheckIfJTokenExists(Elem1["opponent"]))
				{
					Elem.opponent = Elem1["opponent"].ToObject<string>();
				}
				Record.biggestVictory = Elem;

			}

			if (JsonUtilityFunctions.CheckIfJTokenExists(recordData["most_goals_in_a_match"]))
			{
				JToken Elem1 = recordData["most_goals_in_a_match"];

				MostGoalsInMatch Elem = new MostGoalsInMatch();

				if (JsonUtilityFunctions.CheckIfJTokenExists(Elem1["result"]))
				{
					Elem.result = Elem1["result"].ToObject<string>();
				}
				if (JsonUtilityFunctions.CheckIfJTokenExists(Elem1["time"]))
				{
					Elem.time = Elem1["time"].ToObject<long>();
				}
				if (JsonUtilityFunctions.CheckIfJTokenExists(Elem1["opponent"]))
				{
					Elem.opponent = Elem1["opponent"].ToObject<string>();
				}
				Record.mostGoalsInMatch = Elem;
			}

			// The streak start comes from "time_from" and is stored in the property named time. A
			// rename on either side must keep this mapping.
			if (JsonUtilityFunctions.CheckIfJTokenExists(recordData["most_matches_won_in_a_row"]))
			{
				JToken Elem1 = recordData["most_matches_won_in_a_row"];

				MatchesWonInARow Elem = new MatchesWonInARow();

				if (JsonUtilityFunctions.CheckIfJTokenExists(Elem1["amount"]))
				{
					Elem.amount = Elem1["amount"].ToObject<long>();
				}
				if (JsonUtilityFunctions.CheckIfJTokenExists(Elem1["time_from"]))
				{
					Elem.time = Elem1["time_from"].ToObject<long>();
				}
				if (JsonUtilityFunctions.CheckIfJTokenExists(Elem1["time_to"]))
				{
					Elem.time_to = Elem1["time_to"].ToObject<long>();
				}
				Record.matchesWonInARow = Elem;
			}

			if (JsonUtilityFunctions.CheckIfJTokenExists(recordData["most_matches_lost_in_a_row"]))
			{
				JToken Elem1 = recordData["most_matches_lost_in_a_row"];

				MatchesLostInARow Elem = new MatchesLostInARow();

				if (JsonUtilityFunctions.CheckIfJTokenExists(Elem1["amount"]))
				{
					Elem.amount = Elem1["amount"].ToObject<long>();
				}
				if (JsonUtilityFunctions.CheckIfJTokenExists(Elem1["time_from"]))
				{
					Elem.time = Elem1["time_from"].ToObject<long>();
				}
				if (JsonUtilityFunctions.CheckIfJTokenExists(Elem1["time_to"]))
				{
					Elem.time_to = Elem1["time_to"].ToObject<long>();
				}
				Record.matchesLostInARow = Elem;
			}

			if (JsonUtilityFunctions.CheckIfJTokenExists(recordData["longest_streak_without_conceding"]))
			{
				JToken Elem1 = recordData["longest_streak_without_conceding"];

				MatchesWithoutConceding Elem = new MatchesWithoutConceding();

				if (JsonUtilityFunctions.CheckIfJTokenExists(Elem1["amount"]))
				{
					Elem.amount = Elem1["amount"].ToObject<long>();
				}
				if (JsonUtilityFunctions.CheckIfJTokenExists(Elem1["time_from"]))
				{
					Elem.time = Elem1["time_from"].ToObject<long>();
				}
				if (JsonUtilityFunctions.CheckIfJTokenExists(Elem1["time_to"]))
				{
					Elem.time_to = Elem1["time_to"].ToObject<long>();
				}
				Record.matchesWithoutConceding = Elem;
			}

			if (JsonUtilityFunctions.CheckIfJTokenExists(recordData["longest_streak_without_scoring"]))
			{
				JToken Elem1 = recordData["longest_streak_without_scoring"];

				MatchesWithoutScoring Elem = new MatchesWithoutScoring();

				if (JsonUtilityFunctions.CheckIfJTokenExists(Elem1["amount"]))
				{
					Elem.amount = Elem1["amount"].ToObject<long>();
				}
				if (JsonUtilityFunctions.CheckIfJTokenExists(Elem1["time_from"]))
				{
					Elem.time = Elem1["time_from"].ToObject<long>();
				}
				if (JsonUtilityFunctions.CheckIfJTokenExists(Elem1["time_to"]))
				{
					Elem.time_to = Elem1["time_to"].ToObject<long>();
				}
				Record.matchesWithoutScoring = Elem;

			}

			// The season extremes each hold only an amount and a season number. The fewest and
			// most variants are parsed independently of each other.
			if (JsonUtilityFunctions.CheckIfJTokenExists(recordData["fewest_points_season"]))
			{
				JToken Elem1 = recordData["fewest_points_season"];

				FewestPointsSeason Elem = new FewestPointsSeason();

				if (JsonUtilityFunctions.CheckIfJTokenExists(Elem1["amount"]))
				{
					Elem.amount = Elem1["amount"].ToObject<long>();
				}
				if (JsonUtilityFunctions.CheckIfJTokenExists(Elem1["season"]))
				{
					Elem.season = Elem1["season"].ToObject<long>();
				}
				Record.fewestPointsSeason = Elem;
			}
			if (JsonUtilityFunctions.CheckIfJTokenExists(recordData["fewest_goals_scored_season"]))
			{
				JToken Elem1 = recordData["fewest_goals_scored_season"];

				FewestGoalsSeason Elem = new FewestGoalsSeason();

				if (JsonUtilityFunctions.CheckIfJTokenExists(Elem1["amount"]))
				{
					Elem.amount = Elem1["amount"].ToObject<long>();
				}
				if (JsonUtilityFunctions.CheckIfJTokenExists(Elem1["season"]))
				{
					Elem.season = Elem1["season"].ToObject<long>();
				}
				Record.fewestGoalsSeason = Elem;
			}
			if (JsonUtilityFunctions.CheckIfJTokenExists(recordData["fewest_goals_against_season"]))
			{
				JToken Elem1 = recordData["fewest_goals_against_season"];

				FewestGoalsAgainstSeason Elem = new FewestGoalsAgainstSeason();

				if (JsonUtilityFunctions.CheckIfJTokenExists(Elem1["amount"]))
				{
					Elem.amount = Elem1["amount"].ToObject<long>();
				}
				if (JsonUtilityFunctions.CheckIfJTokenExists(Elem1["season"]))
				{
					Elem.season = Elem1["season"].ToObject<long>();
				}
				Record.fewestGoalsAgainstSeason = Elem;
			}



			if (JsonUtilityFunctions.CheckIfJTokenExists(recordData["most_points_season"]))
			{
				JToken Elem1 = recordData["most_points_season"];

				MostPointsSeason Elem = new MostPointsSeason();

				if (JsonUtilityFunctions.CheckIfJTokenExists(Elem1["amount"]))
				{
					Elem.amount = Elem1["amount"].ToObject<long>();
				}
				if (JsonUtilityFunctions.CheckIfJTokenExists(Elem1["season"]))
				{
					Elem.season = Elem1["season"].ToObject<long>();
				}
				Record.mostPointsSeason = Elem;
			}
			if (JsonUtilityFunctions.CheckIfJTokenExists(recordData["most_goals_scored_season"]))
			{
				JToken Elem1 = recordData["most_goals_scored_season"];

				MostGoalsSeason Elem = new MostGoalsSeason();

				if (JsonUtilityFunctions.CheckIfJTokenExists(Elem1["amount"]))
				{
					Elem.amount = Elem1["amount"].ToObject<long>();
				}
				if (JsonUtilityFunctions.CheckIfJTokenExists(Elem1["season"]))
				{
					Elem.season = Elem1["season"].ToObject<long>();
				}
				Record.mostGoalsSeason = Elem;
			}
			if (JsonUtilityFunctions.CheckIfJTokenExists(recordData["most_goals_against_season"]))
			{
				JToken Elem1 = recordData["most_goals_against_season"];

				MostGoalsAgainstSeason Elem = new MostGoalsAgainstSeason();

				if (JsonUtilityFunctions.CheckIfJTokenExists(Elem1["amount"]))
				{
					Elem.amount = Elem1["amount"].ToObject<long>();
				}
				if (JsonUtilityFunctions.CheckIfJTokenExists(Elem1["season"]))
				{
					Elem.season = Elem1["season"].ToObject<long>();
				}
				Record.mostGoalsAgainstSeason = Elem;
			}



		}
		catch
		{

		}
	}
}

}
