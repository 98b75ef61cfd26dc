using System.Collections;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;

/// <summary>
/// A Facebook friend's profile picture, loaded from the picture URL the friends list gives.
/// A picture that arrives for a friend this view no longer shows (a recycled cell) is dropped.
/// </summary>
public class FacebookPicture : MonoBehaviour
{
    public Image image;

    private string _facebookId;

    public void SetFacebookPicture(string facebookId, string pictureUrl)
    {
        _facebookId = facebookId;
        if (string.IsNullOrEmpty(pictureUrl) || !gameObject.activeInHierarchy)
        {
            return;
        }
        StartCoroutine(LoadPicture(facebookId, pictureUrl));
    }

    private IEnumerator LoadPicture(string facebookId, string pictureUrl)
    {
        UnityWebRequest request = UnityWebRequestTexture.GetTexture(pictureUrl);
        yield return request.SendWebRequest();

        if (request.isNetworkError || request.isHttpError)
        {
            AlreRix.Log("FACEBOOK PICTURE", facebookId, request.error);
            yield break;
        }
        if (facebookId != _facebookId)
        {
            yield break;
        }

        Texture2D texture = DownloadHandlerTexture.GetContent(request);
        if (texture == null)
        {
            yield break;
        }
        Image target = image != null ? image : GetComponent<Image>();
        target.sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f), 100.0f);
    }
}
