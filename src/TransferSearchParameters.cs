/*
 * Holds transfer-search filter values: age range, price cap, affordability flag, line ratings,
 * rarity and selected type values; [Serializable] lets Unity store it.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class TransferSearchParameters
{
    public int minAge;
    public int maxAge;
    public long maxPrice;
    public int isAffordable;
    
    public int attackValue;
    public int midfieldValue;
    public int defenseValue;
    public int goalkeeperValue;
    public int rarityValue;

    public List<int> typesValues;
    public bool savedTypes;

}
