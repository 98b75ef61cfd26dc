using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Privelia;

/// <summary>
/// Sits on a picture slot (a player's face, a shirt) and asks PhotoShoot for the picture of a
/// player or kit. The picture arrives a frame or more later and is shown in rawImage, and in the
/// rawImage of every subscriber sharing this picture. The Image on this object, when there is one,
/// is the slot's background and takes the background colour.
/// </summary>
public class PhotoShootRequester : MonoBehaviour
{
    private const int DEFAULT_RENDER_SIZE = 256;

    public RawImage rawImage;
    public PlayerModel.ViewModes photoType = PlayerModel.ViewModes.FULL;

    /// <summary>
    /// Side in pixels of the pictures asked for next.
    /// </summary>
    public int CustomRenderSize = DEFAULT_RENDER_SIZE;

    // What was asked for last.
    private ClubKit _kit;
    private Player _player;
    private MatchPlayer _matchPlayer;
    private Color _backgroundColor = Color.white;
    private bool _hasBackgroundColor;

    private Texture2D _texture;
    private readonly List<PhotoShootRequester> _subscribers = new List<PhotoShootRequester>();

    void Awake()
    {
        FindTarget();
    }

    void OnDestroy()
    {
        // A request still waiting is skipped by PhotoShoot once this is destroyed.
        if (_texture != null)
        {
            Destroy(_texture);
            _texture = null;
        }
    }

    /// <summary>
    /// Asks for the shirt picture of a kit; urgent requests are taken before the others.
    /// </summary>
    public void SetTexture(ClubKit kit, bool urgent = false)
    {
        _kit = kit;
        _player = null;
        _matchPlayer = null;
        RequestPhoto(urgent);
    }

    public void SetTexture(ClubKit kit, Color backgroundColor, bool urgent = false)
    {
        SetBackgroundColor(backgroundColor);
        SetTexture(kit, urgent);
    }

    /// <summary>
    /// Asks for the picture of a player, in photoType framing.
    /// </summary>
    public void SetTexture(Player player, bool urgent = false)
    {
        _player = player;
        _kit = null;
        _matchPlayer = null;
        RequestPhoto(urgent);
    }

    public void SetTexture(MatchPlayer player, bool urgent = false)
    {
        _matchPlayer = player;
        _kit = null;
        _player = null;
        RequestPhoto(urgent);
    }

    public void SetTexture(MatchPlayer player, Color backgroundColor, bool urgent = false)
    {
        SetBackgroundColor(backgroundColor);
        SetTexture(player, urgent);
    }

    /// <summary>
    /// Colours the slot's background (the Image on this object).
    /// </summary>
    public void SetBackgroundColor(Color color)
    {
        _backgroundColor = color;
        _hasBackgroundColor = true;
        Image background = GetComponent<Image>();
        if (background != null)
        {
            background.color = color;
        }
    }

    /// <summary>
    /// Shows this requester's picture in another slot too, now and whenever it changes.
    /// </summary>
    public void AddRenderTextureSubscriber(PhotoShootRequester subscriber)
    {
        if (subscriber == null || subscriber == this)
        {
            return;
        }
        if (!_subscribers.Contains(subscriber))
        {
            _subscribers.Add(subscriber);
        }
        if (_hasBackgroundColor)
        {
            subscriber.SetBackgroundColor(_backgroundColor);
        }
        if (_texture != null)
        {
            subscriber.ShowPicture(_texture);
        }
    }

    /// <summary>
    /// Drops the picture (and a request still waiting), clearing this slot and its subscribers.
    /// </summary>
    public void ReleaseRenderTexture()
    {
        PhotoShoot.Instance.Cancel(this);
        foreach (PhotoShootRequester subscriber in _subscribers)
        {
            if (subscriber != null)
            {
                subscriber.ShowPicture(null);
            }
        }
        _subscribers.Clear();
        ShowPicture(null);
        if (_texture != null)
        {
            Destroy(_texture);
            _texture = null;
        }
    }

    private void RequestPhoto(bool urgent)
    {
        AlreRix.Log("PHOTO REQUEST", name, photoType, CustomRenderSize,
            _kit != null ? "kit" : _player != null ? "player " + _player.id : _matchPlayer != null ? "match player " + _matchPlayer.id : "nothing");
        PhotoShoot.Instance.Request(this, CustomRenderSize, urgent, OnPhoto);
    }

    private void OnPhoto(Texture2D photo)
    {
        if (_texture != null && _texture != photo)
        {
            Destroy(_texture);
        }
        _texture = photo;
        ShowPicture(photo);
        foreach (PhotoShootRequester subscriber in _subscribers)
        {
            if (subscriber != null)
            {
                subscriber.ShowPicture(photo);
            }
        }
    }

    private void ShowPicture(Texture texture)
    {
        FindTarget();
        rawImage.texture = texture;
        if (texture != null)
        {
            Color color = rawImage.color;
            color.a = 1f;
            rawImage.color = color;
        }
    }

    /// <summary>
    /// The picture goes to rawImage; without one, to a RawImage below this object, or to a new
    /// "Photo" child made for it.
    /// </summary>
    private void FindTarget()
    {
        if (rawImage != null)
        {
            return;
        }
        rawImage = GetComponentInChildren<RawImage>(true);
        if (rawImage == null)
        {
            GameObject photo = new GameObject("Photo", typeof(RectTransform));
            photo.transform.SetParent(transform, false);
            rawImage = photo.AddComponent<RawImage>();
        }
    }
}
