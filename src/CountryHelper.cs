/*
 * Maps a country code to a continent name through a static table of lowercase two-letter codes
 * grouped by continent. It also bundles the code, a localized name and the continent into a
 * Country object. GetCountry builds each result fresh and passes the continent lookup to
 * getContinent.
 */
using System.Collections.Generic;
using UnityEngine;

public class CountryHelper : MonoBehaviour
{
	public class Country
	{
		public string name;
		public string continent;
		public string countryCode;   //ISO: 3166-1
	}

	/// <summary>
	/// Keys are the continent names that getContinent returns, and values are their member codes.
	/// </summary>
	private static Dictionary<string, List<string>> _continents = new Dictionary<string, List<string>>(){
		{"Africa", new List<string>(){"ao","bf","bi","bj","bw","cd","cf","cg","ci","cm","cv","dj","dz","eg","eh","er","et","ga","gh","gm","gn","gq","gw","ke","kh","km","lr","ls","ly","ma","mg","ml","mr","mu","mw","mz","na","ne","ng","re","rw","sc","sd","sh","sl","sn","so","ss","st","sz","td","tf","tg","tn","tz","ug","yt","za","zm","zw"}},
		{"Antarctic", new List<string>(){"aq","bv","gs","hm"}},
		{"Asia", new List<string>(){"ae","af","am","bd","bh","bn","bt","cc","cn","cx","hk","id","il","in","io","iq","ir","jo","jp","kg","kp","kr","kw","la","lb","lk","mm","mn","mo","mv","my","np","om","ph","pk","ps","qa","sa","sg","sy","th","tj","tl","tm","tw","uz","vn","ye"}},
		{"Europe",  new List<string>(){"sx","ad","al","at","ax","az","ba","be","bg","by","ch","ct","cy","cz","de","dk","ee","en","es","fi","fo","fr","ge","gg","gi","gr","hr","hu","ie","im","is","it","je","kz","li","lt","lu","lv","mc","md","me","mk","mt","nl","no","pl","pt","ro","rs","ru","se","si","sj","sk","sm","tr","ua","va","wa" }},
		{"North America", new List<string>(){"ag","ai","bb","bl","bm","bs","bz","ca","cr","cu","dm","do","gd","gl","gp","gt","hn","ht","jm","kn","ky","lc","mf","mq","ms","mx","ni","pa","pm","pr","sv","tc","um","us","vc","vg","vi"}},
		{"Oceania", new List<string>(){"as","au","ck","fj","fm","gu","ki","mh","mp","nc","nf","nr","nu","nz","pf","pg","pn","pw","sb","tk","to","tv","vu","wf","ws"}},
		{"South America", new List<string>(){"ar","aw","bo","bq","br","cl","co","cw","ec","fk","gf","gy","pe","py","sr","tt","uy","ve"}}
	};


	public static Country GetCountry(string countryCode)
	{
		// The name comes from LocalizeHelper.CountryName, and the code is stored exactly as
		// passed, without normalizing case.
		return new Country()
		{
			countryCode = countryCode,
			name = LocalizeHelper.CountryName(countryCode),
			continent = getContinent(countryCode)
		};
	}

	/// <summary>
	/// Scans each continent's list with a case-sensitive Equals, so an uppercase code or null
	/// matches nothing and yields Unknown. A hit returns the key of the first list in dictionary
	/// enumeration order that contains the code.
	/// </summary>
	public static string getContinent(string suffix)
	{
		foreach (KeyValuePair<string, List<string>> entry in _continents)
		{
			string result = entry.Value.Find(x => x.Equals(suffix));
			if (!string.IsNullOrEmpty(result)) return entry.Key;
		}
		return "Unknown";
	}
}
