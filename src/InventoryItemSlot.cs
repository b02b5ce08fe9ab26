/*
 * One inventory grid cell that shows an item's sprite and count and reacts to clicks, tooltips and
 * removal. SetItem binds an ItemInfo and subscribes to its removal event, which empties the cell
 * through SetEmpty when fired. A click tells the Inventory, the open character screen and the rune
 * inventory which item was picked, then shows the tooltip.
 */
using UnityEngine;

public class InventoryItemSlot : MonoBehaviour {
    public GameObject slotBox;
    public GameObject slotItem;
    public UISprite itemSprite;
    public UISprite slotBoxSprite;
    public UIButton slotBoxButton;
    public GameObject itemCount;
    public UILabel itemCountLabel;
    public GameObject selectBorder;
    public GameObject suitable;
    private ItemInfo itemInfo;
    private UIDragScrollView scroll;
    private bool isEmpty = true;

    public int slotIndex;
    
    void Start () {
        // Needs an active object at "/UI Root/InventoryView" with a UIScrollView. The added
        // component makes dragging on this cell scroll that view.
        scroll = slotBox.AddComponent<UIDragScrollView>();
        scroll.scrollView = GameObject.Find("/UI Root/InventoryView").gameObject.GetComponent<UIScrollView>();
        
    }

    // set item with image
    public void SetItem(ItemInfo item) {
        // The previous item is unsubscribed first, so removing it later cannot empty this slot,
        // and a second SetItem of the same item does not subscribe twice.
        if (itemInfo != null) itemInfo.removeItemEvent -= OnRemoveItemEvent;
        itemInfo = item;
        item.removeItemEvent += OnRemoveItemEvent;

        if (item.itemID == ItemID.None) {
            SetEmpty(true);
        }
        else {
            SetEmpty(false);
            // item image
            itemSprite.spriteName = item.sprite;

            // item count
            if ((item.itemType == ItemType.Equipment) && (item.GetCount() == 1)) {
                itemCount.SetActive(false);
            }
            else if ((item.itemType == ItemType.Rune) && (item.GetCount() == 1)) {
                itemCount.SetActive(false);
            }
            else {
                itemCount.SetActive(true);
            }

            UpdateItemCount();
        }
    }

    public ItemInfo GetItem()
    {
        // An emptied cell returns null even though itemInfo still holds the last item.
        if(IsEmpty()) return null;
        return itemInfo;
    }

    public void UpdateItemCount() {
        // Needs an item bound with SetItem first; itemInfo is null before that.
        itemCountLabel.text = itemInfo.GetCount().ToString();
    }

    public void DoUpgrade()
    {
        itemInfo.DoUpgrade();
        itemCountLabel.text = itemInfo.GetCount().ToString();
        // After an upgrade the count is shown whatever the item type or count.
        itemCount.SetActive(true);
    }

    public void ShowTooltip() {
        SingletonMono<ItemTooltip>.Instance.ShowTooltip(transform.position, itemInfo, this, 1.0f, 7);
    }

    private void OnRemoveItemEvent()
    {
        // Removes its own subscription before emptying, so the removed item no longer refers to
        // this cell.
        itemInfo.removeItemEvent -= OnRemoveItemEvent;
        RemoveItem();
    }

    public void RemoveItem() {
        SetEmpty(true);
    }

    public void IncreaseItem() {
        itemInfo.IncreaseItemCount();
        itemCountLabel.text = itemInfo.GetItemCount().ToString();
    }

    public bool IsEmpty() {
        return isEmpty;
    }

    public void SetEmpty(bool empty) {
        isEmpty = empty;
        // Emptying also resets the open character screen's slots to suitable and hides any item
        // tooltip.
        if (isEmpty) {
            if (SingletonMono<PopupCharacter>.Instance.IsOpen())
            {
                SingletonMono<PopupCharacter>.Instance.GetCurrentInventoryCharacter().SetSuitableItems();
            }
            SingletonMono<ItemTooltip>.Instance.DisapearTooltip();

            itemCount.SetActive(false);
            slotBox.SetActive(false);
            slotItem.SetActive(false);
        }
        else {
            slotBox.SetActive(true);
            slotItem.SetActive(true);
        }
    }

    public void OnClickItem() {
        // The inventory highlight is reset and this cell selected before the character screen
        // narrows its suitable slots to this item.
        SingletonMono<Inventory>.Instance.SetSuitableItems();
        SingletonMono<Inventory>.Instance.SetSelectSlot(this);
        SingletonMono<Inventory>.Instance.UpdateMenuButton(this, itemInfo);
        if(SingletonMono<PopupCharacter>.Instance.IsOpen()) 
        {
            SingletonMono<PopupCharacter>.Instance.GetCurrentInventoryCharacter().SetUnselectItems();
            SingletonMono<PopupCharacter>.Instance.GetCurrentInventoryCharacter().SelectSuitableItem(itemInfo);
        }
        SingletonMono<RuneInventory>.Instance.SetSuitableItems(itemInfo);
        SingletonMono<ItemTooltip>.Instance.ShowTooltip(transform.position, itemInfo, this, 1.0f, 7);
    }

    
    public void SetSelect(bool select)
    {
        if(select)
        {
            selectBorder.SetActive(true);
        }
        else
        {
            selectBorder.SetActive(false);
        }
    }
    public void SetSuitable(bool isSuitable)
    {
        // The suitable object is shown when isSuitable is false and hidden when it is true.
        if(isSuitable)
        {
            suitable.SetActive(false);
        }
        else
        {
            suitable.SetActive(true);
        }
    }
}
