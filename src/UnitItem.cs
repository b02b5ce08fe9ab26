/*
 * Shows one character entry in the unit list. SetItem fills the entry from a CharacterData and
 * registers it in UIManager.unitItems, after which UnitPopup and UnitSlotItem refresh it through
 * UpdateButton and UpdateItem. The button shows Hire until the character is bought with jewels.
 * After that it reads Assign or Unassign, depending on whether an open slot already holds this
 * unit. Assigning writes into the slot given by UnitPopup.selectIndex. Replacing a different unit
 * first asks through a confirm popup whose yes sets UnitPopup.needToRestart, and from then on
 * assignments change only the slot data and leave unit creation to the restart when UnitPopup
 * closes.
 */
using UnityEngine;

public class UnitItem : MonoBehaviour
{
	public UISprite portrait;
	public UISprite unitIcon1;
	public UISprite unitIcon2;
	public GameObject purchaseButton;
	public GameObject setFormationButton;

	public UILabel amount;
	public UILabel unitName;
	public UILabel unitClass;
	public UILabel bonusAttackPower;
	public UILabel totalAttackPower;

	/// <summary>
	/// Set by SetItem; UpdateItem, UpdateButton and the click handlers all read it, so SetItem must
	/// run before them.
	/// </summary>
	public CharacterData characterData;

	public UILabel itemTitle;
	public UILabel purchaseTitle;
	public UILabel unitInfo;

	void Start ()
	{
		Util.AddClickEvent(setFormationButton, "OnClickSetFormation");
		Util.AddClickEvent(purchaseButton, "OnClickPurchase");
		purchaseTitle.text = Locale.Text("Hire")+":";
		unitInfo.text = Locale.Text("Info");
	}
	
	void Update ()
	{
	}

	public void OnClickInfo()
	{
		PopupCharacterInfo.closePopupEvent += OnClosePopupEvent;
		SingletonMono<PopupCharacterInfo>.Instance.Show(characterData);
	}

	void OnClosePopupEvent()
	{
		PopupCharacterInfo.closePopupEvent -= OnClosePopupEvent;
		// SetFocus is called by name through Invoke, so renaming it breaks this call without a
		// compile error.
		Invoke("SetFocus", 0.5f);
	}

	void SetFocus()
	{
		SingletonMono<UIManager>.Instance.SetUICameraEventMask(LayerType.Popup);
		// The whole UI Root is first lowered to the UI layer, and then only PopupUnit is raised to
		// the Popup layer that the camera mask accepts.
		Util.SetLayer(GameObject.Find("UI Root").transform, LayerType.UI);

		GameObject unitPopup = GameObject.Find("/UI Root/Popup/PopupUnit");
		Util.SetLayer(unitPopup.transform, LayerType.Popup);
	}

	public void OnClickSetFormation()
	{
		// The mode is read back from the title that UpdateButton wrote, so one button both assigns
		// and unassigns.
		if(itemTitle.text == Locale.Text("Unassign Unit"))
		{
			SingletonMono<UnitPopup>.Instance.SetEmpty( characterData.unitID );
		}
		else
		{
			SetFormation(true);
		}
	}

	/// <summary>
	/// check is true for a direct click and false when called again from the confirm popup.
	/// Example: the slot holds another unit, check is true and needToRestart is false, so the
	/// confirm popup opens; yes sets needToRestart and calls this again with check false, which
	/// writes the slot without creating a unit.
	/// </summary>
	public void SetFormation(bool check)
	{
		bool checkNeedToRestart = true;
		int currentSelectedButtonIndex = SingletonMono<UnitPopup>.Instance.selectIndex;
		SlotData slotData = Singleton<DataManager>.Instance.GetCharacterSlotData(currentSelectedButtonIndex, true);

		if(slotData.allocatedUnitID == 0 || check == false || SingletonMono<UnitPopup>.Instance.needToRestart == checkNeedToRestart)
		{
			// 해당 위치 비워있으면 배치, 동일 캐릭터 교체면 배치, 다른 캐릭터 배치 (다른 캐릭터 교체) 여부를 묻는 팝업이 출력되고 예를 클릭하면 다시 호출하는 것이므로 배치
			slotData.SetAllocateUnitID( characterData.unitID );

			UpdateButton();
			// A unit is created right away only for a direct assignment while no restart is
			// pending; otherwise the restart on close rebuilds the units.
			if( check && SingletonMono<UnitPopup>.Instance.needToRestart != checkNeedToRestart )
			{
				SingletonMono<UnitManager>.Instance.CreateUnit(characterData.unitID, UnitAttribute.Ally, characterData.unitType );
				SingletonMono<UIManager>.Instance.UpdateCharacterButtons();
			}
			
			SingletonMono<UnitPopup>.Instance.UpdateSlots();
		}
		else
		{
			ConfirmPopup.confirmPopupEvent += OnConfirmPopupEvent;
			SingletonMono<UnitPopup>.Instance.SetFocus(false);
			SingletonMono<UIManager>.Instance.ShowConfirmPopup(ConfirmPopupType.AllocateUnit);
		}

		// Set on every path, including the one that only opens the confirm popup, so a close
		// without restart calls UnitManager.Reposition.
		SingletonMono<UnitPopup>.Instance.needReposition = true;
	}
	
	void OnConfirmPopupEvent(bool confirm)
	{
		// The handler removes itself first, so each confirm answer is handled only once.
		ConfirmPopup.confirmPopupEvent -= OnConfirmPopupEvent;

		if (confirm)
		{
			SingletonMono<UnitPopup>.Instance.needToRestart = true;
			SetFormation(false);
		}
	}

	public void OnClickPurchase()
	{
		SingletonMono<UIManager>.Instance.ShowPopup(PopupType.Purchase2, this);
	}

	public void DoPurchase()
	{
		// The cost is characterData.needAmount jewels. When the player can't afford it, the
		// Purchase3 popup opens, and a yes there closes UnitPopup without selecting a character
		// button.
		if (Singleton<DataManager>.Instance.IsConsumeableAsset(AssetType.Jewel, GetNeedAmount()) == true)
		{
			Singleton<DataManager>.Instance.ConsumeAsset(AssetType.Jewel, GetNeedAmount());
			characterData.purchased = true;
			
			UpdateItem();
			UpdateButton();
		}
		else
		{
			PurchasePopup3.confirmPopupEvent += OnStoreConfirmPopupEvent;
			SingletonMono<UIManager>.Instance.ShowPopup(PopupType.Purchase3, null);
		}
	}

	void OnStoreConfirmPopupEvent(bool confirm)
	{
		PurchasePopup3.confirmPopupEvent -= OnStoreConfirmPopupEvent;
		
		if(confirm)
		{
			SingletonMono<UnitPopup>.Instance.OnClickClose(false);
		}
	}
	
	public int GetNeedAmount()
	{
		return characterData.needAmount;
	}

	public void SetItem(CharacterData data)
	{
		characterData = data;
		// Registration is what lets UnitPopup.UpdateUnitItems and UnitSlotItem.SetSelected refresh
		// this entry later.
		SingletonMono<UIManager>.Instance.unitItems.Add(this);

		portrait.spriteName = data.unitPortrait;
		unitIcon1.spriteName = data.unitIcon1;
		unitIcon2.spriteName = data.unitIcon2;
		unitName.text = data.unitName;
		unitClass.text = data.unitClassName + "(" + data.unitTypeName + ")";
		amount.text = data.needAmount.ToString();
		UpdateItem();
	}

	public void UpdateItem()
	{
		if(characterData.purchased == true)
		{
			// Entries without power labels stop here; for the rest, the labels are shown only once
			// the character is purchased.
			if(bonusAttackPower == null)
				return;
			
			bonusAttackPower.gameObject.SetActive(true);
			totalAttackPower.gameObject.SetActive(true);

			bonusAttackPower.text = Locale.Text("Power")+":" + (characterData.GetTotalBattlePowerString());
			totalAttackPower.text = Locale.Text("Bonus Power")+":" + characterData.GetBounsBattlePowerString();
		}
		else
		{
			if(bonusAttackPower == null)
				return;

			bonusAttackPower.gameObject.SetActive(false);
			totalAttackPower.gameObject.SetActive(false);
		}
	}

	public void UpdateButton()
	{
		purchaseButton.gameObject.SetActive(false);
		setFormationButton.gameObject.SetActive(false);

		if(characterData.purchased == false)
		{
			purchaseButton.gameObject.SetActive(true);
		}
		else
		{
			setFormationButton.gameObject.SetActive(true);

			bool changeFormation = true;

			// Each open slot is checked for this unit, and an allocatedUnitID of 0 marks an empty
			// slot. Example: if slot 2 holds this unit, the title becomes Unassign Unit, which
			// OnClickSetFormation then reads.
			for(int i=0; i<Global.MAX_CHARACTER_SLOT; ++i)
			{
				SlotData slotData = Singleton<DataManager>.Instance.GetCharacterSlotData(i, true);

				if(slotData.isOpen == false)
					continue;

				if(slotData.allocatedUnitID == 0)
					continue;

				if(slotData.allocatedUnitID == characterData.unitID)
				{
					changeFormation = false;
					break;
				}
			}
			
			if(changeFormation == false)
			{
				itemTitle.text = Locale.Text("Unassign Unit");
			}
			else
			{
				itemTitle.text = Locale.Text("Assign Unit");
			}
		}
	}
}
