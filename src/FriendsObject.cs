/*
 * Holds friend-related data as plain classes with public get and set properties: a top-level
 * object with lists of challenge requests, friends and credit requests, plus two integer counts.
 * Nothing here parses or validates data. Every property starts at its type default, so the lists
 * are null until something assigns them. Friend is the only nested type whose constructor takes
 * values; ChallengeRequest and CreditRequest have the same set of properties.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Collections.Generic;

public class FriendsObject
{
	public class ChallengeRequest
	{
		public string id
		{
			get;
			set;
		}

		public string to
		{
			get;
			set;
		}

		public string from
		{
			get;
			set;
		}

		public string time
		{
			get;
			set;
		}

		public string claimed
		{
			get;
			set;
		}

		public string type
		{
			get;
			set;
		}

		public string from_club_id
		{
			get;
			set;
		}

		public string fbid
		{
			get;
			set;
		}

		public ChallengeRequest()
		{
		}
	}

	public class ClubValue
	{
		public string val
		{
			get;
			set;
		}

		public string global_rank
		{
			get;
			set;
		}

		public string division_rank
		{
			get;
			set;
		}

		public string country_rank
		{
			get;
			set;
		}

		public string old_global_rank
		{
			get;
			set;
		}

		public string old_division_rank
		{
			get;
			set;
		}

		public string old_country_rank
		{
			get;
			set;
		}

		public ClubValue()
		{
		}
	}

	public class Friend
	{
		public string user_id
		{
			get;
			set;
		}

		public string club_id
		{
			get;
			set;
		}

		public string fbid
		{
			get;
			set;
		}

		public string clubname
		{
			get;
			set;
		}

		public string country
		{
			get;
			set;
		}

		public string division
		{
			get;
			set;
		}

		public string name
		{
			get;
			set;
		}

		public FriendsObject.ClubValue club_value
		{
			get;
			set;
		}

		public bool claimed
		{
			get;
			set;
		}

		/// <summary>
		/// Maps the arguments onto properties with different names: id goes to fbid rather than
		/// user_id, club goes to clubname and clubId goes to club_id. user_id, division, club_value
		/// and claimed keep their defaults.
		/// </summary>
		public Friend(string id, string club, string clubId, string managerName, string clubCountry)
		{
			this.fbid = id;
			this.clubname = club;
			this.club_id = clubId;
			this.name = managerName;
			this.country = clubCountry;
		}
	}

	public class CreditRequest
	{
		public string id
		{
			get;
			set;
		}

		public string to
		{
			get;
			set;
		}

		public string from
		{
			get;
			set;
		}

		public string time
		{
			get;
			set;
		}

		public string claimed
		{
			get;
			set;
		}

		public string type
		{
			get;
			set;
		}

		public string from_club_id
		{
			get;
			set;
		}

		public string fbid
		{
			get;
			set;
		}

		public CreditRequest()
		{
		}
	}


	public List<FriendsObject.ChallengeRequest> challenge_request
	{
		get;
		set;
	}

	/// <summary>
	/// Nothing in this class keeps this count equal to challenge_request.Count, and credit_count is
	/// not tied to credit_request either.
	/// </summary>
	public int challenge_count
	{
		get;
		set;
	}

	public List<FriendsObject.Friend> friends
	{
		get;
		set;
	}

	public List<FriendsObject.CreditRequest> credit_request
	{
		get;
		set;
	}

	public int credit_count
	{
		get;
		set;
	}


	public FriendsObject()
	{
	}
}
