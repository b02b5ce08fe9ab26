/*
 * Asks the player to confirm selling items, shows the gold the sale would bring, and reports the
 * answer through the static confirmPopupEvent. The toggle switches between the default set of
 * items and all gear in the inventory, and each change recomputes the gold.
 */
using UnityEngine;

public class PopupConfirmItemSell : SingletonMono<PopupConfirmItemSell>
{
    public UILabel content;
    public UILabel buttonTitle;
    public UIToggle toggle;
    public UILabel toggleTitle;
    public UILabel gold;

    public int amount;

    public void Show() 
    {
        // Each opening starts with the toggle off, so the gold first shown is for the default set.
        toggle.value = false;

        toggleTitle.text = Locale.Text("All gears in the inventory");
        content.text = Locale.Text("Do you want to sell the items?");
        buttonTitle.text = Locale.Text("Item Sell");

		if(DataManager.language == SystemLanguage.Korean)
		{
			toggle.transform.localPosition = new Vector3(-81.67f, -79.0f, 0);
		}
		else if(DataManager.language == SystemLanguage.Japanese)		
		{
			toggle.transform.localPosition = new Vector3(-118.8f, -79.0f, 0);
		}
		else
		{
			toggle.transform.localPosition = new Vector3(-107.5f, -79.0f, 0);
		}

        ChangeGold();

		GameObject target = GameObject.Find("/UI Root/Popup/PopupConfirmItemSell/Popup");
		SingletonMono<UIManager>.Instance.PopupAnimation(target, PopupAnimationType.Open);

        // After half a second, input moves to this popup and the battle pauses. Closing cancels
        // the call if it is still pending.
        Invoke("SetFocus", 0.5f);
    }

    void SetFocus()
    {
        SingletonMono<UIManager>.Instance.SetUICameraEventMask(LayerType.Popup);
        Util.SetLayer(GameObject.Find("UI Root").transform, LayerType.UI);
        Util.SetLayer(GameObject.Find("/UI Root/Popup/PopupConfirmItemSell").transform, LayerType.Popup); 
        SingletonMono<GameManager>.Instance.SetPausePlayBattle(true);
    }

    public void OnClickItemSell()
    {
        // OnClose already raises the event with false, so listeners get false and then true when a
        // sale is confirmed.
        OnClose();
        if(confirmPopupEvent != null)  confirmPopupEvent(true);
    }
    
    public void OnValueChange()
    {
        Debug.Log("toggle.value:" + toggle.value);
        ChangeGold();
    }

    public void ChangeGold()
    {
        // The amount stays in the public field, so it matches the gold shown.
        amount = SingletonMono<Inventory>.Instance.GetGoldAmoutForSell(toggle.value);
		gold.text = Util.GetNumberFormat(amount);
    }
    
    public void OnClose() 
    {
        CancelInvoke("SetFocus");
		GameObject target = GameObject.Find("/UI Root/Popup/PopupConfirmItemSell/Popup");
		SingletonMono<UIManager>.Instance.PopupAnimation(target, PopupAnimationType.Close);
        if(confirmPopupEvent != null)  confirmPopupEvent(false);
    }
    
    public static event ConfirmEventHandler confirmPopupEvent;
}
