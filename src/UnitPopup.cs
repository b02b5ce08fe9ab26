/*
 * Runs the unit-slot popup. ShowPopup opens it only when the character popup is closed and at
 * least one enemy is alive. It then pauses battle, subscribes to purchase, confirm and long-touch
 * events, and selects a slot; OnClickClose removes those subscriptions. selectIndex names the slot
 * that UnitItem.SetFormation writes to. SetEmpty clears an occupied slot after confirmation or
 * opens a purchase popup for a locked one. An unassignment or a confirmed replacement sets
 * needToRestart, and then OnClickClose restarts the game instead of selecting a character or
 * repositioning units.
 */
using UnityEngine;

public class UnitPopup : SingletonMono<UnitPopup>
{
	/// <summary>
	/// Index of the selected slot. ShowPopup, DoUnselectedSlotItems and the unassign confirmation
	/// set it, and UnitItem.SetFormation assigns into it.
	/// </summary>
	public int selectIndex = 0;
	public UnitSlotItem[] slotItems;
	public GameObject popup;

	/// <summary>
	/// When set, SetEmpty skips its confirm popup and UnitItem.SetFormation assigns without asking;
	/// OnClickClose clears it after restarting.
	/// </summary>
	public bool needToRestart = false;

	/// <summary>
	/// The slot last passed to SetEmpty, or -1 before any call. After a purchase popup closes, that
	/// slot is selected again if it is now open.
	/// </summary>
	int emptyIndex = -1;
	public bool needReposition = false;

	private void OnClosePopupEvent()
	{
		PurchasePopup2.closePopupEvent -= OnClosePopupEvent;
		
		SetFocus(true);

		UpdateSlots();

		if(emptyIndex != -1 && Singleton<DataManager>.Instance.GetCharacterSlotData(emptyIndex, true).isOpen == true)
		{
			DoUnselectedSlotItems(slotItems[emptyIndex]);
			slotItems[emptyIndex].SetSelected(true);
		}
	}

	private void OnLongTouchEvent(Vector2 touchPos)
	{
		Camera uiCamera = SingletonMono<UIManager>.Instance.uiCamera.GetComponent<Camera>();
		Ray ray = uiCamera.ScreenPointToRay(touchPos);

		RaycastHit[] hits = Physics.RaycastAll(ray);

		int index = -1;

		for(int i=0; i<hits.Length; ++i)
		{
			UIDragScrollView dragScrollView = hits[i].transform.GetComponent<UIDragScrollView>();
			if(dragScrollView != null)
			{
				string name = hits[i].transform.name;
				// The slot index is the last character of the hit object's name, so only
				// single-digit indices work; a name ending in 3 gives slot 3, and with several
				// hits the last one wins.
				index = int.Parse(name.Substring(name.Length-1, 1));
			}
		}

		if(index != -1)
		{
			SetEmpty(index);
		}
	}

	/// <summary>
	/// Clears the first slot that holds unitID, and does nothing if no slot holds it.
	/// </summary>
	public void SetEmpty(UnitID unitID)
	{
		for(int i=0; i<Global.MAX_CHARACTER_SLOT; ++i)
		{
			if(Singleton<DataManager>.Instance.GetCharacterSlotData(i, true).allocatedUnitID == unitID)
			{
				SetEmpty(i);
				break;
			}
		}
	}

	/// <summary>
	/// An open slot with a unit asks for confirmation unless a restart is already pending. An open
	/// empty slot does nothing. A locked slot opens the purchase popup for the character button at
	/// the same index.
	/// </summary>
	public void SetEmpty(int index)
	{
		emptyIndex = index; // 클릭한 슬롯 인덱스 

		if(Singleton<DataManager>.Instance.GetCharacterSlotData(index, true).isOpen == true)
		{
			// 해제
			// 이 슬롯에 배치되어 있나
			if(Singleton<DataManager>.Instance.GetCharacterSlotData(emptyIndex, true).allocatedUnitID != 0)
			{	
				if(needToRestart == false)
				{
					ConfirmPopup.confirmPopupEvent += OnConfirmPopupEvent;
					SingletonMono<UIManager>.Instance.ShowConfirmPopup(ConfirmPopupType.UnallocateUnit);
				}
				else
				{
					OnConfirmPopupEvent(true);
				}
			}
		}
		else
		{
			// 구매
			CharacterButton charButton = SingletonMono<UIManager>.Instance.characterButtons[index];
			SingletonMono<UIManager>.Instance.ShowPopup(PopupType.Purchase2, charButton);
			PurchasePopup2.closePopupEvent += OnClosePopupEvent;
		}
	}

	private void OnConfirmPopupEvent(bool confirm)
	{
		ConfirmPopup.confirmPopupEvent -= OnConfirmPopupEvent;

		if(confirm)
		{
			selectIndex = emptyIndex;
			DoUnselectedSlotItems(slotItems[selectIndex]);
			// The slot is cleared in the data before UpdateSlots, so the redraw shows it empty and
			// each UnitItem works out Assign or Unassign again.
			Singleton<DataManager>.Instance.GetCharacterSlotData(emptyIndex, true).allocatedUnitID = UnitID.NONE;
			UpdateSlots();
			slotItems[selectIndex].SetSelected(true);
			SingletonMono<UnitPopup>.Instance.needToRestart = true;
		}

		// Pause is set again whether or not the player confirmed.
		SingletonMono<GameManager>.Instance.SetPausePlayBattle(true);
	}

	public void SetFocus(bool focus)
	{
		if(focus)
		{
			SingletonMono<UIManager>.Instance.SetUICameraEventMask(LayerType.Popup);
			// Unfocusing only lowers the popup to the UI layer and leaves the camera event mask as
			// it was.
			Util.SetLayer(popup.transform, LayerType.Popup);
			SingletonMono<GameManager>.Instance.SetPausePlayBattle(true);
		}
		else
		{
			Util.SetLayer(popup.transform, LayerType.UI);
		}
	}

	public void UpdateSlots()
	{
		for(int i=0; i<Global.MAX_CHARACTER_SLOT; ++i)
		{
			SlotData data = Singleton<DataManager>.Instance.GetCharacterSlotData(i, true);

			if(data.isOpen == false)
			{
				slotItems[i].SetOpen(false);
				continue;
			}
			
			slotItems[i].SetOpen(true);
			
			// An allocatedUnitID of 0 means an empty slot, so its background and portrait are
			// hidden.
			if(data.allocatedUnitID == 0)
			{
				slotItems[i].SetEnable(false);
			}
			else
			{
				slotItems[i].SetEnable(true);
				slotItems[i].SetPortrait( Singleton<DataManager>.Instance.GetCharacterData(data.allocatedUnitID, true).unitPortrait );
			}
		}

		UpdateUnitItems();
	}

	public void UpdateUnitItems()
	{
		// 유닛아이템 전부 버튼 업데이트
		for(int i=0; i<SingletonMono<UIManager>.Instance.unitItems.Count; ++i)
		{
			SingletonMono<UIManager>.Instance.unitItems[i].UpdateButton();
		}
	}

	public void ShowPopup(int index = -1)
	{
		// Tutorial hints are hidden even when the checks below keep the popup closed.
		SingletonMono<Tutorial>.Instance.Disappear();

		if(SingletonMono<PopupCharacter>.Instance.IsOpen() == true)
			return;

		if(SingletonMono<UnitManager>.Instance.GetEnemyAliveCount() < 1)
			return;

		popup.SetActive(true);

		GameObject obj = GameObject.Find("/UI Root/Popup/PopupUnit/Popup");
		SingletonMono<UIManager>.Instance.PopupAnimation(obj, PopupAnimationType.Open, 0.05f);

		PurchasePopup2.closePopupEvent += OnClosePopupEvent;
		PurchasePopup3.closePopupEvent += OnClosePopupEvent;
		ConfirmPopup.closePopupEvent += OnClosePopupEvent;

		DeviceManager.longTouchEvent += OnLongTouchEvent;

		UpdateSlots();
		SetFocus(true);

		// Passing null clears every selection and leaves selectIndex unchanged; it is set just
		// below.
		DoUnselectedSlotItems(null);

		if(index == -1)
		{
			selectIndex = SingletonMono<UIManager>.Instance.GetSelectedCharacterButtonIndex();
		}
		else
		{
			selectIndex = index;
		}

		SingletonMono<GameManager>.Instance.SetPausePlayBattle(true);

		slotItems[selectIndex].SetSelected(true);
	}

	public void DoUnselectedSlotItems(UnitSlotItem item)
	{
		for(int i=0; i<Global.MAX_CHARACTER_SLOT; ++i)
		{
			slotItems[i].SetSelected(false);

			// This also records item's position as selectIndex, so callers pass the slot they are
			// about to select.
			if(slotItems[i] == item)
			{
				selectIndex = i;
			}
		}

		UpdateUnitItems();
	}

	void OnCloseConfirm()
	{
		ConfirmPopup.closePopupEvent -= OnCloseConfirm;

		SetFocus(true);
	}

	public void OnClickClose(bool selectCharacterButton = true)
	{
		// Closing is refused while every slot is empty, and when the warning closes, focus returns
		// to this popup.
		if(Singleton<DataManager>.Instance.CheckAllSlotEmpty() == true)
		{
			SingletonMono<UIManager>.Instance.ShowConfirmPopup(ConfirmPopupType.CantAllSlotEmpty);
			ConfirmPopup.closePopupEvent += OnCloseConfirm;
			return;
		}

		SetFocus(false);

		PurchasePopup2.closePopupEvent -= OnClosePopupEvent;
		PurchasePopup3.closePopupEvent -= OnClosePopupEvent;
		ConfirmPopup.closePopupEvent -= OnClosePopupEvent;

		DeviceManager.longTouchEvent -= OnLongTouchEvent;

		SingletonMono<GameManager>.Instance.SetPausePlayBattle(false);

		// A pending restart takes the place of the character-button selection and the
		// repositioning; the flag is cleared before the restart.
		if(needToRestart == true)
		{
			needToRestart = false;

			SingletonMono<GameManager>.Instance.DoRestart();
			SingletonMono<UIManager>.Instance.UpdateView();
		}
		else
		{
			if(selectCharacterButton == true ){
				if( Singleton<DataManager>.Instance.GetCharacterData(selectIndex) != null && Singleton<DataManager>.Instance.GetCharacterData(selectIndex).allocatedUnit != null ){
					SingletonMono<UIManager>.Instance.SetSelectCharacterButton(selectIndex);
					SingletonMono<UIManager>.Instance.ShowMenu(GameMenu.Stat);
				}
			}

			if(needReposition == true)
			{
				// 스왑시 재배치
				SingletonMono<UnitManager>.Instance.Reposition();
			}
		}

		// Data is marked for saving and the character buttons are refreshed on every close path.
		Singleton<DataManager>.Instance.userData.SetNeedToSave();
		SingletonMono<UIManager>.Instance.SetUpdateSelectCharacterButton();

		GameObject obj = GameObject.Find("/UI Root/Popup/PopupUnit/Popup");
		SingletonMono<UIManager>.Instance.PopupAnimation(obj, PopupAnimationType.Close, 0f);

	}
}
