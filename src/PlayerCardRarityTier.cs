using System;
using UnityEngine;

/// <summary>
/// How a player card of one rarity looks: its frames, foil strengths and tier name colour.
/// PlayerCardConfig holds one per rarity, indexed by rarity.
/// </summary>
[Serializable]
public class PlayerCardRarityTier
{
    public Color tierNameColor = Color.white;
    public Texture2D frontFrame;
    public Texture2D backFrame;
    public float backgroundFoilStrengthTier;
    public float frameFoilStrengthTier;
}
