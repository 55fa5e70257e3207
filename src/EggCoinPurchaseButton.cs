/*
 * Sells an egg of a configured rarity for coins. BuyProduct deducts the cost and, on success,
 * calls the static PurchaseEgg. PurchaseEgg picks a random character, records the unlock and
 * switches to the unlock screen, or shows an error popup when no character comes back.
 */
using UnityEngine;
using UnityEngine.UI;

public class EggCoinPurchaseButton : MonoBehaviour
{
    [SerializeField]
    private Egg.Rarity rarity;

    [SerializeField]
    private int cost;

    [SerializeField]
    private Text costText;

    void Start()
    {
        costText.text = cost + string.Empty;
    }

    void Update()
    {
    }

    public void BuyProduct()
    {
        AudioController.Play("UI_Select");
        // Coins are deducted before the hatch is attempted; a failed deduction only plays the fail
        // sound.
        if (Inventory.Currencies.Subtract(Inventory.CurrencyTypes.Coins, cost, true))
        {
            PurchaseEgg(rarity);
        }
        else
        {
            PurchaseFailed(string.Empty);
        }
    }

    private void PurchaseFailed(string _result)
    {
        AudioController.Play("UI_Fail");
    }

    public static void PurchaseEgg(Egg.Rarity _rarity)
    {
        Egg.Rarity rarity = _rarity;

        var characterToUnlock = CharacterArtLoader.GetRandomCharacterToUnlock(_rarity, out rarity);

        // A null or empty name means no character was returned, so the error popup is shown
        // instead.
        if (!string.IsNullOrEmpty(characterToUnlock))
        {
            CharacterUnlock.instance.PopulateUnlockedCharacter(characterToUnlock);
            PanelManager.Instance.DisableScreen(PanelID.MainNav);
            PanelManager.Instance.SwitchToScreen(PanelID.Shop, PanelID.UnlockFish);
            CharacterSelect.AddUnlockedCharacter(characterToUnlock, _rarity);
            AudioController.Play("UI_Purchase");
            AudioController.Play("UI_EggHatch");
        }
        else
        {
            PopupWindowUI.instance.PopupOrQueue(new PopupMessageBase.PopupInfo("Unkown error.", null, "An unknown error occured", "Okay!", PopupWindowContainer.PopupIDs.SingleOption, null, null));
            AudioController.Play("UI_Fail");
        }
    }
}
