/*
 * Manages the rune inventory grid, a row of slot objects found by the name RuneSlotCol plus an
 * index, with four base slots and at most ten in total. Init adds the extra slots already bought
 * and then places the saved rune list. Later items arrive through AddItem, which stacks onto a
 * matching slot or fills the lowest empty one. Expansion goes through a purchase popup; DoExpand
 * records the new column in user data and then adds the slot. Selection is kept in selectedSlot
 * and cleared across this grid and the general Inventory, and GetEncodeData serializes slot
 * contents once isInited is set.
 */
using UnityEngine;

public partial class RuneInventory : SingletonMono<RuneInventory>
{
	public GameObject inventoryGrid;

	public GameObject expandButton;

	public UILabel expandAmount;

	public RuneItemSlot selectedSlot;

	/// <summary>
	/// Static and set only at the end of Init; until then GetEncodeData returns an empty string
	/// instead of walking a grid that may be half built.
	/// </summary>
	public static bool isInited = false;

	/// <summary>
	/// Counts the slots added beyond the default ones; GetSlotCount adds it to defaultColCount.
	/// </summary>
	private int addSlotCount;

	private int defaultColCount = 4;

	/// <summary>
	/// Upper bound on the slot count, enforced by the clamp in GetSlotCount.
	/// </summary>
	private int CanHaveMaxSlot = 10;

	/// <summary>
	/// Slots must exist before items are placed, because AddItem only fills slots already in the
	/// grid; the loop count comes from user data so earlier expansions are rebuilt.
	/// </summary>
	public void Init()
	{
		for (int i = 0; i < Singleton<DataManager>.Instance.userData.expandRuneInventoryCol; i++)
		{
			AddSlot();
		}
		for (int j = 0; j < Singleton<DataManager>.Instance.userData.gameRuneInventoryDataList.Count; j++)
		{
			ItemInfo item = Singleton<DataManager>.Instance.userData.gameRuneInventoryDataList[j];
			AddItem(item);
		}
		// Needed when there were no expansions, since AddSlot is the only other place that sets
		// this label; at 4 slots it shows 1000.
		expandAmount.text = GetJewelAmountForSlotExpand().ToString();
		isInited = true;
	}

	private void AddSlot()
	{
		// Checked before the new slot is counted: with 9 slots, the slot being added makes 10, the
		// maximum, so the expand button is removed.
		if (GetSlotCount() >= CanHaveMaxSlot - 1)
		{
			UnityEngine.Object.DestroyObject(expandButton);
		}
		UIGrid grid = inventoryGrid.GetComponent<UIGrid>();
		GameObject runeSlot = Util.CreateGameObject(GamePrefabType.UI, "RuneSlot");
		runeSlot.transform.parent = inventoryGrid.transform;
		runeSlot.transform.localScale = new Vector3(1f, 1f, 1f);
		runeSlot.transform.localPosition = Vector3.zero;
		// Named with the count before addSlotCount grows, so with four base slots the first added
		// slot is RuneSlotCol4; every lookup in this class relies on these names running from 0 to
		// count-1 without gaps.
		runeSlot.name = "RuneSlotCol" + GetSlotCount();
		addSlotCount++;
		// Reposition lays the new child out in the UIGrid; the cost label is then refreshed for
		// the next expansion, so at 5 slots it reads 5000.
		grid.Reposition();
		expandAmount.text = GetJewelAmountForSlotExpand().ToString();
	}

	private int GetSlotCount()
	{
		// Clamped to 0..CanHaveMaxSlot, so with defaultColCount 4 and addSlotCount 8 this returns
		// 10, not 12.
		return Mathf.Clamp(defaultColCount + addSlotCount, 0, CanHaveMaxSlot);
	}

	/// <summary>
	/// Jewel price of the next slot, keyed on the current count: 4 costs 1000, 5 costs 5000, 6
	/// costs 10000, and each further slot adds 10000, up to 50000 at 10.
	/// </summary>
	public int GetJewelAmountForSlotExpand()
	{
		if (GetSlotCount() == 4)
		{
			return 1000;
		}
		if (GetSlotCount() == 5)
		{
			return 5000;
		}
		if (GetSlotCount() == 6)
		{
			return 10000;
		}
		if (GetSlotCount() == 7)
		{
			return 20000;
		}
		if (GetSlotCount() == 8)
		{
			return 30000;
		}
		if (GetSlotCount() == 9)
		{
			return 40000;
		}
		if (GetSlotCount() == 10)
		{
			return 50000;
		}
		if (GetSlotCount() == 11)
		{
			return 60000;
		}
		if (GetSlotCount() == 12)
		{
			return 70000;
		}
		if (GetSlotCount() == 13)
		{
			return 80000;
		}
		if (GetSlotCount() == 14)
		{
			return 90000;
		}
		return 100000;
	}

	public void OnClickExpand()
	{
		// Hands this inventory to the Purchase2 popup; the slot itself is only added by DoExpand.
		SingletonMono<UIManager>.Instance.ShowPopup(PopupType.Purchase2, this);
	}

	public void DoExpand()
	{
		// User data is updated first so the saved column count matches the slot that AddSlot
		// creates.
		Singleton<DataManager>.Instance.userData.ExpandRuneInventoryCol();
		AddSlot();
	}

	/// <summary>
	/// Builds "itemID,level," for each filled slot in index order, with a trailing comma; item 12
	/// at level 3 followed by item 7 at level 1 gives "12,3,7,1,". Empty slots add nothing, so slot
	/// positions are not kept.
	/// </summary>
	public string GetEncodeData()
	{
		string code = string.Empty;
		if (!isInited)
		{
			return code;
		}
		for (int i = 0; i < GetSlotCount(); i++)
		{
			GameObject runeSlot = inventoryGrid.transform.Find("RuneSlotCol" + i).gameObject;
			RuneItemSlot script = runeSlot.GetComponent<RuneItemSlot>();
			if (!script.IsEmpty())
			{
				ItemInfo item = script.GetItem();
				int itemID = (int)item.itemID;
				int level = item.GetLevel();
				code = code + itemID + "," + level + ",";
			}
		}
		return code;
	}

	/// <summary>
	/// Collects the items of non-empty slots in slot order; the list holds the same ItemInfo
	/// objects the slots use.
	/// </summary>
	public System.Collections.Generic.List<ItemInfo> GetItemList()
	{
		System.Collections.Generic.List<ItemInfo> list = new System.Collections.Generic.List<ItemInfo>();
		for (int i = 0; i < GetSlotCount(); i++)
		{
			GameObject runeSlot = inventoryGrid.transform.Find("RuneSlotCol" + i).gameObject;
			RuneItemSlot script = runeSlot.GetComponent<RuneItemSlot>();
			if (!script.IsEmpty())
			{
				list.Add(script.GetItem());
			}
		}
		return list;
	}

	/// <summary>
	/// Clears only the remembered selection; SetUnselectSlots clears the border on every slot.
	/// </summary>
	public void SetUnselectSlot()
	{
		if (selectedSlot != null)
		{
			selectedSlot.SetSelect(false);
			selectedSlot = null;
		}
	}

	public void SetUnselectSlots()
	{
		for (int i = 0; i < GetSlotCount(); i++)
		{
			GameObject runeSlot = inventoryGrid.transform.Find("RuneSlotCol" + i).gameObject;
			RuneItemSlot script = runeSlot.GetComponent<RuneItemSlot>();
			script.SetSelect(false);
		}
	}

	/// <summary>
	/// Highlights in the general Inventory and in this grid are cleared first, so at most one slot
	/// across both shows as selected. The current character, if any, then marks items that don't
	/// fit, and only after that is this slot highlighted and remembered.
	/// </summary>
	public void SetSelectSlot(RuneItemSlot item)
	{
		SingletonMono<Inventory>.Instance.SetUnselectSlots();
		SetUnselectSlots();
		InventoryCharacter currentInventoryCharacter = SingletonMono<PopupCharacter>.Instance.GetCurrentInventoryCharacter();
		if (currentInventoryCharacter != null)
		{
			currentInventoryCharacter.SetUnsuitableItems();
		}
		item.SetSelect(true);
		selectedSlot = item;
	}

	/// <summary>
	/// With prevSelectedSlot the item goes straight into that slot; otherwise it stacks onto a
	/// matching slot or takes the first empty one.
	/// </summary>
	public void AddItem(ItemInfo item, RuneItemSlot prevSelectedSlot = null)
	{
		SetItem(item, prevSelectedSlot);
	}

	private void SetItem(ItemInfo item, RuneItemSlot prevSelectedSlot)
	{
		if (prevSelectedSlot != null)
		{
			prevSelectedSlot.SetItem(item);
		}
		else
		{
			RuneItemSlot itemSlot = GetItemSlot(item);
			if (itemSlot == null)
			{
				// With no stack to join, the lowest-index empty slot takes the item; when none is
				// empty the item is not placed and no error is raised.
				RuneItemSlot emptyItemSlot = GetEmptyItemSlot();
				if (emptyItemSlot != null)
				{
					emptyItemSlot.SetItem(item);
				}
			}
			else
			{
				// Joins an existing stack with the same itemID that is not yet full.
				itemSlot.IncreaseItem();
			}
		}
	}

	/// <summary>
	/// Returns null for items that can't stack, so SetItem falls back to an empty slot. GetItem
	/// returns null for empty slots, which the first check in the loop relies on.
	/// </summary>
	private RuneItemSlot GetItemSlot(ItemInfo item)
	{
		if (!item.canStack)
		{
			return null;
		}
		for (int i = 0; i < GetSlotCount(); i++)
		{
			GameObject runeSlot = inventoryGrid.transform.Find("RuneSlotCol" + i).gameObject;
			RuneItemSlot script = runeSlot.GetComponent<RuneItemSlot>();
			if (!(script.GetItem() == null) && script.GetItem().itemID == item.itemID && !script.GetItem().IsMaxCount(0))
			{
				return script;
			}
		}
		return null;
	}

	/// <summary>
	/// Returns the lowest-index empty slot that is not in excludeSlots, compared by reference, or
	/// null when every slot is full or excluded.
	/// </summary>
	public RuneItemSlot GetEmptyItemSlot(System.Collections.Generic.List<RuneItemSlot> excludeSlots = null)
	{
		for (int i = 0; i < GetSlotCount(); i++)
		{
			GameObject runeSlot = inventoryGrid.transform.Find("RuneSlotCol" + i).gameObject;
			RuneItemSlot script = runeSlot.GetComponent<RuneItemSlot>();
			bool exclude = false;
			if (excludeSlots != null)
			{
				for (int j = 0; j < excludeSlots.Count; j++)
				{
					if (excludeSlots[j] == script)
					{
						exclude = true;
						break;
					}
				}
			}
			if (!exclude && script.IsEmpty())
			{
				return script;
			}
		}
		return null;
	}

	/// <summary>
	/// Returns false and changes nothing when no slot is selected. Otherwise the item's RemoveItem
	/// runs, every highlight is cleared, the selection is forgotten and unit data is refreshed.
	/// </summary>
	public bool RemoveSelectedItem()
	{
		if (selectedSlot == null)
		{
			return false;
		}
		selectedSlot.GetItem().RemoveItem();
		SetUnselectSlots();
		selectedSlot = null;
		SingletonMono<UnitManager>.Instance.UpdateUnitData();
		return true;
	}

	public void OnClickRuneBonusInfo()
	{
		SingletonMono<PopupRuneBonusInfo>.Instance.Show(Singleton<DataManager>.Instance.userData);
	}
}
