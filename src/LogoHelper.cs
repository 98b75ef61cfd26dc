/*
 * Lets the user pick an image from the device gallery, uploads it as a PNG profile image, and
 * fetches profile images back as sprites. UploadNewClubLogo opens the gallery, and its callback
 * passes the picked texture to UploadForm. After a successful post, ReplaceLogo invokes
 * OnSpriteGet, with the picked texture held in tempUploadedTexture. GetLogoFromServer requests a
 * texture by user id and hands OnPicture either a built sprite or the default profile image.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json.Linq;
using Tastybits.NativeGallery;
using UnityEngine;
using UnityEngine.Networking;

public class LogoHelper
{
    private static LogoHelper _instance;
    /// <summary>
    /// Set only after the picked image passes UploadForm's checks; ReplaceLogo calls OnSpriteGet
    /// only when it is non-null.
    /// </summary>
    public Texture2D tempUploadedTexture;
    public Action OnSpriteGet;

    public static LogoHelper Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new LogoHelper();
            }

            return _instance;
        }
    }

    public void UploadNewClubLogo()
    {
        // The orientation argument is ignored, and the load method below is set after the gallery
        // is opened.
        NativeGalleryController.OpenGallery((tex, orientation) => { UploadForm(tex); });

        // Any exception while setting the load method is swallowed, so the gallery request already
        // made is left running.
        try
        {
            NativeGalleryController.instance.LoadImageMethod =
                NativeGalleryController.LoadImageMethods.WWWLoading;
            AndroidGallery.LoadImageMethod = NativeGalleryController.LoadImageMethods.WWWLoading;
        }
        catch (Exception)
        {
            // ignored
        }
    }

    void UploadForm(Texture2D imageLogo)
    {
        if (Config.DEBUG)
        {
            AlreRix.Log(new object[]
                {"Upload image format", imageLogo.format, imageLogo.width, imageLogo.height});
        }

        // A null texture or an 8x8 one is treated as a failed load; the user sees an error and
        // nothing is uploaded.
        if (!imageLogo || (imageLogo.width == 8 && imageLogo.height == 8))
        {
            Debug.LogError("Error: Image is null or a unity question mark");
            AppManager.Instance.PopErrorMessage("Sorry, image not found", false);
            return;
        }

        tempUploadedTexture = imageLogo;
        // Copying into an RGB24 texture drops alpha before PNG encoding.
        Texture2D imgCopy = new Texture2D(imageLogo.width, imageLogo.height, TextureFormat.RGB24, false);
        imgCopy.SetPixels(imageLogo.GetPixels());
        imgCopy.Apply();
        byte[] bytes = imgCopy.EncodeToPNG();
        var form = new WWWForm();
        // Sent as form field "image" with file name "newLogo".
        form.AddBinaryData("image", bytes, "newLogo", "image/png");
        APICallManager.Instance.Post(form, "user/set-profile-image", OnLogoUploadedSuccess, OnLogoUploadedFailed);
    }

    public void OnLogoUploadedSuccess(JObject obj)
    {
        // The overlay is hidden on both success and failure.
        PageManager.HideLoadingOverlay();
        ReplaceLogo();
    }

    public void OnLogoUploadedFailed(string obj)
    {
        PageManager.HideLoadingOverlay();
        if (Config.DEBUG)
        {
            AlreRix.Log(new object[] {"NewLogoUpload failed\n" + obj});
        }
    }

    void ReplaceLogo()
    {
        if (tempUploadedTexture != null)
        {
            if (Config.DEBUG)
            {
                AlreRix.Log(new object[] {"Replacing logo..."});
            }

            OnSpriteGet();
        }
        else
        {
            if (Config.DEBUG)
            {
                AlreRix.Log(new object[] {"tempUploadedTexture = null"});
            }
        }
    }

    public void GetLogoFromServer(string userId, Action<Sprite, string> OnPicture)
    {
        Dictionary<string, string> d = new Dictionary<string, string>();
        d["user_id"] = userId;
        APICallManager.Instance.GetTexture(d, "files/get-profile-image",
            (request => { OnLogoFromServer(userId, request, OnPicture); }), null);
    }

    // use as example for file download
    void OnLogoFromServer(string userId, APICallManager.Request request, Action<Sprite, string> OnPicture)
    {
        Sprite sprite = null;

        // An exception here is swallowed, and OnPicture is then not called at all.
        try
        {
            // An error string or an unfinished request leaves sprite null, so the default image is
            // returned below.
            if (!string.IsNullOrEmpty(request.error) || !request.UWRequest.isDone)
            {
                if (Config.DEBUG)
                {
                    Debug.Log("ERROR " + request.error);
                }
            }
            else
            {
                if (request.texture != null)
                {
                    Texture2D mytexture = (Texture2D) request.texture;
                    // Uses the full texture with a centred pivot at 100 pixels per unit.
                    sprite = Sprite.Create((Texture2D) request.texture,
                        new Rect(0, 0, mytexture.width, mytexture.height), new Vector2(0.5f, 0.5f), 100.0f);
                }
            }
            

            if (sprite != null && OnPicture != null)
            {
                OnPicture(sprite, userId);
            }
            else if(OnPicture != null)
            {
                OnPicture(DataManager.Instance.defaultProfileImage, userId);
            }
        }
        catch (Exception)
        {
        }
    }
}
