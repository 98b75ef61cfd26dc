using Newtonsoft.Json.Linq;
using System.Collections.Generic;
using UnityEngine;

namespace Privelia
{

	/// <summary>
	/// Father class for MatchReport. Scores changes, events occurencies and Great Match reports live here.
	/// </summary>
	public class MatchReport
	{
		/// <summary>
		/// The dictionary of match events belonging to the first half. The dictionary has the minute as key, and as value it has a List of MinuteEvents.
		/// </summary>
		public Dictionary<int, List<MinuteEvent>> half1;
		/// <summary>
		/// The dictionary of match events belonging to the second half. The dictionary has the minute as key, and as value it has a List of MinuteEvents.
		/// </summary>
		public Dictionary<int, List<MinuteEvent>> half2;
		/// <summary>
		/// The dictionary of match events belonging to the firts extra range, if exists. The dictionary has the minute as key, and as value it has a List of MinuteEvents.
		/// </summary>
		public Dictionary<int, List<MinuteEvent>> extra1;
		/// <summary>
		/// The dictionary of match events belonging to the second extra range, if exists. The dictionary has the minute as key, and as value it has a List of MinuteEvents.
		/// </summary>
		public Dictionary<int, List<MinuteEvent>> extra2;
		/// <summary>
		/// The dictionary of match events belonging to the penalty range, if exists. The dictionary has the minute as key, and as value it has a List of MinuteEvents.
		/// </summary>
		public Dictionary<int, List<MinuteEvent>> penalties;

		/// <summary>
		/// Creates a MatchReport.
		/// </summary>
		public MatchReport()
		{
		}

		/// <summary>
		/// Gets the match report.
		/// </summary>
		/// <returns>The match report.</returns>
		/// <param name="report">Report, that is a Json.Linq object.</param>
		public static MatchReport GetMatchReport(JToken report)
		{
			// The whole raw token is logged only in debug builds, because serializing a full
			// report to text is costly.
			if (Config.DEBUG)
				AlreRix.LogWithColor("Report: " + report);

			MatchReport matchReport = new MatchReport();

			// Each period is filled only when its key is present, so a match without extra time or
			// penalties leaves extra1, extra2 and penalties null; readers must check for null
			// before use.
			if (JsonUtilityFunctions.CheckIfJTokenExists(report["half1"]))
			{
				matchReport.half1 = MakeReportDict(report["half1"]);
			}
			if (JsonUtilityFunctions.CheckIfJTokenExists(report["half2"]))
			{
				matchReport.half2 = MakeReportDict(report["half2"]);
			}
			if (JsonUtilityFunctions.CheckIfJTokenExists(report["extra_half1"]))
			{
				matchReport.extra1 = MakeReportDict(report["extra_half1"]);
			}
			if (JsonUtilityFunctions.CheckIfJTokenExists(report["extra_half2"]))
			{
				matchReport.extra2 = MakeReportDict(report["extra_half2"]);
			}
			if (JsonUtilityFunctions.CheckIfJTokenExists(report["penalties"]))
			{
				matchReport.penalties = MakeReportDict(report["penalties"]);
			}

			return matchReport;
		}

		/// <summary>
		/// Adds the Json info to the live report during Great Match simulation.
		/// </summary>
		/// <returns>A List of MinuteEvents. Used to visualize the events just added in the live report.</returns>
		/// <param name="reportMin">Report minute. It is a Json.Linq object.</param>
		/// <param name="liveReport">Live report, i.e. the Great Match live report.</param>
		public static List<MinuteEvent> AddToLiveReport(JToken reportMin, MatchReport liveReport)
		{
			// Only a token that carries a "half" field is treated as a live minute; without it
			// nothing is added and null is returned.
			if (JsonUtilityFunctions.CheckIfJTokenExists(reportMin["half"]))
			{
				string half = reportMin["half"].ToObject<string>();
				// "min" is read without an existence check, so a token with "half" but no "min"
				// throws here instead of returning null.
				int min = reportMin["min"].ToObject<int>();

				if (half.Equals("half1"))
				{
					// Each period dictionary is created lazily on its first live minute, so
					// periods that never happen stay null just as they do in a full report.
					if (liveReport.half1 == null)
						liveReport.half1 = new Dictionary<int, List<MinuteEvent>>();
					// A minute already present is never replaced: a repeated delivery of the same
					// half and minute adds nothing and returns null, so the caller does not show
					// the same events twice.
					if (!liveReport.half1.ContainsKey(min))
					{
						// The list that is stored and the list that is returned are the same
						// object, so later changes by the caller also show up in the report.
						List<MinuteEvent> listEvents = MakeMinuteEventList(reportMin["data"].ToObject<JArray>());
						liveReport.half1.Add(min, listEvents);
						return listEvents;
					}
				}
				else if (half.Equals("half2"))
				{
					if (liveReport.half2 == null)
						liveReport.half2 = new Dictionary<int, List<MinuteEvent>>();
					if (!liveReport.half2.ContainsKey(min))
					{
						List<MinuteEvent> listEvents = MakeMinuteEventList(reportMin["data"].ToObject<JArray>());
						liveReport.half2.Add(min, listEvents);
						return listEvents;
					}
				}
				else if (half.Equals("extra_half1"))
				{
					if (liveReport.extra1 == null)
						liveReport.extra1 = new Dictionary<int, List<MinuteEvent>>();
					if (!liveReport.extra1.ContainsKey(min))
					{
						List<MinuteEvent> listEvents = MakeMinuteEventList(reportMin["data"].ToObject<JArray>());
						liveReport.extra1.Add(min, listEvents);
						return listEvents;
					}
				}
				else if (half.Equals("extra_half2"))
				{
					if (liveReport.extra2 == null)
						liveReport.extra2 = new Dictionary<int, List<MinuteEvent>>();
					if (!liveReport.extra2.ContainsKey(min))
					{
						List<MinuteEvent> listEvents = MakeMinuteEventList(reportMin["data"].ToObject<JArray>());
						liveReport.extra2.Add(min, listEvents);
						return listEvents;
					}
				}
				else if (half.Equals("penalties"))
				{
					if (liveReport.penalties == null)
						liveReport.penalties = new Dictionary<int, List<MinuteEvent>>();
					if (!liveReport.penalties.ContainsKey(min))
					{
						List<MinuteEvent> listEvents = MakeMinuteEventList(reportMin["data"].ToObject<JArray>());
						liveReport.penalties.Add(min, listEvents);
						return listEvents;
					}
				}
				// A "half" value outside the five known names, or a duplicate minute, ends here
				// with null; callers must treat null as "nothing new".
				return null;
			}
			return null;
		}

		/// <summary>
		/// Makes a dictionary representing an Half (e.g. LiveReport.half1).
		/// </summary>
		/// <returns>The report dict.</returns>
		/// <param name="report">Report, as Json.Linq object.</param>
		private static Dictionary<int, List<MinuteEvent>> MakeReportDict(JToken report)
		{
			Dictionary<int, List<MinuteEvent>> reportList = new Dictionary<int, List<MinuteEvent>>();
			// Keys of a period object are minute numbers sent as strings, for example "45" becomes
			// the key 45.
			foreach (KeyValuePair<string, JToken> kvp in report.ToObject<JObject>())
			{
				if (Config.DEBUG)
					Debug.Log("Report Min " + kvp.Key + ": " + kvp);

				// int.Parse throws on any key that is not a plain integer, so one bad key aborts
				// the whole report and no partial result is returned.
				int min = int.Parse(kvp.Key);
				JArray value = kvp.Value.ToObject<JArray>();
				List<MinuteEvent> minuteEvents = MakeMinuteEventList(value);
				// Dictionary.Add throws on a duplicate minute; this cannot happen with JObject
				// keys unless two keys parse to the same number, such as "7" and "07".
				reportList.Add(min, minuteEvents);
			}
			return reportList;
		}

		/// <summary>
		/// Makes a list of MinuteEvents, the class that represents an Info about an occuring event in a match minute (e.g.: Goal 
		/// of player X of Team Y).
		/// </summary>
		/// <returns>The minute event list.</returns>
		/// <param name="minEventArray">Minute event array. As Json.Linq object.</param>
		private static List<MinuteEvent> MakeMinuteEventList(JArray minEventArray)
		{
			List<MinuteEvent> minuteEvents = new List<MinuteEvent>();
			// An empty array gives an empty list, not null, so a minute with no events is still
			// recorded as present.
			foreach (JToken minEvent in minEventArray)
			{

				// Every event is added even when all its fields are missing; absent fields keep
				// their defaults (null strings and lists, zero club and priority).
				MinuteEvent m = new MinuteEvent();


				if (JsonUtilityFunctions.CheckIfJTokenExists(minEvent["name"]))
				{
					m.name = minEvent["name"].ToObject<string>();
				}
				if (JsonUtilityFunctions.CheckIfJTokenExists(minEvent["club"]))
				{
					m.club = minEvent["club"].ToObject<long>();
				}
				if (JsonUtilityFunctions.CheckIfJTokenExists(minEvent["content"]))
				{
					JArray content = minEvent["content"].ToObject<JArray>();
					// minuteTexts and parameters stay null when their key is absent, so consumers
					// must check for null rather than for an empty list.
					m.minuteTexts = MakeMinuteContentList(content);
				}
				if (JsonUtilityFunctions.CheckIfJTokenExists(minEvent["parameters"]))
				{
					JArray parameters = minEvent["parameters"].ToObject<JArray>();
					m.parameters = MakeParameters(parameters);
				}
				if (JsonUtilityFunctions.CheckIfJTokenExists(minEvent["priority"]))
				{
					m.priority = minEvent["priority"].ToObject<int>();
				}
                // The score label is read separately from name; either label may be null when the
                // server leaves it out.
                if (JsonUtilityFunctions.CheckIfJTokenExists(minEvent["score"]))
                {
                    m.score = minEvent["score"].ToObject<string>();
                }				

				minuteEvents.Add(m);
			}
			return minuteEvents;
		}

		/// <summary>
		/// Makes a list of minute contents. Each list element represents a row of a minute event of the match report UI.
		/// </summary>
		/// <returns>The minute content list.</returns>
		/// <param name="ContentArray">Content array. As Json.Linq object.</param>
		private static List<MinuteContent> MakeMinuteContentList(JArray ContentArray)
		{
			List<MinuteContent> minuteContents = new List<MinuteContent>();
			foreach (JToken content in ContentArray)
			{
				MinuteContent m = new MinuteContent();
				if (JsonUtilityFunctions.CheckIfJTokenExists(content["highlight"]))
				{
					m.highlight = content["highlight"].ToObject<string>();
				}
				if (JsonUtilityFunctions.CheckIfJTokenExists(content["texts"]))
				{
					JArray texts = content["texts"].ToObject<JArray>();
					m.texts = MakeMatchTextList(texts);
				}
				if (JsonUtilityFunctions.CheckIfJTokenExists(content["ref_text"]))
				{
					// refText stays false unless the server sends the flag explicitly.
					m.refText = content["ref_text"].ToObject<bool>();
				}
				minuteContents.Add(m);
			}
			return minuteContents;
		}

		/// <summary>
		/// Makes a list of match text. Each list element represents a phrase of row of a minute event of the match report UI.
		/// </summary>
		/// <returns>The match text list.</returns>
		/// <param name="texts">Texts. As Json.Linq object.</param>
		public static List<MatchText> MakeMatchTextList(JArray texts)
		{
			List<MatchText> matchTexts = new List<MatchText>();
			foreach (JToken text in texts)
			{
				MatchText t = new MatchText();
				if (JsonUtilityFunctions.CheckIfJTokenExists(text["text"]))
				{
					t.text = text["text"].ToObject<string>();
				}
				if (JsonUtilityFunctions.CheckIfJTokenExists(text["team"]))
				{
					t.team = text["team"].ToObject<string>();
				}
				if (JsonUtilityFunctions.CheckIfJTokenExists(text["effect"]))
				{
					t.effect = text["effect"].ToObject<string>();
				}
				matchTexts.Add(t);
			}
			return matchTexts;
		}

		/// <summary>
		/// Makes a list of parameters. Parameters are additional informations of match events. E.g.: They specify the player that made a shot and the player that gave the assist.
		/// </summary>
		/// <returns>The parameters list.</returns>
		/// <param name="parameteres">Parameteres. As Json.Linq object.</param>
		private static List<Parameters> MakeParameters(JArray parameteres)
		{
			List<Parameters> ParameteresList = new List<Parameters>();
			foreach (JToken parameter in parameteres)
			{
				Parameters p = new Parameters();
				// Each parameter holds one tacticalChange slot shared by the mentality, attacking
				// and focus changes; when more than one is sent, the later block in this order
				// overwrites the earlier one, so focus wins over attacking and attacking over
				// mentality.
				if (JsonUtilityFunctions.CheckIfJTokenExists(parameter["mentality_change"]))
				{
					JToken parametersMenChange = parameter["mentality_change"];
					TacticalChange tacticalChange = new TacticalChange();
					if (JsonUtilityFunctions.CheckIfJTokenExists(parametersMenChange["team"]))
					{
						tacticalChange.team = parametersMenChange["team"].ToObject<long>();
					}
					if (JsonUtilityFunctions.CheckIfJTokenExists(parametersMenChange["mentality"]))
					{
						tacticalChange.mentality = parametersMenChange["mentality"].ToObject<int>();
					}
					p.tacticalChange = tacticalChange;
				}
				if (JsonUtilityFunctions.CheckIfJTokenExists(parameter["attacking_change"]))
				{
					JToken parametersAttChange = parameter["attacking_change"];
					TacticalChange tacticalChange = new TacticalChange();
					if (JsonUtilityFunctions.CheckIfJTokenExists(parametersAttChange["team"]))
					{
						tacticalChange.team = parametersAttChange["team"].ToObject<long>();
					}
					if (JsonUtilityFunctions.CheckIfJTokenExists(parametersAttChange["attacking"]))
					{
						// The JSON field is named "attacking" but is stored in style; mentality
						// and focus stay zero in this case.
						tacticalChange.style = parametersAttChange["attacking"].ToObject<int>();
					}
					p.tacticalChange = tacticalChange;
				}
				if (JsonUtilityFunctions.CheckIfJTokenExists(parameter["focus_change"]))
				{
					JToken parametersFocusChange = parameter["focus_change"];
					TacticalChange tacticalChange = new TacticalChange();
					if (JsonUtilityFunctions.CheckIfJTokenExists(parametersFocusChange["team"]))
					{
						tacticalChange.team = parametersFocusChange["team"].ToObject<long>();
					}
					if (JsonUtilityFunctions.CheckIfJTokenExists(parametersFocusChange["side"]))
					{
						// The JSON field "side" is stored in focus.
						tacticalChange.focus = parametersFocusChange["side"].ToObject<int>();
					}
					p.tacticalChange = tacticalChange;
				}
				if (JsonUtilityFunctions.CheckIfJTokenExists(parameter["player_change"]))
				{
					JToken parametersPlayerChange = parameter["player_change"];
					PlayerChange playerChange = new PlayerChange();
					if (JsonUtilityFunctions.CheckIfJTokenExists(parametersPlayerChange["player"]))
					{
						playerChange.player = parametersPlayerChange["player"].ToObject<long>();
					}
					if (JsonUtilityFunctions.CheckIfJTokenExists(parametersPlayerChange["position"]))
					{
						playerChange.position = parametersPlayerChange["position"].ToObject<string>();
					}
					p.player_change = playerChange;
				}
				if (JsonUtilityFunctions.CheckIfJTokenExists(parameter["sub"]))
				{
					JToken parametersSub = parameter["sub"];
					Sub sub = new Sub();
					if (JsonUtilityFunctions.CheckIfJTokenExists(parametersSub["player_in"]))
					{
						sub.player_in = parametersSub["player_in"].ToObject<long>();
					}
					if (JsonUtilityFunctions.CheckIfJTokenExists(parametersSub["player_out"]))
					{
						sub.player_out = parametersSub["player_out"].ToObject<long>();
					}
					// injury stays 0 when the substitution is not caused by an injury, so 0 means
					// "no injury" to readers.
					if (JsonUtilityFunctions.CheckIfJTokenExists(parametersSub["injury"]))
					{
						sub.injury = parametersSub["injury"].ToObject<long>();
					}
					p.sub = sub;
				}
				if (JsonUtilityFunctions.CheckIfJTokenExists(parameter["shot"]))
				{
					JToken parametersShot = parameter["shot"];
					Shot shot = new Shot();
					if (JsonUtilityFunctions.CheckIfJTokenExists(parametersShot["assist"]))
					{
						shot.assist = parametersShot["assist"].ToObject<long>();
					}
					if (JsonUtilityFunctions.CheckIfJTokenExists(parametersShot["player"]))
					{
						shot.player = parametersShot["player"].ToObject<long>();
					}
					if (JsonUtilityFunctions.CheckIfJTokenExists(parametersShot["team"]))
					{
						shot.team = parametersShot["team"].ToObject<long>();
					}
					if (JsonUtilityFunctions.CheckIfJTokenExists(parametersShot["target"]))
					{
						shot.target = parametersShot["target"].ToObject<string>();
					}
					if (JsonUtilityFunctions.CheckIfJTokenExists(parametersShot["goal"]))
					{
						shot.goal = parametersShot["goal"].ToObject<bool>();
					}
					if (JsonUtilityFunctions.CheckIfJTokenExists(parametersShot["set_piece"]))
					{
						shot.setPiece = parametersShot["set_piece"].ToObject<bool>();
					}
					if (JsonUtilityFunctions.CheckIfJTokenExists(parametersShot["penalty"]))
					{
						shot.penalty = parametersShot["penalty"].ToObject<bool>();
					}
					p.shot = shot;
				}
				if (JsonUtilityFunctions.CheckIfJTokenExists(parameter["boost"]))
				{
					JToken parametersBoost = parameter["boost"];
					Boost boost = new Boost();
					if (JsonUtilityFunctions.CheckIfJTokenExists(parametersBoost["team"]))
					{
						boost.team = parametersBoost["team"].ToObject<long>();
					}
					if (JsonUtilityFunctions.CheckIfJTokenExists(parametersBoost["min"]))
					{
						// The JSON key is "min" (singular) while the property is mins.
						boost.mins = parametersBoost["min"].ToObject<int>();
					}
					if (JsonUtilityFunctions.CheckIfJTokenExists(parametersBoost["type"]))
					{
						// Only "def", "mid" and "att" are mapped; any other string leaves type at
						// the enum's default value, which cannot be told apart from a real card of
						// that value.
						string boostType = parametersBoost["type"].ToObject<string>();
						if (boostType.Equals("def"))
							boost.type = BoosterCard.MatchBooster.DCARD;
                        if (boostType.Equals("mid"))
                            boost.type = BoosterCard.MatchBooster.MCARD;
                        if (boostType.Equals("att"))
                            boost.type = BoosterCard.MatchBooster.ACARD;
					}
					p.boost = boost;
				}
				// Card fields hold an identifier read as a long; 0 means the card was not present.
				if (JsonUtilityFunctions.CheckIfJTokenExists(parameter["yellow"]))
				{
					p.yellow = parameter["yellow"].ToObject<long>();
				}
				if (JsonUtilityFunctions.CheckIfJTokenExists(parameter["yellow_red"]))
				{
					p.yellow_red = parameter["yellow_red"].ToObject<long>();
				}
				if (JsonUtilityFunctions.CheckIfJTokenExists(parameter["red"]))
				{
					p.red = parameter["red"].ToObject<long>();
				}

				ParameteresList.Add(p);
			}
			return ParameteresList;
		}

		/// <summary>
		/// Check if the given minute exists in this match report.
		/// </summary>
		/// <returns><c>true</c>, if key exists, <c>false</c> otherwise.</returns>
		/// <param name="min">The minute given.</param>
		/// <param name="totmin">The total match minutes the given minute belongs to.</param>
		public bool ContainsKey(int min, int totmin)
		{
			// Regular halves are checked only when min equals totmin; otherwise a minute number
			// that also occurs in half1 or half2 is ignored and only extra time and penalties are
			// searched.
			if (totmin == min)
			{
				if (half1 != null && half1.ContainsKey(min))
				{
					return true;
				}
				else if (half2 != null && half2.ContainsKey(min))
				{
					return true;
				}
			}
			// Extra time and penalties are checked for every call whatever totmin is, so a minute
			// key there matches even when min differs from totmin.
			if (extra1 != null && extra1.ContainsKey(min))
			{
				return true;
			}
			else if (extra2 != null && extra2.ContainsKey(min))
			{
				return true;
			}
			else if (penalties != null && penalties.ContainsKey(min))
			{
				return true;
			}
			return false;
		}

		/// <summary>
		/// Represents an event occured in a match minute (e.g: A goal, done by player X of Team Y) 
		/// </summary>
		public class MinuteEvent
		{

			public MinuteEvent()
			{
			}

			/// <summary>
			/// Gets or sets the first score label. The label that will be highlight the score change during the match.
			/// </summary>
			/// <value>The name.</value>
			public string name { get; set; }
			/// <summary>
			/// Gets or sets the club ID. This id identifies the team that is the main messenger of this event.
			/// </summary>
			/// <value>The club.</value>
			public long club { get; set; }
			/// <summary>
			/// Gets or sets the minute texts. I.e. they representes the contents of the rows in the match report UI
			/// </summary>
			/// <value>The minute texts.</value>
			public List<MinuteContent> minuteTexts { get; set; }
			/// <summary>
			/// Gets or sets the parameters. I.e.: The additional informarmations about this event.
			/// </summary>
			/// <value>The parameters.</value>
			public List<Parameters> parameters { get; set; }
			/// <summary>
			/// Gets or sets the priority of this event.
			/// </summary>
			/// <value>The priority.</value>
			public int priority { get; set; }
			/// <summary>
			/// Gets or sets the second score label. The label that will be highlight the score change during the match.
			/// </summary>
			/// <value>The score.</value>
			public string score { get; set; }
		}

		/// <summary>
		/// Represents the contents of a row of a match event in the match report UI.
		/// </summary>
		public class MinuteContent
		{
			public MinuteContent()
			{
			}

			/// <summary>
			/// Gets or sets the match text list.
			/// </summary>
			/// <value>The texts.</value>
			public List<MatchText> texts { get; set; }
			/// <summary>
			/// Gets or sets the highlight color. The color that will highlight the player position and name or the match event description.
			/// </summary>
			/// <value>The highlight.</value>
			public string highlight { get; set; }
			/// <summary>
			/// Gets or sets a value indicating whether this <see cref="T:Privelia.MatchReport+MinuteContent"/> ref text.
			/// </summary>
			/// <value><c>true</c> if ref text; otherwise, <c>false</c>.</value>
			public bool refText { get; set; }
		}

		/// <summary>
		/// Represent a match text. Match texts are the phrases contained in the rows of a match report.
		/// </summary>
		public class MatchText
		{
			public MatchText()
			{
			}

			/// <summary>
			/// Gets or sets the text.
			/// </summary>
			/// <value>The text.</value>
			public string text { get; set; }
			/// <summary>
			/// Gets or sets the team color.
			/// </summary>
			/// <value>The team.</value>
			public string team { get; set; }
			/// <summary>
			/// Gets or sets the effect, that is the color that will highlight the phrase.
			/// </summary>
			/// <value>The effect.</value>
			public string effect { get; set; }
		}

		/// <summary>
		/// Represents the additional informations of a match event (the parameters).
		/// </summary>
		public class Parameters
		{
			public Parameters()
			{
			}

			/// <summary>
			/// Gets or sets the tactical change.
			/// </summary>
			/// <value>The tactical change.</value>
			public TacticalChange tacticalChange { get; set; }
			/// <summary>
			/// Gets or sets the shot.
			/// </summary>
			/// <value>The shot.</value>
			public Shot shot { get; set; }
			/// <summary>
			/// Gets or sets the sub.
			/// </summary>
			/// <value>The sub.</value>
			public Sub sub { get; set; }
			/// <summary>
			/// Gets or sets the player change.
			/// </summary>
			/// <value>The player change.</value>
			public PlayerChange player_change { get; set; }
			/// <summary>
			/// Gets or sets the booster.
			/// </summary>
			/// <value>The booster.</value>
			public Boost boost { get; set; }
			/// <summary>
			/// Gets or sets the yellow card.
			/// </summary>
			/// <value>The yellow.</value>
			public long yellow { get; set; }
			/// <summary>
			/// Gets or sets the yellow-red card.
			/// </summary>
			/// <value>The yellow red.</value>
			public long yellow_red { get; set; }
			/// <summary>
			/// Gets or sets the red card.
			/// </summary>
			/// <value>The red.</value>
			public long red { get; set; }
		}

		/// <summary>
		/// The Description of a something changed, in a tactical matter, during the match.
		/// </summary>
		public class TacticalChange
		{
			public TacticalChange()
			{
			}

			/// <summary>
			/// Gets or sets the team ID that did the change.
			/// </summary>
			/// <value>The team.</value>
			public long team { get; set; }
			/// <summary>
			/// Gets or sets the new mentality.
			/// </summary>
			/// <value>The mentality.</value>
			public int mentality { get; set; }
			/// <summary>
			/// Gets or sets the new tactical style.
			/// </summary>
			/// <value>The style.</value>
			public int style { get; set; }
			/// <summary>
			/// Gets or sets the new field focus.
			/// </summary>
			/// <value>The focus.</value>
			public int focus { get; set; }
		}

		/// <summary>
		/// Shot class. This class specifies the additional informations about a shot during the match. E.g. it specifies the player 
		/// that did the shot (the shot parameter), the player that passed the ball properly to give the shot chances (the assist parameter),
		/// and so on.
		/// </summary>
		public class Shot
		{
			public Shot()
			{
			}

			/// <summary>
			/// Gets or sets the shot target (a corner of the net).
			/// </summary>
			/// <value>The target.</value>
			public string target { get; set; }
			/// <summary>
			/// Gets or sets the team ID.
			/// </summary>
			/// <value>The team.</value>
			public long team { get; set; }
			/// <summary>
			/// Gets or sets the player ID that made the shot.
			/// </summary>
			/// <value>The player.</value>
			public long player { get; set; }
			/// <summary>
			/// Gets or sets the player ID that gave the assist to the shooter.
			/// </summary>
			/// <value>The assist.</value>
			public long assist { get; set; }
			/// <summary>
			/// Gets or sets a value indicating whether the shot has been in the setpieces situation.
			/// </summary>
			/// <value><c>true</c> if set piece; otherwise, <c>false</c>.</value>
			public bool setPiece { get; set; }
			/// <summary>
			/// Gets or sets a value indicating whether this instance goal.
			/// </summary>
			/// <value><c>true</c> if goal; otherwise, <c>false</c>.</value>
			public bool goal { get; set; }
			/// <summary>
			/// Gets or sets a value indicating whether this <see cref="T:Privelia.MatchReport+Shot"/> penalty.
			/// </summary>
			/// <value><c>true</c> if penalty; otherwise, <c>false</c>.</value>
			public bool penalty { get; set; }
		}

		/// <summary>
		/// Substitution. This class specifies the additional informations about a substitution during the match.
		/// </summary>
		public class Sub
		{
			public Sub()
			{
			}

			/// <summary>
			/// Gets or sets the player in.
			/// </summary>
			/// <value>The player in.</value>
			public long player_in { get; set; }
			/// <summary>
			/// Gets or sets the player out.
			/// </summary>
			/// <value>The player out.</value>
			public long player_out { get; set; }
			/// <summary>
			/// Gets or sets the injury ID, in case.
			/// </summary>
			/// <value>The injury.</value>
			public long injury { get; set; }
		}

		/// <summary>
		/// Player position change. This class specifies the additional informations about a player position change during the match.
		/// </summary>
		public class PlayerChange
		{
			public PlayerChange()
			{
			}

			/// <summary>
			/// Gets or sets the player ID.
			/// </summary>
			/// <value>The player.</value>
			public long player { get; set; }
			/// <summary>
			/// Gets or sets the new position.
			/// </summary>
			/// <value>The position.</value>
			public string position { get; set; }
		}

		/// <summary>
		/// Boost class. This class represents the boosting of a booster card effect usage.
		/// </summary>
		public class Boost
		{
			public Boost()
			{
			}

			/// <summary>
			/// Gets or sets the team, that is the user team that used the booster card.
			/// </summary>
			/// <value>The team.</value>
			public long team { get; set; }
			/// <summary>
			/// Gets or sets the total boosting in minutes.
			/// </summary>
			/// <value>The mins.</value>
			public int mins { get; set; }
			/// <summary>
			/// Gets or sets the type of the boosting (Attack, Midfield, Defense).
			/// </summary>
			/// <value>The type.</value>
			public BoosterCard.MatchBooster type { get; set; }
		}
	}
}
