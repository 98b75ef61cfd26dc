/*
 * Kit selection page with an empty name; defines the option key for kit type.
 */
using UnityEngine;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using UnityEngine.UI;
using TMPro;

public class KitSelection_Page : TalbeTo
{
	public const string OPTS_KIT_TYPE = "primary";
	
	public override string GetPageName ()
	{
		return "";
	}

	public enum Slides{
		Empty =1
	};
}
