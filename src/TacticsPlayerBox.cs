/*
 * Fills one player's box on the tactics screen from a MatchPlayer: surname, picture, one skill
 * circle chosen by field position, and status icons. It also has helpers for a star marker, a 3D
 * card popup and a spawn flash. SetPlayerBox is the entry point and must run before
 * ShowPlayerCard, because ShowPlayerCard reads the player it stores. Substitute slots also shift
 * the name label and enlarge the quality scaler, with offsets that depend on the current page.
 */
using UnityEngine.UI;
using UnityEngine;
using TMPro;
using Privelia;

public class TacticsPlayerBox : MonoBehaviour
{
    public CircleSkill skillCircle;
    public TextMeshProUGUI text_Name;
    /// <summary>
    /// Set by SetPlayerBox and read later by ShowPlayerCard.
    /// </summary>
    public MatchPlayer player;
    public PhotoShootRequester playerPicture;
    public Transform bloodAndGore;
    public GameObject injuryIcon;
    public GameObject redCardIcon;
    public GameObject yellowCardIcon;
    /// <summary>
    /// Only the substitute branches of SetPlayerBox move or scale this object.
    /// </summary>
    public GameObject qualityScaler;
    public GameObject starPlayerStar;
    public GameObject flashSpawnEffect;
    public TextMeshProUGUI scoreText;

    /// <summary>
    /// The status block below only turns icons on, so clearing them first stops a reused box from
    /// keeping its previous player's icons. With liveMatch true, no injury or card icon is shown at
    /// all.
    /// </summary>
    public void SetPlayerBox(MatchPlayer mPlayer, bool liveMatch = false)
    {

        #region Plugin Modifications
        // Reset injury indicators
        bloodAndGore.gameObject.SetActive(false);
        injuryIcon.SetActive(false);
        redCardIcon.SetActive(false);
        yellowCardIcon.SetActive(false);
        #endregion

        player = mPlayer;

        text_Name.text = player.name.lastName;

        playerPicture.SetTexture(mPlayer, true);

        // Forwards (FC, FCL, FCR) show attack. Any position not listed in these branches falls
        // through to the final else and shows midfield.
        if (mPlayer.fieldPositionEnum == MatchPlayer.FieldPositions.FC
            || mPlayer.fieldPositionEnum == MatchPlayer.FieldPositions.FCL
            || mPlayer.fieldPositionEnum == MatchPlayer.FieldPositions.FCR)
        {
            // In every call in this file, the first SetupSkillCircle argument is paired with the
            // same skill: 1 with attack, 2 with midfield, 3 with defense and 4 with goalkeeper.
            skillCircle.SetupSkillCircle(1, player.skillSum.attack, false, SkillCircleConfig.SkillCircleType.PLAYER);
        }
        else if (mPlayer.fieldPositionEnum == MatchPlayer.FieldPositions.DC
            || mPlayer.fieldPositionEnum == MatchPlayer.FieldPositions.DCL
            || mPlayer.fieldPositionEnum == MatchPlayer.FieldPositions.DR
            || mPlayer.fieldPositionEnum == MatchPlayer.FieldPositions.DCR
            || mPlayer.fieldPositionEnum == MatchPlayer.FieldPositions.DL)
        {
            skillCircle.SetupSkillCircle(3, player.skillSum.defense, false, SkillCircleConfig.SkillCircleType.PLAYER);
        }
        else if (mPlayer.fieldPositionEnum == MatchPlayer.FieldPositions.GK)
        {
            skillCircle.SetupSkillCircle(4, player.skillSum.goalkeeper, false, SkillCircleConfig.SkillCircleType.PLAYER);
        }
        else if (mPlayer.fieldPositionEnum == MatchPlayer.FieldPositions.SUB1)
        {
            skillCircle.SetupSkillCircle(4, player.skillSum.goalkeeper, false, SkillCircleConfig.SkillCircleType.PLAYER);
            // On the suggested-player transfer page, every substitute name moves to local x -10.
            // Elsewhere each slot has its own x: 15, 20, 20, 19 and 18 for SUB1 to SUB5. A
            // duration of 0 makes the move a snap rather than an animation.
            if (PageManager.Instance.CurrentPageState != PageState.Page_TransferSelectSuggestedPlayer)
            {
                LeanTween.moveLocalX(text_Name.gameObject, 15f, 0f);
            }
            else
            {
                LeanTween.moveLocalX(text_Name.gameObject, -10f, 0f);
            }
            // Every substitute slot scales the quality scaler to 1.18 and lifts it to local y 35.
            // Other positions leave it as it is.
            LeanTween.scale(qualityScaler, new Vector3(1.18f, 1.18f, 1.18f), 0f);
            LeanTween.moveLocalY(qualityScaler, 35f, 0f);

        }
        else if (mPlayer.fieldPositionEnum == MatchPlayer.FieldPositions.SUB2)
        {
            skillCircle.SetupSkillCircle(3, player.skillSum.defense, false, SkillCircleConfig.SkillCircleType.PLAYER);
            if (PageManager.Instance.CurrentPageState != PageState.Page_TransferSelectSuggestedPlayer)
            {
                LeanTween.moveLocalX(text_Name.gameObject, 20f, 0f);
            }
            else
            {
                LeanTween.moveLocalX(text_Name.gameObject, -10f, 0f);
            }
            LeanTween.scale(qualityScaler, new Vector3(1.18f, 1.18f, 1.18f), 0f);
            LeanTween.moveLocalY(qualityScaler, 35f, 0f);
        }
        else if (mPlayer.fieldPositionEnum == MatchPlayer.FieldPositions.SUB3)
        {
            skillCircle.SetupSkillCircle(2, player.skillSum.midfield, false, SkillCircleConfig.SkillCircleType.PLAYER);
            if (PageManager.Instance.CurrentPageState != PageState.Page_TransferSelectSuggestedPlayer)
            {
                LeanTween.moveLocalX(text_Name.gameObject, 20f, 0f);
            }
            else
            {
                LeanTween.moveLocalX(text_Name.gameObject, -10f, 0f);
            }
            LeanTween.scale(qualityScaler, new Vector3(1.18f, 1.18f, 1.18f), 0f);
            LeanTween.moveLocalY(qualityScaler, 35f, 0f);
        }
        else if (mPlayer.fieldPositionEnum == MatchPlayer.FieldPositions.SUB4)
        {
            skillCircle.SetupSkillCircle(2, player.skillSum.midfield, false, SkillCircleConfig.SkillCircleType.PLAYER);
            if (PageManager.Instance.CurrentPageState != PageState.Page_TransferSelectSuggestedPlayer)
            {
                LeanTween.moveLocalX(text_Name.gameObject, 19f, 0f);
            }
            else
            {
                LeanTween.moveLocalX(text_Name.gameObject, -10f, 0f);
            }
            LeanTween.scale(qualityScaler, new Vector3(1.18f, 1.18f, 1.18f), 0f);
            LeanTween.moveLocalY(qualityScaler, 35f, 0f);
        }
        else if (mPlayer.fieldPositionEnum == MatchPlayer.FieldPositions.SUB5)
        {
            skillCircle.SetupSkillCircle(1, player.skillSum.attack, false, SkillCircleConfig.SkillCircleType.PLAYER);
            if (PageManager.Instance.CurrentPageState != PageState.Page_TransferSelectSuggestedPlayer)
            {
                LeanTween.moveLocalX(text_Name.gameObject, 18f, 0f);
            }
            else
            {
                LeanTween.moveLocalX(text_Name.gameObject, -10f, 0f);
            }
            LeanTween.scale(qualityScaler, new Vector3(1.18f, 1.18f, 1.18f), 0f);
            LeanTween.moveLocalY(qualityScaler, 35f, 0f);
        }
        else
        {
            skillCircle.SetupSkillCircle(2, player.skillSum.midfield, false, SkillCircleConfig.SkillCircleType.PLAYER);
        }
        // At most one status icon is shown, in the priority order injury, red, yellow. For
        // example, an injured player with a yellow card shows only the injury icon. Injury and red
        // also show the blood overlay; yellow does not.
        if (mPlayer.status.injury > 0 && !liveMatch)
        {
            bloodAndGore.gameObject.SetActive(true);
            injuryIcon.SetActive(true);
        }
        else if (mPlayer.status.red > 0 && !liveMatch)
        {
            bloodAndGore.gameObject.SetActive(true);
            redCardIcon.SetActive(true);
        }
        else if (mPlayer.status.yellow > 0 && !liveMatch)
        {
            yellowCardIcon.SetActive(true);
        }

        #region Plugin Modifications
        // Set alpha to 0.6f for subbed out players at the start of the match
        if (mPlayer.subbedOut)
        {
            // Requires a CanvasGroup on this object.
            GetComponent<CanvasGroup>().alpha = 0.6f;
        }
        #endregion

        // Upper size bound for the score text when it auto-sizes.
        scoreText.fontSizeMax = 35;

    }


    public void ShowPlayerCard()
    {
        // Concatenating with string.Empty passes the id in string form.
        PlayerCard.GeneratePlayerCard3D(player.id + string.Empty);
    }

    public void ActivateStar()
    {
        starPlayerStar.SetActive(true);
        // The star and the injury icon are not shown together. Turning the star on hides the
        // injury icon, but DeactivateStar does not bring it back.
        injuryIcon.SetActive(false);
    }

    public void DeactivateStar()
    {
        starPlayerStar.SetActive(false);
    }

    public void PreMatchSpawnEffect()
    {
        // All four tweens start after 0.1s. The flash spins 300 degrees over 3s, punch-scales
        // toward 1.1, fades in within 0.1s, then fades out from 0.5s to 0.7s, so the spin goes on
        // after it is invisible. flashSpawnEffect needs a RectTransform and a CanvasGroup.
        LeanTween.rotate(flashSpawnEffect.GetComponent<RectTransform>(), 300f, 3f).setDelay(.1f);
        LeanTween.scale(flashSpawnEffect, new Vector3(1.1f, 1.1f), 0.3f).setEase(LeanTweenType.punch).setDelay(.1f);
        LeanTween.alphaCanvas(flashSpawnEffect.GetComponent<CanvasGroup>(), 1f, 0.1f).setEase(LeanTweenType.easeInCubic).setDelay(.1f);
        LeanTween.alphaCanvas(flashSpawnEffect.GetComponent<CanvasGroup>(), 0f, 0.2f).setEase(LeanTweenType.easeOutCubic).setDelay(.5f);
    }

    public void DisableInjuriesAndCards()
    {
        // Unlike ActivateStar, this leaves the star marker as it is.
        injuryIcon.SetActive(false);
        yellowCardIcon.SetActive(false);
        redCardIcon.SetActive(false);
        bloodAndGore.gameObject.SetActive(false);
    }
}
