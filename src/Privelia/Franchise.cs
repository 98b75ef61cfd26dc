/*
 * Maps franchise JSON onto a Franchise object: names, league, reputation and ranks, country, club
 * count, a ClubKit, and the won, draw and fan_score figures. The one-argument FranchiseFromToken
 * creates a new object and passes it to the two-argument overload, which does all the reading.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using UnityEngine.Networking;

namespace Privelia
{
	public class Franchise
	{
		public long id
		{
			get;
			set;
		}

		public string name
		{
			get;
			set;
		}

		public string nameShort
		{
			get;
			set;
		}

		public string nameMed
		{
			get;
			set;
		}

		public string nickName
		{
			get;
			set;
		}

		public string league
		{
			get;
			set;
		}

		public int reputation
		{
			get;
			set;
		}

		public bool active
		{
			get;
			set;
		}

		public int reputation_rank
		{
			get;
			set;
		}

		public int world_rank
		{
			get;
			set;
		}

		public int country_rank
		{
			get;
			set;
		}

		public string country
		{
			get;
			set;
		}

		public int clubsCount
		{
			get;
			set;
		}

		/// <summary>
		/// Built by ClubKit.FromJToken, so any kit field missing from the JSON holds the ClubKit
		/// default. The property stays null when the JSON has no kit key.
		/// </summary>
		public ClubKit kit
		{
			get;
			set;
		}

		public float won
		{
			get;
			set;
		}

		public float draw
		{
			get;
			set;
		}

		public float fan_score
		{
			get;
			set;
		}

		public string city
		{
			get;
			set;
		}


		public Franchise()
		{
		}

		public static Franchise FranchiseFromToken(JToken franchiseData)
		{
			Franchise franchise = new Franchise();
			Franchise.FranchiseFromToken(franchiseData, franchise);
			return franchise;
		}

		/// <summary>
		/// Each key is applied only when present, so a reused Franchise keeps its earlier values
		/// for missing keys. Several JSON keys differ from the property names: name_short maps to
		/// nameShort, name_medium to nameMed, nickname to nickName and clubs_count to clubsCount.
		/// There is no try block, so a conversion failure throws out of this method with the fields
		/// read so far already set. Errors inside the kit are the exception, because ClubKit
		/// catches them itself.
		/// </summary>
		public static void FranchiseFromToken(JToken franchiseData, Franchise franchise)
		{
			if (JsonUtilityFunctions.CheckIfJTokenExists(franchiseData["id"]))
			{
				franchise.id = franchiseData["id"].ToObject<long>();
			}
			if (JsonUtilityFunctions.CheckIfJTokenExists(franchiseData["name"]))
			{
				franchise.name = franchiseData["name"].ToObject<string>();
			}
			if (JsonUtilityFunctions.CheckIfJTokenExists(franchiseData["name_short"]))
			{
				franchise.nameShort = franchiseData["name_short"].ToObject<string>();
			}
			if (JsonUtilityFunctions.CheckIfJTokenExists(franchiseData["name_medium"]))
			{
				franchise.nameMed = franchiseData["name_medium"].ToObject<string>();
			}
			if (JsonUtilityFunctions.CheckIfJTokenExists(franchiseData["nickname"]))
			{
				franchise.nickName = franchiseData["nickname"].ToObject<string>();
			}
			if (JsonUtilityFunctions.CheckIfJTokenExists(franchiseData["league"]))
			{
				franchise.league = franchiseData["league"].ToObject<string>();
			}
			if (JsonUtilityFunctions.CheckIfJTokenExists(franchiseData["reputation"]))
			{
				franchise.reputation = franchiseData["reputation"].ToObject<int>();
			}
			if (JsonUtilityFunctions.CheckIfJTokenExists(franchiseData["active"]))
			{
				franchise.active = franchiseData["active"].ToObject<bool>();
			}
			if (JsonUtilityFunctions.CheckIfJTokenExists(franchiseData["reputation_rank"]))
			{
				franchise.reputation_rank = franchiseData["reputation_rank"].ToObject<int>();
			}
			if (JsonUtilityFunctions.CheckIfJTokenExists(franchiseData["world_rank"]))
			{
				franchise.world_rank = franchiseData["world_rank"].ToObject<int>();
			}
			if (JsonUtilityFunctions.CheckIfJTokenExists(franchiseData["country_rank"]))
			{
				franchise.country_rank = franchiseData["country_rank"].ToObject<int>();
			}
			if (JsonUtilityFunctions.CheckIfJTokenExists(franchiseData["country"]))
			{
				franchise.country = franchiseData["country"].ToObject<string>();
			}
			if (JsonUtilityFunctions.CheckIfJTokenExists(franchiseData["clubs_count"]))
			{
				franchise.clubsCount = franchiseData["clubs_count"].ToObject<int>();
			}
			if (JsonUtilityFunctions.CheckIfJTokenExists(franchiseData["kit"]))
			{
				franchise.kit = ClubKit.FromJToken(franchiseData["kit"]);
			}
			// won, draw and fan_score are converted to float, so both JSON integers and decimals
			// are accepted.
			if (JsonUtilityFunctions.CheckIfJTokenExists(franchiseData["won"]))
			{
				franchise.won = franchiseData["won"].ToObject<float>();
			}
			if (JsonUtilityFunctions.CheckIfJTokenExists(franchiseData["draw"]))
			{
				franchise.draw = franchiseData["draw"].ToObject<float>();
			}
			if (JsonUtilityFunctions.CheckIfJTokenExists(franchiseData["fan_score"]))
			{
				franchise.fan_score = franchiseData["fan_score"].ToObject<float>();
			}
		}
	}
}
