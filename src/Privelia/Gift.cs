/*
 * Parses a gift's type, plus an optional countdown and day count, from JSON. Flags record whether
 * the countdown and the day count were present.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using UnityEngine;
using UnityEngine.Networking;

namespace Privelia
{
	public class Gift
	{
		public bool hasDays
		{
			get;
			set;
		}

		public bool hasCountdown
		{
			get;
			set;
		}

		public string type
		{
			get;
			set;
		}

		public long timeLeft
		{
			get;
			set;
		}

		public int day
		{
			get;
			set;
		}


		public Gift()
		{
		}

		public static Gift GiftFromToken(JToken giftData)
		{
			Gift gift = new Gift();
			Gift.GiftFromToken(giftData, gift);
			return gift;
		}

		public static void GiftFromToken(JToken giftData, Gift gift)
		{
			try
			{
				if (JsonUtilityFunctions.CheckIfJTokenExists(giftData["type"]))
				{
					gift.type = giftData["type"].ToObject<string>();
				}
				// When a key is absent, its flag is set to false and its value reset to 0, so a
				// reused Gift never keeps an old countdown or day count.
				if (JsonUtilityFunctions.CheckIfJTokenExists(giftData["countdown"]))
				{
					gift.hasCountdown = true;
					gift.timeLeft = giftData["countdown"].ToObject<long>();
				}
				else
				{
					gift.hasCountdown = false;
					gift.timeLeft = 0L;
				}
				if (JsonUtilityFunctions.CheckIfJTokenExists(giftData["days"]))
				{
					gift.hasDays = true;
					gift.day = giftData["days"].ToObject<int>();
				}
				else
				{
					gift.hasDays = false;
					gift.day = 0;
				}
			}
			catch (Exception exception)
			{
				// On any failure, every field is overwritten with fallback values, including
				// fields parsed before the error. For example, a valid type followed by a
				// non-numeric countdown ends with type empty and timeLeft 1000.
				gift.type = string.Empty;
				gift.hasCountdown = false;
				gift.hasDays = false;
				gift.timeLeft = 1000L;
				gift.day = 0;
				if (Config.DEBUG)
				{
					UnityEngine.Debug.LogError(string.Concat("Construct gift error ", exception.StackTrace));
				}
			}
		}
	}
}
