/*
 * Drives a kit editor: it builds a preview player from bundled JSON, spawns that player's 3D model
 * under modelHolder, and lets three panels edit the shirt, shorts and socks patterns. SetSelector
 * fills the pattern-name lists before it builds the model, because SetOutfit and DoTheShuffle
 * index into those lists. The panels and the model share one player, playerForModel, and each edit
 * writes to its appearance.kit before the model is redrawn with SetPlayer3DCard. A shuffle picks
 * random patterns and three distinct shirt colors, then reuses those colors, rotated, for the
 * shorts and socks.
 */
using System.Collections.Generic;
using UnityEngine;
using Newtonsoft.Json.Linq;
using System;
using UnityEngine.UI;

public class KitSelector : MonoBehaviour  {
    public GameObject modelHolder;
    public MainButton shuffleButton;
    public MainButton shirtButton;
    public MainButton shortsButton;
    public MainButton socksButton;
    public KitSelectonPanel shirtP;
    public KitSelectonPanel shortP;
    public KitSelectonPanel sockP;
    /// <summary>
    /// Replaced in SetupModel by a player parsed from JSON; its appearance.kit is the object that
    /// the shuffle and the panels edit.
    /// </summary>
    public Privelia.Player playerForModel;
    /// <summary>
    /// Prefab instance created in SetupModel; every animation and redraw call goes through its
    /// PlayerModel component.
    /// </summary>
    public GameObject playerModel;
    private int sliderIndex;
    private float sliderLoc = 1080;
    /// <summary>
    /// Decides what the next click on modelHolder does: true means the click poses the model, false
    /// means it starts an animation.
    /// </summary>
    private bool _playing = false;
    private List<string> _shirtPatterns = new List<string>();
    private List<string> _shortsPatterns = new List<string>();
    private List<string> _socksPatterns = new List<string>();
    /// <summary>
    /// Repeated entries weight the random pick: red and blue each fill 3 of the 15 slots, so each
    /// comes up 1 time in 5 when this table is used.
    /// </summary>
    private string[] baseColors = {
        "#FF0000", //Red
        "#FF0000", //Red
        "#FF0000", //Red
        "#A80000", //DarkRed
        "#FFFFFF", //White
        "#000000", //Black
        "#0011C6", //Blue
        "#0011C6", //Blue
        "#0011C6", //Blue
        "#5991FF", //lightblue
        "#5991FF", //lightblue
        "#FFE200", //yellow
        "#FFE200", //yellow
        "#FF00E2", //pink
        "#FF98FB"  //lightpink
    };

    /// <summary>
    /// Shows only the shirt panel, matching the button colors that SetupButtons sets, then builds
    /// the model. A null kit leads to a shuffled outfit.
    /// </summary>
    public void SetSelector(Privelia.ClubKit kit = null, bool large = false) {
        SetupPatternLists();
        shirtP.gameObject.SetActive(true);
        shortP.gameObject.SetActive(false);
        sockP.gameObject.SetActive(false);
        SetupButtons();
        SetupModel(kit, large);
    }

    /// <summary>
    /// Assigns the kit to the preview player, opens each panel at the position of that kit's
    /// pattern, then redraws the model.
    /// </summary>
    public void SetOutfit(Privelia.ClubKit kit) {
        if (kit != null) {
            playerForModel.appearance.kit = kit;

            // A pattern not in the list, such as one excluded in SetupPatternLists, opens the
            // panel at index 0, while the kit keeps its own pattern name.
            int index = _shirtPatterns.IndexOf(kit.shirt_pattern);
            if (index == -1) {
                index = 0;
            }
            shirtP.SetPanel(KitSelectonPanel.KIT_PANEL_TYPE.SHIRT, _shirtPatterns, playerForModel, playerModel.GetComponent<PlayerModel>(), index);

            index = _shortsPatterns.IndexOf(kit.shorts_pattern);
            if (index == -1) {
                index = 0;
            }

            shortP.SetPanel(KitSelectonPanel.KIT_PANEL_TYPE.SHORTS, _shortsPatterns, playerForModel, playerModel.GetComponent<PlayerModel>(), index);

            index = _socksPatterns.IndexOf(kit.socks_pattern);
            if (index == -1) {
                index = 0;
            }

            sockP.SetPanel(KitSelectonPanel.KIT_PANEL_TYPE.SOCKS, _socksPatterns, playerForModel, playerModel.GetComponent<PlayerModel>(), index);
            playerModel.GetComponent<PlayerModel>().SetPlayer3DCard(playerForModel, PlayerModel.ViewModes.FULL);
        } else {
            // With no kit, the shuffle edits the kit already held by playerForModel.
            Debug.Log("ERROR No kit");
            DoTheShuffle();
        }
    }

    /// <summary>
    /// Returns a hex color string; when base colors are allowed, there is an even chance of taking
    /// one from baseColors instead of a generated color.
    /// </summary>
    string GetKitColor(bool useBaseColors, List<string> except = null) {
        string colorstr = null;
        if(useBaseColors && UnityEngine.Random.Range(0.0f, 1.0f) > 0.5f) {
            colorstr = baseColors[UnityEngine.Random.Range(0, baseColors.Length)];
        }

        // Redraws until the generated color is not in except; a color taken from baseColors skips
        // this check.
        while(colorstr == null) {

            colorstr = ColorUtil.GetRandomSaturatedColor();

            if(except != null && except.Contains(colorstr)) {
                colorstr = null;
            }
        }

        return colorstr;
    }

    /// <summary>
    /// Randomizes patterns and colors for all three parts, updating each panel as it goes, and
    /// redraws the model once at the end.
    /// </summary>
    void DoTheShuffle() {
        int index = UnityEngine.Random.Range(0, _shirtPatterns.Count - 1);
        playerForModel.appearance.kit.shirt_pattern = _shirtPatterns[index];

        // new colors of the set
        List<string> usedColors = new List<string>();
        // Only the first color can come from baseColors; usedColors makes colors 2 and 3 differ
        // from the colors chosen before them.
        playerForModel.appearance.kit.shirt_color_1 = GetKitColor(true, usedColors);
        usedColors.Add(playerForModel.appearance.kit.shirt_color_1);

        playerForModel.appearance.kit.shirt_color_2 = GetKitColor(false, usedColors);
        usedColors.Add(playerForModel.appearance.kit.shirt_color_2);

        playerForModel.appearance.kit.shirt_color_3 = GetKitColor(false, usedColors);

        shirtP.SetPanel(KitSelectonPanel.KIT_PANEL_TYPE.SHIRT, _shirtPatterns, playerForModel, playerModel.GetComponent<PlayerModel>(), index);

        index = UnityEngine.Random.Range(0, _shortsPatterns.Count - 1);
        playerForModel.appearance.kit.shorts_pattern = _shortsPatterns[index];

        // The shorts rotate the shirt colors: a shirt of A, B, C gives shorts of B, C, A.
        playerForModel.appearance.kit.shorts_color_1 = playerForModel.appearance.kit.shirt_color_2;
        playerForModel.appearance.kit.shorts_color_2 = playerForModel.appearance.kit.shirt_color_3;
        playerForModel.appearance.kit.shorts_color_3 = playerForModel.appearance.kit.shirt_color_1;

        shortP.SetPanel(KitSelectonPanel.KIT_PANEL_TYPE.SHORTS, _shortsPatterns, playerForModel, playerModel.GetComponent<PlayerModel>(), index);

        index = UnityEngine.Random.Range(0, _socksPatterns.Count - 1);
        playerForModel.appearance.kit.socks_pattern = _socksPatterns[index];

        // The socks use the same rotation as the shorts, so the two always match.
        playerForModel.appearance.kit.socks_color_1 = playerForModel.appearance.kit.shirt_color_2;
        playerForModel.appearance.kit.socks_color_2 = playerForModel.appearance.kit.shirt_color_3;
        playerForModel.appearance.kit.socks_color_3 = playerForModel.appearance.kit.shirt_color_1;

        sockP.SetPanel(KitSelectonPanel.KIT_PANEL_TYPE.SOCKS, _socksPatterns, playerForModel, playerModel.GetComponent<PlayerModel>(), index);
        playerModel.GetComponent<PlayerModel>().SetPlayer3DCard(playerForModel, PlayerModel.ViewModes.FULL);

    }

    /// <summary>
    /// Parses the bundled player JSON at data.player, spawns the model prefab as a child of
    /// modelHolder, sizes it, dresses it, and hooks up click toggling.
    /// </summary>
    void SetupModel(Privelia.ClubKit kit, bool large = false) {
        JObject jObject = JObject.Parse(ScriptForDefaultPro11SelectionModel.jsonPrivelia);
        playerForModel = Privelia.Player.PlayerFromToken(jObject["data"]["player"]);
        // Quaternion (0,1,0,0) is a 180-degree turn about the Y axis.
        playerModel = Instantiate<GameObject>(ConfigManager.Instance.prefabConfig.playerModel, new Vector3(0, 0, 0), new Quaternion(0, 1, 0, 0), modelHolder.transform);
        playerModel.transform.position = modelHolder.transform.position;
        playerModel.transform.localScale = new Vector3(200, 200, 200);
        if(large) {
            // Scale is 200 by default and 280 when large is set.
            playerModel.transform.localScale = new Vector3(280, 280, 280);
        }

        // This local offset replaces the world position copied from modelHolder above.
        playerModel.transform.localPosition = new Vector3(0, -150, 0);
        if(kit == null) {
            DoTheShuffle();
        }else {
            SetOutfit(kit);
        }
        // Each click alternates between starting a random animation and switching to a random
        // pose.
        modelHolder.GetComponent<Button>().onClick.AddListener(() => {
            if(_playing)
            {
                playerModel.GetComponent<PlayerModel>().RandomPose();
                _playing = false;
            }
            else
            {
                playerModel.GetComponent<PlayerModel>().RandomAnim();
                _playing = true;
            }
        });
    }

    /// <summary>
    /// Each Play method sets _playing, so the next click on the model switches it to a random pose.
    /// </summary>
    public void PlayAnimation()
    {
        playerModel.GetComponent<PlayerModel>().RandomAnim();
        _playing = true;
    }

    public void PlayStretchingAnimation()
    {
        playerModel.GetComponent<PlayerModel>().PlayerAnimPose("FP_strechimg_all_01");
        _playing = true;
    }

    public void PlayPresentationAnimation()
    {
        playerModel.GetComponent<PlayerModel>().PlayerAnimPose("FP_presentation_01");
        _playing = true;
    }

    /// <summary>
    /// Makes the three part buttons act like tabs: each click shows one panel, turns its button
    /// green and the other two grey. The shirt tab starts selected.
    /// </summary>
    void SetupButtons() {

        shuffleButton.ButtonClick = delegate () {
            DoTheShuffle();
        };

        shirtButton.ButtonColor = MainButton.ButtonColors.Green;
        shirtButton.ButtonClick = delegate () {
            shirtP.gameObject.SetActive(true);
            shortP.gameObject.SetActive(false);
            sockP.gameObject.SetActive(false);
            shirtButton.ButtonColor = MainButton.ButtonColors.Green;
            shortsButton.ButtonColor = MainButton.ButtonColors.Grey;
            socksButton.ButtonColor = MainButton.ButtonColors.Grey;

        };
        shortsButton.ButtonColor = MainButton.ButtonColors.Grey;
        shortsButton.ButtonClick = delegate () {
            shirtP.gameObject.SetActive(false);
            shortP.gameObject.SetActive(true);
            sockP.gameObject.SetActive(false);
            shortsButton.ButtonColor = MainButton.ButtonColors.Green;
            shirtButton.ButtonColor = MainButton.ButtonColors.Grey;
            socksButton.ButtonColor = MainButton.ButtonColors.Grey;
        };
        socksButton.ButtonColor = MainButton.ButtonColors.Grey;
        socksButton.ButtonClick = delegate () {
            shirtP.gameObject.SetActive(false);
            shortP.gameObject.SetActive(false);
            sockP.gameObject.SetActive(true);
            socksButton.ButtonColor = MainButton.ButtonColors.Green;
            shortsButton.ButtonColor = MainButton.ButtonColors.Grey;
            shirtButton.ButtonColor = MainButton.ButtonColors.Grey;
        };

    }

    /// <summary>
    /// Builds pattern names from 00 to 87 with a two-digit number, so 7 gives FPlayer_Color_PT07
    /// and 42 gives FPlayer_Color_PT42. Each part excludes its own numbers, leaving 83 shirt
    /// patterns.
    /// </summary>
    void SetupPatternLists() {
        for(var i = 0; i < 88; i++) {
            var patternNumber = i.ToString();
            if(i < 10) {
                patternNumber = "0" + i;
            }
            string patternPrefix = "FPlayer_Color_PT";
            if(i != 36 && i != 39 && i != 43 && i != 70 && i != 72) {
                _shirtPatterns.Add(patternPrefix + patternNumber);
            }

        }

        for(var i = 0; i < 88; i++) {
            var patternNumber = i.ToString();
            if(i < 10) {
                patternNumber = "0" + i;
            }

            string patternPrefix = "FPlayer_Color_PT";
            // 21 numbers are excluded here, leaving 67 shorts patterns.
            if(i != 5 && i != 10 && i != 11 && i != 24 && i != 34 && i != 36 && i != 39 && i != 43 && i != 68 && i != 71 && i != 73 && i != 77 && i != 79 && i != 80 && i != 81 && i != 82 && i != 83 && i != 84 && i != 85 && i != 86 && i != 87) {
                _shortsPatterns.Add(patternPrefix + patternNumber);
            }

        }

        for(var i = 0; i < 88; i++) {
            var patternNumber = i.ToString();
            if(i < 10) {
                patternNumber = "0" + i;
            }

            string patternPrefix = "FPlayer_Color_PT";
            // 23 numbers are excluded here, leaving 65 socks patterns.
            if(i != 6 && i != 22 && i != 25 && i != 31 && i != 36 && i != 39 && i != 37 && i != 41 && i != 43 && i != 47 && i != 70 && i != 76 && i != 77 && i != 78 && i != 79 && i != 80 && i != 81 && i != 82 && i != 83 && i != 84 && i != 85 && i != 86 && i != 87) {
                _socksPatterns.Add(patternPrefix + patternNumber);
            }

        }

    }
}
