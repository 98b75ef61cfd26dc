/*
 * Turns server JSON for matches into Fixture objects, each holding match identifiers, type, time,
 * scores, live and playable flags, and optional home and away team details. FixturesFromToken
 * walks a list and calls FixtureFromToken for each entry. That method creates a fresh Fixture and
 * hands it to the overload that fills an existing one, which calls setTeamInfo for each team
 * present. setTeamInfo builds two kit forms per team: a flat Kit from "kits" and a ClubKit from
 * "kit". Nothing in this file catches exceptions, so a failed conversion propagates to the caller;
 * only ClubKit.FromJToken catches its own errors.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;

namespace Privelia
{
	public class Fixture
	{
		/// <summary>
		/// matchType is filled only from match_type_text_long. NONE is the first value, so it is
		/// what matchType holds when that key is absent.
		/// </summary>
		public enum Match_Types
		{
			NONE,
			LEAGUE,
			CUP,
			INTERNATIONAL_CUP_GROUP,
			INTERNATIONAL_CUP_KNOCKOUT,
			INTERNATIONAL_CUP_FINAL,
			FRIENDLY,
			FRIENDLY_LEAGUE
		}

		public class Team_Info
		{
			public string name
			{
				get;
				set;
			}

			public string name_short
			{
				get;
				set;
			}

			public string name_medium
			{
				get;
				set;
			}

			public string nickname
			{
				get;
				set;
			}

			public string logo
			{
				get;
				set;
			}

			public string manager_name
			{
				get;
				set;
			}

			public string country
			{
				get;
				set;
			}

			public long id
			{
				get;
				set;
			}

			public int clubs_franchise_id
			{
				get;
				set;
			}

			public long user_id
			{
				get;
				set;
			}

			public int group
			{
				get;
				set;
			}

			public int division
			{
				get;
				set;
			}

			public string stadium
			{
				get;
				set;
			}

			public Fixture.Kit kit
			{
				get;
				set;
			}

			public ClubKit clubkit
			{
				get;
				set;
			}

			public Team_Info()
			{
			}
		}

		/// <summary>
		/// A flat colour set built from a team's "kits" object, separate from the fuller ClubKit
		/// that is read from "kit".
		/// </summary>
		public class Kit
		{
			public string main
			{
				get;
				set;
			}

			public string secondary
			{
				get;
				set;
			}

			public string shorts
			{
				get;
				set;
			}

			public string socks
			{
				get;
				set;
			}

			public string logoMain
			{
				get;
				set;
			}

			public string logoSecondary
			{
				get;
				set;
			}

			public Kit()
			{
			}
		}

		public class Team_Strength
		{
			public int goalkeeping
			{
				get;
				set;
			}

			public int defending
			{
				get;
				set;
			}

			public int midfeilding
			{
				get;
				set;
			}

			public int attacking
			{
				get;
				set;
			}

			public Team_Strength()
			{
			}
		}

		public long id
		{
			get;
			set;
		}

		public long match_id
		{
			get;
			set;
		}

		/// <summary>
		/// Derived from match_type_text_long, not from match_type; the raw strings are kept
		/// alongside it.
		/// </summary>
		public Fixture.Match_Types matchType
		{
			get;
			set;
		}

		public string match_type
		{
			get;
			set;
		}

		public string match_type_text
		{
			get;
			set;
		}

		public string match_type_text_long
		{
			get;
			set;
		}

		public long match_time
		{
			get;
			set;
		}

		public DateTime match_time_formatted
		{
			get;
			set;
		}

		public int season
		{
			get;
			set;
		}

		public long home_team_id
		{
			get;
			set;
		}

		public long away_team_id
		{
			get;
			set;
		}

		public bool is_playable
		{
			get;
			set;
		}

		public bool is_live
		{
			get;
			set;
		}

		public bool show_score
		{
			get;
			set;
		}

		public int home_score
		{
			get;
			set;
		}

		public int away_score
		{
			get;
			set;
		}

		public Fixture.Team_Info homeTeam_Info
		{
			get;
			set;
		}

		/// <summary>
		/// True only when home_team_info exists and has values; homeTeam_Info is assigned only in
		/// that case.
		/// </summary>
		public bool homeTeamExists
		{
			get;
			set;
		}

		public Fixture.Team_Info awayTeam_Info
		{
			get;
			set;
		}

		public bool awayTeamExists
		{
			get;
			set;
		}


		public Fixture()
		{
		}

		/// <summary>
		/// Entries that are null or have no values, such as an empty object, are skipped, so the
		/// result can be shorter than the input. An empty input list gives an empty result, and a
		/// null list throws.
		/// </summary>
		public static List<Fixture> FixturesFromToken(List<JToken> fixtures)
		{
			List<Fixture> fixtureList = new List<Fixture>();
			foreach (JToken fixture in fixtures)
			{
				if ((object)fixture == null || !fixture.HasValues)
				{
					continue;
				}
				fixtureList.Add(Fixture.FixtureFromToken(fixture));
			}
			return fixtureList;
		}

		public static Fixture FixtureFromToken(JToken fixtureData)
		{
			Fixture fixture = new Fixture();
			Fixture.FixtureFromToken(fixtureData, fixture);
			return fixture;
		}

		/// <summary>
		/// Fills the given Fixture in place. Each key is applied only when present, so a reused
		/// Fixture keeps its old values for absent keys. The exceptions are the two scores and the
		/// team-exists flags, which are always reassigned. homeTeam_Info and awayTeam_Info are not
		/// cleared when their flag turns false.
		/// </summary>
		public static void FixtureFromToken(JToken fixtureData, Fixture fixture)
		{
			if (JsonUtilityFunctions.CheckIfJTokenExists(fixtureData["id"]))
			{
				fixture.id = fixtureData["id"].ToObject<long>();
			}
			if (JsonUtilityFunctions.CheckIfJTokenExists(fixtureData["match_id"]))
			{
				fixture.match_id = fixtureData["match_id"].ToObject<long>();
			}
			if (JsonUtilityFunctions.CheckIfJTokenExists(fixtureData["match_type"]))
			{
				fixture.match_type = fixtureData["match_type"].ToObject<string>();
			}
			if (JsonUtilityFunctions.CheckIfJTokenExists(fixtureData["match_type_text"]))
			{
				fixture.match_type_text = fixtureData["match_type_text"].ToObject<string>();
			}
			if (JsonUtilityFunctions.CheckIfJTokenExists(fixtureData["match_type_text_long"]))
			{
				// The long text is upper-cased before it goes to EnumUtils.ParseNotNull, so
				// differences in case, such as "League" versus "LEAGUE", never reach the parser.
				fixture.match_type_text_long = fixtureData["match_type_text_long"].ToObject<string>();
				fixture.matchType = UtilityFunctions.EnumUtils.ParseNotNull<Fixture.Match_Types>(fixture.match_type_text_long.ToUpper());
			}
			if (JsonUtilityFunctions.CheckIfJTokenExists(fixtureData["match_time"]))
			{
				fixture.match_time = fixtureData["match_time"].ToObject<long>();
			}
			if (JsonUtilityFunctions.CheckIfJTokenExists(fixtureData["match_time_formatted"]))
			{
				fixture.match_time_formatted = fixtureData["match_time_formatted"].ToObject<DateTime>();
			}
			if (JsonUtilityFunctions.CheckIfJTokenExists(fixtureData["home_team_id"]))
			{
				fixture.home_team_id = fixtureData["home_team_id"].ToObject<long>();
			}
			if (JsonUtilityFunctions.CheckIfJTokenExists(fixtureData["away_team_id"]))
			{
				fixture.away_team_id = fixtureData["away_team_id"].ToObject<long>();
			}
			if (JsonUtilityFunctions.CheckIfJTokenExists(fixtureData["home_score"]))
			{
				fixture.home_score = fixtureData["home_score"].ToObject<int>();
			}
			else
			{
				// -1 marks a missing home score so callers can tell it apart from a real 0.
				// away_score follows the same rule below.
				fixture.home_score = -1;
			}
			if (JsonUtilityFunctions.CheckIfJTokenExists(fixtureData["away_score"]))
			{
				fixture.away_score = fixtureData["away_score"].ToObject<int>();
			}
			else
			{
				fixture.away_score = -1;
			}
			if (JsonUtilityFunctions.CheckIfJTokenExists(fixtureData["season"]))
			{
				fixture.season = fixtureData["season"].ToObject<int>();
			}
			// Both play_info and its play_now child must exist before is_playable is set;
			// otherwise is_playable keeps its current value.
			if (JsonUtilityFunctions.CheckIfJTokenExists(fixtureData["play_info"]) && JsonUtilityFunctions.CheckIfJTokenExists(fixtureData["play_info"]["play_now"]))
			{
				fixture.is_playable = fixtureData["play_info"]["play_now"].ToObject<bool>();
			}
			if (JsonUtilityFunctions.CheckIfJTokenExists(fixtureData["is_live"]))
			{
				fixture.is_live = fixtureData["is_live"].ToObject<bool>();
			}
			// This runs after the top-level is_live check, so when both keys exist the value under
			// play_info wins. For example, a top-level is_live of false with play_info.is_live
			// true leaves is_live true.
			if (JsonUtilityFunctions.CheckIfJTokenExists(fixtureData["play_info"]) && JsonUtilityFunctions.CheckIfJTokenExists(fixtureData["play_info"]["is_live"]))
			{
				fixture.is_live = fixtureData["play_info"]["is_live"].ToObject<bool>();
			}
			if (JsonUtilityFunctions.CheckIfJTokenExists(fixtureData["show_score"]))
			{
				fixture.show_score = fixtureData["show_score"].ToObject<bool>();
			}
			// A team counts as present only if its object exists and has values. An empty object
			// sets the flag to false without touching the stored team info.
			if (JsonUtilityFunctions.CheckIfJTokenExists(fixtureData["home_team_info"]) && fixtureData["home_team_info"].HasValues)
			{
				fixture.homeTeam_Info = Fixture.setTeamInfo(fixtureData["home_team_info"]);
				fixture.homeTeamExists = true;
			}
			else
			{
				fixture.homeTeamExists = false;
			}
			if (!JsonUtilityFunctions.CheckIfJTokenExists(fixtureData["away_team_info"]) || !fixtureData["away_team_info"].HasValues)
			{
				fixture.awayTeamExists = false;
			}
			else
			{
				fixture.awayTeam_Info = Fixture.setTeamInfo(fixtureData["away_team_info"]);
				fixture.awayTeamExists = true;
			}
		}

		/// <summary>
		/// Builds a fresh Team_Info and copies each key that is present. The JSON key franchise_id
		/// feeds clubs_franchise_id, and absent numeric keys stay 0. There is no exception handling
		/// here, so a failed conversion propagates out through FixtureFromToken.
		/// </summary>
		private static Fixture.Team_Info setTeamInfo(JToken infoToken)
		{
			Fixture.Team_Info teamInfo = new Fixture.Team_Info();
			if (JsonUtilityFunctions.CheckIfJTokenExists(infoToken["country"]))
			{
				teamInfo.country = infoToken["country"].ToObject<string>();
			}
			if (JsonUtilityFunctions.CheckIfJTokenExists(infoToken["stadium"]))
			{
				teamInfo.stadium = infoToken["stadium"].ToObject<string>();
			}
			if (JsonUtilityFunctions.CheckIfJTokenExists(infoToken["name"]))
			{
				teamInfo.name = infoToken["name"].ToObject<string>();
			}
			if (JsonUtilityFunctions.CheckIfJTokenExists(infoToken["name_short"]))
			{
				teamInfo.name_short = infoToken["name_short"].ToObject<string>();
			}
			if (JsonUtilityFunctions.CheckIfJTokenExists(infoToken["name_medium"]))
			{
				teamInfo.name_medium = infoToken["name_medium"].ToObject<string>();
			}
			if (JsonUtilityFunctions.CheckIfJTokenExists(infoToken["nickname"]))
			{
				teamInfo.nickname = infoToken["nickname"].ToObject<string>();
			}
			if (JsonUtilityFunctions.CheckIfJTokenExists(infoToken["logo"]))
			{
				teamInfo.logo = infoToken["logo"].ToObject<string>();
			}
			if (JsonUtilityFunctions.CheckIfJTokenExists(infoToken["manager_name"]))
			{
				teamInfo.manager_name = infoToken["manager_name"].ToObject<string>();
			}
			if (JsonUtilityFunctions.CheckIfJTokenExists(infoToken["id"]))
			{
				teamInfo.id = infoToken["id"].ToObject<long>();
			}
			if (JsonUtilityFunctions.CheckIfJTokenExists(infoToken["user_id"]))
			{
				teamInfo.user_id = infoToken["user_id"].ToObject<long>();
			}
			if (JsonUtilityFunctions.CheckIfJTokenExists(infoToken["franchise_id"]))
			{
				teamInfo.clubs_franchise_id = infoToken["franchise_id"].ToObject<int>();
			}
			if (JsonUtilityFunctions.CheckIfJTokenExists(infoToken["group"]))
			{
				teamInfo.group = infoToken["group"].ToObject<int>();
			}
			if (JsonUtilityFunctions.CheckIfJTokenExists(infoToken["division"]))
			{
				teamInfo.division = infoToken["division"].ToObject<int>();
			}
			if (JsonUtilityFunctions.CheckIfJTokenExists(infoToken["kits"]))
			{
				// The kits object uses its own key names: shirt_main maps to main, shirt_secondary
				// to secondary, and logo_main_color and logo_secondary_color map to logoMain and
				// logoSecondary.
				JToken item = infoToken["kits"];
				Fixture.Kit kit = new Fixture.Kit();
				if (JsonUtilityFunctions.CheckIfJTokenExists(item["shirt_main"]))
				{
					kit.main = item["shirt_main"].ToObject<string>();
				}
				if (JsonUtilityFunctions.CheckIfJTokenExists(item["shirt_secondary"]))
				{
					kit.secondary = item["shirt_secondary"].ToObject<string>();
				}
				if (JsonUtilityFunctions.CheckIfJTokenExists(item["shorts"]))
				{
					kit.shorts = item["shorts"].ToObject<string>();
				}
				if (JsonUtilityFunctions.CheckIfJTokenExists(item["socks"]))
				{
					kit.socks = item["socks"].ToObject<string>();
				}
				if (JsonUtilityFunctions.CheckIfJTokenExists(item["logo_main_color"]))
				{
					kit.logoMain = item["logo_main_color"].ToObject<string>();
				}
				if (JsonUtilityFunctions.CheckIfJTokenExists(item["logo_secondary_color"]))
				{
					kit.logoSecondary = item["logo_secondary_color"].ToObject<string>();
				}
				teamInfo.kit = kit;
			}
			// The separate "kit" key is parsed into the full ClubKit. Its missing fields fall back
			// to ClubKit defaults, and its errors are caught inside ClubKit.FromJToken.
			if (JsonUtilityFunctions.CheckIfJTokenExists(infoToken["kit"]))
			{
				teamInfo.clubkit = ClubKit.FromJToken(infoToken["kit"]);
			}
			return teamInfo;
		}
	}
}
