/*
 * Builds kit descriptions from shirt, shorts and socks colour and pattern strings, plus a collar
 * flag and a keeper flag. CreateDefault is the base for the other factories. ReturnDefault returns
 * it unchanged, FromKit overwrites it with another kit's values, and FromJToken overwrites it with
 * whichever fields the JSON carries, so a field missing from the source keeps its default. Clone
 * instead makes a shallow copy of an existing kit.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using UnityEngine;
using UnityEngine.Networking;

namespace Privelia
{
	/// <summary>
	/// Responsible for creating an object of class KIT
	/// </summary>
	public class ClubKit
	{
		public string shirt_color_1
		{
			get;
			set;
		}

		public string shirt_color_2
		{
			get;
			set;
		}

		public string shirt_color_3
		{
			get;
			set;
		}

		public string shirt_pattern
		{
			get;
			set;
		}

		public bool polo_collar
		{
			get;
			set;
		}

		public string shorts_color_1
		{
			get;
			set;
		}

		public string shorts_color_2
		{
			get;
			set;
		}

		public string shorts_color_3
		{
			get;
			set;
		}

		public string shorts_pattern
		{
			get;
			set;
		}

		public string socks_color_1
		{
			get;
			set;
		}

		public string socks_color_2
		{
			get;
			set;
		}

		public string socks_color_3
		{
			get;
			set;
		}

		public string socks_pattern
		{
			get;
			set;
		}

		public string single_color
		{
			get;
			set;
		}

		public string two_colors_1
		{
			get;
			set;
		}

		public string two_colors_2
		{
			get;
			set;
		}

		public bool keeper
		{
			get;
			set;
		}


		public ClubKit()
		{
		}

		//this will return a default kit from Privelia
		public static ClubKit ReturnDefault()
		{
			return CreateDefault();
		}


		/// <summary>
		/// Starts from the default kit and copies each string field through string.Copy, which
		/// throws on null, so every string field copied this way must be non-null in orgKit. The
		/// shorts and socks patterns are assigned directly instead. A null orgKit throws as well.
		/// </summary>
		public static ClubKit FromKit(ClubKit orgKit)
		{
			ClubKit clubKit = CreateDefault();
			clubKit.shirt_color_1 = string.Copy(orgKit.shirt_color_1);
			clubKit.shirt_color_2 = string.Copy(orgKit.shirt_color_2);
			clubKit.shirt_color_3 = string.Copy(orgKit.shirt_color_3);
			clubKit.shirt_pattern = string.Copy(orgKit.shirt_pattern);
			clubKit.polo_collar = orgKit.polo_collar;
			clubKit.shorts_color_1 = string.Copy(orgKit.shorts_color_1);
			clubKit.shorts_color_2 = string.Copy(orgKit.shorts_color_2);
			clubKit.shorts_color_3 = string.Copy(orgKit.shorts_color_3);
			clubKit.shorts_pattern = orgKit.shorts_pattern;
			clubKit.socks_color_1 = string.Copy(orgKit.socks_color_1);
			clubKit.socks_color_2 = string.Copy(orgKit.socks_color_2);
			clubKit.socks_color_3 = string.Copy(orgKit.socks_color_3);
			clubKit.socks_pattern = orgKit.socks_pattern;
			clubKit.single_color = string.Copy(orgKit.single_color);
			clubKit.two_colors_1 = string.Copy(orgKit.two_colors_1);
			clubKit.two_colors_2 = string.Copy(orgKit.two_colors_2);
			return clubKit;
		}

		/// <summary>
		/// Each key is applied only when the token has it, so a missing key leaves the default
		/// value. The whole body shares one try block. If a conversion throws, fields set before it
		/// keep their parsed values, the rest keep their defaults, and the error is logged only
		/// when Config.DEBUG is on. The keeper flag is never read here; FullClubKit sets it
		/// afterwards.
		/// </summary>
		public static ClubKit FromJToken(JToken token)
		{
			ClubKit newKit = CreateDefault();

			try
			{
				if (JsonUtilityFunctions.CheckIfJTokenExists(token["shirt_color_1"]))
				{
					newKit.shirt_color_1 = token["shirt_color_1"].ToObject<string>();
				}

				if (JsonUtilityFunctions.CheckIfJTokenExists(token["shirt_color_2"]))
				{
					newKit.shirt_color_2 = token["shirt_color_2"].ToObject<string>();
				}

				if (JsonUtilityFunctions.CheckIfJTokenExists(token["shirt_color_3"]))
				{
					newKit.shirt_color_3 = token["shirt_color_3"].ToObject<string>();
				}

				if (JsonUtilityFunctions.CheckIfJTokenExists(token["shirt_pattern"]))
				{
					newKit.shirt_pattern = token["shirt_pattern"].ToObject<string>();
				}

				// The value is read as a string first so that an empty string yields false without
				// reaching the bool conversion. Any other value that can't convert to bool throws,
				// which stops parsing of every field after this one.
				if (JsonUtilityFunctions.CheckIfJTokenExists(token["polo_collar"]))
				{
					if (string.IsNullOrEmpty(token["polo_collar"].ToObject<string>()))
					{
						newKit.polo_collar = false;
					}
					else
					{
						newKit.polo_collar = token["polo_collar"].ToObject<bool>();
					}
				}

				if (JsonUtilityFunctions.CheckIfJTokenExists(token["shorts_color_1"]))
				{
					newKit.shorts_color_1 = token["shorts_color_1"].ToObject<string>();
				}

				if (JsonUtilityFunctions.CheckIfJTokenExists(token["shorts_color_2"]))
				{
					newKit.shorts_color_2 = token["shorts_color_2"].ToObject<string>();
				}

				if (JsonUtilityFunctions.CheckIfJTokenExists(token["shorts_color_3"]))
				{
					newKit.shorts_color_3 = token["shorts_color_3"].ToObject<string>();
				}

				if (JsonUtilityFunctions.CheckIfJTokenExists(token["shorts_pattern"]))
				{
					newKit.shorts_pattern = token["shorts_pattern"].ToObject<string>();
				}

				if (JsonUtilityFunctions.CheckIfJTokenExists(token["socks_color_1"]))
				{
					newKit.socks_color_1 = token["socks_color_1"].ToObject<string>();
				}

				if (JsonUtilityFunctions.CheckIfJTokenExists(token["socks_color_2"]))
				{
					newKit.socks_color_2 = token["socks_color_2"].ToObject<string>();
				}

				if (JsonUtilityFunctions.CheckIfJTokenExists(token["socks_color_3"]))
				{
					newKit.socks_color_3 = token["socks_color_3"].ToObject<string>();
				}

				if (JsonUtilityFunctions.CheckIfJTokenExists(token["socks_pattern"]))
				{
					newKit.socks_pattern = token["socks_pattern"].ToObject<string>();
				}

				if (JsonUtilityFunctions.CheckIfJTokenExists(token["single_color"]))
				{
					newKit.single_color = token["single_color"].ToObject<string>();
				}

				if (JsonUtilityFunctions.CheckIfJTokenExists(token["two_colors_1"]))
				{
					newKit.two_colors_1 = token["two_colors_1"].ToObject<string>();
				}

				if (JsonUtilityFunctions.CheckIfJTokenExists(token["two_colors_2"]))
				{
					newKit.two_colors_2 = token["two_colors_2"].ToObject<string>();
				}
			}
			catch (Exception e)
			{
				if (Config.DEBUG)
				{
					UnityEngine.Debug.LogError("Construct t-shirt error " + e.StackTrace);
				}
			}

			return newKit;
		}

		/// <summary>
		/// MemberwiseClone copies each field, so the string fields share references with the
		/// source. Because strings are immutable, assigning a field on either kit leaves the other
		/// kit unchanged.
		/// </summary>
		public ClubKit Clone()
		{
			return (ClubKit)base.MemberwiseClone();
		}

		/// <summary>
		/// Every colour field gets the same six-character value and each of the three patterns gets
		/// the same pattern name. polo_collar isn't listed and stays false; keeper is set to false
		/// explicitly.
		/// </summary>
		public static ClubKit CreateDefault()
		{
			return new ClubKit()
			{
				shirt_color_1 = "FFFFFF",
				shirt_color_2 = "FFFFFF",
				shirt_color_3 = "FFFFFF",
				shirt_pattern = "FPlayer_Color_PT00",
				
				shorts_color_1 = "FFFFFF",
				shorts_color_2 = "FFFFFF",
				shorts_color_3 = "FFFFFF",
				shorts_pattern = "FPlayer_Color_PT00",
				
				socks_color_1 = "FFFFFF",
				socks_color_2 = "FFFFFF",
				socks_color_3 = "FFFFFF",
				socks_pattern = "FPlayer_Color_PT00",
				
				single_color = "FFFFFF",
				two_colors_1 = "FFFFFF",
				two_colors_2 = "FFFFFF",
				keeper = false
			};
		}
	}
}
