using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A manager's profile picture, fetched from the server by user id (the default picture when the
/// manager has none).
/// </summary>
public class ProfilePicture : MonoBehaviour
{
    public Image image;

    private long _userId;

    /// <summary>
    /// Asks for the picture of userId; a reply for a user this view no longer shows (a recycled
    /// list cell) is ignored.
    /// </summary>
    public void SetPicture(long userId)
    {
        _userId = userId;
        LogoHelper.Instance.GetLogoFromServer(userId + string.Empty, (sprite, forUserId) =>
        {
            if (this == null || forUserId != _userId + string.Empty)
            {
                return;
            }
            Image target = image != null ? image : GetComponent<Image>();
            if (target != null)
            {
                target.sprite = sprite;
            }
        });
    }
}
