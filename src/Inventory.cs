using UnityEngine;

/// <summary>
/// The player's currencies, each kept in PlayerPrefs under its name.
/// </summary>
public class Inventory
{
    public enum CurrencyTypes
    {
        Coins
    }

    public static readonly Inventory Currencies = new Inventory();

    public int Get(CurrencyTypes type)
    {
        return PlayerPrefs.GetInt(type.ToString(), 0);
    }

    public void Add(CurrencyTypes type, int amount, bool save)
    {
        PlayerPrefs.SetInt(type.ToString(), Get(type) + amount);
        if (save)
        {
            PlayerPrefs.Save();
        }
    }

    /// <summary>
    /// A balance short of amount is left as it is, and false is returned.
    /// </summary>
    public bool Subtract(CurrencyTypes type, int amount, bool save)
    {
        if (Get(type) < amount)
        {
            return false;
        }
        Add(type, -amount, save);
        return true;
    }
}
