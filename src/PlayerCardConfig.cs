/*
 * Asset holding the per-rarity player card tiers and sprites for cards of unknown rarity.
 */
using Privelia;
using UnityEngine;
using static Privelia.Player;

[CreateAssetMenu(fileName = "PlayerCardConfig", menuName = "Trophy Slug/PlayerCardConfig", order = 3)]
public class PlayerCardConfig : ScriptableObject
{
    public PlayerCardRarityTier[] playerCardRarityTier;
    public Sprite[] unknownRarityCardTier;
}
