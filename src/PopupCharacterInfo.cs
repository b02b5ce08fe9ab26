/*
 * Fills a character info popup with the portrait, name, class and stat bonus text, opens it, and
 * builds a vertical list of the character's skills in a coroutine. Show stores the data that
 * coSetSkillView reads later. Close raises the static closePopupEvent so listeners learn that the
 * popup has gone.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PopupCharacterInfo : SingletonMono<PopupCharacterInfo> {
	public GameObject popup;
	public UISprite portrait;
	public UILabel name;
	public UILabel classInfo;
	public UILabel statBonus;
	public GameObject skillView;
	
	private CharacterData charData;
	
	public void Show(CharacterData data) {
		charData = data;
		portrait.spriteName = data.unitPortrait;
		name.text = data.unitName;
		classInfo.text = string.Format("{0}({1})", data.unitClassName, data.unitTypeName);
		statBonus.text = string.Format("{0}:{1}", Locale.Text("Bonus Stat"), data.GetStatBonusText());
		
		GameObject target = GameObject.Find("/UI Root/Popup/PopupCharacterInfo/Popup");
		SingletonMono<UIManager>.Instance.PopupAnimation(target, PopupAnimationType.Open, 0);

		SetSkillView();
	}
	
	void SetSkillView() {
		StartCoroutine(coSetSkillView());
	}
	
	/// <summary>
	/// Rebuilds the skill list from scratch each time. Old children are removed, the scroll panel's
	/// clip offset and position are reset to the top, and a fresh grid with 85-unit rows is made.
	/// </summary>
	IEnumerator coSetSkillView() {
		Util.DestroyChild(skillView.transform);
		
		UIPanel panel = skillView.GetComponent<UIPanel>();
		panel.clipOffset = new Vector2(0, -101.32f);
		panel.transform.localPosition = new Vector3(0, 2.3f, 0);
        
        GameObject gridObject = new GameObject();
		UIGrid grid = gridObject.AddComponent<UIGrid>();
		gridObject.transform.parent = skillView.transform;
       	gridObject.name = "Grid";
		grid.transform.localPosition = new Vector3(21.06f, 0, 0);
		grid.transform.localScale = new Vector3(1, 1, 1);
        grid.cellWidth = 309.56f;
		grid.cellHeight = 85;		
		grid.arrangement = UIGrid.Arrangement.Vertical;
		grid.sorting = UIGrid.Sorting.Alphabetic;
		grid.animateSmoothly = false;
		grid.hideInactive = false;
		
		// Waits one frame after the grid is made and before any skill item is added.
		yield return null;
        
        List<SkillDataInfo> list = charData.skillList;
		// With no skill list, the coroutine ends here, so the camera mask and layer changes below
		// do not happen.
		if(list == null) yield break;
		
        for(int i = 0; i < list.Count; i ++) {
			GameObject go = Util.CreateGameObject(GamePrefabType.UI, "SkillItemInfo");
            go.transform.parent = gridObject.transform;
            go.transform.localScale = new Vector3(1, 1, 1);
            // Item i starts at y = i * 85, for example 170 for the third item. Reposition then
            // lays the items out by the grid's own rules.
            go.transform.localPosition = new Vector3(0, i * grid.cellHeight, 0);
            go.name  = "Item" + i;

            SkillItemInfo skillItem = go.GetComponent<SkillItemInfo>();
            skillItem.SetSkillData(list[i]);
            grid.Reposition();
        }
		grid.Reposition();
		
		// Camera events go to the Popup layer only. All of UI Root is set to UI first, and then
		// this popup alone is put on the Popup layer.
		SingletonMono<UIManager>.Instance.SetUICameraEventMask(LayerType.Popup);
		Util.SetLayer(GameObject.Find("UI Root").transform, LayerType.UI);
		Util.SetLayer(popup.transform, LayerType.Popup); 
		
		yield return null;
	}
	 
	public void Close() {
		GameObject target = GameObject.Find("/UI Root/Popup/PopupCharacterInfo/Popup");
		SingletonMono<UIManager>.Instance.PopupAnimation(target, PopupAnimationType.Close, 0);
		
		// Raised only after the close animation has been started.
		if (closePopupEvent != null) closePopupEvent();
	}
	
	public static event CloseEventHandler closePopupEvent;
}
