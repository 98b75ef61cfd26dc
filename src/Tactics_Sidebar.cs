/*
 * Fills a player detail sidebar on the tactics screen from playerData each time it is enabled:
 * remove controls, skill values and colors, skill circles, name, type, routine and availability.
 * Button handlers are attached in OnEnable and detached in OnDisable. FixedUpdate counts down a
 * running injury and reloads the page when it ends. RemoveFromField closes the parent slide's
 * sidebar and takes the player off the field through the tactics field script. playerData must be
 * assigned before the object is enabled, since OnEnable reads it right away.
 */
using Privelia;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class Tactics_Sidebar : MonoBehaviour
{ 
    [Header("Data")]
    public Tactics_Slide tacticsSlide;
    public TacticsField tacticsFieldScript;
    public MainButton removeButton;
    public GameObject dragRemove;
    public GameObject clickRemove;
    public bool beingDragged;

    [Header("Stats")]
    public GameObject statGkLabels;
    [Header("Stats")]
    public GameObject statOutLabels;
    public TextMeshProUGUI[] statLabels;
    public Image[] statBackgrounds;
    public CircleSkill[] skillCircles;

    public TextMeshProUGUI playerName;
    public TextMeshProUGUI playerType;
    public TextMeshProUGUI playerRoutine;
    public TextMeshProUGUI playerInList;

    public GameObject playerStatusObjectInjury;
    public GameObject playerStatusObjectRedCard;
    public TextMeshProUGUI injuryTimer;
    public TextMeshProUGUI banTimer;

    //model
    [Header("Model")]
    public PhotoShootRequester playerFacePhoto;
    public MatchPlayer playerData;
    public MainButton playerFaceButton;

    public MainButton closeButton;

    /// <summary>
    /// Seconds left on the shown injury. Only SetStats sets it above zero, and FixedUpdate counts
    /// it down.
    /// </summary>
    private double timeUntilInjuryEnd = 0f;

    public void OnEnable()
    {
        playerFaceButton.ButtonClick += OpenPlayerCard;
        closeButton.ButtonClick += PlayCloseSound;
        // Assigned with = rather than +=, so this handler replaces any earlier one and repeated
        // enables do not stack it; OnDisable does not remove it.
        removeButton.ButtonClick = RemoveFromField;

        if (Config.DEBUG)
            Debug.Log(playerData.id);

        // Remove controls appear only for players on the field or for which IsSub is true.
        // beingDragged chooses the drag variant over the click variant.
        if (playerData.onField || playerData.IsSub())
        {
            if (beingDragged)
            {
                clickRemove.SetActive(false);
                dragRemove.SetActive(true);
            }
            else
            {
                dragRemove.SetActive(false);
                clickRemove.SetActive(true);
            }

            removeButton.gameObject.SetActive(true);
            playerInList.gameObject.SetActive(false);
        }
        else
        {
            removeButton.gameObject.SetActive(false);
            playerInList.gameObject.SetActive(true);
        }

        SetStats();


        playerFacePhoto.CustomRenderSize = 512;
        playerFacePhoto.SetTexture(playerData, ConfigManager.Instance.colorConfig.photoShootBackgroundGreen);
    }

    void PlayCloseSound()
    {
        SoundManager.Instance.soundConfig.generalClose.Play();
    }

    void OnDisable()
    {
        playerFaceButton.ButtonClick -= OpenPlayerCard;
        closeButton.ButtonClick -= PlayCloseSound;
    }

    void SetStats()
    {
        //stats
        for (int i = 0; i < statLabels.Length; i++)
        {
            // skillsArray and statBackgrounds must have at least as many entries as statLabels,
            // since all three are indexed in step.
            statLabels[i].text = playerData.skillsArray[i] + string.Empty;
            statBackgrounds[i].color = AttributeColor.ParseAColor(playerData.skillsArray[i]);
        }

        if (playerData.isGoalkeeper)
        {
            statOutLabels.SetActive(false);
            statGkLabels.SetActive(true);
			
			// remove outfield skill circles for goalkeepers
            skillCircles[0].gameObject.SetActive(false);
            skillCircles[1].gameObject.SetActive(false);
            skillCircles[2].gameObject.SetActive(false);
            skillCircles[3].gameObject.SetActive(true);
			
			// Only index 3 carries a value, matching the single goalkeeper circle left active.
			int[] gksSkillSums = new int[]{ 0, 0, 0, playerData.skillSum.goalkeeper };
			
			// set only one big goalkeeper skill circle
			SkillCircleSetup.SetSkillCirclesFixed(gksSkillSums, skillCircles[0], skillCircles[1], skillCircles[2], skillCircles[3],
			SkillCircleConfig.SkillCircleType.PLAYER, true);
        }
        else
        {
            statOutLabels.SetActive(true);
            statGkLabels.SetActive(false);

            // add outfield skill circles for players
            skillCircles[0].gameObject.SetActive(true);
            skillCircles[1].gameObject.SetActive(true);
            skillCircles[2].gameObject.SetActive(true);

            // remove GK picture for players
            skillCircles[3].gameObject.SetActive(false);
			
			// Attack, midfield and defense fill circles 0 to 2 in that order; index 3 is zero
			// because the goalkeeper circle is hidden.
			int[] outfieldersSkillSums = new int[]{ playerData.skillSum.attack, playerData.skillSum.midfield, playerData.skillSum.defense, 0 };
			
			// set outfield player skill circles
			SkillCircleSetup.SetSkillCirclesFixed(outfieldersSkillSums, skillCircles[0], skillCircles[1], skillCircles[2], skillCircles[3], 
			SkillCircleConfig.SkillCircleType.PLAYER, true);
		}

        //set general data
        playerName.text = playerData.name.fullName;

        string playerTypeKey = Pro11Helper.GetPlayerTypeI2LKey((int)playerData.type_int);
        string playerTypeStr = I2.Loc.ScriptLocalization.Get(playerTypeKey);

        playerType.text = playerTypeStr;
        playerRoutine.text = I2.Loc.ScriptLocalization.Get("Players/Attributes/Routine") + ": " + playerData.routine + string.Empty;
    
        if (playerData.status.canPlay)
        {
            injuryTimer.gameObject.SetActive(false);
            banTimer.gameObject.SetActive(false);
            playerStatusObjectInjury.SetActive(false);
            playerStatusObjectRedCard.SetActive(false);  
        }
        else
        {
            // A player who cannot play is shown as injured when injury is positive; otherwise they
            // are shown as banned, with the red value written to banTimer.
            if (playerData.status.injury > 0)
            {
                playerStatusObjectRedCard.SetActive(false);
                playerStatusObjectInjury.SetActive(true);
                banTimer.gameObject.SetActive(false);
                injuryTimer.gameObject.SetActive(true);
                injuryTimer.text = Pro11Helper.SecondsToHours(playerData.status.injury);
                // Starts the live countdown. For example, injury 7200 shows the hours text for
                // 7200 seconds and then ticks down each fixed step.
                timeUntilInjuryEnd = playerData.status.injury;
            }
            else
            {
                playerStatusObjectInjury.SetActive(false);
                playerStatusObjectRedCard.SetActive(true);
                injuryTimer.gameObject.SetActive(false);
                banTimer.gameObject.SetActive(true);
                banTimer.text = playerData.status.red + string.Empty;
            }
        }
    }

    void FixedUpdate()
    {
        if (timeUntilInjuryEnd > 0)
        {
            // Casting to long drops the fraction, so 59.9 seconds left displays as 59.
            injuryTimer.text = Pro11Helper.SecondsToHours((long)timeUntilInjuryEnd);

            // Inside FixedUpdate, Unity returns the fixed time step from Time.deltaTime, so the
            // count drops by that step on every physics tick.
            timeUntilInjuryEnd -= Time.deltaTime;
            if (timeUntilInjuryEnd <= 0)
            {
                // The reload happens once, because after this the value is no longer positive and
                // the whole block is skipped.
                PageManager.Instance.ReloadPage();
            }
        }
    }

    public void RemoveFromField()
    {
        //remove from field
        if (playerData.onField || playerData.IsSub())
        {
            // The parent slide's sidebar is deactivated before the player is removed and the
            // position markers are hidden.
            tacticsFieldScript.parentSlide.SidebarDeactivate();
  
            tacticsFieldScript.RemovePlayerFromField(playerData);
            tacticsSlide.HidePositions();
        }
    }

    void OpenPlayerCard()
    {
        // The numeric id is turned into a string for the card generator.
        PlayerCard.GeneratePlayerCard3D(playerData.id + string.Empty);
    }
}
