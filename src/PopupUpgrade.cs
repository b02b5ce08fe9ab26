/*
 * Runs the enchant popup for one item. Open stores the item and fills the panel. The player picks
 * how many stones to add, and each stone raises the success chance up to a cap set by the item's
 * level. OnClickUpgrade closes with a confirmation when the player owns enough essence, material
 * and stones. Otherwise it works out the shortfall, checks inventory space and offers a jewel
 * purchase, after which DoPurchase adds the items and rebuilds the panel. ExecuteUpgrade and
 * ConsumeItem are separate public steps that roll the chance and spend the items.
 */
using UnityEngine;

public class PopupUpgrade : SingletonMono<PopupUpgrade>
{
	public static event ConfirmEventHandler confirmPopupEvent;

	public UILabel content;
	public UISprite itemIcon;
	public UILabel itemName;
	public UILabel itemLevel;
	public UILabel itemValue;
	public UILabel upgradeLevel;
	public UILabel upgradeValue;

	public UISprite itemIcon2;
	public UILabel itemName2;

	public UISprite essenceIcon;
	public UILabel essenceName;

	public UISprite meterialIcon;
	public UILabel meterialName;

	public UISprite stoneIcon;
	public UILabel stoneName;
	public UILabel stoneAmountContent;

	public UILabel changeName;
	public UILabel changePercentage;
	public UILabel upgradeTitle;

	public UIButton addButton;
	public UIButton subButton;
	public UIButton closeButton;

	public int stoneAmount;

	private ItemInfo itemInfo;
	private float basePercentage;
	/// <summary>
	/// Each selected stone adds this many percentage points to the success chance before the cap is
	/// applied.
	/// </summary>
	private float percentagePerStone = 2f;

	public float currentPercentage;

	public int needMaterialAmount;
	public int haveMaterialAmount;

	public int needEssenceAmount;
	public int haveEssenceAmount;

	public int haveStoneAmount;

	public bool upgradeSuccess;

	private ItemInfo essenceItem;
	private ItemInfo meterialItem;
	private ItemInfo stoneItem;


	public int needToBuyEssenceAmount;
	public int needToBuyMaterialAmount;
	public int needToBuyStoneAmount;

	public int jewelAmountForBuy; 

	/// <summary>
	/// Upper bound for the success chance. SetInfo reassigns it on every call from the item's
	/// level, so the initial value only matters before the first SetInfo.
	/// </summary>
	float MAX_UPGRADE_PERCENTAGE = 100f;

	int destroyedLevel = 15;

	void Update()
	{

		// Forced every frame so these buttons stay on the popup layer even after other code relayers the
		// popup tree.
		addButton.gameObject.layer = (int)LayerType.Popup;
		subButton.gameObject.layer = (int)LayerType.Popup;
		closeButton.gameObject.layer = (int)LayerType.Popup;
	}

	/// <summary>
	/// Reset runs before SetInfo so that SetInfo's closing SetPercentage call starts from zero
	/// stones.
	/// </summary>
	public void Open(ItemInfo itemInfo)
	{
		this.itemInfo = itemInfo;

		Reset ();
		SetInfo();

		GameObject popup = GameObject.Find("/UI Root/Popup/PopupUpgrade/Popup");
		SingletonMono<UIManager>.Instance.PopupAnimation(popup, PopupAnimationType.Open);
	}

	void Reset()
	{
		stoneAmount = 0;
		addButton.isEnabled = true;
		subButton.isEnabled = false;
	}

	void SetInfo()
	{
		content.text = Locale.Text( "Do you want to enchant the item?");
		itemIcon.spriteName = itemInfo.sprite;
		itemName.text = itemInfo.GetItemName();
		itemLevel.text = string.Format("{0} {1}", itemInfo.level, Locale.Text("lv") );
		itemValue.text = itemInfo.GetTooltip();

		upgradeLevel.text = string.Format("{0} {1}", itemInfo.level+1, Locale.Text("lv") );
		upgradeValue.text = itemInfo.GetTooltip(true);

		itemIcon2.spriteName = itemInfo.sprite;
		itemName2.text = string.Format("{0}(1/1)", itemInfo.GetItemName() );

		// Each requirement row looks up the item definition, counts the owned copies, and shows
		// the name as white when the player owns enough or grey when not. The text reads
		// name(have/need), for example 3/5.
		essenceItem = Singleton<ItemData>.Instance.GetItem( itemInfo.GetNeedEssenceItemID() );
		essenceIcon.spriteName = essenceItem.sprite;
		haveEssenceAmount = SingletonMono<Inventory>.Instance.GetItemCount(  itemInfo.GetNeedEssenceItemID() );
		needEssenceAmount = itemInfo.GetNeedEssenceCount();
		if( haveEssenceAmount >= needEssenceAmount )
		{
			essenceName.color = new Color(1f, 1f, 1f);
		}else
		{
			essenceName.color = new Color(139/255f, 139/255f, 139/255f);
		}
		essenceName.text = string.Format("{0}({1}/{2})", essenceItem.GetItemName(), haveEssenceAmount, needEssenceAmount  );

		meterialItem = Singleton<ItemData>.Instance.GetItem( itemInfo.GetNeedMaterialItemID() );
		meterialIcon.spriteName = meterialItem.sprite;
		haveMaterialAmount = SingletonMono<Inventory>.Instance.GetItemCount(  itemInfo.GetNeedMaterialItemID() );
		needMaterialAmount = itemInfo.GetNeedMeterialCount();
		if( haveMaterialAmount >= needMaterialAmount )
		{
			meterialName.color = new Color(1f, 1f, 1f);
		}else
		{
			meterialName.color = new Color(139/255f, 139/255f, 139/255f);
		}
		meterialName.text = string.Format("{0}({1}/{2})", meterialItem.GetItemName(), haveMaterialAmount, needMaterialAmount  );

		// Stones have no fixed requirement. The owned count is only compared with the player's
		// chosen amount in HasEnoughItem.
		haveStoneAmount = SingletonMono<Inventory>.Instance.GetItemCount(  itemInfo.GetNeedStoneItemID() );
		stoneItem = Singleton<ItemData>.Instance.GetItem( itemInfo.GetNeedStoneItemID() );
		stoneIcon.spriteName = stoneItem.sprite;
		stoneName.text = string.Format("{0}", stoneItem.GetItemName() );

		// Level 0 to 9 caps the chance at 100, level 10 to 14 at 80, and level 15 and up at 70.
		// For example, a level 12 item can never go above 80 however many stones are added.
		if( itemInfo.level < 10 )
		{
			MAX_UPGRADE_PERCENTAGE = 100;
		}else if( itemInfo.level < 15 )
		{
			MAX_UPGRADE_PERCENTAGE = 80;
		}else
		{
			MAX_UPGRADE_PERCENTAGE = 70;
		}

		changeName.text = Locale.Text("Success");
		basePercentage = itemInfo.GetBaseUpgradeSuccessPercentage();
		// This value is only a first guess. SetPercentage at the end of SetInfo recomputes it from
		// the current stone count.
		currentPercentage = basePercentage;
		UpdateChangePercentage();

		upgradeTitle.text = Locale.Text("Enchant Item");

		UpdateStoneAmount();
		SetPercentage();
	}

	void UpdateChangePercentage()
	{
		changePercentage.text = string.Format("{0:F0}%", currentPercentage );
	}

	/// <summary>
	/// The confirm flag goes to every confirmPopupEvent subscriber. OnClickUpgrade passes true; a
	/// plain close passes the default false.
	/// </summary>
	public void Close(bool confirm = false)
	{
		GameObject popup = GameObject.Find("/UI Root/Popup/PopupUpgrade/Popup");
		SingletonMono<UIManager>.Instance.PopupAnimation(popup, PopupAnimationType.Close);

		if (confirmPopupEvent != null)
		{
			confirmPopupEvent(confirm);
		}
	}

	void SetPercentage()
	{
		// The chance is the base plus 2 per stone, clamped to 0 to the cap. Example: base 40 with
		// 10 stones gives 60; base 40 with 25 stones gives 90, which is clamped to 80 on a level
		// 12 item.
		currentPercentage = Mathf.Clamp( basePercentage + (percentagePerStone * stoneAmount), 0f, MAX_UPGRADE_PERCENTAGE);
		UpdateChangePercentage();
	}

	bool CanAddStone()
	{
		if ( currentPercentage >= MAX_UPGRADE_PERCENTAGE)
			return false;

		return true;
	}

	/// <summary>
	/// Adds a stone only while the chance is below the cap. Otherwise it just disables the add
	/// button. Example: base 76 with a cap of 80 takes two clicks (78, then 80), and the final
	/// check disables add after the second click.
	/// </summary>
	public void OnClickAdd()
	{
		if (CanAddStone ()) 
		{
			stoneAmount++;
		} 
		else 
		{
			addButton.isEnabled = false;
		}
		if( stoneAmount == 0 )
		{
			subButton.isEnabled = false;
		}
		subButton.isEnabled = true;

		SetPercentage ();
		UpdateStoneAmount();

		if( currentPercentage >= MAX_UPGRADE_PERCENTAGE )
		{
			addButton.isEnabled = false;
		}
	}

	public void OnClickSub()
	{
		if( stoneAmount > 0)
		{
			stoneAmount--;
			addButton.isEnabled = true;
		}else
		{
			subButton.isEnabled = false;
		}
		if( stoneAmount == 0 )
		{
			subButton.isEnabled = false;
		}

		SetPercentage ();
		UpdateStoneAmount();
	}

	private void UpdateStoneAmount()
	{
		stoneAmountContent.text = stoneAmount.ToString() + " " + Locale.Text("ea");
	}

	/// <summary>
	/// Stones are checked against the selected stoneAmount, not a fixed need, so choosing zero
	/// stones never blocks the upgrade.
	/// </summary>
	bool HasEnoughItem()
	{
		if( haveEssenceAmount < needEssenceAmount )
		{
			return false;
		}

		if( haveMaterialAmount < needMaterialAmount )
		{
			return false;
		}

		if( haveStoneAmount < stoneAmount )
		{
			return false;
		}
		return true;
	}

	/// <summary>
	/// Spends essence and material at their required counts and stones at the selected count, then
	/// forces a server save.
	/// </summary>
	public void ConsumeItem()
	{
		SingletonMono<Inventory>.Instance.ConsumeItem( essenceItem.itemID, needEssenceAmount );
		SingletonMono<Inventory>.Instance.ConsumeItem( meterialItem.itemID, needMaterialAmount );
		SingletonMono<Inventory>.Instance.ConsumeItem( stoneItem.itemID, stoneAmount );
		Singleton<DataManager>.Instance.userData.ForceSaveToServer();
	}

	/// <summary>
	/// Does nothing when the items are short. Otherwise it rolls, records the outcome in
	/// upgradeSuccess, and saves whether the roll succeeds or fails.
	/// </summary>
	public void ExecuteUpgrade()
	{
		if ( HasEnoughItem() ) 
		{
			// Random.Range with ints excludes the upper bound, so the roll is 0 to 99 and the >
			// test succeeds for a 70% chance on rolls 0 to 69.
			int tempPercentage = Random.Range(0, 100);

			if( currentPercentage > tempPercentage )
			{
				upgradeSuccess = true;
				SingletonMono<Inventory>.Instance.SetItemUpgrade();
			}else
			{
				upgradeSuccess = false;
			}

			Singleton<DataManager>.Instance.userData.ForceSaveToServer();
		}
	}

	/// <summary>
	/// If everything is owned, the popup closes with confirm. Otherwise it prices the missing
	/// items, or shows an inventory-full notice when no slots can hold them.
	/// </summary>
	public void OnClickUpgrade()
	{
		if ( HasEnoughItem() ) 
		{
			Close( true );
		} else 
		{
			// Shortfalls are clamped at zero, so items the player already has enough of cost
			// nothing. Example: need 5 essence, have 3, so 2 must be bought.
			needToBuyEssenceAmount = Mathf.Clamp(needEssenceAmount - haveEssenceAmount, 0, 9999);
			needToBuyMaterialAmount = Mathf.Clamp(needMaterialAmount - haveMaterialAmount, 0, 9999);
			needToBuyStoneAmount = Mathf.Clamp(stoneAmount - haveStoneAmount, 0, 9999);

			bool canBuy = false;
			// Slots picked so far are collected here and passed to each later lookup. The three
			// checks are chained, so one failed lookup leaves canBuy false.
			System.Collections.Generic.List<InventoryItemSlot> checkList = new System.Collections.Generic.List<InventoryItemSlot>();
			InventoryItemSlot itemSlot = SingletonMono<Inventory>.Instance.GetAddItemSlot( essenceItem.itemID, needToBuyEssenceAmount, checkList );
			if( itemSlot != null )
			{
				checkList.Add( itemSlot );
				itemSlot = SingletonMono<Inventory>.Instance.GetAddItemSlot( meterialItem.itemID, needToBuyMaterialAmount, checkList );
				if( itemSlot != null )
				{
					checkList.Add( itemSlot );
					itemSlot = SingletonMono<Inventory>.Instance.GetAddItemSlot( stoneItem.itemID, needToBuyStoneAmount, checkList );
					if( itemSlot != null )
					{
						canBuy = true;
					}
				}
			}

			if( canBuy )
			{
				// Price per missing unit is 500 jewels for essence, 1000 for material and 1500 for
				// stones. Example: 2 essence and 3 stones cost 1000 + 4500 = 5500.
				jewelAmountForBuy = needToBuyEssenceAmount * 500;
				jewelAmountForBuy += needToBuyMaterialAmount * 1000;
				jewelAmountForBuy += needToBuyStoneAmount * 1500;

				// OnClosePopupEvent removes this subscription when the purchase popup closes.
				PurchasePopup2.closePopupEvent += OnClosePopupEvent;
				SingletonMono<UIManager>.Instance.ShowPopup(PopupType.Purchase2, this );
			}else
			{
				SingletonMono<UIManager>.Instance.ShowConfirmPopup(ConfirmPopupType.InventoryIsFull );
				// OnConfirmEvent unsubscribes itself when the notice is answered, so the handler
				// fires once.
				ConfirmPopup.confirmPopupEvent += OnConfirmEvent;
			}
		}	
	}

	/// <summary>
	/// Repeats OnClickAdd until the cap is reached. Each pass adds 2 points, and the clamp in
	/// SetPercentage lets the chance land exactly on the cap, so the loop ends.
	/// </summary>
	public void OnClickMax()
	{
		while( currentPercentage < MAX_UPGRADE_PERCENTAGE )
		{
			OnClickAdd();
		}
	}

	void OnConfirmUpgradeEvent ( bool confirm )
	{
		ConfirmPopup.confirmPopupEvent -= OnConfirmUpgradeEvent;

		Invoke( "SetFocus", 0.5f );

		if ( confirm ) 
		{
			Close( true );
		}
	}

	void OnConfirmEvent( bool confirm )
	{
		ConfirmPopup.confirmPopupEvent -= OnConfirmEvent;

		Invoke( "SetFocus", 0.5f );

		UpdateStoneAmount();
		SetPercentage();
	}

	/// <summary>
	/// Moves the whole UI root to the UI layer, then only this popup back to the Popup layer, and
	/// limits UI camera events to Popup, so input goes to this popup.
	/// </summary>
	void SetFocus()
	{
		SingletonMono<UIManager>.Instance.SetUICameraEventMask(LayerType.Popup);
		Util.SetLayer( GameObject.Find("UI Root").transform, LayerType.UI);
		Util.SetLayer( GameObject.Find("/UI Root/Popup/PopupUpgrade").transform, LayerType.Popup);

		SingletonMono<GameManager>.Instance.SetPausePlayBattle( true );
	}

	/// <summary>
	/// Adds each bought unit as its own clone of the item definition, one AddItem call per unit.
	/// </summary>
	public void DoPurchase()
	{
		for (int i = 0; i < needToBuyEssenceAmount; i++)
		{
			ItemInfo item = Singleton<ItemData>.Instance.GetItem( essenceItem.itemID ).Clone();
			SingletonMono<Inventory>.Instance.AddItem(item);
		}

		for (int i = 0; i < needToBuyMaterialAmount; i++)
		{
			ItemInfo item = Singleton<ItemData>.Instance.GetItem( meterialItem.itemID ).Clone();
			SingletonMono<Inventory>.Instance.AddItem(item);
		}

		for (int i = 0; i < needToBuyStoneAmount; i++)
		{
			ItemInfo item = Singleton<ItemData>.Instance.GetItem( stoneItem.itemID ).Clone();
			SingletonMono<Inventory>.Instance.AddItem(item);
		}

		// Reset is not called here, so the chosen stoneAmount survives. SetInfo refreshes the
		// owned counts and recomputes the chance with those stones.
		SetInfo();
	}

	void OnClosePopupEvent()
	{
		PurchasePopup2.closePopupEvent -= OnClosePopupEvent;

		SingletonMono<UIManager>.Instance.SetUICameraEventMask(LayerType.Popup);
		Util.SetLayer( GameObject.Find("/UI Root/Popup/PopupUpgrade/Popup").transform, LayerType.Popup);

		SingletonMono<GameManager>.Instance.SetPausePlayBattle( true );
	}

	/// <summary>
	/// Checks the outer PopupUpgrade object, not the inner Popup that the open and close animations
	/// target.
	/// </summary>
	public bool IsOpen()
	{
		GameObject popup = GameObject.Find("/UI Root/Popup/PopupUpgrade");
		return popup != null && popup.activeSelf;
	}
}
