/*
 * Reads invitable friends from JSON: an id, a name and a picture URL nested under
 * picture.data.url. FriendsFromToken converts the token to an array and skips null or empty
 * entries. It builds each friend through InvitableFromToken, which fills a new object with
 * InvitableFriendFromToken.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;

namespace Privelia
{
	public class InvitableFriend
	{
		public string url
		{
			get;
			set;
		}

		public string id
		{
			get;
			set;
		}

		public string name
		{
			get;
			set;
		}


		public InvitableFriend()
		{
		}

		public static InvitableFriend InvitableFromToken(JToken friendData)
		{
			InvitableFriend invitableFriend = new InvitableFriend();
			InvitableFriend.InvitableFriendFromToken(friendData, invitableFriend);
			return invitableFriend;
		}

		public static List<InvitableFriend> FriendsFromToken(JToken friends)
		{
			List<InvitableFriend> invitableFriends = new List<InvitableFriend>();
			JArray friendTokens = friends.ToObject<JArray>();
			foreach (JToken jToken in friendTokens)
			{
				if ((object)jToken == null || !jToken.HasValues)
				{
					continue;
				}
				invitableFriends.Add(InvitableFriend.InvitableFromToken(jToken));
			}
			return invitableFriends;
		}

		public static void InvitableFriendFromToken(JToken friendData, InvitableFriend friend)
		{
			try
			{
				if (JsonUtilityFunctions.CheckIfJTokenExists(friendData["id"]))
				{
					// ToString is used here instead of ToObject<string>. For a string value it
					// gives the plain text, but an object or array would come back as JSON text.
					friend.id = friendData["id"].ToString();
				}
				if (JsonUtilityFunctions.CheckIfJTokenExists(friendData["name"]))
				{
					friend.name = friendData["name"].ToString();
				}
				if (JsonUtilityFunctions.CheckIfJTokenExists(friendData["picture"]))
				{
					// Each level is checked before the next one is read, so a missing picture or
					// data leaves url null.
					JToken picture = friendData["picture"];
					if (JsonUtilityFunctions.CheckIfJTokenExists(picture["data"]))
					{
						JToken pictureData = picture["data"];
						if (JsonUtilityFunctions.CheckIfJTokenExists(pictureData["url"]))
						{
							friend.url = pictureData["url"].ToString();
						}
					}
				}
			}
			catch (Exception exception)
			{
				// Fields set before the failure keep their values, and the remaining fields stay
				// null.
				if (Config.DEBUG)
				{
					UnityEngine.Debug.LogError(string.Concat("Construct Invitable Friend error ", exception.StackTrace));
				}
			}
		}
	}
}
