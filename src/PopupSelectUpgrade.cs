/*
 * Lets the player choose between enchanting and synthesizing an item. Show resets both toggles and
 * enables each button from the item's own checks. A click sets its toggle, waits 0.2 seconds,
 * closes this popup and opens the matching upgrade or synthesis popup with the same item.
 */
using UnityEngine;

public class PopupSelectUpgrade : SingletonMono<PopupSelectUpgrade> {
	
	public UILabel labelEnchant;
	public UILabel labelSynthesis;
	public UIToggle enchant;
	public UIToggle synthesis;
	
	public UIButton enchantButton;
	public UIButton synthesisButton;
	
	ItemInfo itemInfo;
	
	// Open popup
	public void Show(ItemInfo itemInfo) {
		this.itemInfo = itemInfo;
		
		enchant.value = false;
		synthesis.value = false;
		
		labelEnchant.text = Locale.Text("Item Enchant");
		labelSynthesis.text = Locale.Text("Item Synthesis");
		
		enchantButton.isEnabled = itemInfo.CanEnchant();
		synthesisButton.isEnabled = itemInfo.CanSynthesis();
		
		GameObject popup = GameObject.Find("/UI Root/Popup/PopupSelectUpgrade/Popup");
		SingletonMono<UIManager>.Instance.PopupAnimation(popup, PopupAnimationType.Open);
	}
	
	public void OnClickEnchant() {
		enchant.value = true;
		// The short delay lets the toggle state show before the popup closes.
		Invoke("OpenEnchant", 0.2f);
	}
	
	void OpenEnchant() {
		Close();
		// Inventory's handler is attached to the static event before the upgrade popup opens, so
		// it is subscribed while that popup is up.
		PopupUpgrade.confirmPopupEvent += SingletonMono<Inventory>.Instance.OnConfirmUpgrade;
		SingletonMono<PopupUpgrade>.Instance.Open(itemInfo);
	}
	
	public void OnClickSynthesis() {
		synthesis.value = true;
		
		Invoke("OpenSynthesis", 0.2f);
	}
	
	void OpenSynthesis() {
		Close();
		SingletonMono<PopupSynthesis>.Instance.Show(itemInfo);
	}
	
	public void Close() {
		enchant.value = false;
		synthesis.value = false;
		
		GameObject popup = GameObject.Find("/UI Root/Popup/PopupSelectUpgrade/Popup");
		SingletonMono<UIManager>.Instance.PopupAnimation(popup, PopupAnimationType.Close);
	}
}
