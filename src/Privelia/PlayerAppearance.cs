/*
 * Turns a JSON description of a player's look into a PlayerAppearance object. FromJToken starts
 * from an all-default instance and copies each top-level key only when
 * JsonUtilityFunctions.CheckIfJTokenExists accepts it. It builds the nested Face, Body, Gloves and
 * Boots objects only when their own sub-objects are present, and fills their fields the same way.
 * The kit comes from ClubKit.FromJToken or, when the key is absent, from
 * DataManager.Instance.CLUBKIT. An exception ends parsing early; the partly filled object is still
 * returned, and the error is logged only when Config.DEBUG is set.
 */
using Newtonsoft.Json.Linq;
using System;
using UnityEngine;

namespace Privelia
{
    /// <summary>
    /// Plain data holder for a player's appearance. In this document it is filled only by
    /// FromJToken, and every property keeps its default (0, false or null) when the matching JSON
    /// key is missing.
    /// </summary>
    public class PlayerAppearance
    {
        /// <summary>
        /// Taken from the "kit" key, or from DataManager.Instance.CLUBKIT when that key is missing.
        /// The kit step runs last, so kit stays null if parsing throws at any earlier step.
        /// </summary>
        public ClubKit kit { get; set; }
        public int skin_color { get; set; }
        public string eye_color { get; set; }
        public string hair_color { get; set; }
        public int hair_style { get; set; }
        public int facial_hair { get; set; }
        /// <summary>
        /// Set together with band_type from the single "hair_band" key. When that key exists this
        /// is true and band_type gets the key's integer value; otherwise this is false and
        /// band_type stays 0.
        /// </summary>
        public bool has_hairBand { get; set; }
        public int band_type { get; set; }
        public int head_type { get; set; }
        /// <summary>
        /// Face, body, boots and gloves stay null unless the JSON holds the matching object, so
        /// anything reading them must check for null first.
        /// </summary>
        public Face face { get; set; }
        public Body body { get; set; }
        public Boots boots { get; set; }
        public Gloves gloves { get; set; }

        /// <summary>
        /// Glove colors and pattern as strings, read from the "color1", "color2", "color3" and
        /// "pattern" keys of the "gloves" object. A missing key leaves its property null.
        /// </summary>
        public class Gloves
        {
            public Gloves() { }
            public string gloves_color_1 { get; set; }
            public string gloves_color_2 { get; set; }
            public string gloves_color_3 { get; set; }
            public string gloves_pattern { get; set; }
        }

        /// <summary>
        /// Same layout as Gloves, filled from the same four key names inside the "boots" object.
        /// </summary>
        public class Boots
        {
            public Boots() { }
            public string boots_color_1 { get; set; }
            public string boots_color_2 { get; set; }
            public string boots_color_3 { get; set; }
            public string boots_pattern { get; set; }
        }

        /// <summary>
        /// Face shape values read as floats from the "face" object. Each key missing from that
        /// object leaves its value at 0.
        /// </summary>
        public class Face
        {
            public Face() { }
            public float head { get; set; }
            public float ears { get; set; }
            public float nose_top { get; set; }
            public float nose_mid { get; set; }
            public float nose_base { get; set; }
            public float nose_sides { get; set; }
            public float lips_side { get; set; }
            public float lips_inf { get; set; }
            public float maxilars { get; set; }
        }

        /// <summary>
        /// Body proportion values read as floats from the "body" object, one JSON key per property
        /// with the same name. Missing keys leave 0.
        /// </summary>
        public class Body
        {
            public Body() { }
            public float height { get; set; }
            public float feet { get; set; }
            public float hands { get; set; }
            public float gluteus { get; set; }
            public float forearms { get; set; }
            public float arms { get; set; }
            public float upper_legs { get; set; }
            public float legs { get; set; }
            public float shoulders { get; set; }
            public float lower_back { get; set; }
            public float lower_back_belly { get; set; }
            public float spine { get; set; }
            public float spine1 { get; set; }
            public float neck { get; set; }
            public float chest { get; set; }
        }

        public PlayerAppearance()
        {
        }


        /// <summary>
        /// Builds an appearance from a JSON object in a fixed order: scalar fields, hair band,
        /// face, body, gloves, boots, then kit. One try block wraps every step, so an exception
        /// keeps whatever earlier steps wrote and leaves the rest at their defaults. A null token,
        /// or one that is not a JSON object, makes the first lookup throw; the result then has
        /// every field at its default and a null kit. The method never returns null.
        /// </summary>
        public static PlayerAppearance FromJToken(JToken token)
        {
            // Created before the try so that the catch path still has an object to return.
            var app = new PlayerAppearance();

            try
            {
                // Each top-level value is read only when the existence check passes. An absent key
                // leaves the C# default, for example skin_color 0 and hair_color null.
                if (JsonUtilityFunctions.CheckIfJTokenExists(token["skin_color"]))
                {
                    app.skin_color = token["skin_color"].ToObject<int>();
                }

                if (JsonUtilityFunctions.CheckIfJTokenExists(token["hair_color"]))
                {
                    app.hair_color = token["hair_color"].ToObject<string>();
                }

                if (JsonUtilityFunctions.CheckIfJTokenExists(token["eye_color"]))
                {
                    app.eye_color = token["eye_color"].ToObject<string>();
                }

                if (JsonUtilityFunctions.CheckIfJTokenExists(token["hair_style"]))
                {
                    app.hair_style = token["hair_style"].ToObject<int>();
                }

                if (JsonUtilityFunctions.CheckIfJTokenExists(token["facial_hair"]))
                {
                    app.facial_hair = token["facial_hair"].ToObject<int>();
                }

                if (JsonUtilityFunctions.CheckIfJTokenExists(token["head_type"]))
                {
                    app.head_type = token["head_type"].ToObject<int>();
                }

                // The presence of "hair_band" alone decides has_hairBand. For example,
                // "hair_band": 2 gives true and 2, while a missing key gives false and 0.
                if (JsonUtilityFunctions.CheckIfJTokenExists(token["hair_band"]))
                {
                    app.has_hairBand = true;
                    app.band_type = token["hair_band"].ToObject<int>();
                }else
                    app.has_hairBand = false;

                if (JsonUtilityFunctions.CheckIfJTokenExists(token["face"]))
                {
                    var face = token["face"];

                    // The Face object is created as soon as "face" passes the check, even if none
                    // of its keys do. So face can be non-null with every value at 0.
                    app.face = new Face();

                    if (JsonUtilityFunctions.CheckIfJTokenExists(face["head"]))
                    {
                        app.face.head = face["head"].ToObject<float>();
                    }
                    if (JsonUtilityFunctions.CheckIfJTokenExists(face["ears"]))
                    {
                        app.face.ears = face["ears"].ToObject<float>();
                    }
                    if (JsonUtilityFunctions.CheckIfJTokenExists(face["nose_top"]))
                    {
                        app.face.nose_top = face["nose_top"].ToObject<float>();
                    }
                    if (JsonUtilityFunctions.CheckIfJTokenExists(face["nose_mid"]))
                    {
                        app.face.nose_mid = face["nose_mid"].ToObject<float>();
                    }
                    if (JsonUtilityFunctions.CheckIfJTokenExists(face["nose_base"]))
                    {
                        app.face.nose_base = face["nose_base"].ToObject<float>();
                    }
                    if (JsonUtilityFunctions.CheckIfJTokenExists(face["nose_sides"]))
                    {
                        app.face.nose_sides = face["nose_sides"].ToObject<float>();
                    }
                    if (JsonUtilityFunctions.CheckIfJTokenExists(face["lips_side"]))
                    {
                        app.face.lips_side = face["lips_side"].ToObject<float>();
                    }
                    if (JsonUtilityFunctions.CheckIfJTokenExists(face["lips_inf"]))
                    {
                        app.face.lips_inf = face["lips_inf"].ToObject<float>();
                    }
                    if (JsonUtilityFunctions.CheckIfJTokenExists(face["lips_inf"]))
                    {
                        app.face.lips_inf = face["lips_inf"].ToObject<float>();
                    }
                    if (JsonUtilityFunctions.CheckIfJTokenExists(face["maxilars"]))
                    {
                        app.face.maxilars = face["maxilars"].ToObject<float>();
                    }
                }

                if (JsonUtilityFunctions.CheckIfJTokenExists(token["body"]))
                {
                    var body = token["body"];

                    // As with face, body is created whenever "body" passes the check, whichever
                    // measurements it holds. Height is read last here, but the order of these
                    // reads has no effect because each one writes its own property.
                    app.body = new Body();

                    if (JsonUtilityFunctions.CheckIfJTokenExists(body["feet"]))
                    {
                        app.body.feet = body["feet"].ToObject<float>();
                    }
                    if (JsonUtilityFunctions.CheckIfJTokenExists(body["hands"]))
                    {
                        app.body.hands = body["hands"].ToObject<float>();
                    }
                    if (JsonUtilityFunctions.CheckIfJTokenExists(body["gluteus"]))
                    {
                        app.body.gluteus = body["gluteus"].ToObject<float>();
                    }
                    if (JsonUtilityFunctions.CheckIfJTokenExists(body["forearms"]))
                    {
                        app.body.forearms = body["forearms"].ToObject<float>();
                    }
                    if (JsonUtilityFunctions.CheckIfJTokenExists(body["arms"]))
                    {
                        app.body.arms = body["arms"].ToObject<float>();
                    }
                    if (JsonUtilityFunctions.CheckIfJTokenExists(body["upper_legs"]))
                    {
                        app.body.upper_legs = body["upper_legs"].ToObject<float>();
                    }
                    if (JsonUtilityFunctions.CheckIfJTokenExists(body["legs"]))
                    {
                        app.body.legs = body["legs"].ToObject<float>();
                    }
                    if (JsonUtilityFunctions.CheckIfJTokenExists(body["shoulders"]))
                    {
                        app.body.shoulders = body["shoulders"].ToObject<float>();
                    }
                    if (JsonUtilityFunctions.CheckIfJTokenExists(body["lower_back"]))
                    {
                        app.body.lower_back = body["lower_back"].ToObject<float>();
                    }
                    if (JsonUtilityFunctions.CheckIfJTokenExists(body["lower_back_belly"]))
                    {
                        app.body.lower_back_belly = body["lower_back_belly"].ToObject<float>();
                    }
                    if (JsonUtilityFunctions.CheckIfJTokenExists(body["spine"]))
                    {
                        app.body.spine = body["spine"].ToObject<float>();
                    }
                    if (JsonUtilityFunctions.CheckIfJTokenExists(body["spine1"]))
                    {
                        app.body.spine1 = body["spine1"].ToObject<float>();
                    }
                    if (JsonUtilityFunctions.CheckIfJTokenExists(body["neck"]))
                    {
                        app.body.neck = body["neck"].ToObject<float>();
                    }
                    if (JsonUtilityFunctions.CheckIfJTokenExists(body["height"]))
                    {
                        app.body.height = body["height"].ToObject<float>();
                    }
                    if (JsonUtilityFunctions.CheckIfJTokenExists(body["chest"]))
                    {
                        app.body.chest = body["chest"].ToObject<float>();
                    }
                }

                if (JsonUtilityFunctions.CheckIfJTokenExists(token["gloves"]))
                {
                    var gloves = token["gloves"];

                    // Gloves and boots map short JSON names to longer property names. For example,
                    // "color1" inside "gloves" becomes gloves_color_1.
                    app.gloves = new Gloves();

                    if (JsonUtilityFunctions.CheckIfJTokenExists(gloves["color1"]))
                    {
                        app.gloves.gloves_color_1 = gloves["color1"].ToObject<string>();
                    }
                    if (JsonUtilityFunctions.CheckIfJTokenExists(gloves["color2"]))
                    {
                        app.gloves.gloves_color_2 = gloves["color2"].ToObject<string>();
                    }
                    if (JsonUtilityFunctions.CheckIfJTokenExists(gloves["color3"]))
                    {
                        app.gloves.gloves_color_3 = gloves["color3"].ToObject<string>();
                    }
                    if (JsonUtilityFunctions.CheckIfJTokenExists(gloves["pattern"]))
                    {
                        app.gloves.gloves_pattern = gloves["pattern"].ToObject<string>();
                    }
                }

                if (JsonUtilityFunctions.CheckIfJTokenExists(token["boots"]))
                {

                    var boots = token["boots"];

                    app.boots = new Boots();

                    if (JsonUtilityFunctions.CheckIfJTokenExists(boots["color1"]))
                    {
                        app.boots.boots_color_1 = boots["color1"].ToObject<string>();
                    }
                    if (JsonUtilityFunctions.CheckIfJTokenExists(boots["color2"]))
                    {
                        app.boots.boots_color_2 = boots["color2"].ToObject<string>();
                    }
                    if (JsonUtilityFunctions.CheckIfJTokenExists(boots["color3"]))
                    {
                        app.boots.boots_color_3 = boots["color3"].ToObject<string>();
                    }
                    if (JsonUtilityFunctions.CheckIfJTokenExists(boots["pattern"]))
                    {
                        app.boots.boots_pattern = boots["pattern"].ToObject<string>();
                    }
                }

                // When "kit" is missing, the value of DataManager.Instance.CLUBKIT is used
                // instead. DataManager.Instance must therefore be non-null at this point;
                // otherwise the lookup throws and the catch below receives the exception.
                if (JsonUtilityFunctions.CheckIfJTokenExists(token["kit"]))
                {
                    app.kit = ClubKit.FromJToken(token["kit"]);
                }else
                    app.kit = DataManager.Instance.CLUBKIT;
                
            }
            catch (Exception e)
            {
                // The exception is not rethrown. Its stack trace is logged only when Config.DEBUG
                // is true; otherwise nothing is recorded.
                if (Config.DEBUG)
                {
                    Debug.LogError("Construct t-shirt error " + e.StackTrace);
                }
            }
            // Reached both on success and after a caught error.
            return app;
        }
    }
}
