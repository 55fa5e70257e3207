/*
 * Sells a random character of a set rarity for coins. Awake fills in the cost label, and Purchase
 * spends the coins first and then branches on the character lookup: on success it fills in and
 * opens the unlock screen and records the unlock, and it shows a failure popup when the lookup
 * returns another rarity or an empty ID.
 */
using UnityEngine;
using UnityEngine.UI;

//蛋的购买
public class EggPurchase : MonoBehaviour
{
    [SerializeField] private Egg.Rarity rarityToUnlock;
    [SerializeField] private Text costText;
    [SerializeField] private int coinCost = 100;

    private void Awake()
    {
        costText.text = coinCost.ToString();
    }

    //购买
    public void Purchase()
    {
        //花费金币
        if (Inventory.Currencies.Subtract(Inventory.CurrencyTypes.Coins, coinCost, false))
        {
            // Seeded with the wanted rarity; the lookup overwrites it through its out parameter.
            Egg.Rarity outrarity = rarityToUnlock;
            string characterId = CharacterArtLoader.GetRandomCharacterToUnlock(rarityToUnlock, out outrarity); //随机获取一个角色ID
            // A different rarity coming back is read as the player already owning every character
            // of the wanted rarity.
            if (rarityToUnlock != outrarity)
            {
                PopupWindowUI.instance.PopupOrQueue(new PopupMessageBase.PopupInfo("Failed", null,
                    "You already own all of the characters of this rarity", "Okay!",
                    PopupWindowContainer.PopupIDs.SingleOption, null, null));
                AudioController.Play("UI_Fail"); //音效
            }
            else if (string.IsNullOrEmpty(characterId) == false) //鱼有正常的ID
            {
                CharacterUnlock.instance.PopulateUnlockedCharacter(characterId);
                // Hides the bottom navigation and switches the shop to the unlock panel, after the
                // unlocked character has been filled in.
                PanelManager.Instance.DisableScreen(PanelID.MainNav); //关闭底部菜单
                PanelManager.Instance.SwitchToScreen(PanelID.Shop, PanelID.UnlockFish); //开启解锁UI
                CharacterSelect.AddUnlockedCharacter(characterId, rarityToUnlock);//添加解锁

                AudioController.Play("UI_Purchase");//声音：购买鱼1
                AudioController.Play("UI_EggHatch");//声音:解锁声音
            }
            else
            {
                PopupWindowUI.instance.PopupOrQueue( new PopupMessageBase.PopupInfo("Unkown error.", null, 
                    "An unknown error occured", "Okay!", 
                    PopupWindowContainer.PopupIDs.SingleOption, null, null));
                AudioController.Play("UI_Fail");
            }
        }
    }
}
