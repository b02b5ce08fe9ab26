/*
 * Shows a selectable list of SynthesisItem entries built from item data under a grid. SetItems
 * clears the grid and starts a coroutine that adds one entry every 0.1 seconds and marks the first
 * as selected. Show and Close only toggle the popup, and isShow keeps a second Show from replaying
 * the open animation.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public class PopupSelectItem : SingletonMono<PopupSelectItem> {
	
	public UIGrid grid;
	bool isShow;
	
	List<SynthesisItem> itemList = new List<SynthesisItem>();
	
	ItemInfo selectedItem;
	
	// Open popup
	public void Show(ItemInfo selectedItem) {
		// A repeated Show while the popup is open is ignored until Close clears the flag.
		if (isShow)
			return;
		
		isShow = true;
		this.selectedItem = selectedItem;
		
		GameObject popup = GameObject.Find("/UI Root/Popup/PopupSelectItem/Popup");
		SingletonMono<UIManager>.Instance.PopupAnimation(popup, PopupAnimationType.Open);
	}
	
	public void SetUnselect() {
		
		for (int i = 0; i < itemList.Count; ++i) {
			// Only the first entry holding the item passed to Show is cleared.
			if (itemList[i].item == selectedItem) {
				itemList[i].SetSelected(false);
				break;
			}
		}
	}
	
	public void Close() {
		isShow = false;
		
		GameObject popup = GameObject.Find("/UI Root/Popup/PopupSelectItem/Popup");
		SingletonMono<UIManager>.Instance.PopupAnimation(popup, PopupAnimationType.Close);
	}
	
	public void SetItems(List<ItemInfo> itemList) {
		
		// An unfinished earlier fill is stopped and old entries are destroyed and the list cleared
		// before the coroutine refills both, so stale entries never remain.
		StopAllCoroutines();
		Util.DestroyChild(grid.transform, false);
		this.itemList.Clear();
		
		StartCoroutine(coSetItems(itemList));
	}
	
	IEnumerator coSetItems(List<ItemInfo> itemList) {
		
		for (int i = 0; i < itemList.Count; ++i) {
			GameObject go = Util.CreateGameObject(GamePrefabType.UI, "SynthesisItem");
			
			go.transform.parent = grid.transform;
			go.transform.localScale = new Vector3(1f, 1f, 1f);
			go.transform.localPosition = Vector3.zero;
			go.name = "Item" + i.ToString();
			go.layer = (int)Layer.UI;
			
			SynthesisItem item = go.GetComponent<SynthesisItem>();
			item.SetData(itemList[i]);
			
			if (i == 0) {
				item.SetSelected(true);
			}
			
			this.itemList.Add(item);
			
			// Entries appear one at a time, and the grid is laid out again after each wait so the
			// new child gets its position.
			yield return new WaitForSeconds(0.1f);
			
			grid.Reposition();
		}
	}
}
