using Privelia;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

// A player head object in the tag
public class CirclePlayer: MonoBehaviour {

    public PhotoShootRequester playerFacePicture;
    public Image blackCircle;
    public GameObject cicleBackground;
    
    /// <summary>
    /// Set texture
    /// </summary>
    /// <param name="player"></param>
    public void SetPicture(Player player)
    {
        playerFacePicture.SetTexture(player, true);
    }

    /// <summary>
    /// Set black overlay on
    /// </summary>
    /// <param name="on"></param>
    public void SetCircleBlackOverlay(bool on)
    {
        if (blackCircle != null)
        {
            blackCircle.gameObject.SetActive(on);
        }
    }
}
