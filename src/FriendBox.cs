using Privelia;
using TMPro;
using UnityEngine;

/// <summary>
/// One friend in the gift grid of the friends center: picture and name, and a tick that marks
/// the friend as chosen for the next gift. A tap flips the tick.
/// </summary>
public class FriendBox : MonoBehaviour
{
    public TextMeshProUGUI nameLabel;
    public ProfilePicture profilePicture;
    public GameObject selectedMark;
    public MainButton button;

    /// <summary>
    /// Whether the friend is chosen for the next gift.
    /// </summary>
    public bool active;

    /// <summary>
    /// The friend's user id, as the gift request posts it.
    /// </summary>
    public string id;

    /// <summary>
    /// The friend's Facebook id, for the Facebook gift request.
    /// </summary>
    public string fbid;

    public Club friendClub;

    public void SetBox(Club club)
    {
        friendClub = club;
        id = club.userId.ToString();
        fbid = club.facebook_id;
        nameLabel.text = club.facebook_name;
        profilePicture.SetPicture(club.userId);
        Toggle(false);
        button.ButtonClick = () => { Toggle(!active); };
    }

    public void Toggle(bool selected)
    {
        active = selected;
        selectedMark.SetActive(selected);
    }
}
