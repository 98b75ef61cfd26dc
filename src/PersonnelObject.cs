using UnityEngine;
using System.Collections.Generic;
using Newtonsoft.Json.Linq;
using System;

/// <summary>
/// Personnel object. A class to represent the personnel object from server.
/// </summary>
public class PersonnelObject{
	/// <summary>
	/// Gets or sets the type of this personnel object.
	/// </summary>
	/// <value>The type.</value>
	public int type{
		get;
		set;
	}

	/// <summary>
	/// Gets or sets the level of this personnel object,
	/// </summary>
	/// <value>The level.</value>
	public int level{
		get;
		set;
	}

	/// <summary>
	/// Gets or sets the type of the personnel.
	/// </summary>
	/// <value>The type of the personnel.</value>
	public PersonnelTypes personnelType{
		get;
		set;
	}

	/// <summary>
	/// Gets or sets perk levels. This represent the boost of each level of this perk.
	/// </summary>
	/// <value>The perk levels.</value>
	public PerkLevels perkLevels{
		get;
		set;
	}


  /// <summary>
  /// Initializes a new instance of the <see cref="PersonnelObject"/> class.
  /// </summary>
	public PersonnelObject ()
	{
    // 8 is the default type kept when the server sends no "personnel_type".
    type = 8;
	}


  /// <summary>
  /// Creates PersonnelObject from the server's json.
  /// </summary>
  /// <returns>The from J object.</returns>
  /// <param name="personnel">Personnel, a Json.Linq object that represents the personnel object json.</param>
	public static PersonnelObject CreateFromJObject(JObject personnel){
		PersonnelObject personnelObject = new PersonnelObject ();
		try{
			// A present but null-valued field passes this check and ToObject<int> throws; the
			// catch below then returns the partly filled object.
			if (personnel ["personnel_type"] != null)
				personnelObject.type = personnel ["personnel_type"].ToObject<int> ();
			// The enum is set even when the type was not sent, so personnelType then matches the
			// default type.
			personnelObject.SetPersonnelType (personnelObject.type);	
			if (personnel ["boost"] != null) {
				personnelObject.level = personnel ["boost"].ToObject<int> ();
			}
			if(JsonUtilityFunctions.CheckIfJTokenExists(personnel ["levels_diff"])){
				
				JArray levelDiff = personnel ["levels_diff"].ToObject<JArray> ();
				PerkLevels perkLevels = new PerkLevels ();
				// Index 0 of "levels_diff" is skipped; indexes 1 to 7 become level1 to level7. An
				// array shorter than 8 makes the indexer throw, and the catch leaves perkLevels
				// null.
				if (levelDiff [1] != null) {
					perkLevels.level1 = levelDiff [1].ToObject<float> ();
				}
				if (levelDiff [2] != null) {
					perkLevels.level2 = levelDiff [2].ToObject<float> ();
				}
				if (levelDiff [3] != null) {
					perkLevels.level3 = levelDiff [3].ToObject<float> ();
				}
				if (levelDiff [4] != null) {
					perkLevels.level4 = levelDiff [4].ToObject<float> ();
				}
				if (levelDiff [5] != null) {
					perkLevels.level5 = levelDiff [5].ToObject<float> ();
				}
				if (levelDiff [6] != null) {
					perkLevels.level6 = levelDiff [6].ToObject<float> ();
				}
				if (levelDiff [7] != null) {
					perkLevels.level7 = levelDiff [7].ToObject<float> ();
				}
				// levelArray is rebuilt from the seven fields, so levelArray[0] is level1; missing
				// levels show up as 0.
				perkLevels.levelArray = new float[]{ perkLevels.level1, perkLevels.level2, perkLevels.level3, perkLevels.level4, perkLevels.level5, perkLevels.level6, perkLevels.level7 };
				personnelObject.perkLevels = perkLevels;
			}
		}catch(Exception e){
			if (Config.DEBUG)
				AlreRix.LogError (new object[]{ "personnel object create error", e.Message });
		}
		return personnelObject;
	}

  /// <summary>
  /// Creates a dictionary from an array of personnel objects.
  /// </summary>
  /// <returns>The dictionary</returns>
  /// <param name="data">Data, A Json.Linq JArray that contains all personnel objects.</param>
	public static Dictionary<int, PersonnelObject> CreateDictFromJArray(JArray data){
		Dictionary<int, PersonnelObject> dictionary = new Dictionary<int, PersonnelObject> ();
		// The foreach casts every element to JObject, so a non-object element throws and stops the
		// whole build.
		foreach (JObject jsonObject in data) {
			PersonnelObject po = CreateFromJObject (jsonObject);
			// Entries are keyed by type and a later entry with the same type overwrites an earlier
			// one; objects with no type all fall under the default 8.
			dictionary [po.type] = po;
		}
		return dictionary;
	}

  /// <summary>
  /// Sets the type of the personnel.
  /// </summary>
  /// <param name="type">Type.</param>
	public void SetPersonnelType(int type){
		try{
			// Casting an int to an enum never throws, even for an undefined value, so
			// personnelType can hold a number that has no named member.
			personnelType = (PersonnelTypes)type;
		}catch(Exception){
		}
	}

	#region Nested type: PerkLevels

  /// <summary>
  ///Perk levels. This class represents the diff of each level for the current perk.
  /// </summary>
	public class PerkLevels{

    /// <summary>
    /// Initializes a new instance of the <see cref="PersonnelObject+PerkLevels"/> class.
    /// </summary>
    public PerkLevels(){}

    /// <summary>
    /// Gets or sets the level1 diff.
    /// </summary>
    /// <value>The level1.</value>
		public float level1 { get; set; }

    /// <summary>
    /// Gets or sets the level2 diff.
    /// </summary>
    /// <value>The level2.</value>
		public float level2 { get; set; }
     /// <summary>
    /// Gets or sets the level3 diff.
    /// </summary>
    /// <value>The level3.</value>
		public float level3 { get; set; }
    /// <summary>
    /// Gets or sets the level4 diff.
    /// </summary>
    /// <value>The level4.</value>
		public float level4 { get; set; }
    /// <summary>
    /// Gets or sets the level5 diff.
    /// </summary>
    /// <value>The level5.</value>
		public float level5 { get; set; }
    /// <summary>
    /// Gets or sets the level6 diff.
    /// </summary>
    /// <value>The level6.</value>
		public float level6 { get; set; }
    /// <summary>
    /// Gets or sets the level7 diff.
    /// </summary>
    /// <value>The level7.</value>
		public float level7 { get; set; }

    /// <summary>
    /// Gets or sets the level array, i.e. all of the diff levels in an array.
    /// </summary>
    /// <value>The level array.</value>
		public float[] levelArray{get;set;}
	}
	#endregion
}
