/*
 * A Unity UI slide that lists a club's players. When shown, it dims the screen with a loading
 * overlay and posts a club id to the player list endpoint. The JSON reply fills the scroller
 * controller. About 0.1 s later it moves a players content layer under the scroller and spawns
 * cards for the position players. Each late frame, while the scroller moves or after its scrolled
 * event fires, two content transforms follow the scroll position, and the first is clamped at a
 * lock height.
 */
using UnityEngine;
using Newtonsoft.Json.Linq;
using System.Collections.Generic;
using Privelia;
using EnhancedUI.EnhancedScroller;
using I2.Loc;


public class ClubPlayers_Slide : Slide
{

    public ClubPlayersScrollerController clubScroller;

    public Transform cardPosition;

    public GameObject descriptionBar;

    /// <summary>
    /// Only the non-null position players get a card in SpawnPlayerCards.
    /// </summary>
    [HideInInspector] public Player cardGoalKeeper;
    [HideInInspector] public Player cardDefence;
    [HideInInspector] public Player cardMidfield;
    [HideInInspector] public Player cardAttacker;

    // Scroll Magic
    [Header("Scroll Magic")]
    public EnhancedScroller scroller;
    public Transform scrollMagicContent;
    public Transform scrollMagicContentPlayers;
    /// <summary>
    /// Added to the scroll position to place the players layer.
    /// </summary>
    public int scrollMagicContentPlayersOffset;
    /// <summary>
    /// Upper bound on scrollMagicContent's local Y.
    /// </summary>
    public int scrollMagicContentLockPositionY;
    /// <summary>
    /// Set by the scroller's scrolled event and cleared in LateUpdate, so each event forces one
    /// follow pass.
    /// </summary>
    public bool mouseWheelScrolled;

    public GameObject maskFixObject;

	/// <summary>
	/// Get this slide name.
	/// </summary>
	public override string GetSlideName()
	{
		return ScriptLocalization.Get("Clubs/Club") + " - " + ScriptLocalization.Get("Players/Players");
	}

    protected override void OnEnable()
    {
        base.OnEnable();
        descriptionBar.SetActive(false);
    }

    protected override void OnShow()
    {
        ShowLoadingOverlay(hasDimmedBackground: true);
        LoadData();
    }

    void LoadData()
    {
        Dictionary<string, string> param = new Dictionary<string, string>();

        // A nonzero club_id page option wins; with 0 or no option the id comes from DataManager.
        if (PageManager.Instance.GetPageOptions().GetLong("club_id", 0) != 0)
        {
            param["club_id"] = PageManager.Instance.GetPageOptions().GetLong("club_id", 0) + "";
        }
        else
        {
            param["club_id"] = DataManager.Instance.CLUBID + "";
        }

        // The error callback is null, so only a successful reply hides the overlay.
        APICallManager.Instance.Post(param, "player/get-players", OnDataSuccess, null);
    }

    void OnDataSuccess(JObject data)
    {
        // A new handler is added each time data arrives.
        scroller.scrollerScrolled += delegate
        {
            mouseWheelScrolled = true;
        };

        clubScroller.FillData(data);

        // Called by name, so renaming SpawnPlayerCards breaks this call.
        Invoke("SpawnPlayerCards", 0.1f);

        descriptionBar.SetActive(true);
        HideLoadingOverlay();
    }

    void SpawnPlayerCards()
    {
        // Reparenting under the scroller and moving it last draws the players layer above the
        // scroller's other children.
        scrollMagicContentPlayers.SetParent(scroller.transform);

        // Move to Bottom
        scrollMagicContentPlayers.SetAsLastSibling();

        if (cardGoalKeeper != null)
        {
            PlayerCard.GeneratePlayerCard2D(Vector2.zero, 0.7f, cardPosition.transform, cardGoalKeeper);
        }

        if (cardDefence != null)
        {
            PlayerCard.GeneratePlayerCard2D(Vector2.zero, 0.7f, cardPosition.transform, cardDefence);
        }

        if (cardMidfield != null)
        {
            PlayerCard.GeneratePlayerCard2D(Vector2.zero, 0.7f, cardPosition.transform, cardMidfield);
        }

        if (cardAttacker != null)
        {
            PlayerCard.GeneratePlayerCard2D(Vector2.zero, 0.7f, cardPosition.transform, cardAttacker);
        }

        if (maskFixObject != null)
        {
            // Tried to fix mask bug
            maskFixObject.transform.SetAsLastSibling();
        }
    }

    void LateUpdate()
    {
        // Note: it looks smoother if this is done in Update instead of LateUpdate, but
        // you should still do it before the scroller is rendered.
        if (scroller.IsScrolling || scroller.IsTweening || mouseWheelScrolled)
        {
            mouseWheelScrolled = false;

            // Example: ScrollPosition 300, offset 50 and lock 200 put the players layer at y 350
            // and scrollMagicContent at y 200.
            scrollMagicContent.localPosition = new Vector3(0, scroller.ScrollPosition, 0);
            scrollMagicContentPlayers.localPosition = new Vector3(0, scroller.ScrollPosition + scrollMagicContentPlayersOffset, 0);

            if (scrollMagicContent.localPosition.y > scrollMagicContentLockPositionY)
            {
                scrollMagicContent.localPosition = new Vector3(0, scrollMagicContentLockPositionY, 0);
            }
        }
    }
}
