/*
 * Runs a reward-chest modal. SpawnGiftAndConfetti or SpawnGift reads the first entry of
 * data.data.rewards, and SetupGameObjects picks the reward type, prefabs and label from it. One or
 * three chests then tween in and sway. OpenGift, given the chosen chest, clears the other chests
 * and then either spawns the main and small reward pieces or, for a player reward, plays a
 * booster-pack reveal that ends in TurnCard. The continue button wired in Awake leads through
 * RemoveGift to PostGiftHandler, which reopens a page chosen by the current page state and hides
 * the modal. The reward fields set in SpawnGift are read by every later step, so SpawnGift must
 * run before a chest is opened.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using TMPro;
using I2.Loc;
using Newtonsoft.Json.Linq;
using System.Collections.Generic;
using UnityEngine.EventSystems;
using Privelia;

public class AchievementGift_ModalContent : MonoBehaviour
{
	
	/// <summary>
	/// Chest prefab chosen by SetRarity from giftPrefabs. Every chest SpawnGift creates is an
	/// instance of it.
	/// </summary>
	GameObject giftPrefab;
	public GameObject[] giftPrefabs;
	public GameObject rewardCoin;
	public GameObject rewardPro;
	public GameObject rewardTrainingCamp1;
	public GameObject rewardTrainingCamp2;
	public GameObject rewardTrainingCamp3;
	public GameObject rewardXP;
	public GameObject rewardStaffBooster;
	public GameObject rewardPlayer;
	/// <summary>
	/// Set only for the "player" reward type. TurnCard and PlayTurnOverCardSound read it.
	/// </summary>
	private Player rewardPlayerInfo;
	private PlayerCardController2D generatedPlayerCard;
	public TextMeshProUGUI rewardLabel;
	public TextMeshProUGUI headerLabel;
	public MainButton continueBtn;
	public GameObject rewardStars;
	public GameObject[] animTargets;
	public GameObject[] rewardObj;
	public GameObject starShinePrefab;
	/// <summary>
	/// Each chest waits tiltDelay and then tilts for tiltSpeed, so its collider turns on and it
	/// starts swaying 0.4 + 0.6 = 1.0 s after it spawns.
	/// </summary>
	float tiltDelay = 0.4f;
	float tiltSpeed = 0.6f;
	/// <summary>
	/// giftL and giftR are assigned only in the three-chest layout, which is why DisableColliders
	/// and OpenGift null-check them.
	/// </summary>
	GameObject giftL;
	GameObject giftM;
	GameObject giftR;
	/// <summary>
	/// Chests are scaled in local units: they grow to 230, and the opened chest swells to 300.
	/// </summary>
	Vector3 giftScale = new Vector3(230f, 230f, 230f);
	/// <summary>
	/// Target of the fly-off in RemoveGift. It is given a value only for cash and credits, and is
	/// zeroed in the default case.
	/// </summary>
	Vector3 rewardEndPos;
	int rewardAmount;
	string rewardType = string.Empty;
	/// <summary>
	/// mainRewardObj and rewardSmallObj are prefabs picked in SetupGameObjects. rewardMainObj below
	/// is the live instance made from mainRewardObj in SpawnReward.
	/// </summary>
	GameObject mainRewardObj;
	GameObject rewardSmallObj;
	[HideInInspector]
	public GameObject rewardMainObj;
	JObject rewardData;
	/// <summary>
	/// True for cash and credits. It decides how small pieces move in SpawnSmallRewards and whether
	/// RemoveGift flies the rewards to rewardEndPos.
	/// </summary>
	bool animateToTopbar;

	public Camera chestCamera;
	Material chestInnerMat;
	Material chestOuterMat;
	Material lockMat;
	public Material[] commonMat;
	public Material[] uncommonMat;
	public Material[] legendaryMat;
	public Material[] mythicalMat;
	public GameObject boosterPackPrefab;
	GameObject boosterPackObj;
	public GameObject cardBackside;
	public GameObject cardGlow1;
	public GameObject cardGlow2;
	/// <summary>
	/// Set on the first call of ExplodeCardPack. After that, the explosion sequence does not run
	/// again on this instance.
	/// </summary>
	bool cardPackExplosionHasRun;
	public GameObject flashParticle;
	/// <summary>
	/// Id of the delayed automatic TurnCard call, kept so that TurnCard can cancel it when it is
	/// triggered sooner.
	/// </summary>
	int turnCardTween;
	public RarityYouth rarityHolder;

	[Header("Confetti")]
	ConfettiController confettiController;
	public GameObject confettiHolder;

	void Awake ()
	{
		// The confetti spawner is created once, under confettiHolder. SpawnGiftAndConfetti reuses
		// its controller.
		var ConfettiGo = Instantiate(ConfigManager.Instance.prefabConfig.conffettiSpawn, confettiHolder.transform);
		confettiController = ConfettiGo.GetComponent<ConfettiController>();

		// The button and header start at scale zero. The button grows to full size only in
		// ShowContinueButton, and the header pops in here after 0.2 s.
		continueBtn.gameObject.transform.localScale = Vector3.zero;
		rewardLabel.text = string.Empty;
		rewardLabel.gameObject.SetActive(false);
		headerLabel.gameObject.SetActive(true);
		headerLabel.gameObject.transform.localScale = Vector3.zero;
		headerLabel.text = ScriptLocalization.Get("Game/Offers/Choose your reward");
		LeanTween.scale(headerLabel.gameObject, Vector3.one, 0.6f).setEase(LeanTweenType.easeOutBack).setDelay(0.2f);
		continueBtn.labelText.text = ScriptLocalization.Get("Misc/Buttons/Awesome");

		// With a chest reward, the chest camera is re-enabled, because the player path turns it
		// off. Non-currency rewards shrink over 0.3 s before RemoveGift. Currency rewards go to
		// RemoveGift at once, since it runs its own fly-off. The player path has no rewardMainObj
		// and goes straight to PostGiftHandler.
		continueBtn.ButtonClick = () => {
		
			if (rewardMainObj != null)
			{
				chestCamera.enabled = true;
				if (!animateToTopbar)
				{
					LeanTween.scale(rewardMainObj, Vector3.zero, 0.3f).setEase(LeanTweenType.easeOutExpo).setOnComplete(() => {
						RemoveGift();// will be called after removal of chest elemnts 
					});
				}
				else
				{
					RemoveGift();// will be called after removal of chest elemnts 
				}
			}
			else
			{
				PostGiftHandler();// will be called after removal of excisting pack elements
			}

			// FA session refresh when collected from Offers
			if (PageManager.Instance.CurrentPageState == PageState.Page_Offers)
            {
				Dictionary<string, string> postData = new Dictionary<string, string>();
				APICallManager.Instance.PostNoRepost(postData, "user/session-info");
			}

       	};
	}

	void OnEnable ()
	{
		
	}

	void OnDisable ()
	{
		// Clears the same top bar flag that RemoveGift and PostGiftHandler clear, so it is also
		// reset when the modal is disabled by any other route.
		PageManager.Instance.GetTopBar().delayCurrencyCount = false;
	}

	void SetRarity (int chestRarity)
	{
		// rarity indexes giftPrefabs directly, so it must lie within the array's range. For
		// example, rarity 2 selects the third prefab.
		giftPrefab = giftPrefabs[chestRarity];
	}

	public void SetupGameObjects()
	{
		// An empty rewardType, meaning no usable reward, falls to the default case. For example,
		// {"type":"cash","amount":500} gives rewardAmount 500, the coin as both main and small
		// piece, and the label "+ " followed by CashToString(500, true).
		switch (rewardType) 
		{
		
			case "cash":
			{
				rewardEndPos = new Vector3(62, 258, -300);
				animateToTopbar = true;
				rewardAmount = rewardData["amount"].ToObject<Int32>();
				mainRewardObj = rewardCoin;
				rewardSmallObj = rewardCoin;
				rewardLabel.text = "+ " + UtilityFunctions.CashToString(rewardAmount, true);
				break;
			}
			case "credits":
			{
				rewardEndPos = new Vector3(288, 258, -300);
				animateToTopbar = true;
				rewardAmount = rewardData["amount"].ToObject<Int32>();
				mainRewardObj = rewardPro;
				rewardSmallObj = rewardPro;
				rewardLabel.text = "+ " + UtilityFunctions.CashToString(rewardAmount, true);
				break;
			}
				case "training":
			{
				// For training rewards, "level" is read into rewardAmount and picks the camp
				// model. Level 3 gives camp 3, while 0 or 4 both give camp 1.
				rewardAmount = rewardData["level"].ToObject<Int32>();
				rewardSmallObj = rewardStars;
				rewardLabel.text =  ScriptLocalization.Get("Players/Training/TrainingCamp");
				switch (rewardAmount)
				{
					case 1:
						mainRewardObj = rewardTrainingCamp1;
						break;
					case 2:
						mainRewardObj = rewardTrainingCamp2;
						break;
					case 3:
						mainRewardObj = rewardTrainingCamp3;
						break;
					default: //if level is outside 1-3 it will use 1
						mainRewardObj = rewardTrainingCamp1;
						break;
				}
				break;
			}
				case "staff_booster": {
					mainRewardObj = rewardStaffBooster;
					rewardSmallObj = rewardStars;
					rewardAmount = rewardData["amount"].ToObject<Int32>();
					rewardLabel.text = ScriptLocalization.Get("Staff/StaffBooster/Staff Booster Earned");
					break;
				}
				case "player":
			{
				// The player is parsed from the "player" token. This type later takes the
				// card-pack branch in OpenGift instead of SpawnReward.
				rewardPlayerInfo = Player.PlayerFromToken(rewardData["player"]);
				mainRewardObj = rewardPlayer;
				rewardSmallObj = rewardStars;
				rewardLabel.text = string.Empty;
				break;
			}
			default:
			{
				// to be used for badges / xp / experience cards etc.
				rewardSmallObj = rewardStars;
				// rewardAmount is not read here, so the label shows whatever value the field
				// already holds.
				mainRewardObj = rewardXP;
				rewardEndPos = Vector3.zero;
				rewardLabel.text = "error:  " + rewardType + "   amount: " + rewardAmount;
				break;
			}
		}
	}

	// main method to handle spawns of gift
	public void SpawnGiftAndConfetti(int amount, int rarity, int confettiStyle, JObject data = null)
	{
		// confettiStyle is cast to ColorStyles by its integer value, so it must match one of that
		// enum's values.
		confettiController.styleController = (ConfettiController.ColorStyles) confettiStyle;
		confettiController.StartEmission();
		SpawnGift(amount, rarity, data);
	}

	public void SpawnGift(int amount, int rarity, JObject data = null)
	{
		// rewardType becomes empty when data is null, when rewards is absent, or when rewards has
		// no entries. Only the first reward is ever used.
		if (data != null && JsonUtilityFunctions.CheckIfJTokenExists(data["data"]["rewards"])) {

			if (data["data"]["rewards"].HasValues)
			{
				rewardData = data["data"]["rewards"][0].ToObject<JObject>();// get the first object of rewards
				// Concatenating with string.Empty turns the token into its text. A missing "type"
				// gives an empty string.
				rewardType = rewardData["type"] + string.Empty;// type is defined here like credits, cash, training etc... 
			}
			else
			{
				rewardType = string.Empty;
			}
		}
		else
		{
			rewardType = string.Empty;
		}
		SetRarity(rarity);
		SetupGameObjects();
		
		ConfigManager.Instance.soundConfig.trainingExplosion.Play();

		// spawn amount of gifts, with tween
		if (amount == 1)
		{
			giftM = Instantiate(giftPrefab, gameObject.transform, worldPositionStays:true) as GameObject;
			// Each chest gets a reference back to this modal, starts at zero scale and grows
			// elastically to giftScale over 1 s. Its collider is enabled only when the tilt ends,
			// so it cannot be tapped mid-entrance.
			giftM.GetComponent<OpenRewardChest>().achModal = this;
			giftM.transform.localPosition = new Vector3 (0f, -50f, 0);
			giftM.transform.localEulerAngles = new Vector3 (0, 45f, 0f);
			giftM.transform.localScale = Vector3.zero;
			LeanTween.scale(giftM, giftScale, 1f).setEase(LeanTweenType.easeOutElastic);
			LeanTween.rotateZ(giftM, -15f, tiltSpeed).setDelay(tiltDelay).setEase(LeanTweenType.easeOutBack);
			LeanTween.rotateX(giftM, -15f, tiltSpeed).setDelay(tiltDelay).setEase(LeanTweenType.easeOutBack).setOnComplete(()=>{
				giftM.GetComponent<Collider>().enabled = true;
				GiftSwayAnim(true, giftM, 0f);
			});
		}
		else
		{
			// LEFT CHEST
			giftL = Instantiate(giftPrefab, gameObject.transform, worldPositionStays:true) as GameObject;
			giftL.GetComponent<OpenRewardChest>().achModal = this;
			giftL.transform.localPosition = new Vector3 (-375f, -50f, 0);
			giftL.transform.localEulerAngles = new Vector3 (0, 45f, 0);
			giftL.transform.localScale = Vector3.zero;
			LeanTween.scale(giftL, giftScale, 1f).setEase(LeanTweenType.easeOutElastic);
			LeanTween.rotateZ(giftL, -15f, tiltSpeed).setDelay(tiltDelay).setEase(LeanTweenType.easeOutBack);
			LeanTween.rotateX(giftL, -15f, tiltSpeed).setDelay(tiltDelay).setEase(LeanTweenType.easeOutBack).setOnComplete(()=>{
				giftL.GetComponent<Collider>().enabled = true;
				// Side chests start swaying 0.2 s after the middle one, so the three bob out of
				// step.
				GiftSwayAnim(true, giftL, 0.2f);
			});
			// MID
			giftM = Instantiate(giftPrefab, gameObject.transform, worldPositionStays:true) as GameObject;
			giftM.GetComponent<OpenRewardChest>().achModal = this;
			giftM.transform.localPosition = new Vector3 (0f, -50f, 0);
			giftM.transform.localEulerAngles = new Vector3 (0, 45f, 0f);
			giftM.transform.localScale = Vector3.zero;
			LeanTween.scale(giftM, giftScale, 1f).setEase(LeanTweenType.easeOutElastic);
			LeanTween.rotateZ(giftM, -15f, tiltSpeed).setDelay(tiltDelay).setEase(LeanTweenType.easeOutBack);
			LeanTween.rotateX(giftM, -15f, tiltSpeed).setDelay(tiltDelay).setEase(LeanTweenType.easeOutBack).setOnComplete(()=>{
				giftM.GetComponent<Collider>().enabled = true;
				GiftSwayAnim(true, giftM, 0f);
			});
			// RIGHT
			giftR = Instantiate(giftPrefab, gameObject.transform, worldPositionStays:true) as GameObject;
			giftR.GetComponent<OpenRewardChest>().achModal = this;
			giftR.transform.localPosition = new Vector3 (375f, -50f, 0);
			giftR.transform.localEulerAngles = new Vector3 (0, 45f, 0f);
			giftR.transform.localScale = Vector3.zero;
			LeanTween.scale(giftR, giftScale, 1f).setEase(LeanTweenType.easeOutElastic);
			LeanTween.rotateZ(giftR, -15f, tiltSpeed).setDelay(tiltDelay).setEase(LeanTweenType.easeOutBack);
			LeanTween.rotateX(giftR, -15f, tiltSpeed).setDelay(tiltDelay).setEase(LeanTweenType.easeOutBack).setOnComplete(()=>{
				giftR.GetComponent<Collider>().enabled = true;
				GiftSwayAnim(true, giftR, 0.2f);
			});
		}
	}

	// create the sway effect on button that should be opened
	public void GiftSwayAnim(bool val, GameObject obj, float delay = 0f)
	{
		if (obj != null)
		{
			if (val)
			{
				LeanTween.moveLocalY(obj, -60f, 1.5f).setLoopPingPong().setDelay(delay).setEase(LeanTweenType.easeInOutSine);
			}
			else
			{
				LeanTween.cancel(obj);
			}
		}
	}

	// stops double clicks and inverse actions from not tappable buttons
	void DisableColliders ()
	{
		// The null checks are needed because side chests exist only in the three-chest layout.
		// Disabling all colliders stops a second chest from being opened.
		if (giftL != null)
			giftL.GetComponent<Collider>().enabled = false;
		if (giftM != null)
			giftM.GetComponent<Collider>().enabled = false;
		if (giftR != null)
			giftR.GetComponent<Collider>().enabled = false;
	}

	// special trigger animation called when one button is opened
	public void OpenGift(GameObject obj)
	{
		// Timeline: the header shrinks over 0.2 s, the chest's sway is cancelled and it moves to
		// (0, -100, 0), and sounds play at 2.0, 2.2 and 2.5 s.
		LeanTween.scale(headerLabel.gameObject, Vector3.zero, 0.2f).setEase(LeanTweenType.easeOutExpo).setOnComplete(()=>{
			headerLabel.gameObject.SetActive(false);
		});
		
		DisableColliders();
		LeanTween.cancel(obj);
		LeanTween.moveLocal(obj, new Vector3(0, -100f, 0), 1f).setDelay(0.2f).setEase(LeanTweenType.easeOutExpo);

		ConfigManager.Instance.soundConfig.matchBooster.Play();
		LeanTween.delayedCall(2.0f, () => {
			ConfigManager.Instance.soundConfig.teamSelectShritExplode.Play();
        });
		LeanTween.delayedCall(2.2f, () => {
			ConfigManager.Instance.soundConfig.preMatchBlueBoxEntryAndRollOutAnimation.Play();
        });
		LeanTween.delayedCall(2.5f, () => {
			ConfigManager.Instance.soundConfig.clubStaffBoosterAdded.Play();
        });
		LeanTween.delayedCall(2.5f, () => {
			ConfigManager.Instance.soundConfig.trainingExplosion.Play();
        });
		
		// wobble on opener
		if (obj == giftR)
		{
			LeanTween.rotateAroundLocal(obj, Vector3.left, 3f, 0.5f).setDelay(0.1f).setEase(LeanTweenType.easeOutBack).setOnComplete(()=>{
				LeanTween.rotateAroundLocal(obj, Vector3.left, -3f, 0.5f).setEase(LeanTweenType.easeOutCubic);
			});
		}
		else if (obj == giftL)
		{
			LeanTween.rotateAroundLocal(obj, Vector3.left, -3, 0.5f).setDelay(0.1f).setEase(LeanTweenType.easeOutBack).setOnComplete(()=>{
				LeanTween.rotateAroundLocal(obj, Vector3.left, 3f, 0.5f).setEase(LeanTweenType.easeOutCubic);
			});
		}

		// scale the opener
		LeanTween.scale(obj, new Vector3(300f, 300f, 300f), 1.5f).setDelay(0.2f).setOnComplete(()=>{
			obj.GetComponent<Animator>().SetInteger("State", 1);
			LeanTween.delayedCall(0.4f, ()=>{

				// here premium set up is defined if reward is player
				if (rewardType == "player")
				{
					// At about 2.4 s the flash spawns, the chest camera turns off and the chest is
					// destroyed at once, and the card pack takes over the screen.
					LeanTween.delayedCall (0.3f, () => {
						Instantiate(flashParticle, gameObject.transform, false);
						chestCamera.enabled = false;
						Destroy(obj);
						ShowCardPack();
					});
				}
				else // called for all remaining types
				{
					// One small piece is spawned per animTargets entry. The chest shrinks away 1.2
					// s later and is destroyed when its shrink ends.
					SpawnReward ();
					// Spawn the small rewards
					for (int i = 0; i < animTargets.Length; ++i)
					{
						SpawnSmallRewards(i);
					}
					LeanTween.delayedCall(1.2f, ()=>{
						// removed main opener
						LeanTween.scale(obj, Vector3.zero, 0.4f).setEase(LeanTweenType.easeOutExpo).setOnComplete(()=>{
							Destroy(obj);
						});
					});
				}
            });
        });
		

		// tween the other two gifts
		
		// Logic for Gift Left
		if ((obj != giftL) && (giftL != null))
		{
			// The chests that were not picked move to animator State 2. After 0.1 s their sway is
			// cancelled, and each shrinks over 0.7 s while dropping, to y -1000 for left and
			// middle and to -600 for right, before it is destroyed.
			giftL.GetComponent<Animator>().SetInteger("State", 2);
			LeanTween.delayedCall(0.1f, ()=>{
				LeanTween.cancel(giftL);
				LeanTween.scale(giftL, Vector3.zero, 0.7f);
				LeanTween.moveLocalY(giftL, -1000, 0.8f).setEase(LeanTweenType.easeOutCirc).setOnComplete(()=>{
					Destroy(giftL);
				});
			});
		}

		// Logic For Gift Middle
		if ((obj != giftM) && (giftM != null))
		{
			giftM.GetComponent<Animator>().SetInteger("State", 2);
			LeanTween.delayedCall(0.1f, ()=>{
				LeanTween.cancel(giftM);
				LeanTween.scale(giftM, Vector3.zero, 0.7f);
				LeanTween.moveLocalY(giftM, -1000, 0.8f).setEase(LeanTweenType.easeOutCirc).setOnComplete(()=>{
					Destroy(giftM);
				});
			});
		}
		// Logic For Gift Right
		if ((obj != giftR) && (giftR != null))
		{
			giftR.GetComponent<Animator>().SetInteger("State", 2);
			LeanTween.delayedCall(0.1f, ()=>{
				LeanTween.cancel(giftR);
				LeanTween.scale(giftR, Vector3.zero, 0.7f);
				LeanTween.moveLocalY(giftR, -600, 0.8f).setEase(LeanTweenType.easeOutCirc).setOnComplete(()=>{
					Destroy(giftR);
				});
			});
		}
	}

	// helper to spawn rewards and tween them to center
	void SpawnReward ()
	{		
		// main reward		
		rewardMainObj = Instantiate(mainRewardObj, transform);
		rewardMainObj.transform.localScale = new Vector3(150f, 150f, 150f);
		rewardMainObj.transform.localPosition = new Vector3 (0f, -55f, -50);
		rewardMainObj.transform.localEulerAngles = new Vector3(0, 0, 0);

		LeanTween.rotateX(rewardMainObj, 25f, 0.5f).setEase(LeanTweenType.easeOutBack).setDelay(0.4f);
		LeanTween.moveLocal(rewardMainObj, new Vector3(0, 180f, -50), 0.5f).setEase(LeanTweenType.easeOutCirc).setOnComplete(()=>{
			LeanTween.rotateX(rewardMainObj, 0f, 0.3f).setEase(LeanTweenType.easeOutCirc).setDelay(0.2f);
			LeanTween.scale(rewardMainObj, new Vector3(250f, 250f, 250f), 1.5f).setEase(LeanTweenType.easeOutElastic);
			LeanTween.moveLocal(rewardMainObj, new Vector3(0, 12f, -300f), 0.5f).setEase(LeanTweenType.easeOutCirc).setOnComplete(()=>{

				LeanTween.moveLocalY(rewardMainObj, 0f, 2.8f).setLoopPingPong().setEase(LeanTweenType.easeInOutSine);
				LeanTween.rotateAroundLocal(rewardMainObj, Vector3.down, 360f, 0.8f).setDelay(1f).setEase(LeanTweenType.easeOutExpo).setOnComplete(()=>{
					ShowContinueButton ();
				});
				rewardLabel.gameObject.SetActive(true);
			});
		});
	}

	/// <summary>
	/// val indexes both rewardObj and animTargets, so rewardObj needs at least as many slots as
	/// animTargets. Each piece pops in after 0.67 s at (-15, 80, -250), then moves to 70% of its
	/// target's x and y, then drifts the rest of the way. For example, a target at (200, 100)
	/// passes through (140, 70).
	/// </summary>
	void SpawnSmallRewards(int val)
	{
		float delay = 0.67f;

		// small reward
		rewardObj[val] = Instantiate(rewardSmallObj, transform);
		rewardObj[val].transform.localScale = Vector3.zero;
		rewardObj[val].transform.localPosition = new Vector3 (0f, -55f, -250);
		rewardObj[val].transform.localEulerAngles = new Vector3(0, 0, 0);

		if (animateToTopbar)
		{
			LeanTween.scale(rewardObj[val], animTargets[val].transform.localScale, 0.3f).setEase(LeanTweenType.easeOutBack).setDelay(delay);
			LeanTween.moveLocal(rewardObj[val], new Vector3(-15f, 80f, -250), 0.3f).setEase(LeanTweenType.easeOutExpo).setDelay(delay).setOnComplete(()=>{
				LeanTween.moveLocal(rewardObj[val], new Vector3(animTargets[val].transform.localPosition.x * 0.7f, animTargets[val].transform.localPosition.y * 0.7f, animTargets[val].transform.localPosition.z), 0.4f).setEase(LeanTweenType.easeOutExpo).setOnComplete(()=>{
					// The 20 s drift for currency pieces means they are usually still moving when
					// RemoveGift cancels them and sends them to rewardEndPos.
					LeanTween.moveLocal(rewardObj[val], animTargets[val].transform.localPosition, 20f);
				});
			});
		}
		else
		{
			GameObject starShine = Instantiate(starShinePrefab, transform) as GameObject; 
			starShine.transform.localPosition = animTargets[val].transform.localPosition;
			starShine.transform.localScale = Vector3.zero;
			// This scales the target object itself down to 60% of its current size on every call,
			// and the piece then grows to that reduced scale.
			animTargets[val].transform.localScale = new Vector3(animTargets[val].transform.localScale.x * 0.6f, animTargets[val].transform.localScale.y * 0.6f, animTargets[val].transform.localScale.z * 0.6f);
			
			LeanTween.scale(rewardObj[val], animTargets[val].transform.localScale, 0.3f).setEase(LeanTweenType.easeOutBack).setDelay(delay);
			LeanTween.moveLocal(rewardObj[val], new Vector3(-15f, 80f, -250), 0.3f).setEase(LeanTweenType.easeOutExpo).setDelay(delay).setOnComplete(()=>{
				LeanTween.moveLocal(rewardObj[val], new Vector3(animTargets[val].transform.localPosition.x * 0.7f, animTargets[val].transform.localPosition.y * 0.7f, animTargets[val].transform.localPosition.z), 0.4f).setEase(LeanTweenType.easeOutExpo).setOnComplete(()=>{
					LeanTween.moveLocal(rewardObj[val], animTargets[val].transform.localPosition, 6f);
					// Pieces vanish in a stagger of 2.0 + val * 0.1 s, so the piece with val 3
					// goes at 2.3 s. The star shine at its target pops to 0.7 and collapses, and
					// the piece is destroyed.
					LeanTween.scale(rewardObj[val], Vector3.zero, 0.3f).setDelay(2.0f + ((float)val * 0.1f)).setEase(LeanTweenType.easeInOutQuart).setOnComplete(()=>{
						LeanTween.scale(starShine, new Vector3(0.7f, 0.7f, 0.7f), 0.1f).setEase(LeanTweenType.easeOutElastic).setOnComplete(()=> {
							LeanTween.scale(starShine, Vector3.zero, 0.05f).setEase(LeanTweenType.easeOutExpo);
						});
						Destroy(rewardObj[val]);
					});
				});
			});
		}
	}

	void RemoveGift ()
	{
		// stop defaulkt banner count refresh from
		if (rewardType == "cash" || rewardType == "credits")
		{
			PageManager.Instance.GetTopBar().UpdateCurrencies();
			if (rewardType == "cash")
			{
				ConfigManager.Instance.soundConfig.cashInjectionBought.Play();
			}
			else if (rewardType == "credits")
			{
				ConfigManager.Instance.soundConfig.shopCreditsBought.Play();
			}
		}

		PageManager.Instance.GetTopBar().delayCurrencyCount = false;

		if (animateToTopbar)
		{
			// The float tweens are cancelled first, so the spin and the 1 s move to rewardEndPos
			// are not fought by the ping-pong set in SpawnReward.
			LeanTween.cancel(rewardMainObj);
			LeanTween.rotateAroundLocal(rewardMainObj, Vector3.down, 720f, 3f).setDelay(0.3f).setEase(LeanTweenType.easeOutExpo);
			LeanTween.moveLocal(rewardMainObj, rewardEndPos, 1f).setEase(LeanTweenType.easeInOutQuart);

			// Loops over the full rewardObj array, so every slot must hold a piece created by
			// SpawnSmallRewards.
			for (int i = 0; i < rewardObj.Length; ++i)
			{
				LeanTween.cancel(rewardObj[i]);
				LeanTween.rotateAroundLocal(rewardObj[i], Vector3.down, 1080f, 0.5f);
				LeanTween.moveLocal(rewardObj[i], rewardEndPos, 0.2f);
				LeanTween.scale(rewardObj[i], new Vector3(0f, 0f, 0f), 0.6f).setEase(LeanTweenType.easeInOutQuart);
			}

			ShowContinueButton ();
	
			// The main piece pulses to 255, shrinks over 0.9 s and is destroyed. PostGiftHandler
			// runs 0.05 s later, about 1.15 s after this call.
			LeanTween.scale(rewardMainObj, new Vector3(255f, 255f, 255f), 0.2f).setEase(LeanTweenType.easeOutCubic).setOnComplete(()=>{
				LeanTween.scale(rewardMainObj, new Vector3(0f, 0f, 0f), 0.9f).setEase(LeanTweenType.easeInOutQuart).setOnComplete(()=>{
					LeanTween.cancel(rewardMainObj);
					Destroy(rewardMainObj);// destroy all the reward objects, that are flying into topbar

					// wait for the objects to be destroyed, and then go back
					LeanTween.delayedCall(0.05f, ()=> {
						PostGiftHandler ();// will eventuall be called after destroy of excisting pack elemts
					});
				});
			});
		}
		else
		{
			PostGiftHandler ();// will eventuall be called after destroy of excisting pack elemts
		}
	}

	/// <summary>
	/// On the achievements page, cash, credits and player rewards reload that page. Training opens
	/// the training camp. A staff booster first sets the club slide to "Staff" and then opens the
	/// club page. Other types only hide the modal. Each path reaches the final
	/// Modal.Instance.Hide().
	/// </summary>
	void PostGiftHandler ()
	{
		PageManager.Instance.GetTopBar().delayCurrencyCount = false; // for some reaosn it get set back to true after gift is removed
		if (PageManager.Instance.CurrentPageState == PageState.Page_Achievements)
		{
			// trigger refresh on achievement screen
			switch (rewardType) 
			{
				case "cash":
				    PageManager.Instance.ShowPage(PageState.Page_Achievements, true, 0);
                    break;
				case "credits":
                        PageManager.Instance.ShowPage(PageState.Page_Achievements, true, 0);
                  	break;
				case "player":
                        PageManager.Instance.ShowPage(PageState.Page_Achievements, true, 0);
                    break;
				case "training":
					PageManager.Instance.ShowPage(PageState.Page_Training_Camp, true);
					break;
				case "staff_booster":
					DataManager.Instance.SetClubSlideToOpen("Staff");
					PageManager.Instance.ShowPage(PageState.Page_Club, true, 1);
					break;
				default:
					Modal.Instance.Hide();
					break;
			}
		}
		else if (PageManager.Instance.CurrentPageState == PageState.Page_World_Tour)
		{
			// World tour uses the same training and staff booster routing as the achievements page
			// but does not reload its own page.
			switch (rewardType) 
			{
				case "training":
					PageManager.Instance.ShowPage(PageState.Page_Training_Camp, true);
					break;
				case "staff_booster":
					DataManager.Instance.SetClubSlideToOpen("Staff");
					PageManager.Instance.ShowPage(PageState.Page_Club, true, 1);
					break;
				default:
					Modal.Instance.Hide();
					break;
			}

			Modal.Instance.Hide();
		} else if (PageManager.Instance.CurrentPageState == PageState.Page_Fan_League)
        {
			PageManager.Instance.ShowPage(PageState.Page_Fan_League, true, 0);
		} else if (PageManager.Instance.CurrentPageState == PageState.Page_FanSection)
        {
			PageManager.Instance.ShowPage(PageState.Page_FanSection, true, 0);
		} else if (PageManager.Instance.CurrentPageState == PageState.Page_Offers)
        {
			PageManager.Instance.ShowPage(PageState.Page_Offers, true, 0);
        }
		Modal.Instance.Hide();

	}

	// the helper to show the confirm button on the modal
	void ShowContinueButton()
	{
		// Called from several places. Each call replays the sound and the bounce even when the
		// button is already at full size.
		ConfigManager.Instance.soundConfig.generalConfirmButtonAppears.Play();	
		LeanTween.scale(continueBtn.gameObject, Vector3.one, 0.4f).setEase(LeanTweenType.easeOutBounce);
	}

	// The method to call to execute the premium pack open, to show the card 
	void ShowCardPack()
    {
		// The camera starts at this height and is tweened back to local y 0 in ExplodeCardPack.
		float packOffset = 0f;

		boosterPackObj = Instantiate(boosterPackPrefab, gameObject.transform, false);
		boosterPackObj.GetComponentInChildren<Camera>().depth = 15;
		boosterPackObj.GetComponentInChildren<Camera>().fieldOfView = 60;
		boosterPackObj.GetComponentInChildren<Camera>().transform.localPosition = new Vector3(-10, packOffset, 0);

		// Particles are off and effects are at zero scale so that ExplodeCardPack can reveal them
		// during the sequence.
		boosterPackObj.GetComponent<BoosterPackController>().cardParticles.SetActive(false);
		boosterPackObj.GetComponent<BoosterPackController>().effectsObj.transform.localScale = Vector3.zero;
		ConfigManager.Instance.soundConfig.tacticsTabPlayerTabPlayerDeselected.Play();
		ExplodeCardPack();
	}

	void ExplodeCardPack()
    {
		// Timeline: the camera settles over 1.25 s, then the particles start and the effects grow
		// over 5.5 s. In parallel, the field of view narrows from 60 to 42 over 2 s, and then the
		// card bulges. 1.1 s later the pack hides, the flash and glows appear, and the card back
		// pops up. TurnCard runs itself 3 s after that.
		if (!cardPackExplosionHasRun)
        {
			cardPackExplosionHasRun = true;
			float tweenTime = 2.5f;
			LeanTween.delayedCall(0f, () =>
			{
				ConfigManager.Instance.soundConfig.preMatchBlueBoxEntryAndRollOutAnimation.Play();
				LeanTween.moveLocalY(boosterPackObj.GetComponentInChildren<Camera>().gameObject, 0, (tweenTime / 2f)).setEase(LeanTweenType.easeOutExpo).onComplete = () =>
				{
					ConfigManager.Instance.soundConfig.youthPackAppears.Play();
					boosterPackObj.GetComponent<BoosterPackController>().cardParticles.SetActive(true);
					LeanTween.scale(boosterPackObj.GetComponent<BoosterPackController>().effectsObj, Vector3.one, 5.5f);
				};

				//Fov Tween
				LeanTween.value(gameObject, UpdateFOV, 60f, 42f, 2f).setEase(LeanTweenType.easeOutCubic).setDelay(0.0f).onComplete = () =>
				{
					boosterPackObj.GetComponent<BoosterPackController>().cardParticles.SetActive(true);
					boosterPackObj.GetComponent<BoosterPackController>().CardBulge01();
					LeanTween.delayedCall(1.1f, () =>
					{
						boosterPackObj.GetComponent<BoosterPackController>().gameObject.SetActive(false);
						ConfigManager.Instance.soundConfig.youthPackExplodes.Play();
						Instantiate(flashParticle, gameObject.transform, false);
						cardGlow1.SetActive(true);
						cardGlow2.SetActive(true);
						// The two glows turn 720 degrees in opposite directions every 64 s and
						// keep looping.
						LeanTween.rotate(cardGlow1, new Vector3(0, 0, -720f), 64f).setLoopClamp();
						LeanTween.rotate(cardGlow2, new Vector3(0, 0, 720f), 64f).setLoopClamp();
						cardBackside.SetActive(true);
						cardBackside.transform.localScale = new Vector2(0.3f, 0.3f);
						LeanTween.scale(cardBackside, new Vector3(0.95f, 0.95f, 0.95f), 0.4f).setEase(LeanTweenType.easeOutElastic);

						turnCardTween = LeanTween.delayedCall(3f, () =>
						{
							TurnCard();
						}).id;
					});
				};
			});
		}
	}
	
	void UpdateFOV(float val)
	{
		// Callback for LeanTween.value. The camera is looked up again on every tween step.
		boosterPackObj.GetComponentInChildren<Camera>().fieldOfView = val;
	}

	public void TurnCard()
	{
		// Cancelling the pending automatic call and locking the card back button makes sure the
		// flip starts only once.
		LeanTween.cancel(turnCardTween);
		cardBackside.GetComponent<Button>().interactable = false;
		
		PlayerCard.GeneratePlayerCard2D(new Vector2(0, 17f), 0, gameObject.transform, rewardPlayerInfo, out generatedPlayerCard);

		float turnSpeed = 0.5f;

		LeanTween.alphaCanvas(rarityHolder.GetComponent<CanvasGroup>(), 1f, 0.5f);
		rarityHolder.ProcessBonusModalCard(rewardPlayerInfo.rarity);

		LeanTween.delayedCall(turnSpeed - 0.2f, () =>
		{
			PlayTurnOverCardSound(rewardPlayerInfo);
		});

		// The flip collapses the back's x scale to 0 over 0.5 s, then widens the front card from
		// 0.1 to 0.95. The sound plays at 0.3 s, and the continue button comes 0.4 s after the
		// front is fully open.
		LeanTween.scaleX(cardBackside, 0, turnSpeed).setEase(LeanTweenType.easeInExpo).onComplete = () =>
		{
			generatedPlayerCard.gameObject.transform.localScale = new Vector3(0.1f, 0.95f, 0.95f);
			LeanTween.scaleX(generatedPlayerCard.gameObject, 0.95f, turnSpeed).setEase(LeanTweenType.easeOutExpo).onComplete = () =>
			{
				LeanTween.delayedCall(0.4f, () => {
					ShowContinueButton();
				});
			};
		};
	}

	private void PlayTurnOverCardSound(Player playerInfo)
    {
        // The thresholds are checked from high to low. A potential of 175 plays the best sound,
        // 150 or 149 the good one, 148 or 110 the decent one, and 109 the bad one.
        if (playerInfo.potential >= 175)
        {
			SoundManager.Instance.soundConfig.youthCardsAwesome.Play();
		} else if (playerInfo.potential >= 149)
        {
			SoundManager.Instance.soundConfig.youthCardsGood.Play();
		} else if (playerInfo.potential >= 110)
        {
			SoundManager.Instance.soundConfig.youthCardsDecent.Play();
		} else
        {
			SoundManager.Instance.soundConfig.youthCardsBad.Play();

		}
    }

}
