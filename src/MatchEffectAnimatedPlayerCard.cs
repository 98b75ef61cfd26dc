/*
 * Builds an animated player card for a match effect. GenerateCard fills the name, flag, age,
 * rarity styling and skill circles from a player, and spawns a player model under
 * playerModelHolder that a camera draws into a temporary render texture shown on a raw image. It
 * then tilts the card toward the given side and starts a rotation tween. SetPlayerAnimation,
 * ApplyRarity and SetupSkillCircles run from GenerateCard in that order. The render texture and
 * the tween id stay in fields so OnDestroy can release and cancel them.
 */
using UnityEngine;
using UnityEngine.UI;

public class MatchEffectAnimatedPlayerCard : MonoBehaviour
{
	public enum PlayerAnimation
	{
		NO_ANIMATION,
		GOAL,
		PENALTY_MISS,
		YELLOW_CARD,
		RED_CARD
	}

	[Header("Base References")]
	public GameObject cardAnchor;

	public GameObject cardHolder;

	[Header("Card Rarity")]
	public Material backgroundFoilMaterial;

	public Material frameMaterialFront;

	public TMPro.TextMeshProUGUI rarityLabelLow;

	public TMPro.TextMeshProUGUI rarityLabelMid;

	public TMPro.TextMeshProUGUI rarityLabelHigh;

	public MeshRenderer backgroundFoilRenderer;

	public MeshRenderer frontRenderer;

	[Header("GUI General References")]
	public TMPro.TextMeshProUGUI guiPlayerFirstNameLabel;

	public TMPro.TextMeshProUGUI guiPlayerSurnameLabel;

	public Image guiPlayerFlag;

	public TMPro.TextMeshProUGUI guiPlayerAgeLabel;

	public CircleSkill circleSkillHigh;

	public CircleSkill circleSkillMedium;

	public CircleSkill circleSkillLow;

	public CircleSkill circleSkillGoalKeeper;

	private string rarityNameHolder;

	public CanvasGroup canvasGroup;

	[Header("Animation")]
	public GameObject playerModelHolder;

	public Camera playerModelCamera;

	public RawImage animatedPlayerRawImage;

	private PlayerModel playerModelScript;

	/// <summary>
	/// Comes from RenderTexture.GetTemporary in SetPlayerAnimation, so it must be given back
	/// through ReleaseTemporary rather than destroyed.
	/// </summary>
	private RenderTexture animatedRenderTexture;

	private const float CARD_ROTATION_ANGLE = 20f;

	/// <summary>
	/// Stays at 0 until GenerateCard stores the LeanTween id here.
	/// </summary>
	private int activeRotationTween;

	/// <summary>
	/// Cancels the running tween so it does not go on animating the destroyed cardAnchor, then
	/// returns the temporary render texture to Unity's pool.
	/// </summary>
	private void OnDestroy()
	{
		LeanTween.cancel(activeRotationTween);
		if (animatedRenderTexture != null)
		{
			RenderTexture.ReleaseTemporary(animatedRenderTexture);
		}
	}

	public void GenerateCard(Privelia.Player player, MatchEffectsPresenter.Alignment alignment, PlayerAnimation playerAnimation)
	{
		// With a null player, no model is spawned and no labels are filled, but the alignment
		// branch below still positions and rotates the card.
		if (player != null)
		{
			SetPlayerAnimation(player, playerAnimation);
			guiPlayerFirstNameLabel.text = player.name.firstName;
			guiPlayerSurnameLabel.text = player.name.lastName;
			guiPlayerFlag.sprite = ConfigManager.Instance.flagConfig.GetFlagSprite(player.country);
			guiPlayerAgeLabel.text = player.age.ageInYears + string.Empty;
			ApplyRarity(player.rarity);
			SetupSkillCircles(player.skillSum);
		}
		if (alignment == MatchEffectsPresenter.Alignment.RIGHT)
		{
			// The two alignments put the model camera at opposite x positions, 1000 or -1000.
			playerModelCamera.gameObject.transform.position = new Vector3(1000f, 0f, 0f);
			cardAnchor.transform.localEulerAngles = new Vector3(0f, CARD_ROTATION_ANGLE, 0f);
			// The two-argument Vector3 sets z to zero, so the holder's x and z rotation are
			// cleared while its y turns 10 degrees further (plus here, minus on the left side).
			playerModelHolder.transform.localEulerAngles = new Vector3(0f, playerModelHolder.transform.localEulerAngles.y + 10f);
			// The tween aims at the same angle set on the line above, over 1.5 seconds with
			// easeOutQuad, and its id is kept for OnDestroy.
			activeRotationTween = LeanTween.rotateY(cardAnchor, CARD_ROTATION_ANGLE, 1.5f).setEase(LeanTweenType.easeOutQuad).id;
		}
		else
		{
			playerModelCamera.gameObject.transform.position = new Vector3(-1000f, 0f, 0f);
			cardAnchor.transform.localEulerAngles = new Vector3(0f, -CARD_ROTATION_ANGLE, 0f);
			playerModelHolder.transform.localEulerAngles = new Vector3(0f, playerModelHolder.transform.localEulerAngles.y - 10f);
			activeRotationTween = LeanTween.rotateY(cardAnchor, -CARD_ROTATION_ANGLE, 1.5f).setEase(LeanTweenType.easeOutQuad).id;
		}
	}

	private void SetPlayerAnimation(Privelia.Player player, PlayerAnimation playerAnimation)
	{
		// The model is created as a child of playerModelHolder at the holder's position and
		// rotation.
		GameObject playerModelObject = Object.Instantiate(ConfigManager.Instance.prefabConfig.playerModel, playerModelHolder.transform.position, playerModelHolder.transform.rotation, playerModelHolder.transform);
		UtilityFunctions.ChangeLayersRecursively(playerModelObject.transform, 14);
		playerModelObject.transform.position = playerModelHolder.transform.position;
		playerModelScript = playerModelObject.GetComponent<PlayerModel>();
		if (player != null)
		{
			playerModelScript.SetPlayer(player, PlayerModel.ViewModes.FULL, null, 0f);
		}
		// The texture is 512 by 512 with a 16-bit depth buffer. The same texture is the camera's
		// target and the raw image's source, so the image shows what the camera renders.
		animatedRenderTexture = RenderTexture.GetTemporary(512, 512, 16);
		playerModelCamera.targetTexture = animatedRenderTexture;
		playerModelCamera.enabled = true;
		animatedPlayerRawImage.texture = animatedRenderTexture;
		animatedPlayerRawImage.gameObject.SetActive(true);
		// NO_ANIMATION freezes a pose at time 0. Every other case starts a named animation state,
		// with the number being the keyframe to start from.
		switch (playerAnimation)
		{
		case PlayerAnimation.NO_ANIMATION:
			playerModelScript.PlayerPoseFreezeAtTime("FP_Pose_00", 0f);
			break;
		case PlayerAnimation.GOAL:
			// Random.Range with ints excludes its upper bound, so this picks 1 to 6 with equal
			// chance and every case is covered.
			switch (Random.Range(1, 7))
			{
			case 1:
				playerModelScript.PlayAnimationStateFromKeyFrame("FP_celebration_06", 35);
				break;
			case 2:
				playerModelScript.PlayAnimationStateFromKeyFrame("FP_celebration_03", 15);
				break;
			case 3:
				playerModelScript.PlayAnimationStateFromKeyFrame("new_Celebrations_b01", 18);
				break;
			case 4:
				playerModelScript.PlayAnimationStateFromKeyFrame("new_Celebrations_b03", 9);
				break;
			case 5:
				playerModelScript.PlayAnimationStateFromKeyFrame("new_Celebrations_b04", 85);
				break;
			case 6:
				playerModelScript.PlayAnimationStateFromKeyFrame("new_Celebrations_b06", 75);
				break;
			}
			break;
		case PlayerAnimation.PENALTY_MISS:
			playerModelScript.PlayAnimationStateFromKeyFrame("new_Dissapointments_b01", 6);
			break;
		case PlayerAnimation.YELLOW_CARD:
			// Picks 1 to 4 with equal chance, one for each case below.
			switch (Random.Range(1, 5))
			{
			case 1:
				playerModelScript.PlayAnimationStateFromKeyFrame("FP_dissapointment_01", 18);
				break;
			case 2:
				playerModelScript.PlayAnimationStateFromKeyFrame("FP_dissapointment_03", 135);
				break;
			case 3:
				playerModelScript.PlayAnimationStateFromKeyFrame("FP_dissapointment_04", 75);
				break;
			case 4:
				playerModelScript.PlayAnimationStateFromKeyFrame("new_Dissapointments_b03", 44);
				break;
			}
			break;
		case PlayerAnimation.RED_CARD:
			playerModelScript.PlayAnimationStateFromKeyFrame("FP_dissapointment_02", 88);
			break;
		}
	}

	private void ApplyRarity(int valueRarity)
	{
		// Clamps the tier to 0..6 before it indexes playerCardRarityTier, so 9 becomes 6 and -2
		// becomes 0.
		int num = valueRarity;
		if (num < 0)
		{
			num = 0;
		}
		if (num > 6)
		{
			num = 6;
		}
		string playerRarityName = Pro11Helper.GetPlayerRarityName(num);
		Color tierNameColor = ConfigManager.Instance.playerCardConfig.playerCardRarityTier[num].tierNameColor;
		// After clamping, exactly one label is enabled. Tiers 0–1 use the low label, 2–4 the mid
		// label and 5–6 the high label; for example, 3 shows on rarityLabelMid.
		if (num >= 0 && num <= 1)
		{
			rarityLabelLow.gameObject.SetActive(true);
			rarityLabelLow.text = playerRarityName;
			rarityLabelLow.color = tierNameColor;
		}
		else if (num > 1 && num <= 4)
		{
			rarityLabelMid.gameObject.SetActive(true);
			rarityLabelMid.text = playerRarityName;
			rarityLabelMid.color = tierNameColor;
		}
		else if (num > 4 && num <= 6)
		{
			rarityLabelHigh.gameObject.SetActive(true);
			rarityLabelHigh.text = playerRarityName;
			rarityLabelHigh.color = tierNameColor;
		}
		// The frame texture is set on the shared frameMaterialFront before it is copied, so the
		// copy below carries it.
		frameMaterialFront.mainTexture = ConfigManager.Instance.playerCardConfig.playerCardRarityTier[num].frontFrame;
		// Each renderer gets its own material copy, so the reflect colour set here changes only
		// this card's renderers.
		Material material = new Material(backgroundFoilMaterial);
		Material material2 = new Material(frameMaterialFront);
		float backgroundFoilStrengthTier = ConfigManager.Instance.playerCardConfig.playerCardRarityTier[num].backgroundFoilStrengthTier;
		float frameFoilStrengthTier = ConfigManager.Instance.playerCardConfig.playerCardRarityTier[num].frameFoilStrengthTier;
		// The tier's foil strength becomes a grey colour. A strength of 0.4 gives (0.4, 0.4, 0.4,
		// 1).
		material.SetColor("_ReflectColor", new Color(backgroundFoilStrengthTier, backgroundFoilStrengthTier, backgroundFoilStrengthTier, 1f));
		material2.SetColor("_ReflectColor", new Color(frameFoilStrengthTier, frameFoilStrengthTier, frameFoilStrengthTier, 1f));
		frontRenderer.material = material2;
		backgroundFoilRenderer.material = material;
	}

	/// <summary>
	/// Maps tiers 0 to 6 to localisation keys. Any other value returns null.
	/// </summary>
	private string GetRarityString(int rarityTier)
	{
		string result = null;
		switch (rarityTier)
		{
		case 0:
			result = I2.Loc.ScriptLocalization.Get("Players/Rarity/Common");
			break;
		case 1:
			result = I2.Loc.ScriptLocalization.Get("Players/Rarity/Uncommon");
			break;
		case 2:
			result = I2.Loc.ScriptLocalization.Get("Players/Rarity/Rare");
			break;
		case 3:
			result = I2.Loc.ScriptLocalization.Get("Players/Rarity/SuperRare");
			break;
		case 4:
			result = I2.Loc.ScriptLocalization.Get("Players/Rarity/Epic");
			break;
		case 5:
			result = I2.Loc.ScriptLocalization.Get("Players/Rarity/Legendary");
			break;
		case 6:
			result = I2.Loc.ScriptLocalization.Get("Players/Rarity/Mythical");
			break;
		}
		return result;
	}

	private void SetupSkillCircles(Privelia.Player.SkillSum skillSum)
	{
		// A goalkeeper uses only the fourth slot; for example, goalkeeper 70 gives [0, 0, 0, 70].
		// Otherwise the slots hold attack, midfield and defense, with 0 in the fourth.
		int[] array = ((skillSum.goalkeeper != 0) ? new int[4]
		{
			0,
			0,
			0,
			skillSum.goalkeeper
		} : new int[4]
		{
			skillSum.attack,
			skillSum.midfield,
			skillSum.defense,
			0
		});
		SkillCircleSetup.SetSkillCircles(array, circleSkillHigh, circleSkillMedium, circleSkillLow, circleSkillGoalKeeper, SkillCircleConfig.SkillCircleType.PLAYER, false, 0f);
	}
}
