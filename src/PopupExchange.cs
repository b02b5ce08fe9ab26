/*
 * Trades a stack of the inventory's selected material for one Gem. Show takes
 * Inventory.Instance.selectedItemInfo, sets how many units one exchange costs from the material
 * id, and displays the owned count. OnClickExchange checks the count and free space, consumes the
 * cost, adds the gem and then refreshes the count.
 */
using UnityEngine;

public class PopupExchange : SingletonMono<PopupExchange>
{
    /// <summary>
    /// Units consumed per gem, set by Show for six known materials.
    /// </summary>
    int needCount = 40;

    public UILabel reagentCount;
    public UILabel needCountLabel;
    public UILabel buttonLabel;
    public UISprite sourceIcon;

    ItemInfo item;

    public void Show()
    {
        // button label
        buttonLabel.text = Locale.Text("Exchange");

        GameObject go = GameObject.Find("/UI Root/Popup/PopupExchange/Popup");
        UIManager.Instance.PopupAnimation(go, PopupAnimationType.Open, 0f);

        // The selected inventory item must be set before Show, because its sprite is read right
        // away.
        item = Inventory.Instance.selectedItemInfo;
        sourceIcon.spriteName = item.sprite;

        // Costs are 40 for Essence1, 20 for Wood1, Linen1 or Ore1, and 10 for Reagent1 or
        // Substance1. Any other id keeps the cost left from the previous Show, which is 40 the
        // first time.
        if (item.itemID == ItemID.Essence1)
        {
            needCount = 40;
        }
        else if (item.itemID == ItemID.Wood1)
        {
            needCount = 20;
        }
        else if (item.itemID == ItemID.Linen1)
        {
            needCount = 20;
        }
        else if (item.itemID == ItemID.Ore1)
        {
            needCount = 20;
        }
        else if (item.itemID == ItemID.Reagent1)
        {
            needCount = 10;
        }
        else if (item.itemID == ItemID.Substance1)
        {
            needCount = 10;
        }

        needCountLabel.text = "X " + needCount.ToString();
        
        UpdateInfo();
    }

    public void Close()
    {
        GameObject go = GameObject.Find("/UI Root/Popup/PopupExchange/Popup");
        UIManager.Instance.PopupAnimation(go, PopupAnimationType.Close, 0f);

        ItemTooltip.Instance.DisapearTooltip();

        // 400 아이템의 경우에는 네트워크 지연에 의해 인벤토리 데이타가 복사되지 않아, 서버에 강제 저장을 하도록 함.
        Singleton<DataManager>.Instance.userData.ForceSaveToServer();
    }

    void UpdateInfo()
    {
        reagentCount.text = Inventory.Instance.GetItemCount(item.itemID).ToString();
    }

    public void OnClickExchange()
    {
        // With 15 Reagent1 and a cost of 10 this check passes and the exchange leaves 5, so a
        // second click fails here.
        if (Inventory.Instance.GetItemCount(item.itemID) < needCount)
        {
            GameTooltip.Instance.Show(GameTooltipType.GetItem, Locale.Text("You have not enough the source."));
        }
        else
        {
            ItemInfo result = Singleton<ItemData>.Instance.GetItem(ItemID.Gem);
            // Space is checked before anything is consumed, so a full inventory costs the player
            // nothing.
            if (Inventory.Instance.CheckCanAdd(result))
            {
                Inventory.Instance.ConsumeItem(item.itemID, needCount);
                Inventory.Instance.AddItem(result);
            }
            else
            {
                GameTooltip.Instance.Show(GameTooltipType.GetItem, Locale.Text("Inventory is full. You have to make\r\nan empty slot on your inventory."));
            }
        }

        // Runs on every branch, so the count label matches the inventory after success or failure.
        UpdateInfo();
    }
}
