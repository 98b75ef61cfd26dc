using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;
using TMPro;
using Privelia;
using Newtonsoft.Json.Linq;

/// <summary>
/// This is one reward entry parsed from server JSON. Properties can only be set during parsing.
/// </summary>
public class BonusPack
{
    public enum Type
    {
        NONE,
        CREDITS,
        CASH,
        PLAYER,
        TRAINING
    }

    #region Static
    /// <summary>
    /// A null or non-array token gives an empty list. Entries that fail CheckIfJTokenExists are
    /// skipped, so the list can be shorter than the array.
    /// </summary>
    public static List<BonusPack> CreateListFromJToken(JToken token)
    {
        List<BonusPack> obj = new List<BonusPack>();
        if (token != null && token.Type == JTokenType.Array)
        {
            JToken[] arr = token.ToObject<JToken[]>();

            foreach (JToken t in arr)
            {
                if (JsonUtilityFunctions.CheckIfJTokenExists(t))
                {
                    obj.Add(CreateFromJToken(t));
                }
            }
        }
        return obj;
    }

    /// <summary>
    /// Creates the object from JToken.
    /// </summary>
    /// <returns>The object from JToken.</returns>
    /// <param name="token">Token.</param>
    public static BonusPack CreateFromJToken(JToken token)
    {
        // The fields are read in order, and later keys override earlier ones. A "player" key
        // forces PLAYER, "credits" forces CREDITS, and "cash" forces CASH, whatever "type" said.
        // So an entry holding both credits and cash ends up as CASH.
        BonusPack obj = new BonusPack();

        try
        {
            if (JsonUtilityFunctions.CheckIfJTokenExists(token["type"]))
            {
                obj.typeString = token["type"] + string.Empty;


                switch (obj.typeString)
                {
                    case "cash":
                        obj.type = Type.CASH;
                        break;
                    case "credits":
                        obj.type = Type.CREDITS;
                        break;
                    case "player":
                        obj.type = Type.PLAYER;
                        break;
                    case "training":
                        obj.type = Type.TRAINING;
                        break;

                    default:
                        obj.type = Type.NONE;
                        break;
                }
            }

            if (JsonUtilityFunctions.CheckIfJTokenExists(token["player"]))
            {
                obj.player = Player.PlayerFromToken(token["player"]);
                // The rewarded player is saved only while the day-one retention event is active
                // and not yet done. Show checks SAVEDPLAYER against this later.
                if (TutorialProgress.IsEventCompleted(TutorialEvent.RETENTION_DAY1_ISON) && !TutorialProgress.IsEventCompleted(TutorialEvent.RETENTION_DAY1_ISDONE)) 
                {
                    DataManager.Instance.SetSavedPlayer(obj.player);
                }
                obj.type = Type.PLAYER;
            }

            if (JsonUtilityFunctions.CheckIfJTokenExists(token["training"]))
            {
                // This is only read when a "training" key is present. Otherwise trainingLevel
                // stays 0.
                obj.trainingLevel = token["training"].ToObject<int>();
            }

            if (JsonUtilityFunctions.CheckIfJTokenExists(token["amount"]))
            {
                obj.amount = token["amount"].ToObject<long>();
            }

            if (JsonUtilityFunctions.CheckIfJTokenExists(token["credits"]))
            {
                obj.amount = token["credits"].ToObject<long>();
                obj.type = Type.CREDITS;
            }

            if (JsonUtilityFunctions.CheckIfJTokenExists(token["cash"]))
            {
                obj.amount = token["cash"].ToObject<long>();
                obj.type = Type.CASH;
            }
        }
        catch (Exception e)
        {
            Debug.LogError("Bonuspack create error: " + e.Message + " Stack: " + e.StackTrace);
        }


        return obj;
    }
    #endregion                   

    /// <summary>
    /// Property for accessing bonuspack type.
    /// </summary>
    /// <value>The type.</value>
    public Type type
    {
        get;
        private set;
    }
    /// <summary>
    /// Property for accessing bonuspack type as string.
    /// </summary>
    /// <value>The type string.</value>
    public string typeString
    {
        get;
        private set;
    }
    /// <summary>
    /// Property for accessing bonuspack amount (If type is either cash or credits)
    /// </summary>
    /// <value>The amount.</value>
    public long amount
    {
        get;
        private set;
    }
    /// <summary>
    /// Property for accessing bonuspack amount of player (If type is player)
    /// </summary>
    /// <value>The player.</value>
    public Player player
    {
        get;
        private set;
    }
    /// <summary>
    /// Property for accessing bonuspack amount of player training level (If type is training - Currently NOT IN USE AT ALL)
    /// </summary>
    /// <value>The training level.</value>
    public int trainingLevel
    {
        get;
        private set;
    }
    /// <summary>
    /// Property for accessing bonuspack amount of player age (If type is player)
    /// </summary>
    /// <value>The age of the player.</value>
    public int playerAge
    {
        get;
        private set;
    }
}
/// <summary>
/// Class for showing rewards popup after training camp level completed.
/// </summary>
public class BonusPacks_ModalContent : MonoBehaviour
{
    #region SceneInstances


    /// <summary>
    /// UI Object for cash bonus
    /// </summary>
    public GameObject cashObj;
    /// <summary>
    /// UI Object for credits bonus
    /// </summary>
    public GameObject creditsObj;
    /// <summary>
    /// UI Object for training bonus
    /// </summary>
    public GameObject trainingObj;
    /// <summary>
    /// Image object of cash UI
    /// </summary>
    public Image cashImg;
    /// <summary>
    /// Image object of Credits UI
    /// </summary>
    public Image creditsImg;
    /// <summary>
    /// Image object of training level UI
    /// </summary>
    public Image trainingImg;
    /// <summary>
    /// Canvas group for for bonuspacks (cash, credits, training etc)
    /// </summary>
    public CanvasGroup[] canvasGroups;
    /// <summary>
    /// Cash label (Text of cash image))
    /// </summary>
    public TextMeshProUGUI cashLabel;
    /// <summary>
    /// Credits label (Text of credits image))
    /// </summary>
    public TextMeshProUGUI creditsLabel;
    /// <summary>
    /// training level label (Text of training image))
    /// </summary>
    public TextMeshProUGUI trainingLabel;

    /// <summary>
    /// The booster pack prefab.
    /// </summary>
    public GameObject boosterPackPrefab;
    /// <summary>
    /// The booster pack object.
    /// </summary>
    private GameObject boosterPackObj;
    /// <summary>
    /// Player card mono behaviau object (2d) used to show player card
    /// </summary>
    private PlayerCardController2D generatedPlayerCard;
    /// <summary>
    /// The flash particle.
    /// </summary>
    public GameObject flashParticle;
    /// <summary>
    /// The cardback image object.
    /// </summary>
    public GameObject cardBackside;
    /// <summary>
    /// The card glow 1 image object.
    /// </summary>
    public GameObject cardGlow1;
    /// <summary>
    /// The card glow 2 image object.
    /// </summary>
    public GameObject cardGlow2;
    /// <summary>
    /// The rewarded player object.
    /// </summary>
    private Player rewardedPlayer;
    /// <summary>
    /// Main proceed button.
    /// </summary>
    public MainButton proceedButton;

    /// <summary>
    /// The number of rewards.
    /// </summary>
    private int numberOfRewards;

    /// <summary>
    /// The card pack explosion has run.
    /// </summary>
    private bool cardPackExplosionHasRun;

    /// <summary>
    /// The rarity holder object.
    /// </summary>
    public RarityYouth rarityHolder;
    #endregion

    private float startDelay = 0.25f;
    private float startAnimSpeed = 0.7f;

    private bool countsDownValues = true;

    #region MonoB Functions

    /// <summary>
    /// canvasGroups is indexed as 0 credits, 1 cash, 2 training and 3 player. The player reward
    /// leads to Tactics and training leads to Training Camp. Player wins when both are present.
    /// </summary>
    public void Awake()
    {

        proceedButton.ButtonClick = ()=>{
            
            if (canvasGroups[3].gameObject.activeSelf)
            {
                PageManager.Instance.ShowPage(PageState.Page_Tactics, true, 0);
                Modal.Instance.Hide();
            }
            else if (canvasGroups[2].gameObject.activeSelf)
            {
                PageManager.Instance.ShowPage(PageState.Page_Training_Camp, true, 0);
                Modal.Instance.Hide();
            }
            else if (canvasGroups[1].gameObject.activeSelf)
            {
                Modal.Instance.Hide();
            }
            else
            {
                Modal.Instance.Hide();
            }
        };
    }
    #endregion // MonoB Functions

    #region Custom functions

    /// <summary>
    /// Show the specified bonusPacks.
    /// </summary>
    /// <param name="bonusPacks">Bonus packs.</param>
    public void Show(JToken bonusPacks, bool countDownValues = true)
    {

        // numberOfRewards counts every parsed entry, including NONE ones, and it has to be set
        // before the Add methods run because AddTraining and ShowCardPack branch on it.
        List<BonusPack> bonusPackObj = BonusPack.CreateListFromJToken(bonusPacks);

        numberOfRewards = bonusPackObj.Count;
        countsDownValues = countDownValues;

        foreach (BonusPack s in bonusPackObj)
        {
            switch (s.type)
            {
                case BonusPack.Type.CASH:
                    AddCash(s.amount);
                    break;

                case BonusPack.Type.CREDITS:
                    AddCredits(s.amount);
                    break;

                case BonusPack.Type.PLAYER:
                    AddPlayer(s.player);
                    break;

                case BonusPack.Type.TRAINING:
                    AddTraining(s.trainingLevel);
                    break;

            }
        }

        // With no rewards the modal is hidden at once, but the proceed button setup below still
        // runs.
        if (bonusPackObj.Count == 0)
        {
            Modal.Instance.Hide();
        }

        proceedButton.gameObject.SetActive(true);
        proceedButton.labelText.text = I2.Loc.ScriptLocalization.Get("Misc/Buttons/Awesome");
        proceedButton.gameObject.transform.localScale = Vector3.zero;
        // The retention day is only marked done when no player was saved during parsing. Otherwise
        // the flag stays open.
        if (TutorialProgress.IsEventCompleted(TutorialEvent.RETENTION_DAY1_ISON) && 
            !TutorialProgress.IsEventCompleted(TutorialEvent.RETENTION_DAY1_ISDONE) && 
            DataManager.Instance.SAVEDPLAYER == null)
        {
            DataManager.Instance.HasGottenRetetionRewards = true;
            TutorialProgress.MarkEventAsCompleted(TutorialEvent.RETENTION_DAY1_ISDONE);
        }
        
    }

    /// <summary>
    /// Shows the proceed button.
    /// </summary>
    void ShowProceedButton()
    {
        // If the scale tween is already running, later calls from other rewards are ignored, so
        // the button pops in and plays its sound only once.
        if (!LeanTween.isTweening(proceedButton.gameObject))
        {
            LeanTween.scale(proceedButton.gameObject, Vector3.one, 0.5f).setEase(LeanTweenType.easeOutElastic);
			ConfigManager.Instance.soundConfig.trainingExplosion.Play ();
        }
    }

    /// <summary>
    /// Adds the cash.
    /// </summary>
    /// <param name="amount">Amount.</param>
    void AddCash(long amount)
    {
		
        canvasGroups[1].gameObject.SetActive(true);

        // <sprite=4> is a TextMesh Pro inline sprite tag that places an icon after the amount.
        cashLabel.text = UtilityFunctions.CashToString(amount) + " <sprite=4>";
		LeanTween.delayedCall (0f, delegate () {
			ConfigManager.Instance.soundConfig.inboxClaimCredits.Play ();
		});

        cashImg.gameObject.transform.localScale = Vector3.zero;
        LeanTween.scale(cashImg.gameObject, Vector3.one, startAnimSpeed).setEase(LeanTweenType.easeOutElastic).setDelay(startDelay);

        cashLabel.gameObject.transform.localScale = Vector3.zero;
        LeanTween.scale(cashLabel.gameObject, Vector3.one, startAnimSpeed).setEase(LeanTweenType.easeOutElastic).setDelay(startDelay + 0.1f);

        int numberofParticles = 20;
        float particleSpeed = 0.5f;
        ParticleSpawner.StaticSpawner(
            cashObj.transform, // Spawn position
            PageManager.Instance.GetTopBar().buttonCash.transform, // Goal position
            ParticleSpawner.ParticleType.Cash, // Type
            numberofParticles, // Amount
            particleSpeed, //time
            ParticleSpawner.EffectType.Nothing, // Animation type
            false); // Does it rotate?

        // This counts from amount down to 0 over 0.9 s. When it finishes, it starts the card pack
        // if a player reward is shown, or otherwise reveals the proceed button.
        LeanTween.value(this.gameObject, UpdateCash, amount, 0, particleSpeed + 0.4f).setEase(LeanTweenType.easeOutExpo).onComplete = () =>
        {
			ConfigManager.Instance.soundConfig.cashInjectionBought.Play ();
            if (canvasGroups[3].gameObject.activeSelf)
            {
                ExplodeCardPack();
            }
            else
            {
                ShowProceedButton();
            }
        };
        // After 0.25 × 5 = 1.25 s the top bar may show new currency values. They refresh 0.5 s
        // later, once the particles have arrived.
        LeanTween.delayedCall(this.gameObject, startDelay * 5, delegate () {
            PageManager.Instance.GetTopBar().delayCurrencyCount = false;
            LeanTween.delayedCall(particleSpeed, delegate () {
                PageManager.Instance.GetTopBar().UpdateCurrencies();
            });
        });
    }
    /// <summary>
    /// Update callback of the cash count tween.
    /// </summary>
    /// <param name="val">Value.</param>
    void UpdateCash(float val)
    {
    }
    /// <summary>
    /// Adds the credits image.
    /// </summary>
    /// <param name="amount">Amount.</param>
    void AddCredits(long amount)
    {
        canvasGroups[0].gameObject.SetActive(true);
        creditsLabel.text = amount + " <sprite=5>";

        LeanTween.delayedCall(startDelay, delegate () {
			ConfigManager.Instance.soundConfig.inboxClaimCredits.Play ();
		});

        creditsImg.gameObject.transform.localScale = Vector3.zero;
        LeanTween.scale(creditsImg.gameObject, Vector3.one, startAnimSpeed).setEase(LeanTweenType.easeOutElastic).setDelay(startDelay);

        creditsLabel.gameObject.transform.localScale = Vector3.zero;
        LeanTween.scale(creditsLabel.gameObject, Vector3.one, startAnimSpeed).setEase(LeanTweenType.easeOutElastic).setDelay(startDelay + 0.1f);

        int numberofParticles = 10;
        float particleSpeed = 0.5f;
        ParticleSpawner.StaticSpawner(
            creditsObj.transform, // Spawn position
            PageManager.Instance.GetTopBar().buttonPro.transform, // Goal position
            ParticleSpawner.ParticleType.Pro, // Type
            numberofParticles, // Amount
            particleSpeed, //time
            ParticleSpawner.EffectType.Nothing, // Animation type
            false); // Does it rotate?
        // This uses the same flow as cash, but the count runs for 0.5 + 0.8 = 1.3 s, so a credits
        // reward finishes after a cash reward shown with it.
        LeanTween.value(this.gameObject, UpdateCredits, amount, 0, particleSpeed + 0.8f).onComplete = () =>
        {
        	ConfigManager.Instance.soundConfig.shopCreditsBought.Play ();
            if (canvasGroups[3].gameObject.activeSelf)
            {
                ExplodeCardPack();
            }
            else
            {
                ShowProceedButton();
            }
        };
        LeanTween.delayedCall(this.gameObject, startDelay * 5, delegate () {
            PageManager.Instance.GetTopBar().delayCurrencyCount = false;
            LeanTween.delayedCall(particleSpeed, delegate () {
                PageManager.Instance.GetTopBar().UpdateCurrencies();
            });
            });
    }
    /// <summary>
    /// Update callback of the credits count tween.
    /// </summary>
    /// <param name="val">Value.</param>
    void UpdateCredits(float val)
    {
    }
    /// <summary>
    /// Adds the training image.
    /// </summary>
    /// <param name="trainingLevel">Training level.</param>
    void AddTraining(int trainingLevel)
    {
        // The training sound plays only when training is the only reward, to avoid overlapping the
        // cash or credits sounds.
        if (numberOfRewards == 1)
        {
            LeanTween.delayedCall(startDelay, delegate ()
            {
                ConfigManager.Instance.soundConfig.tacticsTabPlayerTabPlayerDeselected.Play();
            });
        }
        canvasGroups[2].gameObject.SetActive(true);

        trainingLabel.text = I2.Loc.ScriptLocalization.Get("Players/Training/TrainingCamp");
        trainingLabel.gameObject.transform.localScale = Vector3.zero;
        LeanTween.scale(trainingLabel.gameObject, Vector3.one, startAnimSpeed).setEase(LeanTweenType.easeOutElastic).setDelay(startDelay + 0.1f);

        trainingImg.gameObject.transform.localScale = Vector3.zero;
        LeanTween.scale(trainingImg.gameObject, Vector3.one, startAnimSpeed).setEase(LeanTweenType.easeOutElastic).setDelay(startDelay).onComplete = delegate () {

            LeanTween.scale(trainingImg.gameObject, new Vector3(1.3f, 1.3f, 1.3f), 1.3f).onComplete = delegate () {

                // When a player card is also shown, the card turn brings up the proceed button
                // instead.
                if (!canvasGroups[3].gameObject.activeSelf)
                {
                    ShowProceedButton();
                }
            };
        };
    }
    /// <summary>
    /// Adds the player.
    /// </summary>
    /// <param name="player">Player.</param>
    void AddPlayer(Player player)
    {
        // rewardedPlayer is kept for TurnCard, and the button is moved down so it sits below the
        // card.
        canvasGroups[3].gameObject.SetActive(true);
        rewardedPlayer = player;
        proceedButton.transform.localPosition = new Vector2(0, -300);
        LeanTween.delayedCall(startDelay*0.5f + 0.1f, delegate () {
            ShowCardPack();
        });
        
    }
    /// <summary>
    /// Shows the card pack.
    /// </summary>
    void ShowCardPack()
    {
        // This is the vertical camera offset for the booster pack, based on the reward count. For
        // example, 3 rewards start the camera at y = -5.5, and ExplodeCardPack then tweens it to
        // 0. Counts outside 1 to 4 use 0.
        float cameraOffsetY = 0;
        switch (numberOfRewards)
        {
            case 1 :
                cameraOffsetY = 0f;
                break;
            case 2:
                cameraOffsetY = -3f;
                break;
            case 3:
                cameraOffsetY = -5.5f;
                break;
            case 4:
                cameraOffsetY = -7f;
                break;
            default:
                cameraOffsetY = 0f;
                break;
        }
        boosterPackObj = Instantiate(boosterPackPrefab, this.gameObject.transform, false);
        boosterPackObj.GetComponentInChildren<Camera>().depth = 15; // This is responsible for drawing the player card ontop of the main UI carema.
        boosterPackObj.GetComponentInChildren<Camera>().fieldOfView = 60f;
        boosterPackObj.GetComponentInChildren<Camera>().transform.localPosition = new Vector3(-10,cameraOffsetY,0);
        boosterPackObj.GetComponent<BoosterPackController>().cardParticles.SetActive(false);
        boosterPackObj.GetComponent<BoosterPackController>().effectsObj.transform.localScale = Vector3.zero;
        ConfigManager.Instance.soundConfig.tacticsTabPlayerTabPlayerDeselected.Play();
        // Without a cash or credits reward the pack explodes straight away. Otherwise the completion callback of the
        // cash or credits count triggers the explosion.
        if (!canvasGroups[0].gameObject.activeSelf && !canvasGroups[1].gameObject.activeSelf)
        {
            ExplodeCardPack();
        }
    }
    /// <summary>
    /// Explodes the card pack.
    /// </summary>
    void ExplodeCardPack()
    {

        // Several reward tweens can call this, but the guard lets the explosion run only once per
        // modal instance.
        if (cardPackExplosionHasRun)
            return;
        cardPackExplosionHasRun = true;
        float tweenTime = 2.5f;
        float time = 0.3f;

        for (int i = 0; i < canvasGroups.Length; i++)
        {
            LeanTween.alphaCanvas(canvasGroups[i], 0f, time);
        }

        // This starts 0.05 s before the reward groups finish fading. The camera moves over 1.25 s
        // while the field of view zooms from 60 to 42 over 2 s.
        LeanTween.delayedCall(time - 0.05f, delegate() {
            if (numberOfRewards != 1)
                {
                ConfigManager.Instance.soundConfig.preMatchBlueBoxEntryAndRollOutAnimation.Play();
            }
            LeanTween.moveLocalY(boosterPackObj.GetComponentInChildren<Camera>().gameObject, 0f, (tweenTime / 2.0f)).setEase(LeanTweenType.easeOutExpo).onComplete = delegate ()
            {
                ConfigManager.Instance.soundConfig.youthPackAppears.Play();
                boosterPackObj.GetComponent<BoosterPackController>().cardParticles.SetActive(true);
                LeanTween.scale(boosterPackObj.GetComponent<BoosterPackController>().effectsObj, Vector3.one, 5.5f);
            };

            // When the zoom ends, the pack bulges, then after 1.1 s it is hidden and the card back
            // appears. The card turns automatically 3 s later unless it is tapped first.
            LeanTween.value(this.gameObject, UpdateFOV, 60f, 42f, 2f).setEase(LeanTweenType.easeOutCubic).setDelay(0f).onComplete = delegate()
            {
                boosterPackObj.GetComponent<BoosterPackController>().cardParticles.SetActive(true);
                boosterPackObj.GetComponent<BoosterPackController>().CardBulge01();
                LeanTween.delayedCall(1.1f, delegate () {

                    boosterPackObj.GetComponent<BoosterPackController>().gameObject.SetActive(false);

                    ConfigManager.Instance.soundConfig.youthPackExplodes.Play();

                    GameObject flashParticleObj = Instantiate(flashParticle, this.gameObject.transform, false);
                    cardGlow1.SetActive(true);
                    cardGlow2.SetActive(true);
                    LeanTween.rotate(cardGlow1, new Vector3(0, 0, -720), 64).setLoopClamp();
                    LeanTween.rotate(cardGlow2, new Vector3(0, 0, 720), 64).setLoopClamp();
                    cardBackside.SetActive(true);
                    cardBackside.transform.localScale = new Vector2(0.3f, 0.3f);
                    LeanTween.scale(cardBackside, new Vector3(0.95f, 0.95f, 0.95f), 0.4f).setEase(LeanTweenType.easeOutElastic);
                    turnCardTween = LeanTween.delayedCall(3.0f, delegate() {
                        TurnCard();
                    }).id;
                });
            };
        });
    }
    /// <summary>
    /// Updates the field of view.
    /// </summary>
    /// <param name="val">Value.</param>
    void UpdateFOV(float val)
    {
        boosterPackObj.GetComponentInChildren<Camera>().fieldOfView = val;
    }
    /// <summary>
    /// Turns over the card
    /// </summary>
    int turnCardTween;
    /// <summary>
    /// This can be reached by tapping the card back or by the 3 s timer. The pending timer is
    /// cancelled and the button disabled so the card turns only once.
    /// </summary>
    public void TurnCard()
    {
        LeanTween.cancel(turnCardTween);
        cardBackside.GetComponent<Button>().interactable = false;
        PlayerCard.GeneratePlayerCard2D(new Vector2(0, 17.0f), 0, this.gameObject.transform, rewardedPlayer, out generatedPlayerCard);
        float turnSpeed = 0.5f;

        LeanTween.alphaCanvas(rarityHolder.GetComponent<CanvasGroup>(), 1.0f, 0.5f);
        rarityHolder.ProcessBonusModalCard(rewardedPlayer.rarity);

        LeanTween.delayedCall(turnSpeed - 0.2f, delegate () {
            PlayTurnOverCardSound(rewardedPlayer);
        });
        // The back shrinks to zero width and then the front grows from 0.1 to 0.95 width, which
        // reads as a flip. The proceed button appears 0.4 s after the flip.
        LeanTween.scaleX(cardBackside, 0.0f, turnSpeed).setEase(LeanTweenType.easeInExpo).onComplete = delegate ()
        {
            generatedPlayerCard.transform.localScale = new Vector3(0.1f, 0.95f, 0.95f);
            LeanTween.scaleX(generatedPlayerCard.gameObject, 0.95f, turnSpeed).setEase(LeanTweenType.easeOutExpo).onComplete = delegate () {
                LeanTween.delayedCall(0.4f, delegate () {
                     ShowProceedButton();
                 });
            };
        };
    }

    /// <summary>
    /// Plays sounds when visulizing the player.
    /// </summary>
    /// <param name="playerInfo"></param>
    void PlayTurnOverCardSound(Player playerInfo)
    {
        // The sound tier comes from potential: 175 or more, 149 to 174, 110 to 148, and below 110.
        if (playerInfo.potential >= 175)
        {
            SoundManager.Instance.soundConfig.youthCardsAwesome.Play();
        }
        else if (playerInfo.potential >= 149)
        {
            SoundManager.Instance.soundConfig.youthCardsGood.Play();
        }
        else if (playerInfo.potential >= 110)
        {
            SoundManager.Instance.soundConfig.youthCardsDecent.Play();
        }
        else
        {
            SoundManager.Instance.soundConfig.youthCardsBad.Play();
        }
    }
    #endregion // Custom functions
}
