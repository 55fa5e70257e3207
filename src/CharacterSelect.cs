using UnityEngine;

public class CharacterSelect : MonoBehaviour
{
    public static CharacterSelect instance;
    // Shown while the coins can't pay for food.
    public GameObject insufficientFoodWarning;
    public int foodCost = 10;

    void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// Records the unlock in PlayerPrefs as "Unlocked_" + id, holding the rarity.
    /// </summary>
    public static void AddUnlockedCharacter(string id, Egg.Rarity rarity)
    {
        PlayerPrefs.SetInt("Unlocked_" + id, (int)rarity);
    }

    public static bool IsUnlocked(string id)
    {
        return PlayerPrefs.HasKey("Unlocked_" + id);
    }

    public void CheckForInsufficientFood()
    {
        insufficientFoodWarning.SetActive(Inventory.Currencies.Get(Inventory.CurrencyTypes.Coins) < foodCost);
    }
}
