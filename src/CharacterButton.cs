/*
 * Drives one party-slot button. It reads the slot and its assigned character from DataManager by
 * index, shows a locked, empty, occupied or dead state, and routes clicks to unit assignment,
 * revival, selection or slot purchase. InitButton sets the index and should run before the other
 * methods, since every lookup uses it. Update relabels the text each frame once data has loaded,
 * and swaps the name for the revive widget when the unit is dead. Selection is coordinated through
 * UIManager, which unselects the other buttons when this one becomes selected.
 */
using UnityEngine;
using LitJson;

public class CharacterButton : MonoBehaviour {
	public UILabel name;
	public UIButton button;
	public UISprite portrait;
	public UISprite background;
	public UILabel add;
	public GameObject icon;
	public UILabel amount;
	public bool isSelected;
	public GameObject addUnit;
	public int index;
	public GameObject revive;
	public UILabel needJewelForRevive;
	public UILabel addUnitLabel;
	public UILabel reviveLabel;
	public int needJewel = 100;

	private void Start() {
	}

	/// <summary>
	/// Returns early until GameManager exists and has finished loading, so localized labels are not
	/// read before the data is ready.
	/// </summary>
	private void Update() {
		if (SingletonMono<GameManager>.Instance == null) {
			return;
		}
		if (SingletonMono<GameManager>.Instance.loadDataComplete == false) {
			return;
		}
		this.add.text = Locale.Text("Add");
		this.reviveLabel.text = Locale.Text("Revival:");
		this.addUnitLabel.text = Locale.Text("Assign Unit");
		// Japanese text gets a smaller revive label, font size 14.
		if (DataManager.language == SystemLanguage.Japanese) {
			reviveLabel.fontSize = 14;
		}

		if (this.GetCharacterData() == null) {
			return;
		}
		// Slots with no character or no allocated unit keep whatever name and revive visibility
		// they already had.
		if (this.GetCharacterData().allocatedUnit == null) {
			return;
		}
		if (this.IsDead() == false) {
			this.name.gameObject.SetActive(true);
			this.revive.SetActive(false);
		}
		else {
			this.name.gameObject.SetActive(false);
			this.revive.SetActive(true);
		}
	}

	/// <summary>
	/// Looks the character up by the button index directly, unlike GetCharacterData(), which first
	/// goes through the slot's allocatedUnitID.
	/// </summary>
	private Unit GetUnit() {
		if(Singleton<DataManager>.Instance.GetCharacterData(this.index) == null) {
			return null;
		}
		return Singleton<DataManager>.Instance.GetCharacterData(this.index).allocatedUnit;
	}

	/// <summary>
	/// A missing unit counts as dead. As a side effect, a selected dead button asks UIManager to
	/// select the next character button, and Update reaches this every frame.
	/// </summary>
	private bool IsDead() {
		if (this.GetUnit() != null) {
			if (this.GetUnit().IsAlive() == true) {
				return false;
			}
		}
		if (this.isSelected == true) {
			SingletonMono<UIManager>.Instance.SelectNextCharacterButton();
		}
		return true;
	}

	private void ReviveUnit() {
		if (GetUnit() != null) {
			this.GetUnit().DoRevive(SingletonMono<UnitManager>.Instance.GetUnitInitPosition(UnitTeam.Ally, this.index));
		}
	}

	/// <summary>
	/// The button starts selected when its index equals the value returned by GetNonEmptySlotIndex.
	/// </summary>
	public void InitButton(int index) {
		this.index = index;
		if (index == Singleton<DataManager>.Instance.GetNonEmptySlotIndex()) {
			this.isSelected = true;
		}
		this.SetInfo();
	}

	/// <summary>
	/// Both amounts are parsed from label text, so int.Parse throws if the label does not hold a
	/// whole number.
	/// </summary>
	public int GetNeedAmount() {
		return int.Parse(this.amount.text);
	}

	public int GetNeedAmountForRevive() {
		return int.Parse(this.needJewelForRevive.text);
	}

	/// <summary>
	/// Unselects the other buttons through UIManager before setting the flag. When selected, it
	/// darkens the button, brightens the portrait and updates the stat upgrade button. It then
	/// opens the Stat menu unless the current menu is Inventory, Store, Skill or Test, or the game
	/// is in PvP mode.
	/// </summary>
	public void SetSelect(bool selected) {
		if (selected == true) {
			SingletonMono<UIManager>.Instance.UnselectedCharacterButtons(this);
		}

		this.isSelected = selected;

		if (selected == true) {
			this.button.defaultColor = new Color(0.6627451f, 0.6627451f, 0.6627451f, 1f);
			this.portrait.color = new Color(1f, 1f, 1f, 0.8784314f);
			SingletonMono<UIManager>.Instance.UpdateStatUpgradeButton(this);
			GameMenu gameMenu = SingletonMono<UIManager>.Instance.GetCurGameMenu();
			if(gameMenu == GameMenu.Inventory ||
				gameMenu == GameMenu.Store ) {
				return;
			}
			if (gameMenu != GameMenu.Skill && gameMenu != GameMenu.Test && !SingletonMono<GameManager>.Instance.isPvPMode) {
			    SingletonMono<UIManager>.Instance.ShowMenu(GameMenu.Stat);
			}
		}
		else {
			// Unselected look: alpha 149/255 on the button and 124/255 on the portrait, both more
			// transparent than the selected state.
			this.button.defaultColor = new Color(1f, 1f, 1f, 149f / 255f);
			this.portrait.color = new Color(1f, 1f, 1f, 124f / 255f);
		}
	}

	/// <summary>
	/// Opens the slot in the data first so that UpdateButton takes the open branch, then forces the
	/// assign-unit view.
	/// </summary>
	public void SetOpen() {
		this.SetOpen(true);
		this.UpdateButton();
		this.name.gameObject.SetActive(false);
		this.portrait.gameObject.SetActive(false);
		this.add.gameObject.SetActive(false);
		this.icon.SetActive(false);
		this.amount.gameObject.SetActive(false);
		this.addUnit.SetActive(true);
	}

	/// <summary>
	/// Resolves the slot for this index, then the character by the slot's allocatedUnitID. Returns
	/// null when no slot exists.
	/// </summary>
	public CharacterData GetCharacterData() {
		SlotData slotData;
		slotData = Singleton<DataManager>.Instance.GetCharacterSlotData(index, true);
		if(slotData == null) {
			return null;
		}
		return Singleton<DataManager>.Instance.GetCharacterData(slotData.allocatedUnitID, true);
	}
	
	/// <summary>
	/// slotData is used without a null check, so a slot must exist for this index. A nonzero
	/// allocatedUnitID fills in the name and portrait and opens the slot.
	/// </summary>
	public void SetInfo() {
		SlotData slotData = Singleton<DataManager>.Instance.GetCharacterSlotData(this.index, true);
		if (slotData.allocatedUnitID != 0) {
			this.name.text = this.GetCharacterData().unitName;
			this.portrait.spriteName = this.GetCharacterData().unitPortrait;
			this.SetOpen(true);
		}
		this.UpdateButton();
	}

	private void SetOpen(bool open) {
		Singleton<DataManager>.Instance.GetCharacterSlotData(this.index, true).SetOpen(open);
	}

	private bool IsOpen() {
		return Singleton<DataManager>.Instance.GetCharacterSlotData(this.index, true).isOpen;
	}
	
	/// <summary>
	/// An open slot with no character shows the assign-unit prompt. An open slot with a character
	/// shows the name and portrait when the character is still on a slot. A locked slot shows the
	/// add icon and the needJewel price. It ends by reapplying the selection look, which can open
	/// the Stat menu again.
	/// </summary>
	public void UpdateButton() {
		if (IsOpen() == true) {
			if (this.GetCharacterData() == null) {
				this.name.gameObject.SetActive (false);
				this.portrait.gameObject.SetActive (false);
				this.add.gameObject.SetActive (false);
				this.icon.SetActive (false);
				this.amount.gameObject.SetActive (false);
				this.addUnit.SetActive (true);
				this.addUnitLabel.text = Locale.Text("Assign Unit");
			} else {
				// 유닛 슬롯에 올린 캐릭터 데이터가 삭제되었을 경우
				if (this.GetCharacterData().IsAllocatedSlot() == true) {
					this.name.gameObject.SetActive (true);
					this.portrait.gameObject.SetActive (true);
					this.add.gameObject.SetActive (false);
					this.icon.SetActive (false);
					this.amount.gameObject.SetActive (false);
					this.addUnit.SetActive (false);
				}
			}
		} else {
			this.name.gameObject.SetActive(false);
			this.portrait.gameObject.SetActive(false);
			this.add.gameObject.SetActive(true);
			this.icon.SetActive(true);
			this.amount.gameObject.SetActive(true);
			this.addUnit.SetActive(false);
			this.amount.text = this.needJewel.ToString();
		}
		this.SetSelect(this.isSelected);
	}

	/// <summary>
	/// Ignored while the character popup is open. On an unselected open slot, an empty slot or a
	/// character no longer on a slot opens the unit popup, a dead unit is revived for hearts, and a
	/// living unit is selected. A locked slot shows the purchase popup. Clicking the selected
	/// button opens the character popup. In PvP mode every branch except selecting a living unit
	/// returns early.
	/// </summary>
	public void OnButtonClick() { 
		if (SingletonMono<PopupCharacter>.Instance.IsOpen() == true) {
			return;
		}
		if (this.isSelected == false) {
			if (IsOpen() == true) {
				if (this.GetCharacterData() == null) {
					if (SingletonMono<GameManager>.Instance.isPvPMode) {
						return;
					}
					SingletonMono<UnitPopup>.Instance.ShowPopup(this.index);
				} else {
					// 유닛 슬롯에 올린 캐릭터 데이터가 삭제되었을 경우
					if (this.GetCharacterData().IsAllocatedSlot() == false) {
						if (SingletonMono<GameManager>.Instance.isPvPMode) {
							return;
						}
						SingletonMono<UnitPopup>.Instance.ShowPopup(index);
						UpdateButton();
						return;
					}
					if (this.IsDead() == true) {
						if (SingletonMono<GameManager>.Instance.isPvPMode) {
							return;
						}
						// Checks for, then spends, the number of hearts shown on the revive label,
						// and revives the unit at the ally start position for this index.
						if (Singleton<DataManager>.Instance.IsConsumeableAsset(AssetType.Heart, this.GetNeedAmountForRevive()) == true) {
							Singleton<DataManager>.Instance.ConsumeAsset(AssetType.Heart, this.GetNeedAmountForRevive());
							this.ReviveUnit();
							SingletonMono<UIManager>.Instance.SetSelectCharacterButton(this);
							SingletonMono<UIManager>.Instance.ShowMenu(GameMenu.Stat);
						}
						else {
							SingletonMono<GameTooltip>.Instance.Show(GameTooltipType.GetItem, Locale.Text("Not enough heart."), 0f);
						}
					}
					else {
						SingletonMono<UIManager>.Instance.ResetReservedCastingSkill();
						this.SetSelect(true);
					}
				}
			}
			else {
				if (SingletonMono<GameManager>.Instance.isPvPMode) {
					return;
				}
				SingletonMono<UIManager>.Instance.ShowPopup(PopupType.Purchase2, this);
			}
		}
		else {
			if (SingletonMono<GameManager>.Instance.isPvPMode) {
				return;
			}
			// Recolors after opening the popup so the button keeps a pressed look.
			SingletonMono<PopupCharacter>.Instance.Open();
			// 누름 상태 유지
			button.defaultColor = new Color(0.6627451f, 0.6627451f, 149f/255f, 1f);
			portrait.color = new Color(1f,1f,1f,224f/255f);
		}
	}

	/// <summary>
	/// Only open slots are unselected here, so locked buttons keep their current look.
	/// </summary>
	public void UpdateUnselected() {
		if (this.IsOpen() == true) {
			this.SetSelect(false);
		}
	}

}
