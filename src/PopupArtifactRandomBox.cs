/*
 * Opens a popup listing the equipment items that GetItemListExExclude returns for Artifact quality
 * and EquipmentType.Weapon, building one RandomItemInfo row per frame. Close hides the popup, and
 * both paths hide any item tooltip.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PopupArtifactRandomBox : SingletonMono<PopupArtifactRandomBox> {
	
	public UIGrid grid;
	
	public void Show()
	{
		SingletonMono<ItemTooltip>.Instance.DisapearTooltip();
		
		Util.DestroyChild(grid.transform);
		var popup = GameObject.Find("/UI Root/Popup/PopupArtifactRandomBox/Popup");
		SingletonMono<UIManager>.Instance.PopupAnimation(popup, PopupAnimationType.Open);
		// Stopping earlier loads first keeps a previous coroutine from adding rows to the grid
		// that was just cleared.
		StopAllCoroutines();
		StartCoroutine(coLoadItem());
	}
	
	IEnumerator coLoadItem()
	{
		var list = Singleton<ItemData>.Instance.GetItemListExExclude(ItemType.Equipment, ItemQuality.Artifact, EquipmentType.Weapon);
		for(var i=0 ; i<list.Count ; i++)
		{
			var go = Util.CreateGameObject(GamePrefabType.UI, "RandomItemInfo");
			go.transform.parent = grid.transform;
			go.transform.localScale = new Vector3(1,1,1);
			go.transform.localPosition = Vector3.zero;
			go.name = "Item" + i;
			go.layer = (int)LayerType.Popup;
			var item = go.GetComponent<RandomItemInfo>();
			item.SetData(list[i]);
			grid.Reposition();
			// One row is added per frame, and the grid is repositioned after each so rows appear
			// in place as they load.
			yield return null;
		}
	
	}
	
	public void Close()
	{
		SingletonMono<ItemTooltip>.Instance.DisapearTooltip();
	
		var popup = GameObject.Find("/UI Root/Popup/PopupArtifactRandomBox/Popup");
		SingletonMono<UIManager>.Instance.PopupAnimation(popup, PopupAnimationType.Close);
	}
}
