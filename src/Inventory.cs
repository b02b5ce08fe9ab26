/*
 * Runs the bag panel of the item UI: a grid of slot rows, three by default plus one per bought
 * expansion, which the lookup methods walk row by row and column by column by finding children
 * named "ItemSlotRow{j}" and "Slot{i}". Init creates the extra rows and refills the grid from the
 * saved item list, after which items enter through AddItem, which stacks onto a matching open
 * stack or takes the first empty slot. UpdateMenuButton stores the caller and item in shared
 * fields and sets the action buttons, and the equip, sell, upgrade, extract, delete and open
 * handlers later read those fields, so it must run before any of them. Sell, extract, delete and
 * upgrade go through confirm popups whose static events this class attaches to and detaches from,
 * and sell and extract results are applied half a second after confirmation through Invoke by
 * method name. GetEncodeData turns the grid back into a string of ids and levels.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Implements iConnectResult so WWWManager.CheckConnect can answer through CheckResult during the
/// upgrade flow.
/// </summary>
public class Inventory : SingletonMono<Inventory>, iConnectResult
{
	public GameObject inventoryGrid;

	/// <summary>
	/// Rows that exist before any expansion; the slot walks count rows as this plus
	/// userData.expandInventoryRow, and rows made by AddSlotRow are numbered from this value
	/// upward.
	/// </summary>
	private int defaultRowCount = 3;

	public GameObject expandButton;
	public UILabel expandTitle;
	public UILabel expandAmount;
	/// <summary>
	/// Bag slot chosen through SetSelectSlot; sell, delete, open and extract act on it when the
	/// caller is a bag slot, and it is null after SetEnable or after an equip that left the slot
	/// with a None item.
	/// </summary>
	public InventoryItemSlot selectedSlot = null;
	/// <summary>
	/// Item passed to the latest UpdateMenuButton call; sell price, upgrade, extract rewards and
	/// the delete or exchange choice all read it.
	/// </summary>
	public ItemInfo selectedItemInfo;
	public UIButton upgradeButton;
	public UIButton equipButton;
	public UIButton extractMagicButton;
	public UIButton deleteButton;
	public UIButton openButton;
	/// <summary>
	/// Stays false until Init has filled the grid, so GetEncodeData returns an empty string rather
	/// than encoding a half-built bag.
	/// </summary>
	private bool isInited = false;
	/// <summary>
	/// Rows made by AddSlotRow in this session, used only to name the next row: 3 default rows plus
	/// 2 made ones are named ItemSlotRow0 to ItemSlotRow4.
	/// </summary>
	private int addSlotCount = 0;
	/// <summary>
	/// Object whose selection last set up the menu. Its runtime type, InventoryItemSlot,
	/// RuneItemSlot or CharInventoryItem, picks the branch each button handler takes and the place
	/// the item is removed from.
	/// </summary>
	public object updateMenuCaller = null;
	/// <summary>
	/// Rewards of the last extraction, held in fields so ShowExtractResult shows and credits the
	/// same numbers it computed.
	/// </summary>
	public int extractedEssenceCount = 0;
	public int extractedHonorPointCount = 0;
	public UILabel upgradeTitle;
	public UILabel equipTitle;
	public UILabel extractTitle;
	public UILabel deleteTitle;
	public UILabel openTitle;
	public UILabel giftItemCount;

	/// <summary>
	/// Set by OnClickOpen from the opened item and read back through the singleton when the reward
	/// tooltip text is built.
	/// </summary>
	public AssetType gainAsset;
	public int gainAmount = 0;


	/// <summary>
	/// Returns the panel to nothing selected and no usable button, and drops the stored caller so
	/// no handler acts on an earlier selection.
	/// </summary>
	public void SetEnable()
	{
		SetButtonsDisable();

		SetUnselectSlots();
		selectedSlot = null;
		updateMenuCaller = null;
	}

	/// <summary>
	/// Builds the panel for the saved data. The extra rows must exist before items are placed,
	/// since every slot walk loops to GetSlotRowCount and would otherwise look up a row that is not
	/// there yet.
	/// </summary>
	public void Init()
	{
		this.expandTitle.text = Locale.Text("Expand Slot:");
		
		// Only Korean and English move the expand label; other languages keep its layout position.
		if(DataManager.language == SystemLanguage.Korean)
		{
			expandTitle.transform.localPosition = new Vector3(6.5f, 0.34f, 0);
			expandTitle.fontSize = 13;
		}
		else if(DataManager.language == SystemLanguage.English)
		{
			expandTitle.transform.localPosition = new Vector3(6.5f, 1.08f, 0);
			expandTitle.fontSize = 13;
		}
		
		expandAmount.text = GetJewelAmountForSlotExpand().ToString();
		
		this.upgradeTitle.text = Locale.Text("Upgrade Item");
		this.equipTitle.text = Locale.Text("Mount");
		this.extractTitle.text = Locale.Text("Extract Magic");
		this.deleteTitle.text = Locale.Text("Delete");
		this.openTitle.text = Locale.Text("Open");

		// One row per expansion already bought; AddSlotRow names each from defaultRowCount upward.
		for (int i = 0; i < DataManager.Instance.userData.expandInventoryRow; i++)
		{
			AddSlotRow();
		}

		// arrange item
		for (int i = 0; i < Singleton<DataManager>.Instance.userData.gameInventoryDataList.Count; i++)
		{			
			ItemInfo newItemInfo = Singleton<DataManager>.Instance.userData.gameInventoryDataList[i];
			// Equipment and runes go in one slot per saved entry, as the saved object itself.
			// Other types are saved as an id with a count, so a fresh item from ItemData is added
			// once per unit and SetItem rebuilds the stacks; a count of 5 means five AddItem
			// calls.
			if(newItemInfo.itemType == ItemType.Equipment || newItemInfo.itemType == ItemType.Rune)
			{
				this.AddItem(newItemInfo);	
			}
			else
			{
				for(int j=0;j<newItemInfo.count;j++)
				{
					ItemInfo newItemInfo2 = Singleton<ItemData>.Instance.GetItem(newItemInfo.itemID);
					this.AddItem(newItemInfo2);
				}
			}
			
		}
		
		this.isInited = true;
		
		SingletonMono<WWWManager>.Instance.ShowGiftList(false);
		
		// Nothing is selected after loading, so every action button starts disabled.
		SetButtonsDisable();
	}

	public void SetGiftItemCount(int count)
	{
		this.giftItemCount.text = count.ToString();
	}

	/// <summary>
	/// Adds one slot row under the grid and refreshes the expansion price. The row count checked
	/// here already includes this expansion, because DoExpand raises expandInventoryRow first; at 3
	/// default rows plus 7 expansions the count reaches 10 and the expand button is destroyed.
	/// </summary>
	private void AddSlotRow()
	{
		if(GetSlotRowCount() >= 10)
		{
			DestroyObject(expandButton);
		}

		// The label shows the cost of the next expansion, derived from the already raised
		// expansion count.
		expandAmount.text = GetJewelAmountForSlotExpand().ToString();


		UIGrid grid = inventoryGrid.GetComponent<UIGrid>();

		GameObject itemRow = Util.CreateGameObject(GamePrefabType.UI, "ItemSlotRow");
		// Scale and position are reset after parenting so the grid's Reposition lays the new row
		// out with the others.
		itemRow.transform.parent = inventoryGrid.transform;
		itemRow.transform.localScale = new Vector3(1f, 1f, 1f);
		itemRow.transform.localPosition = Vector3.zero;
		// The name must follow the ItemSlotRow{index} pattern, because every slot walk finds rows
		// by that name.
		itemRow.name = "ItemSlotRow" + (defaultRowCount + addSlotCount);
		addSlotCount++;
		grid.Reposition();
	}

	public void AddItem(ItemInfo item)
	{
		SetItem(item);
	}

	/// <summary>
	/// Places one item: onto the first stack of the same id that is not full, else into the first
	/// empty slot. When neither exists the item is not placed and nothing reports it, so callers
	/// that must not lose an item check CheckCanAdd first.
	/// </summary>
	private void SetItem(ItemInfo item)
	{
		InventoryItemSlot itemSlot = GetItemSlot(item);
		if(itemSlot == null)
		{
			itemSlot = GetEmptyItemSlot();
			if(itemSlot != null)
			{
				itemSlot.SetItem(item);
			}
		}
		else
		{
			itemSlot.IncreaseItem();
		}
	}

	/// <summary>
	/// Answers whether SetItem would place the item, using the same two lookups without changing a
	/// slot; a stackable item with an open stack counts as addable even when no empty slot is left.
	/// </summary>
	public bool CheckCanAdd(ItemInfo item)
	{
		InventoryItemSlot itemSlot = GetItemSlot(item);
		if(itemSlot == null)
		{
			itemSlot = GetEmptyItemSlot();
			if(itemSlot != null)
			{
				return true;
			}
			else
			{

				return false;
			}
			
		}
		return true;
	}

	public bool CheckCanAddToEmptySlot()
	{
		InventoryItemSlot itemSlot = GetEmptyItemSlot();
		if(itemSlot != null)
		{
			return true;
		}
		else
		{
			return false;
		}
	}


	/// <summary>
	/// Finds the first slot, rows top to bottom and columns left to right, holding the same item id
	/// whose item reports IsMaxCount(0) as false. Non-stackable items always get null so they go to
	/// an empty slot.
	/// </summary>
	private InventoryItemSlot GetItemSlot(ItemInfo item)
	{
		if(item.canStack == false)
			return null;
		
		for(int j=0;j<GetSlotRowCount();j++)
		{
			GameObject itemRow = inventoryGrid.transform.Find("ItemSlotRow" + j).gameObject;
			
			for(int i=0;i<Singleton<DataManager>.Instance.userData.gameInventoryColCount;i++)
			{
				GameObject itemSlot = itemRow.transform.Find("Slot" + i).gameObject;
				InventoryItemSlot script = itemSlot.GetComponent<InventoryItemSlot>();
				
				if(script.GetItem() == null)
					continue;
				
				if(script.GetItem().itemID == item.itemID && script.GetItem().IsMaxCount(0) == false)
				{
					return script;
				}
			}
		}
		
		return null;
	}

	/// <summary>
	/// Returns the first empty slot in row-major order, or null when the bag is full. Slots in
	/// excludeSlots, compared by reference, are passed over even when empty, so a caller can get a
	/// slot other than ones it already holds.
	/// </summary>
	private InventoryItemSlot GetEmptyItemSlot(List<InventoryItemSlot> excludeSlots=null)
	{
		for(int j=0;j<GetSlotRowCount();j++)
		{
			GameObject itemRow = inventoryGrid.transform.Find("ItemSlotRow" + j).gameObject;

			for(int i=0;i<Singleton<DataManager>.Instance.userData.gameInventoryColCount;i++)
			{
				GameObject itemSlot = itemRow.transform.Find("Slot" + i).gameObject;
				InventoryItemSlot script = itemSlot.GetComponent<InventoryItemSlot>();

				bool exclude = false;
				if(excludeSlots!=null)
				{
					for(int index=0;index<excludeSlots.Count;index++)
					{
						if(excludeSlots[index] == script)
						{
							exclude = true;
							break;
						}
					}
				}

				if(exclude)
					continue;

				if(script.IsEmpty())
					return script;
			}
		}

		return null;
	}

	/// <summary>
	/// Collects the other bag items with the same id and equipment type as the given one; the given
	/// instance is left out by reference comparison, so a second copy with equal fields is still
	/// included.
	/// </summary>
	public List<ItemInfo> GetItemList(ItemInfo item)
	{
		List<ItemInfo> items = new List<ItemInfo>();

		for(int j=0;j<GetSlotRowCount();j++)
		{
			GameObject itemRow = inventoryGrid.transform.Find("ItemSlotRow" + j).gameObject;            
			
			for(int i=0;i<Singleton<DataManager>.Instance.userData.gameInventoryColCount;i++)
			{
				GameObject itemSlot = itemRow.transform.Find("Slot" + i).gameObject;
				InventoryItemSlot script = itemSlot.GetComponent<InventoryItemSlot>();
				
				if(script.IsEmpty())
					continue;
				
				if(script.GetItem() == item)
					continue;
				
				if(script.GetItem().equipmentType != item.equipmentType)
					continue;
				
				if(script.GetItem().itemID != item.itemID)
					continue;
				
				items.Add(script.GetItem());
			}
		}

		return items;
	}

	/// <summary>
	/// Empties the slot holding this exact instance; matching is by reference, so an equal item in
	/// another slot stays.
	/// </summary>
	public void RemoveItem(ItemInfo item)
	{
		for(int j=0;j<GetSlotRowCount();j++)
		{
			GameObject itemRow = inventoryGrid.transform.Find("ItemSlotRow" + j).gameObject;

			for(int i=0;i<Singleton<DataManager>.Instance.userData.gameInventoryColCount;i++)
			{
				GameObject itemSlot = itemRow.transform.Find("Slot" + i).gameObject;
				InventoryItemSlot script = itemSlot.GetComponent<InventoryItemSlot>();

				if(script.IsEmpty())
					continue;

				if(script.GetItem() == item)
				{
					script.RemoveItem();
					break;
				}

			}
		}

	}

	/// <summary>
	/// Totals the units of one id over all stacks; stacks of 20 and 7 return 27.
	/// </summary>
	public int GetItemCount(ItemID itemID)
	{
		int count = 0;
		for(int j=0;j<GetSlotRowCount();j++)
		{
			GameObject itemRow = inventoryGrid.transform.Find("ItemSlotRow" + j).gameObject;
			
			for(int i=0;i<Singleton<DataManager>.Instance.userData.gameInventoryColCount;i++)
			{
				GameObject itemSlot = itemRow.transform.Find("Slot" + i).gameObject;
				InventoryItemSlot script = itemSlot.GetComponent<InventoryItemSlot>();
				
				if(script.IsEmpty())
					continue;
				
				if(script.GetItem().itemID != itemID)
					continue;
				
				count += script.GetItem().GetCount();
			}
		}

		return count;
	}

	/// <summary>
	/// Writes the bag as comma-terminated id and level pairs in row-major order, skipping empty
	/// slots: an item with id 12 at level 3 followed by one with id 40 at level 0 gives
	/// "12,3,40,0,". Stack counts are not written.
	/// </summary>
	public string GetEncodeData()
	{
		string code = string.Empty;

		if(isInited == false)
			return code;

		for(int j=0;j<GetSlotRowCount();j++)
		{
			GameObject itemRow = inventoryGrid.transform.Find("ItemSlotRow" + j).gameObject;
			
			for(int i=0;i<Singleton<DataManager>.Instance.userData.gameInventoryColCount;i++)
			{
				GameObject itemSlot = itemRow.transform.Find("Slot" + i).gameObject;
				InventoryItemSlot script = itemSlot.GetComponent<InventoryItemSlot>();
				
				if(script.IsEmpty())
					continue;
				
				ItemInfo item = script.GetItem();
				
				int itemID = (int)item.itemID;
				int itemLevel = item.GetLevel();
				
				code += itemID + "," + itemLevel + ",";
			}
		}
		
		return code;
	}

	/// <summary>
	/// Takes amount units of one id from stacks in row-major order. Consume returns what it could
	/// not take, which carries to the next stack: taking 25 from stacks of 20 and 10 empties the
	/// first and leaves 5 in the second. With fewer units than amount, all of that id are used and
	/// the method just ends.
	/// </summary>
	public void ConsumeItem(ItemID itemID, int amount)
	{
		int rest = amount;
		
		for(int j=0;j<GetSlotRowCount();j++)
		{
			GameObject itemRow = inventoryGrid.transform.Find("ItemSlotRow" + j).gameObject;
			
			for(int i=0;i<Singleton<DataManager>.Instance.userData.gameInventoryColCount;i++)
			{
				GameObject itemSlot = itemRow.transform.Find("Slot" + i).gameObject;
				InventoryItemSlot script = itemSlot.GetComponent<InventoryItemSlot>();
				
				if(script.IsEmpty())
					continue;
				
				if(script.GetItem().itemID != itemID)
					continue;
				
				
				rest = script.GetItem().Consume(rest);
				// A stack used up is emptied so the slot counts as free; otherwise only its count
				// label is refreshed.
				if(script.GetItem().GetCount() == 0)
				{
					script.SetEmpty(true);
				}
				else
				{
					script.UpdateItemCount();
				}
				
				if(rest == 0)
					return;

			}
		}
		

	}

	/// <summary>
	/// Keeps one selection across the bag, the rune inventory and the open hero: every bag slot and
	/// the rune selection are cleared, and rune and hero slots are marked unsuitable, before the
	/// new slot is selected.
	/// </summary>
	public void SetSelectSlot(InventoryItemSlot item)
	{
		this.SetUnselectSlots();

		SingletonMono<RuneInventory>.Instance.SetUnselectSlot();
		SingletonMono<RuneInventory>.Instance.SetUnsuitableItems();
		
		InventoryCharacter character = SingletonMono<PopupCharacter>.Instance.GetCurrentInventoryCharacter();
		if(character != null)
		{
			character.SetUnsuitableItems();
		}

		item.SetSelect(true);
		selectedSlot = item;
	}

	/// <summary>
	/// Clears the highlight on every slot, empty or not, but leaves selectedSlot set;
	/// SetUnselectSlot clears the field as well.
	/// </summary>
	public void SetUnselectSlots()
	{
		for(int j=0;j<GetSlotRowCount();j++)
		{
			GameObject itemRow = inventoryGrid.transform.Find("ItemSlotRow" + j).gameObject;

			for(int i=0;i<Singleton<DataManager>.Instance.userData.gameInventoryColCount;i++)
			{
				GameObject itemSlot = itemRow.transform.Find("Slot" + i).gameObject;
				InventoryItemSlot script = itemSlot.GetComponent<InventoryItemSlot>();
				script.SetSelect(false);
			}
		}

	}

	public void SetUnselectSlot()
	{
		if(selectedSlot != null)
		{
			selectedSlot.SetSelect(false);
			selectedSlot = null;
		}
	}



	/// <summary>
	/// Marks which bag items the given hero can wear in the given equipment slot. Empty slots are
	/// skipped and keep their earlier mark, non-equipment and other equipment types are marked
	/// unsuitable, and the rest take the result of CanEquip.
	/// </summary>
	public void SetSuitableItems(CharacterData characterData, EquipmentType equipmentType)
	{
		for(int j=0;j<GetSlotRowCount();j++)
		{
			GameObject itemRow = inventoryGrid.transform.Find("ItemSlotRow" + j).gameObject;

			for(int i=0;i<Singleton<DataManager>.Instance.userData.gameInventoryColCount;i++)
			{
				GameObject itemSlot = itemRow.transform.Find("Slot" + i).gameObject;
				InventoryItemSlot script = itemSlot.GetComponent<InventoryItemSlot>();

				if(script.IsEmpty())
					continue;

				if(script.GetItem().itemType != ItemType.Equipment)
				{
					script.SetSuitable(false);
					continue;
				}

				if(script.GetItem().equipmentType != equipmentType)
				{
					script.SetSuitable(false);
					continue;
				}

				bool result = script.GetItem().CanEquip(characterData);

				script.SetSuitable(result);
			}

		}
	}

	/// <summary>
	/// Resets every slot, empty ones included, to suitable.
	/// </summary>
	public void SetSuitableItems()
	{
		for(int j=0;j<GetSlotRowCount();j++)
		{
			GameObject itemRow = inventoryGrid.transform.Find("ItemSlotRow" + j).gameObject;

			for(int i=0;i<Singleton<DataManager>.Instance.userData.gameInventoryColCount;i++)
			{
				GameObject itemSlot = itemRow.transform.Find("Slot" + i).gameObject;
				InventoryItemSlot script = itemSlot.GetComponent<InventoryItemSlot>();

				script.SetSuitable(true);
			}
			
		}
	}

	/// <summary>
	/// With 3 default rows and 2 expansions this is 5; every slot walk in this class loops to this
	/// count.
	/// </summary>
	private int GetSlotRowCount()
	{
		return defaultRowCount + Singleton<DataManager>.Instance.userData.expandInventoryRow;
	}

	private int GetSlotsCount()
	{
		return GetSlotRowCount() * Singleton<DataManager>.Instance.userData.gameInventoryColCount;
	}

	/// <summary>
	/// Picks where amount units of itemID would go: an open stack of that id when
	/// CanIncreaseItem(amount) allows all of them, else the first empty slot not in excludeSlots,
	/// else null. Nothing is placed here.
	/// </summary>
	public InventoryItemSlot GetAddItemSlot(ItemID itemID, int amount, List<InventoryItemSlot> excludeSlots)
	{
		ItemInfo item = Singleton<ItemData>.Instance.GetItem(itemID);
		InventoryItemSlot itemSlot = GetItemSlot(item);
		if(itemSlot == null)
		{
			InventoryItemSlot emptySlot = GetEmptyItemSlot(excludeSlots);
			return emptySlot;
		}
		else
		{
			if(itemSlot.GetItem().CanIncreaseItem(amount))
			{
				return itemSlot;
			}
			else
			{
				InventoryItemSlot emptySlot = GetEmptyItemSlot(excludeSlots);
				return emptySlot;
			}
		}
	}

	private void UpdateSlots()
	{
		for(int j=0;j<GetSlotRowCount();j++)
		{
			GameObject itemRow = inventoryGrid.transform.Find("ItemSlotRow" + j).gameObject;
			
			for(int i=0;i<Singleton<DataManager>.Instance.userData.gameInventoryColCount;i++)
			{
				GameObject itemSlot = itemRow.transform.Find("Slot" + i).gameObject;
				InventoryItemSlot script = itemSlot.GetComponent<InventoryItemSlot>();
			}
		}
	}

	/// <summary>
	/// The Purchase2 popup is given this component; DoExpand applies the purchase.
	/// </summary>
	public void OnClickExpand()
	{
		SingletonMono<UIManager>.Instance.ShowPopup(PopupType.Purchase2, this);
	}

	/// <summary>
	/// The saved row count goes up first, because AddSlotRow reads it for the destroy check and the
	/// next price.
	/// </summary>
	public void DoExpand()
	{
		DataManager.Instance.userData.ExpandInventoryRow();
		AddSlotRow();
	}

	/// <summary>
	/// Jewel price of the next row by rows already bought: none 1000, one 3000, two 5000, three
	/// 10000, four 20000, five or more 30000.
	/// </summary>
	public int GetJewelAmountForSlotExpand()
	{
		if (DataManager.Instance.userData.expandInventoryRow == 0)
		{
			return 1000;
		}
		else if (DataManager.Instance.userData.expandInventoryRow == 1)
		{
			return 3000;
		}
		else if (DataManager.Instance.userData.expandInventoryRow == 2)
		{
			return 5000;
		}
		else if (DataManager.Instance.userData.expandInventoryRow == 3)
		{
			return 10000;
		}
		else if (DataManager.Instance.userData.expandInventoryRow == 4)
		{
			return 20000;
		}

		return 30000;
	}

	/// <summary>
	/// Each DoSort moves at most one item, and there is one pass per slot, so every item can be
	/// moved once; 5 rows of 6 columns run 30 passes.
	/// </summary>
	public void OnClickSort()
	{
		for(int i=0; i<GetSlotsCount(); i++)
		{
			DoSort();
		}
	}

	/// <summary>
	/// Moves the first item found after the first empty slot back in through AddItem, which puts it
	/// in the earliest empty slot or merges it onto an open stack, then clears its old slot. Slots
	/// A, empty, B become A, B, empty, and the next pass finds no item after the gap and does
	/// nothing.
	/// </summary>
	private void DoSort()
	{
		// Selection, buttons, suitability marks and tooltip are reset first, since the items they
		// point at are about to change slots.
		SetUnselectSlots();
		SetButtonsDisable();
		SetSuitableItems();

		SingletonMono<ItemTooltip>.Instance.DisapearTooltip();
		
		if(SingletonMono<PopupCharacter>.Instance.IsOpen())
		{
			SingletonMono<PopupCharacter>.Instance.GetCurrentInventoryCharacter().SetUnselectItems();
			SingletonMono<PopupCharacter>.Instance.GetCurrentInventoryCharacter().SetSuitableItems();
		}

		InventoryItemSlot emptySlot = null;

		for(int j=0;j<GetSlotRowCount();j++)
		{
			GameObject itemRow = inventoryGrid.transform.Find("ItemSlotRow" + j).gameObject;
			
			for(int i=0;i<Singleton<DataManager>.Instance.userData.gameInventoryColCount;i++)
			{
				GameObject itemSlot = itemRow.transform.Find("Slot" + i).gameObject;
				InventoryItemSlot script = itemSlot.GetComponent<InventoryItemSlot>();

				if(emptySlot != null)
				{
					if(script.IsEmpty() == false)
					{
						if(script.GetItem().itemType == ItemType.Equipment || script.GetItem().itemType == ItemType.Rune)
						{
							// Equipment and runes move as a copy whose level is set from the
							// source.
							ItemInfo item = script.GetItem().Clone();
							item.level = script.GetItem().level;

							AddItem(item);
						}
						else
						{
							// Stackable types are re-added one unit at a time, as in Init, so they
							// merge into any earlier open stack of the same id.
							ItemInfo item = Singleton<ItemData>.Instance.GetItem(script.GetItem().itemID);
							for(int k=0;k<script.GetItem().GetCount();k++)
							{
								AddItem(item);
							}
						}

						// The source slot is emptied only after its contents have been re-added.
						// A stack with no open stack before it is re-added onto itself first, but
						// the loop then runs to its grown count, so all its own units land elsewhere.
						script.SetEmpty(true);
						return;
					}
				}
				else
				{
					if(script.IsEmpty())
					{
						emptySlot = script;	
					}
				}
			}
		}
	}


	/// <summary>
	/// Acts on the label UpdateMenuButton put on the equip button, so both must use the same Locale
	/// texts for Mount, Unmount and Sell. Mounting a rune needs room in the rune inventory, which
	/// UpdateMenuButton checks before enabling the button.
	/// </summary>
	public void OnclickEquip()
	{
		SingletonMono<ItemTooltip>.Instance.DisapearTooltip();

		if(equipTitle.text == Locale.Text("Mount"))
		{
			// The rune inventory gets a copy and the bag slot is emptied.
			if(selectedItemInfo.itemType == ItemType.Rune)
			{
				SingletonMono<RuneInventory>.Instance.AddItem(selectedItemInfo.Clone());
				selectedSlot.SetEmpty(true);
			}
			else
			{
				// Equipping swaps items. SetItem returns whatever was worn before, and that item
				// goes back into this slot. A None id means nothing was worn, so the selection
				// is dropped.
				ItemInfo newItemInfo = SingletonMono<PopupCharacter>.Instance.GetCurrentInventoryCharacter().SetItem(selectedSlot.GetItem());
				selectedSlot.SetItem(newItemInfo);

				if(newItemInfo.itemID == ItemID.None)
				{
					selectedSlot = null;
				}
			}
		}
		else if(equipTitle.text == Locale.Text("Unmount"))
		{
			// A rune goes from the rune inventory's selected slot to the bag as a copy only when
			// CheckCanAdd finds room; otherwise a full-bag tooltip is shown and nothing moves.
			if(selectedItemInfo.itemType == ItemType.Rune)
			{
				if(SingletonMono<Inventory>.Instance.CheckCanAdd(selectedItemInfo))
				{
					SingletonMono<Inventory>.Instance.AddItem(selectedItemInfo.Clone());
					SingletonMono<RuneInventory>.Instance.selectedSlot.SetEmpty(true);
					SingletonMono<RuneInventory>.Instance.SetUnselectSlot();
				}
				else
				{
					SingletonMono<GameTooltip>.Instance.Show(GameTooltipType.GetItem, Locale.Text("Inventory is full. You have to make\r\nan empty slot on your inventory."), 0);
				}
			}
			else
			{
				// For gear the caller is the hero's slot, so it must be a CharInventoryItem here.
				ItemInfo item = ((CharInventoryItem)updateMenuCaller).GetItem();

				if(SingletonMono<Inventory>.Instance.CheckCanAdd(item))
				{
					AddItem(item.Clone());

					((CharInventoryItem)updateMenuCaller).SetEmpty();
				}
				else
				{
					SingletonMono<GameTooltip>.Instance.Show(GameTooltipType.GetItem, Locale.Text("Inventory is full. You have to make\r\nan empty slot on your inventory."), 0);			
				}
			}
		}
		else if(equipTitle.text == Locale.Text("Sell"))
		{
			SingletonMono<ItemTooltip>.Instance.DisapearTooltip();

			if (this.updateMenuCaller is InventoryItemSlot)
			{
				// Each popup keeps its own handler list. This popup raises false before true, so
				// a cancel leaves the handler attached; it is taken off before it is added again.
				PopupConfirmItemSell.confirmPopupEvent -= OnConfirmSellEvent;
				PopupConfirmItemSell.confirmPopupEvent += OnConfirmSellEvent;
				SingletonMono<PopupConfirmItemSell>.Instance.Show();
			}
			else
			{
				// Added once per click; OnConfirmSellEvent removes it from the shared popup on
				// either answer.
				ConfirmPopup.confirmPopupEvent += OnConfirmSellEvent;
				SingletonMono<UIManager>.Instance.ShowConfirmPopup(ConfirmPopupType.ItemSell);
			}
		}

		// Every branch ends with no selection and disabled buttons, and the hero's marks are
		// refreshed when the hero popup is open.
		SetUnselectSlots();
		SetButtonsDisable();
		
		if(SingletonMono<PopupCharacter>.Instance.IsOpen())
		{
			SingletonMono<PopupCharacter>.Instance.GetCurrentInventoryCharacter().SetSuitableItems();
		}
	}

	/// <summary>
	/// Price of the selected item; the all-gear case returns 0.
	/// </summary>
	public int GetGoldAmoutForSell(bool allGears)
	{
		if(allGears == false)
		{
			return selectedItemInfo.GetGoldForSell();
		}

		return 0;
	}

	/// <summary>
	/// On confirm the buttons are disabled at once and the handler detached, then ShowSellResult
	/// runs half a second later. Invoke finds it by name, so the string must match that method. A
	/// cancel detaches only from the shared popup.
	/// </summary>
	private void OnConfirmSellEvent(bool confirm)
	{
		if(confirm)
		{
			this.SetButtonsDisable();

			if (this.updateMenuCaller is InventoryItemSlot)
			{
				PopupConfirmItemSell.confirmPopupEvent -= OnConfirmSellEvent;
			}
			else
			{
				ConfirmPopup.confirmPopupEvent -= OnConfirmSellEvent;
			}

			Invoke("ShowSellResult",0.5f);
		}
		else if (!(this.updateMenuCaller is InventoryItemSlot))
			ConfirmPopup.confirmPopupEvent -= OnConfirmSellEvent;
	}

	/// <summary>
	/// Pays the sold item's gold and removes it from the bag slot or the hero's slot it was sold
	/// from. The bag is then saved to the server at once, as after an extraction.
	/// </summary>
	private void ShowSellResult()
	{
		// The price is read from selectedItemInfo before its slot is emptied.
		int gold = GetGoldAmoutForSell(false);

		if(updateMenuCaller is InventoryItemSlot)
		{
			selectedSlot.SetEmpty(true);
			SetUnselectSlots();
		}
		else
		{
			SingletonMono<PopupCharacter>.Instance.GetCurrentInventoryCharacter().SetEmpty((CharInventoryItem)updateMenuCaller);
		}

		SingletonMono<ItemTooltip>.Instance.DisapearTooltip();
		SingletonMono<GameTooltip>.Instance.Show(GameTooltipType.GetItem, string.Format(Locale.Text("You got the {0} golds."), Util.GetNumberFormat(gold)), 1);
		Singleton<DataManager>.Instance.IncreaseAsset(AssetType.Gold, gold, AssetGainReason.ItemSell);

		DataManager.Instance.userData.ForceSaveToServer();
	}


	/// <summary>
	/// Runes must be in the bag to be upgraded; a selection from the rune inventory only shows a
	/// tooltip.
	/// </summary>
	public void OnclickUpgrade()
	{
		if(updateMenuCaller is RuneItemSlot)
		{
			SingletonMono<GameTooltip>.Instance.Show(GameTooltipType.GetItem, Locale.Text("You have to move the rune on your inventory first."), 0);
		}
		else
		{
			SingletonMono<PopupSelectUpgrade>.Instance.Show(selectedItemInfo);
		}
		
	}
	
	/// <summary>
	/// Detached before anything else, so each upgrade popup answer reaches this handler once.
	/// Confirm asks WWWManager to check the connection, which answers through CheckResult.
	/// </summary>
	public void OnConfirmUpgrade(bool confirm)
	{
		PopupUpgrade.confirmPopupEvent -= OnConfirmUpgrade;
		
		if(confirm)
		{
			SingletonMono<WWWManager>.Instance.CheckConnect(this);
		}
	}
	
	//iConnectResult
	public void CheckResult(bool canConnect)
	{
		// Materials are consumed only after the connection check passes, and only then does the
		// upgrade popup open; with no connection nothing happens.
		if(canConnect)
		{
			SingletonMono<PopupUpgrade>.Instance.ConsumeItem();	
			
			SingletonMono<PopupDoUpgrade>.Instance.Show(selectedItemInfo);
		}
	}
	
	/// <summary>
	/// Applies a successful upgrade to whichever kind of slot started it; a caller that is neither
	/// a bag slot nor a rune slot is cast to CharInventoryItem.
	/// </summary>
	public void SetItemUpgrade()
	{
		if(SingletonMono<PopupUpgrade>.Instance.upgradeSuccess)
		{
			if(updateMenuCaller is InventoryItemSlot)
			{
				((InventoryItemSlot)updateMenuCaller).DoUpgrade();
			}
			else if(updateMenuCaller is RuneItemSlot)
			{
				((RuneItemSlot)updateMenuCaller).DoUpgrade();
			}
			else
			{
				((CharInventoryItem)updateMenuCaller).DoUpgrade();
			}
		}
	}

	/// <summary>
	/// Same dispatch for showing the result, except that a rune's tooltip comes from the rune
	/// inventory's selected slot rather than from the caller.
	/// </summary>
	public void ShowItemTooltip()
	{
		if(SingletonMono<PopupUpgrade>.Instance.upgradeSuccess)
		{
			if(updateMenuCaller is InventoryItemSlot)
			{
				((InventoryItemSlot)updateMenuCaller).ShowTooltip();
			}
			else if(updateMenuCaller is RuneItemSlot)
			{
				SingletonMono<RuneInventory>.Instance.selectedSlot.ShowTooltip();
			}
			else
			{
				((CharInventoryItem)updateMenuCaller).ShowTooltip();
			}
		}
	}

	/// <summary>
	/// After a failed upgrade a bag slot loses its item; any other caller is cast to
	/// CharInventoryItem, matching OnclickUpgrade, which never starts an upgrade from a
	/// RuneItemSlot.
	/// </summary>
	public void DeleteFailedUpgradeItem()
	{
		if(SingletonMono<PopupUpgrade>.Instance.upgradeSuccess == false)
		{
			if(updateMenuCaller is InventoryItemSlot)
			{
				((InventoryItemSlot)updateMenuCaller).RemoveItem();
			}
			else
			{
				((CharInventoryItem)updateMenuCaller).RemoveItem();
			}

		}
	}


	/// <summary>
	/// Same popup pattern as selling: bag selections use PopupConfirmMagicExtract, whose handler is
	/// removed before it is added so it is attached once; rune-inventory selections are refused;
	/// hero slots use the shared confirm popup.
	/// </summary>
	public void OnClickMagicExtract()
	{
		SingletonMono<ItemTooltip>.Instance.DisapearTooltip();

		if (this.updateMenuCaller is InventoryItemSlot)
		{
			PopupConfirmMagicExtract.confirmPopupEvent -= OnConfirmExtractEvent;
			PopupConfirmMagicExtract.confirmPopupEvent += OnConfirmExtractEvent;
			SingletonMono<PopupConfirmMagicExtract>.Instance.Show();
		}
		else if(updateMenuCaller is RuneItemSlot)
		{
			SingletonMono<GameTooltip>.Instance.Show(GameTooltipType.GetItem, Locale.Text("You have to move the rune on your inventory first."), 0);
		}
		else
		{
			ConfirmPopup.confirmPopupEvent += OnConfirmExtractEvent;
			SingletonMono<UIManager>.Instance.ShowConfirmPopup(ConfirmPopupType.MagicExtract);
		}
	}
	
	/// <summary>
	/// Mirrors OnConfirmSellEvent; ShowExtractResult is called by name half a second after a
	/// confirm.
	/// </summary>
	private void OnConfirmExtractEvent(bool confirm)
	{
		if(confirm)
		{
			this.SetButtonsDisable();

			if (this.updateMenuCaller is InventoryItemSlot)
			{
				PopupConfirmMagicExtract.confirmPopupEvent -= OnConfirmExtractEvent;
			}
			else
			{
				ConfirmPopup.confirmPopupEvent -= OnConfirmExtractEvent;
			}

			Invoke("ShowExtractResult",0.5f);
		}
		else if (!(this.updateMenuCaller is InventoryItemSlot))
			ConfirmPopup.confirmPopupEvent -= OnConfirmExtractEvent;
	}

	/// <summary>
	/// Lists the bag slots a bulk extraction takes, by the popup's checkboxes. The gear and rune
	/// boxes choose the types, and with neither ticked nothing is listed. Legend and Artifact items
	/// are never listed; Normal, Rare and Epic are listed only when their box is ticked.
	/// </summary>
	private List<InventoryItemSlot> GetInventoryAllGear()
	{
		List<InventoryItemSlot> result = new List<InventoryItemSlot>();

		for(int j=0;j<GetSlotRowCount();j++)
		{
			GameObject itemRow = inventoryGrid.transform.Find("ItemSlotRow" + j).gameObject;
			
			for(int i=0;i<Singleton<DataManager>.Instance.userData.gameInventoryColCount;i++)
			{
				GameObject itemSlot = itemRow.transform.Find("Slot" + i).gameObject;
				InventoryItemSlot script = itemSlot.GetComponent<InventoryItemSlot>();

				if(script == null)
					continue;

				if(script.GetItem() == null)
					continue;

				// check item type
				if(SingletonMono<PopupConfirmMagicExtract>.Instance.checkGear && SingletonMono<PopupConfirmMagicExtract>.Instance.checkRune)
				{
					if(script.GetItem().itemType != ItemType.Equipment && script.GetItem().itemType != ItemType.Rune)
					{
						continue;
					}
				}
				else if(SingletonMono<PopupConfirmMagicExtract>.Instance.checkGear == true && 
				   SingletonMono<PopupConfirmMagicExtract>.Instance.checkRune == false)
				{
					if(script.GetItem().itemType != ItemType.Equipment)
					{
						continue;
					}
				}
				else if(SingletonMono<PopupConfirmMagicExtract>.Instance.checkGear == false && 
				        SingletonMono<PopupConfirmMagicExtract>.Instance.checkRune == true)
				{
					if(script.GetItem().itemType != ItemType.Rune)
					{
						continue;
					}
				}
				else
				{
					continue;
				}
				
				// check item quality
				if(script.GetItem().itemQuality == ItemQuality.Legend || script.GetItem().itemQuality == ItemQuality.Artifact)
				{
					continue;
				}
				
				if(!SingletonMono<PopupConfirmMagicExtract>.Instance.checkNormal &&
				   script.GetItem().itemQuality == ItemQuality.Normal)
				{
					continue;
				}
				
				if(!SingletonMono<PopupConfirmMagicExtract>.Instance.checkRare &&
				   script.GetItem().itemQuality == ItemQuality.Rare)
				{
					continue;
				}
				
				if(!SingletonMono<PopupConfirmMagicExtract>.Instance.checkEpic &&
				   script.GetItem().itemQuality == ItemQuality.Epic)
				{
					continue;
				}

				result.Add(script);
			}
		}

		return result;
	}
	
	/// <summary>
	/// Credits an extraction and removes what was extracted. Legend and Artifact items give honor
	/// points straight into the assets; other items give an essence count that
	/// GetMagicExtractedItem turns into items added to the bag, and items that find no room are not
	/// placed.
	/// </summary>
	private void ShowExtractResult()
	{
		if(updateMenuCaller is CharInventoryItem)
		{
			if(selectedItemInfo.itemQuality == ItemQuality.Legend || selectedItemInfo.itemQuality == ItemQuality.Artifact)
			{
				extractedHonorPointCount = selectedItemInfo.GetExtractHonorPoint();
			}
			else
			{
				extractedEssenceCount = selectedItemInfo.GetExtractCount();
			}
			
			SingletonMono<PopupCharacter>.Instance.GetCurrentInventoryCharacter().SetEmpty((CharInventoryItem)updateMenuCaller);
			
			SingletonMono<ItemTooltip>.Instance.DisapearTooltip();
			
			if(selectedItemInfo.itemQuality == ItemQuality.Legend || selectedItemInfo.itemQuality == ItemQuality.Artifact)
			{
				SingletonMono<GameTooltip>.Instance.Show(GameTooltipType.GetItem, string.Format(Locale.Text("You got the {0} honor points."), extractedHonorPointCount), 1);			
				Singleton<DataManager>.Instance.IncreaseAsset(AssetType.HonorPoint, extractedHonorPointCount, AssetGainReason.ExtractMagic);
			}
			else
			{
				SingletonMono<GameTooltip>.Instance.Show(GameTooltipType.GetItem, string.Format(Locale.Text("You got the {0} essences."), extractedEssenceCount), 1);
				
				List<ItemInfo> items = Singleton<ItemData>.Instance.GetMagicExtractedItem(extractedEssenceCount);
				
				for(int i=0;i<items.Count;i++)
				{
					AddItem(items[i]);
				}
			}
		}
		else // confirm magic extract popup. [Inventory]
		{
			// The bulk path sums essence over the slots GetInventoryAllGear returns, so 3 items
			// worth 4, 4 and 10 give 18, and pays only essence, since that list never holds Legend
			// or Artifact items.
			if(SingletonMono<PopupConfirmMagicExtract>.Instance.checkAll)
			{
				extractedEssenceCount = 0;

				List<InventoryItemSlot> slots = GetInventoryAllGear();
				SetUnselectSlots();

				for(int i=0;i<slots.Count;i++)
				{
					extractedEssenceCount += slots[i].GetItem().GetExtractCount();

					if(updateMenuCaller is InventoryItemSlot)
					{
						slots[i].SetEmpty(true);
					}
				}

				SingletonMono<ItemTooltip>.Instance.DisapearTooltip();

				SingletonMono<GameTooltip>.Instance.Show(GameTooltipType.GetItem, string.Format(Locale.Text("You got the {0} essences."), extractedEssenceCount), 1);				
								
				List<ItemInfo> items = Singleton<ItemData>.Instance.GetMagicExtractedItem(extractedEssenceCount);
				
				for(int i=0;i<items.Count;i++)
				{
					AddItem(items[i]);
				}
			}
			else
			{
				// A single extraction uses the selected item and removes it from the bag slot, the
				// rune inventory or the hero, by caller type.
				if(selectedItemInfo.itemQuality == ItemQuality.Legend || selectedItemInfo.itemQuality == ItemQuality.Artifact)
				{
					extractedHonorPointCount = selectedItemInfo.GetExtractHonorPoint();
				}
				else
				{
					extractedEssenceCount = selectedItemInfo.GetExtractCount();
				}
				
				if(updateMenuCaller is InventoryItemSlot)
				{
					selectedSlot.SetEmpty(true);
					SetUnselectSlots();
				}
				else if(updateMenuCaller is RuneItemSlot)
				{
					selectedItemInfo.RemoveItem();
					SingletonMono<RuneInventory>.Instance.SetUnselectSlots();
				}
				else
				{
					SingletonMono<PopupCharacter>.Instance.GetCurrentInventoryCharacter().SetEmpty((CharInventoryItem)updateMenuCaller);
				}
				
				SingletonMono<ItemTooltip>.Instance.DisapearTooltip();
				
				if(selectedItemInfo.itemQuality == ItemQuality.Legend || selectedItemInfo.itemQuality == ItemQuality.Artifact)
				{
					SingletonMono<GameTooltip>.Instance.Show(GameTooltipType.GetItem, string.Format(Locale.Text("You got the {0} honor points."), extractedHonorPointCount), 1);	
					Singleton<DataManager>.Instance.IncreaseAsset(AssetType.HonorPoint, extractedHonorPointCount, AssetGainReason.ExtractMagic);
				}
				else
				{
					SingletonMono<GameTooltip>.Instance.Show(GameTooltipType.GetItem, string.Format(Locale.Text("You got the {0} essences."), extractedEssenceCount), 1);
					
					List<ItemInfo> items = Singleton<ItemData>.Instance.GetMagicExtractedItem(extractedEssenceCount);
					
					for(int i=0;i<items.Count;i++)
					{
						AddItem(items[i]);
					}
				}
			}
		}
		
		// Whichever path ran, the extract button is disabled and the changed bag saved to the
		// server at once.
		extractMagicButton.isEnabled = false;
		
		DataManager.Instance.userData.ForceSaveToServer();
	}
	
	/// <summary>
	/// The six base materials are exchanged rather than deleted, matching the Exchange label
	/// UpdateMenuButton gives them; anything else asks for confirmation.
	/// </summary>
	public void OnClickDelete()
	{
		if (selectedItemInfo.itemID == ItemID.Essence1 || selectedItemInfo.itemID == ItemID.Wood1 ||
		    selectedItemInfo.itemID == ItemID.Linen1 || selectedItemInfo.itemID == ItemID.Ore1 ||
		    selectedItemInfo.itemID == ItemID.Reagent1 || selectedItemInfo.itemID == ItemID.Substance1)
		{
			SingletonMono<PopupExchange>.Instance.Show();
		}
		else
		{
			ConfirmPopup.confirmPopupEvent += OnConfirmDeleteEvent;
			SingletonMono<UIManager>.Instance.ShowConfirmPopup(ConfirmPopupType.ItemDelete);
		}
	}
	
	/// <summary>
	/// Detaches first, so the handler runs once per popup even on cancel. For a rune-inventory
	/// selection the buttons are disabled only when RemoveSelectedItem reports success; a bag
	/// delete needs selectedSlot and does nothing without it.
	/// </summary>
	private void OnConfirmDeleteEvent(bool confirm)
	{
		ConfirmPopup.confirmPopupEvent -= OnConfirmDeleteEvent;
		
		if(confirm)
		{
			if(updateMenuCaller is RuneItemSlot)
			{
				if(SingletonMono<RuneInventory>.Instance.RemoveSelectedItem())	
				{
					SetButtonsDisable();
				}
			}
			else
			{
				if(selectedSlot == null)
					return;

				selectedSlot.SetEmpty(true);
				SetUnselectSlots();
				SetButtonsDisable();
			}
		}
	}
	
	/// <summary>
	/// Reward type and amount come from the item, the tooltip puts the amount before the asset name
	/// through the {1} {0} order, then the asset is credited and the slot emptied. selectedSlot is
	/// read without a null check, so it must hold the item.
	/// </summary>
	public void OnClickOpen()
	{
		gainAsset = selectedSlot.GetItem().GetGainAssetType();
		gainAmount = selectedSlot.GetItem().GetGainAmount(gainAsset);
		
		string assetText = Locale.Text(SingletonMono<Inventory>.Instance.gainAsset.ToString());
		string toolTipText = string.Format(Locale.Text("You got the {1} {0}."), assetText, Util.GetNumberFormat(SingletonMono<Inventory>.Instance.gainAmount));
		SingletonMono<GameTooltip>.Instance.Show(GameTooltipType.GetItem, toolTipText, 0);
		
		Singleton<DataManager>.Instance.IncreaseAsset(gainAsset, gainAmount, AssetGainReason.ChestOpen);
		selectedSlot.SetEmpty(true);
		SetUnselectSlots();
		SetButtonsDisable();
	}

	/// <summary>
	/// Records the caller and the item for later button handlers, and sets up which buttons show.
	/// Extract, delete and open are hidden and disabled first, and then only the one that fits the
	/// item type is shown. A None id disables every button.
	/// </summary>
	public void UpdateMenuButton(object caller, ItemInfo itemInfo)
	{
		updateMenuCaller = caller;
		selectedItemInfo = itemInfo;

		if(itemInfo.itemID != ItemID.None)
		{
			// Runes get Unmount when picked from the rune inventory and Mount when it has an empty
			// slot; with none, the button is disabled and keeps its previous label.
			if(itemInfo.itemType == ItemType.Rune)
			{
				if(caller is RuneItemSlot)
				{
					equipButton.isEnabled = true;
					equipTitle.text = Locale.Text("Unmount");
				}
				else
				{
					if(SingletonMono<RuneInventory>.Instance.GetEmptyItemSlot() == null)
					{
						equipButton.isEnabled = false;
					}
					else
					{
						equipTitle.text = Locale.Text("Mount");
						equipButton.isEnabled = true;
					}
				}
				
			}
			else
			{
				// Other items need an open hero that CanEquip allows, else the button is disabled;
				// the label is Unmount when the item was picked from the hero and Mount when
				// picked from the bag.
				CharacterData characterData = SingletonMono<PopupCharacter>.Instance.GetCurrentCharacterData();
				
				if(characterData != null)
				{
					if(itemInfo.CanEquip(characterData))
					{
						// equip or unequip
						if(caller is CharInventoryItem)
						{
							equipButton.isEnabled = true;
							equipTitle.text = Locale.Text("Unmount");
						}
						else
						{
							equipTitle.text = Locale.Text("Mount");
							equipButton.isEnabled = true;					
						}
					}
					else
					{
						equipButton.isEnabled = false;					
					}
				}
				else
				{
					equipButton.isEnabled = false;
				}
			}

			extractMagicButton.gameObject.SetActive(false);
			deleteButton.gameObject.SetActive(false);
			openButton.gameObject.SetActive(false);

			extractMagicButton.isEnabled = false;
			deleteButton.isEnabled = false;
			openButton.isEnabled = false;

			// Equipment and runes can be upgraded when CanUpgrade allows and can always be
			// extracted; consumables can only be opened; other types get Delete or Exchange.
			if(itemInfo.itemType == ItemType.Equipment || itemInfo.itemType == ItemType.Rune)
			{
				upgradeButton.isEnabled = itemInfo.CanUpgrade();
				extractMagicButton.gameObject.SetActive(true);
				extractMagicButton.isEnabled = true;
			}
			else
			{
				upgradeButton.isEnabled = false;

				extractMagicButton.isEnabled = false;
				
				if(itemInfo.itemType == ItemType.Consumeable)
				{
					openButton.gameObject.SetActive(true);
					openButton.isEnabled = true;

				}
				else
				{
					// Base materials get the Exchange label, which OnClickDelete turns into the
					// exchange popup.
					if (itemInfo.itemID == ItemID.Essence1 || selectedItemInfo.itemID == ItemID.Wood1 ||
					    selectedItemInfo.itemID == ItemID.Linen1 || selectedItemInfo.itemID == ItemID.Ore1 ||
					    selectedItemInfo.itemID == ItemID.Reagent1 || selectedItemInfo.itemID == ItemID.Substance1)
					{
						deleteTitle.text = Locale.Text("Exchange");
					}
					else
					{
						deleteTitle.text = Locale.Text("Delete");
					}

					deleteButton.gameObject.SetActive(true);
					deleteButton.isEnabled = true;
				}
			}
			
			
			
		}
		else
		{
			SetButtonsDisable();
		}
	}
	
	/// <summary>
	/// Disables every action button but leaves their visibility, so hidden buttons stay hidden
	/// until UpdateMenuButton runs again.
	/// </summary>
	public void SetButtonsDisable()
	{
		equipButton.isEnabled = false;
		
		upgradeButton.isEnabled = false;
		extractMagicButton.isEnabled = false;
		deleteButton.isEnabled = false;
		openButton.isEnabled = false;
	}
	
	/// <summary>
	/// Disables only the equip button; the others keep their state.
	/// </summary>
	public void ResetButtons()
	{
		equipButton.isEnabled = false;
	}

	/// <summary>
	/// Toggles the hero popup open or closed.
	/// </summary>
	public void OnClickOpenCharacter()
	{
		if(SingletonMono<PopupCharacter>.Instance.IsOpen())
		{
			SingletonMono<PopupCharacter>.Instance.Close();
		}
		else
		{			
			SingletonMono<PopupCharacter>.Instance.Open();
		}
	}
	
}
