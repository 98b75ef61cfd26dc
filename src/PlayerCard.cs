using System;
using Privelia;
using UnityEngine;

/// <summary>
/// Spawns player cards: the flat 2D card (PrefabsConfig.playerCard2D) placed in a view, and the
/// full-screen 3D card (PrefabsConfig.playerCard3D), of which one is open at a time. Views hear
/// when the 3D card has opened (after its data came) and when it is gone.
/// </summary>
public static class PlayerCard
{
    public static event Action OnPlayerCard3DSpawn;
    public static event Action OnPlayerCard3DDestroy;

    public static bool playerCard3DIsActive
    {
        get
        {
            return _playerCard3D != null;
        }
    }

    static GameObject _playerCard3D = null;

    /// <summary>
    /// Opens the 3D card of the player (closing one already open) and loads his data;
    /// kit, when given, dresses him in that kit instead of his club's. Sliding is blocked and the
    /// loading overlay shows until the card has its data (FireSpawnEvent).
    /// </summary>
    public static void GeneratePlayerCard3D(string playerId, ClubKit kit = null)
    {
        if (_playerCard3D != null)
        {
            ClosePlayerCard3D();
        }

        PageManager.ShowLoadingOverlay();
        PageManager.BlockSliding();

        _playerCard3D = UnityEngine.Object.Instantiate(ConfigManager.Instance.prefabConfig.playerCard3D);
        _playerCard3D.name = "PlayerCard3D";
        _playerCard3D.SetActive(true);
        _playerCard3D.GetComponent<PlayerCardController3D>().LoadData(playerId, kit);
        AlreRix.Log("PLAYER CARD 3D", playerId);
    }

    /// <summary>
    /// Called by the 3D card once it shows its player (or its empty front when the data failed).
    /// </summary>
    public static void FireSpawnEvent()
    {
        if (OnPlayerCard3DSpawn != null)
        {
            OnPlayerCard3DSpawn();
        }
    }

    /// <summary>
    /// Removes the open 3D card, if any, and tells the listeners.
    /// </summary>
    public static void ClosePlayerCard3D()
    {
        if (_playerCard3D == null)
        {
            return;
        }
        UnityEngine.Object.Destroy(_playerCard3D);
        _playerCard3D = null;
        if (OnPlayerCard3DDestroy != null)
        {
            OnPlayerCard3DDestroy();
        }
    }

    /// <summary>
    /// Places a 2D card of the player under parent at the given local position; scale 0 keeps
    /// the prefab's scale.
    /// </summary>
    public static void GeneratePlayerCard2D(Vector2 position, float scale, Transform parent, Player player)
    {
        PlayerCardController2D card;
        GeneratePlayerCard2D(position, scale, parent, player, out card);
    }

    public static void GeneratePlayerCard2D(Vector2 position, float scale, Transform parent, Player player, out PlayerCardController2D card)
    {
        GameObject cardObject = UnityEngine.Object.Instantiate(ConfigManager.Instance.prefabConfig.playerCard2D, parent, false);
        cardObject.SetActive(true);
        cardObject.transform.localPosition = new Vector3(position.x, position.y, 0f);
        if (scale != 0f)
        {
            cardObject.transform.localScale = new Vector3(scale, scale, scale);
        }

        card = cardObject.GetComponent<PlayerCardController2D>();
        card.RefreshPlayerCard(player);
    }
}
