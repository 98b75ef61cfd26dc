/*
 * Builds a pre-match snapshot from JSON tokens. The constructor first resolves a localized staff
 * message, then reads match type and stage. For each side that has a "home" or "away" object, it
 * fills a PrematchClubs with the club (parsed from the separate team token), the lineup, attacking
 * style, mentality and a Strenght of four ratings. Each key is checked with
 * JsonUtilityFunctions.CheckIfJTokenExists before it is read, so absent keys leave default values.
 * PrematchClubs later answers lookups of a player, or of a player's club id, by player id.
 */
using System.Collections.Generic;
using UnityEngine;
using Newtonsoft.Json.Linq;

namespace Privelia {
public class PreMatch {

	public PreMatch( JToken preMatch, JToken homeTeam, JToken awayTeam ) {
		if ( Config.DEBUG ) AlreRix.Log ("PreMatch", preMatch);
		// The clubs are gathered in a local object and assigned to clubs only after every read
		// succeeds; if anything throws, clubs stays unset while personnelMessage, matchType and
		// matchStatus keep whatever was already stored.
		PrematchClubs c = new PrematchClubs();
		try {
			SetPersonnelMessage (preMatch);


			if (JsonUtilityFunctions.CheckIfJTokenExists( preMatch[ "match_type" ] )) {
				this.matchType = preMatch[ "match_type" ].ToObject<string>();
			}

			if (JsonUtilityFunctions.CheckIfJTokenExists( preMatch[ "match_stage" ] )) {
				this.matchStatus = preMatch[ "match_stage" ].ToObject<int>();

			}
			if (JsonUtilityFunctions.CheckIfJTokenExists( preMatch[ "home" ] )) {
				JObject homeObj = preMatch[ "home" ].ToObject<JObject>();
				// The club itself comes from the homeTeam argument, not from preMatch, and is
				// parsed only when preMatch has a "home" entry.
				if (JsonUtilityFunctions.CheckIfJTokenExists( homeTeam )) {
					c.home = MatchClub.ClubFromToken( homeTeam );
				}

				if (JsonUtilityFunctions.CheckIfJTokenExists( homeObj[ "lineup" ] )) {
					c.homeLineup = MatchPlayer.PlayersFromToken( homeObj[ "lineup" ].ToObject<JArray>() );

				}
				if (JsonUtilityFunctions.CheckIfJTokenExists( homeObj[ "attacking_style" ] )) {
					c.homeAttacking = homeObj[ "attacking_style" ].ToObject<int>();
				}
				if (JsonUtilityFunctions.CheckIfJTokenExists( homeObj[ "mentality" ] )) {
					c.homeMent = homeObj[ "mentality" ].ToObject<int>();
				}
				if (JsonUtilityFunctions.CheckIfJTokenExists( homeObj[ "strength" ] )) {
					JToken strToken = homeObj[ "strength" ];
					// Ratings missing from the strength token stay at 0.
					Strenght s = new Strenght();
					if (JsonUtilityFunctions.CheckIfJTokenExists( strToken[ "a" ] )) {
						s.attacking = strToken[ "a" ].ToObject<int>();
					}
					if (JsonUtilityFunctions.CheckIfJTokenExists( strToken[ "m" ] )) {
						s.midfeilding = strToken[ "m" ].ToObject<int>();
					}
					if (JsonUtilityFunctions.CheckIfJTokenExists( strToken[ "d" ] )) {
						s.defending = strToken[ "d" ].ToObject<int>();
					}
					if (JsonUtilityFunctions.CheckIfJTokenExists( strToken[ "g" ] )) {
						s.goalkeeping = strToken[ "g" ].ToObject<int>();
					}
					c.homeStrength = s;
				}
			}
			if (JsonUtilityFunctions.CheckIfJTokenExists( preMatch[ "away" ] )) {
				// Mirrors the home branch, reading the away object and the awayTeam argument.
				JObject awayObj = preMatch[ "away" ].ToObject<JObject>();
				if (JsonUtilityFunctions.CheckIfJTokenExists( awayTeam )) {
					c.away = MatchClub.ClubFromToken( awayTeam );
				}
				if (JsonUtilityFunctions.CheckIfJTokenExists( awayObj[ "lineup" ] )) {
					c.awayLineup = MatchPlayer.PlayersFromToken( awayObj[ "lineup" ].ToObject<JArray>() );

				}
				if (JsonUtilityFunctions.CheckIfJTokenExists( awayObj[ "attacking_style" ] )) {
					c.awayAttacking = awayObj[ "attacking_style" ].ToObject<int>();
				}
				if (JsonUtilityFunctions.CheckIfJTokenExists( awayObj[ "mentality" ] )) {
					c.awayMent = awayObj[ "mentality" ].ToObject<int>();
				}
				if (JsonUtilityFunctions.CheckIfJTokenExists( awayObj[ "strength" ] )) {
					JToken strToken = awayObj[ "strength" ];
					Strenght s = new Strenght();
					if (JsonUtilityFunctions.CheckIfJTokenExists( strToken[ "a" ] )) {
						s.attacking = strToken[ "a" ].ToObject<int>();
					}
					if (JsonUtilityFunctions.CheckIfJTokenExists( strToken[ "m" ] )) {
						s.midfeilding = strToken[ "m" ].ToObject<int>();
					}
					if (JsonUtilityFunctions.CheckIfJTokenExists( strToken[ "d" ] )) {
						s.defending = strToken[ "d" ].ToObject<int>();
					}
					if (JsonUtilityFunctions.CheckIfJTokenExists( strToken[ "g" ] )) {
						s.goalkeeping = strToken[ "g" ].ToObject<int>();
					}
					c.awayStrength = s;
				}
			}
			this.clubs = c;
		} catch ( System.Exception e ) {

			if (Config.DEBUG) Debug.LogError( "Construct PreMatches error " + e.StackTrace ); return;
		}
	}
	/// <summary>
	/// Resolves the message in three tiers: the localized text for "Staff/Prematch/" plus text_key
	/// (for example text_key "x" looks up "Staff/Prematch/x"), then the raw key if that lookup is
	/// empty, then the "Misc/Coming soon" text when personnel_text_2 or its text_key is absent.
	/// </summary>
	void SetPersonnelMessage( JToken preMatchToken ) {
		string message = null;
		if (JsonUtilityFunctions.CheckIfJTokenExists( preMatchToken[ "personnel_text_2" ] )) {
			JToken token = preMatchToken[ "personnel_text_2" ];
			if (JsonUtilityFunctions.CheckIfJTokenExists( token[ "text_key" ] )) {
				string textKey = "Staff/Prematch/" + token[ "text_key" ];
				message = I2.Loc.ScriptLocalization.Get (textKey);
				// Placeholders are replaced only when the lookup produced text and "replace" is
				// not an array, so an array value never reaches the JObject conversion.
				if (!string.IsNullOrEmpty( message ) && JsonUtilityFunctions.CheckIfJTokenExists( token[ "replace" ] ) && token[ "replace" ].Type != JTokenType.Array) {
					JObject replaceToken = token[ "replace" ].ToObject<JObject>();
					foreach (KeyValuePair<string, JToken> keyPair in replaceToken) {
						// Each property name found in the text is replaced by the value's string
						// form; appending an empty string performs that conversion.
						message = message.Replace( keyPair.Key, keyPair.Value + "" );
					}
				}
				if (string.IsNullOrEmpty( message )) {
					message = textKey;
				}
			}
		}
		if (string.IsNullOrEmpty( message )) {
			message = I2.Loc.ScriptLocalization.Get ("Misc/Coming soon"); 
		}
		this.personnelMessage = message;
	}

	public class PrematchClubs {
		public PrematchClubs() {
		}

		public MatchClub home {
			get;
			set;
		}

		public MatchClub away {
			get;
			set;
		}

		public List<MatchPlayer> homeLineup {
			get;
			set;
		}

		public List<MatchPlayer> awayLineup {
			get;
			set;
		}

		public int homeAttacking {
			get;
			set;
		}

		public int awayAttacking {
			get;
			set;
		}

		public int homeMent {
			get;
			set;
		}

		public int awayMent {
			get;
			set;
		}

		public Strenght homeStrength {
			get;
			set;
		}

		public Strenght awayStrength {
			get;
			set;
		}

        /// <summary>
        /// Searches the home lineup first and the away lineup only on a miss, returning null when
        /// neither holds the id; homeLineup must therefore be set before this is called.
        /// </summary>
        public MatchPlayer FindPlayer( long id ) {
            MatchPlayer p = homeLineup.Find(
                delegate (MatchPlayer match)
                {
                    return match.id == id;
                }
            );

            if (p == null)
                p = awayLineup.Find(
                    delegate(MatchPlayer match)
                    {
                        return match.id == id;
                    }
                );
            return p;
        }

        /// <summary>
        /// Any id not found in the home lineup yields the away club's id, including ids in neither
        /// lineup.
        /// </summary>
        public long FindPlayerClubId( long id ) {
            MatchPlayer p = homeLineup.Find(
                delegate(MatchPlayer match)
                {
                    return match.id == id;
                }
            );

            if ( p != null ) return home.id;
            return away.id;
        }
        
	}

	public class Strenght {
		public Strenght() {
		}

		public int goalkeeping {
			get;
			set;
		}

		public int defending {
			get;
			set;
		}

		public int midfeilding {
			get;
			set;
		}

		public int attacking {
			get;
			set;
		}

	}
	public PrematchClubs clubs {
		get;
		set;
	}
	public string personnelMessage {
		get;
		set;
	}
	public string matchType {
		get;
		set;
	}
	public int matchStatus {
		get;
		set;
	}

	/// <summary>
	/// MemberwiseClone is shallow, so the copy shares the same PrematchClubs, lineup lists and
	/// Strenght objects with the original.
	/// </summary>
	public PreMatch Clone() {
		return this.MemberwiseClone() as PreMatch;
	}
}
}
