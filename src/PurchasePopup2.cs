/*
 * Drives a jewel-price confirmation popup that several purchase flows share. ShowPopup pauses the
 * battle and remembers the caller. From the caller's type it works out the jewel price and the
 * question text. OnClickPurchase later branches on the same caller type: it spends jewels and
 * hands the purchase back to the caller, or opens the Purchase3 popup when jewels fall short.
 * OnClickClose undoes the pause and the UI mask, plays the close animation and raises
 * closePopupEvent. ShowPopup must run before either click handler, since both read the caller and
 * the amounts it stores.
 */
using UnityEngine;
using LitJson;

public class PurchasePopup2 : MonoBehaviour {

    /// <summary>
    /// Object that opened the popup. Its runtime type selects every branch in ShowPopup and
    /// OnClickPurchase, and null means the one-heart purchase.
    /// </summary>
    Object caller;
    public UILabel title;
    public UILabel content;
    public UISprite assetType;
    public UILabel amount;

    /// <summary>
    /// Jewel price computed in ShowPopup and shown in the amount label.
    /// </summary>
    long needAmount;
    long heartAmount;

    /// <summary>
    /// Gold on hand when an UpgradeButton opened the popup; on purchase this whole amount is spent
    /// alongside the jewels.
    /// </summary>
    long needToConsumeGold;

    public static event CloseEventHandler closePopupEvent;

    void Start() {
    }

    void Update() {

    }

    public void OnClickPurchase() {
        // A UnitItem does its own payment in DoPurchase, so no jewel check or spend happens here.
        // The popup is closed before that call.
        if (caller is UnitItem) {
            OnClickClose();
            GetUnitItem().DoPurchase();
        } else if (Singleton<DataManager>.Instance.IsConsumeableAsset(AssetType.Jewel, needAmount)) {
            Singleton<DataManager>.Instance.ConsumeAsset(AssetType.Jewel, needAmount);

            if (caller is CharacterButton) {
                //캐릭터 버튼
                GetCharacterButton().SetOpen();
            } else if (caller is UpgradeButton) {
                //에인션트 요정 업그레이드
                Singleton<DataManager>.Instance.ConsumeAsset(AssetType.Gold, needToConsumeGold);
                // Gold covers part of the upgrade cost and jewels cover the rest. Only after both
                // are spent is OnClickUpgrade called with true.
                GetUpgradeButton().OnClickUpgrade(true);
            } else if (caller is SkillItemButton) {
                //스킬
                GetSkillItem().DoPurchase();
            } else if (caller is PopupUpgrade) {
                //아이템 업그레이드 구매
                SingletonMono<PopupUpgrade>.Instance.DoPurchase();
            } else if (caller is PopupSynthesis) {
                //아이템 합성 구매
                SingletonMono<PopupSynthesis>.Instance.DoPurchase();
            } else if (caller is Inventory) {
                //인벤토리 칸 확장
                SingletonMono<Inventory>.Instance.DoExpand();
            } else if (caller is RuneInventory) {
                //룬 슬 확장
                SingletonMono<RuneInventory>.Instance.DoExpand();
            } else if (caller == null) {
                //하트 충전
                Singleton<DataManager>.Instance.IncreaseAsset(AssetType.Heart, heartAmount, AssetGainReason.ChangeInStore);
            }

            // Closing after the dispatch keeps caller set, so OnClickClose still sees a
            // PopupUpgrade caller.
            OnClickClose();
        } else {
            // Jewel shortfall: nothing is spent, this popup closes and Purchase3 takes over.
            OnClickClose();

            // A GameOverPopup caller loses focus before Purchase3 is shown.
            if (caller is GameOverPopup) {
                GetGameOverPopup().SetFocus(false);
            }

            //주얼리가 없을 때,
            SingletonMono<UIManager>.Instance.ShowPopup(PopupType.Purchase3);
        }
    }

    public void OnClickClose() {
        // With a PopupUpgrade caller, the UI camera mask and the battle pause are left as they
        // are.
        if (caller is PopupUpgrade) {
            //아무것도 하지 않는다
        } else {
            SingletonMono<UIManager>.Instance.SetUICameraEventMask(LayerType.UI);
            SingletonMono<GameManager>.Instance.SetPausePlayBattle(false);
        }

        GameObject popupObject = GameObject.Find("/UI Root/Popup/PopupPurchase2/Popup");
        SingletonMono<UIManager>.Instance.PopupAnimation(popupObject, PopupAnimationType.Close, 0.0f);

        // Listeners are notified on every close, whether it comes from a purchase or from the
        // close button.
        if (closePopupEvent != null) {
            closePopupEvent();
        }
    }

    public void ShowPopup(Object caller) {
        // The battle stays paused until OnClickClose resumes it, except for a PopupUpgrade caller,
        // whose close skips the resume.
        SingletonMono<GameManager>.Instance.SetPausePlayBattle(true);

        this.caller = caller;
        if (caller is CharacterButton) {
            needAmount = GetCharacterButton().GetNeedAmount();
            content.text = Locale.Text("Do you want to buy the slot?");
        } else if (caller is UpgradeButton) {
            // Worked example: needing 500 gold while holding 120 gives needGold 380, which is
            // converted to a jewel price. The 120 held is snapshotted below and spent on purchase.
            long needGold = GetUpgradeButton().GetNeedAmount() - Singleton<DataManager>.Instance.GetAsset(AssetType.Gold);
            needAmount = DataManager.GetJewelAmountByAsset(AssetType.Gold, needGold);
            content.text = string.Format(Locale.Text("Do you want to buy the {0} gold?"), needGold);

            needToConsumeGold = Singleton<DataManager>.Instance.GetAsset(AssetType.Gold);
        } else if (caller is UnitItem) {
            needAmount = GetUnitItem().GetNeedAmount();
            content.text = Locale.Text("Do you want to buy the character?");
        } else if (caller is SkillItemButton) {
            needAmount = GetSkillItem().GetNeedAmount();
            content.text = Locale.Text("Do you want to upgrade the skill?");
        } else if (caller is PopupUpgrade) {
            needAmount = SingletonMono<PopupUpgrade>.Instance.jewelAmountForBuy;
            content.text = Locale.Text("You have not enough items for the item upgrade.\r\nDo you want to buy them?");
        } else if (caller is PopupSynthesis) {
            needAmount = SingletonMono<PopupSynthesis>.Instance.jewelAmountForBuy;
            content.text = Locale.Text("You have not enough items for the item upgrade.\r\nDo you want to buy them?");
        } else if (caller is Inventory) {
            needAmount = SingletonMono<Inventory>.Instance.GetJewelAmountForSlotExpand();
            content.text = Locale.Text("Do you want to expand your inventory?");
        } else if (caller is RuneInventory) {
            needAmount = SingletonMono<RuneInventory>.Instance.GetJewelAmountForSlotExpand();
            content.text = Locale.Text("Do you want to expand your rune slot?");
        } else if (caller == null) {
            // A null caller buys exactly one heart, priced through
            // DataManager.GetJewelAmountByAsset.
            heartAmount = 1;
            needAmount = DataManager.GetJewelAmountByAsset(AssetType.Heart, heartAmount);
            content.text = Locale.Text("Do you want to buy the 1 heart?");
        }

        // The price icon always shows jewels, whatever the caller.
        assetType.spriteName = "jewel";
        amount.text = needAmount.ToString();

        GameObject popupObject = GameObject.Find("/UI Root/Popup/PopupPurchase2/Popup");
        SingletonMono<UIManager>.Instance.PopupAnimation(popupObject, PopupAnimationType.Open, 0.05f);
    }

    /// <summary>
    /// Each getter casts caller. Every use sits behind an is check on the same type, so the cast
    /// matches.
    /// </summary>
    CharacterButton GetCharacterButton() {
        return (CharacterButton)caller;
    }

    UpgradeButton GetUpgradeButton() {
        return (UpgradeButton)caller;
    }

    GameOverPopup GetGameOverPopup() {
        return (GameOverPopup)caller;
    }

    UnitItem GetUnitItem() {
        return (UnitItem)caller;
    }

    SkillItemButton GetSkillItem() {
        return (SkillItemButton)caller;
    }
}
