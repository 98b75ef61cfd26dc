/*
 * Draws one cell of the squad list as a header, a splitter or a player row, depending on the data
 * it is given. SetRow stores that data and the expanded flag, so RefreshCellView can redraw the
 * same content when the scroller refreshes. A player row shows picture, short name, new-signing
 * badge, at most one status icon and skill circles. Goalkeepers show only the goalkeeping circle.
 * Other players show attack, midfield and defense, with the dominant one enlarged and highlighted
 * and the other two hidden unless the row is expanded.
 */
using EnhancedUI.EnhancedScroller;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Privelia;

public class TacticsPlayerRow : EnhancedScrollerCellView
{

    public CirclePlayer playerCircle;
    public Image background;
    public Transform dataRow;
    public Transform headerRow;
    public GameObject youthSplitRow;
    public Image playerCircleBack;
    public GameObject playerCell;
    public GameObject newPlayerIcon;
    public Transform redCard;
    public Transform yellowCard;
    public Transform yellowRedCard;
    public Transform injury;
    public TextMeshProUGUI player_name;
    public TextMeshProUGUI age;
    public CircleSkill goalkeepingCircle;
    public CircleSkill defendingCircle;
    public CircleSkill midfieldingCircle;
    public CircleSkill attackingCircle;

    /// <summary>
    /// Copies the data's splitter flag so the list's click handler can ignore splitter rows.
    /// </summary>
    public bool isYouthSplitterPublic;
    
    public MatchPlayer player;
    private bool _expanded;
    public TacticsPlayerList.TacticsPlayerListData data;

    /// <summary>
    /// Scale for the secondary circles; the next field is the scale for the dominant circle.
    /// </summary>
    private Vector3 smallCircleScale = new Vector3(.35f,.35f,.35f);
    private Vector3 largerCircleScale = new Vector3(.45f, .45f, .45f);


    /// <summary>
    /// Redraws from the stored data and expanded flag, so a refresh needs nothing new from the
    /// list.
    /// </summary>
    public override void RefreshCellView()
    {
        SetRow(data, _expanded);
    }

    /// <summary>
    /// Headers and splitters carry no player, so player fields are read only in the player branch.
    /// </summary>
    public void SetRow(TacticsPlayerList.TacticsPlayerListData rowData, bool expanded)
    {
        player = rowData.player;
        data = rowData;
        isYouthSplitterPublic = rowData.isYouthSplitter;
        _expanded = expanded;

        // Each branch turns on exactly one of the three layouts and turns off the others, because
        // a reused cell may still show its previous layout.
        if (rowData.isHeader)
        {
            dataRow.gameObject.SetActive(false);
            background.gameObject.SetActive(false);
            youthSplitRow.SetActive(false);
            headerRow.gameObject.SetActive(true);
        }
        else if (rowData.isYouthSplitter)
        {
            dataRow.gameObject.SetActive(false);
            background.gameObject.SetActive(false);
            headerRow.gameObject.SetActive(false);
            youthSplitRow.SetActive(true);
        }
        else
        {
            dataRow.gameObject.SetActive(true);
            background.gameObject.SetActive(true);
            headerRow.gameObject.SetActive(false);
            youthSplitRow.SetActive(false);

            playerCircle.SetPicture(player);
            SetPlayerState(player);

            if (player.is_new)
            {
                newPlayerIcon.SetActive(true);
            }
            else
            {
                newPlayerIcon.SetActive(false);
            }

            background.sprite = ConfigManager.Instance.colorConfig.buttonGreen;

            if (player.onField)
            {
                background.sprite = ConfigManager.Instance.colorConfig.buttonGreen;
            }
            else
            {
                background.sprite = ConfigManager.Instance.colorConfig.buttonGreen;
            }

            player_name.text = player.name.shortName;

            // Goalkeepers show a single circle whatever expanded is, and the other three circles
            // are hidden.
            if (player.isGoalkeeper)
            {
                goalkeepingCircle.gameObject.SetActive(true);
                goalkeepingCircle.SetupSkillCircle(4, player.skillSum.goalkeeper, false, SkillCircleConfig.SkillCircleType.PLAYER);

                defendingCircle.gameObject.SetActive(false);

                midfieldingCircle.gameObject.SetActive(false);

                attackingCircle.gameObject.SetActive(false);
            }
            else
            {
                goalkeepingCircle.gameObject.SetActive(false);

                defendingCircle.gameObject.SetActive(true);
                defendingCircle.SetupSkillCircle(3, player.skillSum.defense, false, SkillCircleConfig.SkillCircleType.PLAYER);

                midfieldingCircle.gameObject.SetActive(true);
                midfieldingCircle.SetupSkillCircle(2, player.skillSum.midfield, false, SkillCircleConfig.SkillCircleType.PLAYER);

                attackingCircle.gameObject.SetActive(true);
                attackingCircle.SetupSkillCircle(1, player.skillSum.attack, false, SkillCircleConfig.SkillCircleType.PLAYER);

                // Attack is dominant if it is at least midfield and above defense; it wins ties
                // with midfield. Midfield is dominant if it is at least defense and above attack.
                // In every other case defense is dominant. For attack 50, midfield 50 and defense
                // 40, attack wins; with all three at 50, defense wins.
                if (player.skillSum.attack >= player.skillSum.midfield
                        && player.skillSum.attack > player.skillSum.defense)
                {

                    attackingCircle.GetComponent<Transform>().localScale = largerCircleScale;
                    attackingCircle.SetColors(true);

                    midfieldingCircle.GetComponent<Transform>().localScale = smallCircleScale;
                    midfieldingCircle.SetColors(false);

                    defendingCircle.GetComponent<Transform>().localScale = smallCircleScale;
                    defendingCircle.SetColors(false);

                    // Collapsed rows hide the two secondary circles. Expanded rows show all three
                    // at the scales set above.
                    if (!expanded)
                    {

                        midfieldingCircle.gameObject.SetActive(false);
                        defendingCircle.gameObject.SetActive(false);
                    }
                    else
                    {
                        midfieldingCircle.gameObject.SetActive(true);
                        defendingCircle.gameObject.SetActive(true);
                    }


                }
                else if (player.skillSum.midfield >= player.skillSum.defense
                        && player.skillSum.midfield > player.skillSum.attack)
                {

                    attackingCircle.GetComponent<Transform>().localScale = smallCircleScale;
                    attackingCircle.SetColors(false);

                    midfieldingCircle.GetComponent<Transform>().localScale = largerCircleScale;
                    midfieldingCircle.SetColors(true);

                    defendingCircle.GetComponent<Transform>().localScale = smallCircleScale;
                    defendingCircle.SetColors(false);

                    if (!expanded)
                    {

                        attackingCircle.gameObject.SetActive(false);
                        defendingCircle.gameObject.SetActive(false);
                    }
                    else
                    {
                        attackingCircle.gameObject.SetActive(true);
                        defendingCircle.gameObject.SetActive(true);
                    }

                }
                else
                {

                    attackingCircle.GetComponent<Transform>().localScale = smallCircleScale;
                    attackingCircle.SetColors(false);

                    midfieldingCircle.GetComponent<Transform>().localScale = smallCircleScale;
                    midfieldingCircle.SetColors(false);

                    defendingCircle.GetComponent<Transform>().localScale = largerCircleScale;
                    defendingCircle.SetColors(true);

                    if (!expanded)
                    {

                        midfieldingCircle.gameObject.SetActive(false);
                        attackingCircle.gameObject.SetActive(false);
                    }
                    else
                    {
                        midfieldingCircle.gameObject.SetActive(true);
                        attackingCircle.gameObject.SetActive(true);
                    }

                }

            }
        }
    }

    private void SetPlayerState(MatchPlayer player)
    {
        // All four icons are cleared first because cells are reused. Then at most one is shown, in
        // the priority order injury, red, yellow.
        redCard.gameObject.SetActive(false);
        yellowCard.gameObject.SetActive(false);
        yellowRedCard.gameObject.SetActive(false);
        injury.gameObject.SetActive(false);


        if (player.status.injury > 0)
        {
            injury.gameObject.SetActive(true);
        }
        else if (player.status.red > 0)
        {
            redCard.gameObject.SetActive(true);
        }
        else if (player.status.yellow > 0)
        {
            yellowCard.gameObject.SetActive(true);
        }
    }
}
