/*
 * Shows a list of players as pages of up to eight 2D cards laid over a 3D binder, with animations
 * for opening the binder and turning its pages. Activate starts the opening tween and loads data
 * through UpdatePlayersData, which adds players, sorts them and recomputes the page count. When
 * the pages finish opening, SpawnCards either creates the card objects or reuses them through
 * RespawnCards. Buttons and drags change currentPage, and every page change respawns the cards for
 * the new page. On the transfer page, a repeating ReducePrices invoke cuts prices on the cards
 * shown. The static sold delegate removes a player and redraws the page, and OnDisable tears
 * everything down.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Privelia;
using I2.Loc;
using UnityEngine.EventSystems;

/// <summary>
/// IDragHandler sends drags on the binder's own object to OnDrag, and SpawnCards attaches a
/// forwarder so drags on the cards go there too.
/// </summary>
public class Binder : MonoBehaviour, IDragHandler
{
    /// <summary>
    /// Signature of _playerCardSoldDel, which points at PlayerSoldNumber only while this component
    /// is enabled.
    /// </summary>
    public delegate void PlayerCardSold(long playerID);
    /// <summary>
    /// The sort that was last applied. SortPlayers compares against it to decide whether to
    /// respawn, and SpawnCards reads it to choose the price labels.
    /// </summary>
    private SortingOption _sortingOption;

    [Header("Page GameObjects")]
    public GameObject singlePage;
    public GameObject leftPage;
    public GameObject rightPage;
    [Header("Card Spawn Positions")]
    public GameObject[] cardPositions;
    public GameObject[] ghostCard;
    public Camera binderCamera;

    [Header("Particles & Effects")]
    public ParticleSystem binderCardSpawnEffect;
    public ParticleSystem binderCardSpawnFlash;

    [Header("Buttons")]
    public MainButton buttonLeft;
    public MainButton buttonRight;

    [Header("Appearance Options")]
    public bool showNewPlayerMark;
    public bool showTransferPriceLabels;
    public bool showSellPriceIfValueSorted;
    public bool enableContinousLoading;

    /// <summary>
    /// Raised by NextPage on the last page. requestForMorePlayersSent blocks repeat requests until
    /// UpdatePlayersData receives a non-empty batch.
    /// </summary>
    public System.Action OnAdditionalPlayersRequest;
    private bool requestForMorePlayersSent = false;
    public System.Action OnGoToNextPage;

    private int currentPage = 0;
    /// <summary>
    /// Holds a whole number kept as a float. It is compared with currentPage against numberOfPages
    /// - 1.
    /// </summary>
    private float numberOfPages = 0;
    /// <summary>
    /// A Time.time timestamp, not a duration. ReducePrices measures the seconds elapsed since it
    /// and then resets it.
    /// </summary>
    private float timePassedSinceCall;
    private float openBinderDuration = 0.75f;
    private float binderOpenDelay = 0.2f;
    /// <summary>
    /// Target scales for the scale-in tween: slots 0, 1, 4 and 5 use topRowSize, and the other
    /// slots use buttomRowSize.
    /// </summary>
    private float buttomRowSize = 0.57f;
    private float topRowSize = 0.52f;
    private float ghostCardSize = 0.3f;
    private int[] skillArray;
    private int goalkeeperValue;
    /// <summary>
    /// When false, SpawnCards creates new card objects; when true, it refreshes the existing ones.
    /// DisableCards clears it when the full set of eight cannot be reused.
    /// </summary>
    private bool playerCardsHaveBeenInstantiated = false;
    /// <summary>
    /// Set to false while a 3D card is spawned, which blocks page turns by button, by drag, and by
    /// the automatic next-page after loading.
    /// </summary>
    private bool allowedToChangePage = false;
    /// <summary>
    /// Set when a batch of fewer than 16 players arrives. It stops further load requests and lets
    /// the right button hide on the last page.
    /// </summary>
    private bool continousLoadEndReached = false;
    public GameObject tutorialArrow;
    /// <summary>
    /// Limits one drag gesture to one page turn. Update clears it when the mouse button is
    /// released.
    /// </summary>
    private bool switchingPage = false;

    /// <summary>
    /// One controller per slot, reused across pages by calling RefreshPlayerCard instead of
    /// creating new cards.
    /// </summary>
    PlayerCardController2D[] generatedPlayerCards = new PlayerCardController2D[8];
    /// <summary>
    /// Cards on the current page that ReducePrices may still pick. Each pick removes its card, so
    /// each card gets at most one chance per spawn.
    /// </summary>
    List<PlayerCardController2D> currentCardsShownList = new List<PlayerCardController2D>();
    private bool isFirstBookOpen = true;
    
    List<Player> players = new List<Player>();
    List<Player> newlyAddedPlayers = new List<Player>();
    /// <summary>
    /// Mirrors players and is used only by the POSITION sort, which rebuilds players from these
    /// wrappers after sorting them.
    /// </summary>
    List<BinderPlayer> binderPlayers = new List<BinderPlayer>();
    List<ParticleSystem> spawnedEffectObjs = new List<ParticleSystem>();
    /// <summary>
    /// Every card object created, capped at eight. DisableCards treats a count of exactly eight as
    /// the sign that a full set can be reused.
    /// </summary>
    private List<GameObject> allCardsSpawned = new List<GameObject>();

    public long playerToSellID;
    public long playerToTrainID;

    public static PlayerCardSold _playerCardSoldDel;
    private int placementOfCardSoldInBinder;

    /// <summary>
    /// Compared against the movement of a single drag event, not the whole gesture. On a
    /// 1920-pixel-wide screen, one event must move more than 19.2 pixels.
    /// </summary>
    public const float DRAG_THRESHOLD_PERCENT = 1f; //1%

    public enum SortingOption
    {
        DONT_SORT,
        QUALITY,
        POSITION,
        AGE,
        VALUE,
        POTENTIAL,
        TUTORIAL_QUALITY,
        TUTORIAL_QUALITY_TRAINING
    }

    public int CurrentPlayersInBinder {
        get {
            return players.Count;
        }
    }

    /// <summary>
    /// The player must be in players: FindIndex returns -1 otherwise, and RemoveAt(-1) throws.
    /// Example: selling one of 17 players on page index 2 leaves 16 players, which is 2 pages, so
    /// currentPage drops to 1.
    /// </summary>
    public void PlayerSoldNumber(long playerID) {
        placementOfCardSoldInBinder = players.FindIndex(x => x.id == playerID);
        players.RemoveAt(placementOfCardSoldInBinder);
        binderPlayers.RemoveAll(x => x.player.id == playerID);
        float oldNumOfPages = numberOfPages;
        // Integer division truncates, and the remainder check adds the partly filled page. For
        // example, 17 players gives 2 + 1 = 3 pages.
        numberOfPages = players.Count / 8;
        if (players.Count % 8 != 0) {
            numberOfPages++;
        }
        if (oldNumOfPages > numberOfPages) {
            if (currentPage >= numberOfPages) {
                currentPage--;
            }
        }
        // Covers selling the last player: the page count goes from 1 to 0, currentPage becomes -1,
        // and this resets it to 0.
        if (currentPage < 0) {
            currentPage = 0;
        }
        RespawnCards();
    }

    public bool IsAllowedToChangePage {
        get {
            return allowedToChangePage;
        }
    }

    /// <summary>
    /// A positive delta.x (moving right) goes to the previous page, and a negative one goes to the
    /// next page. Once one event turns a page, switchingPage blocks further turns in the same
    /// gesture.
    /// </summary>
    public void OnDrag(PointerEventData eventData)
    {
        if (allowedToChangePage){
            if (switchingPage == false){
                if (eventData.delta.x > Screen.width * (DRAG_THRESHOLD_PERCENT / 100f)) //Left To Right
                { 
                    switchingPage = true;
                    PreviousPage();
                }
            }
            if (switchingPage == false){
                if (eventData.delta.x < -Screen.width * (DRAG_THRESHOLD_PERCENT / 100f)) //Right To Left
                {
                    switchingPage = true;
                    NextPage();
                }
            }
        }
    }

    /// <summary>
    /// Puts the binder back in its closed pose so Activate's tweens can open it, and hooks up the
    /// sold delegate and the 3D card events. On the transfer page, it starts the arrow hint when
    /// transfer tutorial 1 is done but tutorial 2 is not.
    /// </summary>
    void OnEnable()
    {
        allowedToChangePage = true;
        _playerCardSoldDel = PlayerSoldNumber;

        // Assigning with = instead of += means that enabling the binder again does not stack extra
        // handlers.
        buttonRight.ButtonClick = delegate
        {
            NextPage();
        };
        buttonLeft.ButtonClick = delegate
        {
            PreviousPage();
        };
        PlayerCard.OnPlayerCard3DSpawn += PlayerCard_OnPlayerCard3DSpawn;
        PlayerCard.OnPlayerCard3DDestroy += PlayerCard_OnPlayerCard3DDestroy;
        gameObject.transform.localEulerAngles = new Vector3(0, 180, 0);
        gameObject.transform.localPosition = new Vector3(0f, -3.2f, -3.2f);
        leftPage.transform.localEulerAngles = new Vector3(0, -90, 270);
        rightPage.transform.localEulerAngles = new Vector3(0, 90, 90);
        if(PageManager.Instance.CurrentPageState == PageState.Page_Transfer){
            if(!TutorialProgress.IsEventCompleted(TutorialEvent.TRANSFER_TUTORIAL_2)){
                if(TutorialProgress.IsEventCompleted(TutorialEvent.TRANSFER_TUTORIAL_1)){
                    Invoke("TransferTutorialActivation", 0.2f);
                }
            }
        }
    }

    private void PlayerCard_OnPlayerCard3DSpawn()
    {
        allowedToChangePage = false;
    }

    private void PlayerCard_OnPlayerCard3DDestroy()
    {
        allowedToChangePage = true;
    }

    /// <summary>
    /// Hides both page buttons so that only the swipe hint is offered, then shows the arrow after
    /// 1.5 seconds.
    /// </summary>
    public void TransferTutorialActivation(){
        buttonLeft.gameObject.SetActive(false);
        buttonRight.gameObject.SetActive(false);
        this.Invoke("SpawnTutorialArrow",1.5f);
    }

    public void SpawnTutorialArrow(){
        tutorialArrow.SetActive(true);
        // A loop count of -1 makes the ping-pong repeat until the arrow is hidden.
        LeanTween.moveLocal(tutorialArrow, new Vector3(-365f, 122, 0f), 0.7f).setLoopPingPong(-1);
    }

    /// <summary>
    /// The coroutine and the invoke are stopped before the cards are destroyed, so neither can
    /// touch a destroyed card. Clearing players and the instantiated flag means the next Activate
    /// starts from scratch.
    /// </summary>
    void OnDisable()
    {
        _playerCardSoldDel = null;
        StopCoroutine("SpawnCards");
        CancelInvoke("ReducePrices");
        PhotoShoot.Instance.ClearQueue();
        DeleteAllCards();
        // Destroys card objects that are no longer referenced by a slot in generatedPlayerCards
        // but are still listed in allCardsSpawned.
        for (int i = 0; i < allCardsSpawned.Count; i++) {
            if (allCardsSpawned[i] != null) {
                Destroy(allCardsSpawned[i]);
            }
        }
        allCardsSpawned.Clear();
        currentPage = 0;
        players.Clear();
        playerCardsHaveBeenInstantiated = false;
        PlayerCard.OnPlayerCard3DSpawn -= PlayerCard_OnPlayerCard3DSpawn;
        PlayerCard.OnPlayerCard3DDestroy -= PlayerCard_OnPlayerCard3DDestroy;
    }

    /// <summary>
    /// The data is loaded and sorted at once, but the cards only spawn when the tween chain ends.
    /// That chain is a 0.2 s delay, a 0.2 s rise, then the pages opening over 0.75 s, so players is
    /// always ready by then.
    /// </summary>
    public void Activate(List<Player> playersData, SortingOption sortOpt)
    {
        timePassedSinceCall = Time.time;
        SoundManager.Instance.soundConfig.squadBookAppearsAndOpens.Play();
        LeanTween.moveLocal(gameObject, new Vector3(0, -0.4f, -3.2f), 0.2f).setEase(LeanTweenType.easeOutCubic).setDelay(binderOpenDelay).onComplete = delegate
       {
           LeanTween.rotateX(gameObject, 55, .2f);
           LeanTween.rotateLocal(leftPage, new Vector3(0, 0, 270), openBinderDuration).setEase(LeanTweenType.easeOutExpo);
           LeanTween.rotateLocal(rightPage, new Vector3(0, 0, 90), openBinderDuration).setEase(LeanTweenType.easeOutExpo).onComplete = delegate()
           {
               if (!playerCardsHaveBeenInstantiated)
               {
                   StartCoroutine("SpawnCards");
               } else {
                   RespawnCards();
               }
           };
       };

        // While the sell-player tutorial is pending, the sort is forced to TUTORIAL_QUALITY so
        // that SortPlayers chooses the player to sell.
        if (!TutorialProgress.IsEventCompleted(TutorialEvent.SQUAD_CHECK_SELLPLAYER_EVENT) &&
            !TutorialProgress.IsEventCompleted(TutorialEvent.SQUAD_CHECK_SELLPLAYER_EVENT_OPENCARD) &&
            TutorialProgress.IsEventCompleted(TutorialEvent.SQUAD_CHECK_SELLPLAYER_NOTIF)) {
            sortOpt = SortingOption.TUTORIAL_QUALITY;
        }
        // Storing the option before UpdatePlayersData makes SortPlayers see no change, so it skips
        // a RespawnCards call while the binder is still opening.
        _sortingOption = sortOpt;
        //if this is called means there is a need to load data again
        UpdatePlayersData(playersData, false);
        UpdateSwipeButtons();
    }


    /// <summary>
    /// Appends the batch to the players already loaded instead of replacing them. An empty batch
    /// changes nothing except the end-of-loading flag, so the pending-request flag stays set.
    /// </summary>
    public void UpdatePlayersData(List<Player> playersDatas, bool goToNextPage = false)
    {
        timePassedSinceCall = Time.time;
        newlyAddedPlayers = playersDatas;
        if(newlyAddedPlayers.Count < 16){
            continousLoadEndReached = true;
        }
        if(newlyAddedPlayers.Count != 0){
            players.AddRange(newlyAddedPlayers);
            // Rebuilds every wrapper from the full list so that binderPlayers keeps matching
            // players for the POSITION sort.
            binderPlayers.Clear();
            foreach (Player player in players) {
                BinderPlayer newBinderPlayer = new BinderPlayer();
                newBinderPlayer.player = player;
                binderPlayers.Add(newBinderPlayer);
            }
            SortPlayers(_sortingOption);
            numberOfPages = players.Count / 8;
            if (players.Count % 8 != 0){
                numberOfPages++;
            }
            requestForMorePlayersSent = false;
            // Used when the batch answers a load request from the last page, so the page turn that
            // was held back happens 0.2 s later.
            if(goToNextPage){
                StartCoroutine(CallWithDelay(NextPage, 0.2f));
            }
        }
    }

    /// <summary>
    /// Every key sorts in descending order. The cards respawn only when the option differs from the
    /// one last applied, and goToFirstPage resets the page before the buttons update.
    /// </summary>
    public void SortPlayers(SortingOption sortOption, bool goToFirstPage = false)
    {
        if (goToFirstPage) {
            currentPage = 0;
        }
        UpdateSwipeButtons();
        if (tutorialArrow.activeSelf) {
            tutorialArrow.SetActive(false);
        }
        switch (sortOption) {
            case SortingOption.DONT_SORT:
                break;
            case SortingOption.QUALITY:
                players.Sort((x, y) => y.GetBestQualityVal().CompareTo(x.GetBestQualityVal()));
                break;
            case SortingOption.POSITION:
                // Relies on BinderPlayer's own comparison, then copies the sorted order back into
                // players.
                binderPlayers.Sort();
                players.Clear();
                foreach (BinderPlayer player in binderPlayers) {
                    players.Add(player.player);
                }
                break;
            case SortingOption.AGE:
                players.Sort((x, y) => y.born_seconds.CompareTo(x.born_seconds));
                break;
            case SortingOption.VALUE:
                players.Sort((x, y) => y.sellPrice.CompareTo(x.sellPrice));
                break;
            case SortingOption.POTENTIAL:
                players.Sort((x, y) => y.potential.CompareTo(x.potential));
                break;
            case SortingOption.TUTORIAL_QUALITY_TRAINING:
                players.Sort((x, y) => y.GetBestQualityVal().CompareTo(x.GetBestQualityVal()));
                // Needs at least one player. The best-quality player becomes the one to train in
                // the tutorial.
                playerToTrainID = players[0].id;
                string ptMessage = ScriptLocalization.Get("Staff/Staff_modals/pt_player");
                string fullPTMessage = ptMessage.Replace("[player]", players[0].name.lastName + string.Empty);
                ConfigManager.Instance.modalConfig.PopStaffModal(PersonnelTypes.ASSISTANT_MANAGER, fullPTMessage, ScriptLocalization.Get("Misc/Buttons/Got It"), PageState.Page_Empty);
                LeanTween.delayedCall(1.3f, () => {
                    tutorialArrow.SetActive(true);
                    LeanTween.moveLocalX(tutorialArrow, 6.451f, 0.7f).setLoopPingPong(-1);
                });
                TutorialProgress.MarkEventAsCompleted(TutorialEvent.SQUAD_CHECK_PT_EVENT);
                break;
            case SortingOption.TUTORIAL_QUALITY:
                players.Sort((x, y) => y.GetBestQualityVal().CompareTo(x.GetBestQualityVal()));
                // With more than 20 players, the player at index 16 (17th best) is moved to the
                // front as the sell candidate. If there are three or fewer goalkeepers and that
                // player is a keeper, the first outfield player from index 16 onward is moved
                // instead. Example: with 25 players and 2 keepers, where index 16 is a keeper and
                // index 17 is not, index 17 moves to the front.
                if (players.Count > 20) {
                    LeanTween.delayedCall(1.3f, () => {
                        tutorialArrow.SetActive(true);
                        LeanTween.moveLocalX(tutorialArrow, 6.451f, 0.7f).setLoopPingPong(-1);
                    });
                    int goalkeeperCount = 0;
                    foreach (Player player in players) {
                        if (player.isGoalkeeper) {
                            goalkeeperCount++;
                        }
                    }
                    int candidatePlayerIndex = 16;
                    if (goalkeeperCount <= 3 && players[candidatePlayerIndex].isGoalkeeper) {
                        for (int i = candidatePlayerIndex; i < players.Count; i++) {
                            if (!players[i].isGoalkeeper) {
                                candidatePlayerIndex = i;
                                Player saveCopy = players[candidatePlayerIndex];
                                players.RemoveAt(candidatePlayerIndex);
                                players.Insert(0, saveCopy);
                                break;
                            }
                        }
                    } else {
                        Player saveCopy = players[candidatePlayerIndex];
                        players.RemoveAt(candidatePlayerIndex);
                        players.Insert(0, saveCopy);
                    }
                    playerToSellID = players[0].id;
                    string message = ScriptLocalization.Get("Staff/Staff_modals/sell_player");
                    string fullMessage = message.Replace("[player]", players[0].name.lastName + string.Empty);
                    ConfigManager.Instance.modalConfig.PopStaffModal(PersonnelTypes.SPORTING_DIRECTOR, fullMessage, ScriptLocalization.Get("Misc/Buttons/Okay"), PageState.Page_Empty);
                    TutorialProgress.MarkEventAsCompleted(TutorialEvent.SQUAD_CHECK_SELLPLAYER_EVENT);
                } else {
                    TutorialProgress.MarkEventAsCompleted(TutorialEvent.SQUAD_CHECK_SELLPLAYER_EVENT);
                    TutorialProgress.MarkEventAsCompleted(TutorialEvent.SQUAD_CHECK_SELLPLAYER_EVENT_OPENCARD);
                }
                break;
        }
        if (sortOption != _sortingOption) {
            RespawnCards();
        }
        _sortingOption = sortOption;
    }
        
    /// <summary>
    /// Waits 0.25 s before every run except the first one in this object's lifetime. Each filled
    /// slot gets its effects, a short ghost-card flash, its card (created or refreshed), labels and
    /// a scale-in tween, with one frame yielded between slots.
    /// </summary>
    IEnumerator SpawnCards()
    {
        currentCardsShownList.Clear();
        if (isFirstBookOpen) {
            isFirstBookOpen = false;
        } else { 
            yield return new WaitForSeconds(0.25f);
        }
        for (int i = 0; i < cardPositions.Length; i++) {
            // Maps a slot to a list index. Example: page 2, slot 3 gives 3 + 16 = 19. Slots past
            // the end of players are left empty.
            int playerIndex = i + (currentPage * 8);
            if (playerIndex < players.Count) {
                spawnedEffectObjs.Add(Instantiate(binderCardSpawnEffect, cardPositions[i].transform.position, cardPositions[i].transform.localRotation));
                spawnedEffectObjs[spawnedEffectObjs.Count-1].transform.position = cardPositions[i].transform.position;
                // The flash goes 1.4 units below the slot for slots 0–3 and 1.5 units below for
                // slots 4–7.
                if (i <= 3) {
                    spawnedEffectObjs.Add(Instantiate(binderCardSpawnFlash, new Vector3(cardPositions[i].transform.position.x, cardPositions[i].transform.localPosition.y - 1.4f, cardPositions[i].transform.position.z), cardPositions[i].transform.localRotation));
                    spawnedEffectObjs[spawnedEffectObjs.Count - 1].transform.position = new Vector3 (cardPositions[i].transform.position.x, cardPositions[i].transform.localPosition.y - 1.4f, cardPositions[i].transform.position.z);
                }
                if (i >= 4) {
                    spawnedEffectObjs.Add(Instantiate(binderCardSpawnFlash, new Vector3(cardPositions[i].transform.position.x, cardPositions[i].transform.localPosition.y - 1.5f, cardPositions[i].transform.position.z), cardPositions[i].transform.localRotation));
                    spawnedEffectObjs[spawnedEffectObjs.Count - 1].transform.position = new Vector3(cardPositions[i].transform.position.x, cardPositions[i].transform.localPosition.y - 1.5f, cardPositions[i].transform.position.z);
                }
                ghostCard[i].SetActive(true);
                LeanTween.scale(ghostCard[i].gameObject, new Vector3(ghostCardSize, ghostCardSize, ghostCardSize), 1.5f);

                yield return new WaitForSeconds(0.03f);
                // The ghost only shows for the 0.03 s wait, then it is reset so the real card
                // takes its place.
                ghostCard[i].transform.localScale = Vector3.zero;
                ghostCard[i].SetActive(false);
                if (playerCardsHaveBeenInstantiated == false) {
                    PlayerCard.GeneratePlayerCard2D(Vector2.zero, 0, cardPositions[i].transform, players[playerIndex], out generatedPlayerCards[i]);
                    allCardsSpawned.Add(generatedPlayerCards[i].gameObject);
                    // Keeps at most eight objects by destroying the oldest one.
                    if (allCardsSpawned.Count > 8) {
                        if (allCardsSpawned[0] != null) {
                            Destroy(allCardsSpawned[0]);
                        }
                        allCardsSpawned.RemoveAt(0);
                    }
                    generatedPlayerCards[i].transform.SetParent(PageManager.Instance.topCameraManager.transform, true);
                    generatedPlayerCards[i].transform.SetSiblingIndex(i);
                    var canvasRT = PageManager.Instance.GetComponent<RectTransform>();
                    // Converts the slot's viewport position into canvas coordinates centred on the
                    // canvas. Example: viewport (0.75, 0.5) on a 1080×1920 canvas gives (810 −
                    // 540, 960 − 960) = (270, 0).
                    Vector2 viewportPosition = binderCamera.WorldToViewportPoint(cardPositions[i].transform.position);
                    Vector2 worldObject_ScreenPosition = new Vector2(((viewportPosition.x * canvasRT.sizeDelta.x) - (canvasRT.sizeDelta.x * 0.5f)), ((viewportPosition.y * canvasRT.sizeDelta.y) - (canvasRT.sizeDelta.y * 0.5f)));
                    generatedPlayerCards[i].transform.localPosition = worldObject_ScreenPosition;
                    generatedPlayerCards[i].gameObject.AddComponent<OnDragEventComponent>().OnOnDrag = (PointerEventData data) => { OnDrag(data); };
                } else {
                    generatedPlayerCards[i].gameObject.SetActive(true);
                    generatedPlayerCards[i].RefreshPlayerCard(players[playerIndex]);
                }
                SoundManager.Instance.soundConfig.squadCardsAreAddedOnBook.Play();
                currentCardsShownList.Add(generatedPlayerCards[i]);
                if (showNewPlayerMark) {
                    generatedPlayerCards[i].CheckForNewPlayerAndMark();
                }
                if (showTransferPriceLabels) {
                    generatedPlayerCards[i].SetPriceLabel(players[playerIndex].transfer.price);
                }
                // Runs after the transfer-price label, so when both options are on, this setting
                // decides the label.
                if (showSellPriceIfValueSorted) {
                    if (_sortingOption == SortingOption.VALUE) {
                        generatedPlayerCards[i].SetPriceLabel(players[playerIndex].sellPrice);
                    } else {
                        generatedPlayerCards[i].DeactivatePriceLabel();
                    }
                }
                
                // Cards start at 0.4 scale and spring elastically up to their row size.
                generatedPlayerCards[i].transform.localScale = new Vector3(0.4f,0.4f,0.4f);
                if (i == 0 || i == 1 || i == 4 || i == 5) {
                    LeanTween.scale(generatedPlayerCards[i].gameObject, new Vector3(topRowSize, topRowSize, topRowSize), 0.3f).setEase(LeanTweenType.easeOutElastic);
                } else {
                    LeanTween.scale(generatedPlayerCards[i].gameObject, new Vector3(buttomRowSize, buttomRowSize, buttomRowSize), 0.3f).setEase(LeanTweenType.easeOutElastic);
                }
                yield return null;
            }
        }
        playerCardsHaveBeenInstantiated = true;
        // After a full spawn on the transfer page, the first price cut is scheduled 2 to 8 seconds
        // later, replacing any cut already pending.
        if(PageManager.Instance.CurrentPageState == PageState.Page_Transfer){
            CancelInvoke("ReducePrices");
            float startSaleIn = UnityEngine.Random.Range(2.0f,8f);
            Invoke("ReducePrices", startSaleIn);
        }
    }

    /// <summary>
    /// Picks a random shown card. If it has not been reduced, it applies a cut based on the time
    /// since the last cut, removes the card from the list and schedules the next run 4.5 to 10.5 s
    /// later. If the pick was already reduced, it retries at once when any unreduced card remains;
    /// otherwise the loop stops.
    /// </summary>
    void ReducePrices(){
        float nextSaleIn = UnityEngine.Random.Range(4.5f,10.5f);
        if(currentCardsShownList.Count > 0 && PageManager.Instance.CurrentPageState == PageState.Page_Transfer){
            int randomCardIndex = UnityEngine.Random.Range(0, currentCardsShownList.Count);
            if(!currentCardsShownList[randomCardIndex].CardInfo.hasBeenReduced){
                long priceReducedBy = Pro11Helper.AmountPlayePriceHasBeenReduced(Time.time - timePassedSinceCall, currentCardsShownList[randomCardIndex].CardInfo.transfer);
                timePassedSinceCall = Time.time;
                if(priceReducedBy > 0){
                    currentCardsShownList[randomCardIndex].PriceReduction(priceReducedBy);
                    currentCardsShownList[randomCardIndex].CardInfo.hasBeenReduced = true;
                }
                // The card is removed even when the computed cut is zero, so it will not be picked
                // again during this spawn.
                currentCardsShownList.Remove(currentCardsShownList[randomCardIndex]);
                nextSaleIn = UnityEngine.Random.Range(4.5f,10.5f);
                Invoke("ReducePrices", nextSaleIn);
            } else {
                PlayerCardController2D notReducedCardInList = currentCardsShownList.Find(match => !match.CardInfo.hasBeenReduced);
                if(notReducedCardInList != null){
                    ReducePrices();
                }
            }
        } else {
            CancelInvoke("ReducePrices");
        }
    }
        
    /// <summary>
    /// Cancels the page tween, the price loop and any spawn in progress before redrawing. If
    /// PhotoShoot.Instance.ClearQueue returns false, nothing is destroyed and no new spawn starts.
    /// </summary>
    void RespawnCards(){
        LeanTween.cancel(singlePage);
        CancelInvoke("ReducePrices");
        StopCoroutine("SpawnCards");
        if (PhotoShoot.Instance.ClearQueue()) {
            foreach (ParticleSystem effect in spawnedEffectObjs) {
                if (effect != null && effect.gameObject != null) {
                    Destroy(effect.gameObject);
                }
            }
            spawnedEffectObjs.Clear();
            if (DisableCards()) {
                StartCoroutine("SpawnCards");
            }
        }
    }

    /// <summary>
    /// Hides the ghosts. If a full set of eight cards exists, it hides and shrinks each card for
    /// reuse. Otherwise, at the first missing card, it clears the instantiated flag and destroys
    /// every card so SpawnCards creates a new set. It returns true in every case.
    /// </summary>
    bool DisableCards(){
        for (int i = 0; i < generatedPlayerCards.Length; i++)
        {
            LeanTween.cancel(ghostCard[i]);
            ghostCard[i].transform.localScale = Vector3.zero;
            ghostCard[i].SetActive(false);
            if (generatedPlayerCards[i] != null && generatedPlayerCards[i].gameObject != null && allCardsSpawned.Count == 8) {
                LeanTween.cancel(generatedPlayerCards[i].gameObject);
                generatedPlayerCards[i].transform.localScale = new Vector3(0.4f, 0.4f, 0.4f);
                generatedPlayerCards[i].gameObject.SetActive(false);
            } else {
                playerCardsHaveBeenInstantiated = false;
                break;
            }
        }
        if(playerCardsHaveBeenInstantiated == false){
            for (int i = 0; i < allCardsSpawned.Count; i++) {
                if (allCardsSpawned[i] != null) {
                    Destroy(allCardsSpawned[i]);
                }
            }
            allCardsSpawned.Clear();
        }
        return true;
    }

    /// <summary>
    /// On the last page with more players to load, it only raises the load request (without
    /// checking allowedToChangePage); the page turn happens when the data arrives. Otherwise it
    /// advances the page if one remains and turns are allowed.
    /// </summary>
    private void NextPage()
    {
        if (tutorialArrow.activeSelf) {
            tutorialArrow.SetActive(false);
        }
        if (currentPage == numberOfPages-1 && enableContinousLoading && continousLoadEndReached == false && requestForMorePlayersSent == false) {
            if(OnAdditionalPlayersRequest != null){
                OnAdditionalPlayersRequest();
            }
            requestForMorePlayersSent = true;
        } else if (currentPage < numberOfPages-1 && allowedToChangePage){
            if(OnGoToNextPage != null){
                OnGoToNextPage();
            }
            currentPage++;
            RespawnCards();
            // The page flip is a separate page object that rotates from 0 to -180 degrees while it
            // moves, and it is hidden again when the move ends.
            singlePage.transform.localPosition = new Vector3(0.06f, 0f, 0f);
            singlePage.transform.localEulerAngles = new Vector3(0f, 0f, 0f);
            singlePage.SetActive(true);
            LeanTween.rotateLocal(singlePage, new Vector3(0f, -180f, 0f), .4f);
            LeanTween.moveX(singlePage, 0.2f ,.4f).onComplete = () => {
                singlePage.SetActive(false);
            };
            SoundManager.Instance.soundConfig.squadBookIsSwipedToNextPage.Play();
            UpdateSwipeButtons();
        }
    }

    private void PreviousPage()
    {
        if (currentPage != 0 && allowedToChangePage){
            currentPage--;
            RespawnCards();
            singlePage.transform.localPosition = new Vector3(0.06f, 0f, 0f);
            // Starts near 180 degrees and rotates back to 0, which plays the forward flip in
            // reverse.
            singlePage.transform.localEulerAngles = new Vector3(0f, 179f, 0f);
            singlePage.SetActive(true);
            LeanTween.rotateLocal(singlePage, new Vector3(0f, 0f, 0f), .4f);
            LeanTween.moveX(singlePage, 0f,.4f).onComplete = ()=> {
                singlePage.SetActive(false);
            };
            SoundManager.Instance.soundConfig.squadBookIsSwipedToPreviousPage.Play();
            UpdateSwipeButtons();
        }
    }

    private void DeleteAllCards()
    {
        for (int i = 0; i < generatedPlayerCards.Length; i++)
        {
            if (generatedPlayerCards[i] != null)
            {
                Destroy(generatedPlayerCards[i].gameObject);
            }
        }
    }

    /// <summary>
    /// The right button stays visible on the last page while continuous loading can still fetch
    /// more players. Example: with 3 pages on page index 2, it is hidden unless loading can
    /// continue.
    /// </summary>
    private void UpdateSwipeButtons()
    {
        buttonLeft.gameObject.SetActive(currentPage > 0);
        buttonRight.gameObject.SetActive(currentPage != numberOfPages - 1 || (enableContinousLoading && continousLoadEndReached == false));
    }

    /// <summary>
    /// Clearing switchingPage on release means each new drag gesture can turn one page.
    /// </summary>
    private void Update()
    {
        if (Input.GetMouseButtonUp(0)){
            switchingPage = false;
        }
    }

    /// <summary>
    /// Runs fn once, the given number of seconds after the coroutine starts.
    /// </summary>
    private IEnumerator CallWithDelay(Action fn, float seconds)
    {
        yield return new WaitForSeconds(seconds);
        fn();
    }
}
