/*
 * Helpers for Newtonsoft JSON tokens: they convert an array token element by element into a typed
 * array or list, and they test whether a token is present and not a JSON null.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json.Linq;
using UnityEngine;
using UnityEngine.UI;

public class JsonUtilityFunctions : MonoBehaviour
{
	public static T[] CreateArray<T>(JToken token)
	{
		var tokens = token.ToObject<JToken[]>();
		T[] result = new T[tokens.Length];

		int i = 0;
		foreach (var element in tokens)
		{
			result[i++] = element.ToObject<T>();
		}
		return result;
	}

	public static List<T> CreateList<T>(JToken token)
	{
		var tokens = token.ToObject<JToken[]>();
		List<T> result = new List<T>();

		foreach (var element in tokens)
		{
			result.Add(element.ToObject<T>());
		}
		return result;
	}

	/// <summary>
	/// Returns false for a null reference or a JSON null token, and also returns false if reading
	/// Type throws.
	/// </summary>
	public static bool CheckIfJTokenExists(JToken token)
	{
		try
		{
			return (null != token) && (JTokenType.Null != token.Type);
		}
		catch
		{
			return false;
		}
	}
}

/// <summary>
/// token.CheckIfJTokenExists() for JsonUtilityFunctions.CheckIfJTokenExists(token).
/// </summary>
public static class JTokenExtensions
{
	public static bool CheckIfJTokenExists(this JToken token)
	{
		return JsonUtilityFunctions.CheckIfJTokenExists(token);
	}
}
