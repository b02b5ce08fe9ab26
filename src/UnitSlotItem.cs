/*
 * One slot cell in UnitPopup: it shows a lock cover, a portrait and a selection border, and
 * selecting it refreshes every UnitItem in UIManager.unitItems.
 */
using UnityEngine;

public class UnitSlotItem : MonoBehaviour
{
	public UnitID unitID;
	public UISprite portrait;
	public GameObject background;
	public GameObject selectBorder;
	public bool isSelected = false;
	public GameObject close;
	public int index;

	void Start ()
	{
	}
	
	void Update ()
	{
	}

	void OnEnable()
	{
		// Applies the stored selection again whenever the cell is enabled, so the border matches
		// isSelected.
		SetSelected(isSelected);
	}

	public void SetPortrait(string s)
	{
		portrait.spriteName = s;
	}
	
	public void SetSelected(bool selected)
	{
		isSelected = selected;
		selectBorder.gameObject.SetActive(isSelected);

		if(selected == true)
		{
			// 유닛아이템 전부 타이틀 업데이트
			for(int i=0; i<SingletonMono<UIManager>.Instance.unitItems.Count; ++i)
			{
				SingletonMono<UIManager>.Instance.unitItems[i].UpdateItem();
			}
		}
	}

	public void OnClickSlot()
	{
		// Locked slots ignore clicks. Otherwise the popup clears all selections and records this
		// slot's index before this cell is highlighted.
		if(Singleton<DataManager>.Instance.GetCharacterSlotData(index, true).isOpen == false)
			return;
		
		SingletonMono<UnitPopup>.Instance.DoUnselectedSlotItems(this);
		SetSelected(true);
	}

	public void SetEnable(bool enable)
	{
		background.SetActive(enable);
		portrait.gameObject.SetActive(enable);
	}

	public void SetOpen(bool open)
	{	
		close.SetActive(!open);
	}
}
