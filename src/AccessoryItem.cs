/*
 * Serializable accessory record whose price is formatted as a whole-number string.
 */
using UnityEngine;

[System.Serializable]
public class AccessoryItem
{
    public string iconName;
    public string displayName;
    public bool plural;
    public int price;
    public int rarity;

    public string PriceString()
    {
        return string.Format("{0:0}", price);
    }
}
