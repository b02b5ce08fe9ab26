/*
 * Drives one card that produces a free item on a timer. Init fills the title, icon and description
 * and disables the Get button. After Init, Update reads the stored produce time for this item from
 * user data and shows a countdown while Get is disabled, then re-enables Get once the time has
 * passed. OnClickGet checks for inventory space and asks WWWManager to request the item. DoGet
 * adds the item, shows feedback and asks WWWManager to update the stored time.
 */
using UnityEngine;

public class ProductItem : MonoBehaviour {

	public ItemID itemID;
	public UILabel title;
	public UISprite icon;
	public UILabel descript;
	public UIButton upgradeButton;
	public UILabel updgrade;
	public UILabel get;
	public UIButton getButton;

	private bool isInited;
	private float sumTime;

	private bool isGet;

	ItemInfo itemInfo;

	int level = 1;

	/// <summary>
	/// The large starting value makes the first expired countdown enable Get at once. After that,
	/// each later expiry waits about 10 seconds of frame time before Get comes back.
	/// </summary>
	float delayTime = 99999;

    string itemType;

	void Update()
	{
		if( isGet )
		{
			// For five seconds after DoGet, Update returns early and skips the date check.
			if( sumTime < 5 )
			{
				sumTime += Time.deltaTime;
				return;
			}else
			{
				isGet = false;
				sumTime = 0;
			}
		}

		if( isInited )
		{
			if( getButton.isEnabled == false )
			{
				string itemDate = string.Empty;
				if( itemID == ItemID.Last )
				{
					itemDate = Singleton<DataManager>.Instance.userData.rareItemDate;
				}else if( itemID == ItemID.Linen1 )
				{
					itemDate = Singleton<DataManager>.Instance.userData.linenItemDate;
				}else if( itemID == ItemID.Wood1 )
				{
					itemDate = Singleton<DataManager>.Instance.userData.woodItemDate;
				}else if( itemID == ItemID.Ore1 )
				{
					itemDate = Singleton<DataManager>.Instance.userData.oreItemDate;
				}else if( itemID == ItemID.Substance1 )
				{
					itemDate = Singleton<DataManager>.Instance.userData.substanceItemDate;
				}else if( itemID == ItemID.Reagent1 )
				{
					itemDate = Singleton<DataManager>.Instance.userData.reagentItemDate;
				}

				// The produce time in minutes is turned into seconds. Example: Linen1 gives 30 *
				// 60 = 1800 seconds from its stored date.
				int remainSec = Util.GetRemainServerSec24( itemDate, GetProduceTimeMin() * 60 );
				if( remainSec > 0 )
				{
					get.text = Util.GetDiffServerTime24( itemDate, GetProduceTimeMin() * 60 );
				}else
				{
					if( delayTime < 10 )
					{
						delayTime += Time.deltaTime;
					}else
					{
						delayTime = 0;
						getButton.isEnabled = true;
						get.text = Locale.Text("Get") ;
					}
				}
			}
		}	
	}

	int GetProduceTimeMin()
	{
		// Production times in minutes: ItemID.Last takes 1440 (one day), Linen1 takes 30,
		// Substance1 and Reagent1 take 120, and every other ID takes 60.
		int min = 0;
		if( itemID == ItemID.Last )
		{
			min = 1440;
		}else if( itemID == ItemID.Linen1 )
		{
			min = 30;
		}else if( itemID == ItemID.Substance1 || itemID == ItemID.Reagent1 )
		{
			min = 120;				
		}else
		{
			min = 60;
		}
		return min;
	}

	public void Init ()
	{
		getButton.isEnabled = false;
		// ItemID.Last uses a fixed case sprite and no item lookup, because its reward is picked at
		// random when claimed.
		if (itemID == ItemID.Last) {
			title.text = string.Format ("{0} {1}", Locale.Text ("Rare Item"), Locale.Text ("Produce"));
			icon.spriteName = "Metal Case_03";
			descript.text = string.Format (Locale.Text ("It will be produced every day."), GetProduceTimeMin ());
		} else {
			ItemInfo info = Singleton<ItemData>.Instance.GetItem(itemID);
			title.text = string.Format ("{0} {1}", info.GetItemName (), Locale.Text ("Produce"));
			icon.spriteName = info.sprite;
			descript.text = string.Format (Locale.Text ("It will be produced every {0} minutes."), GetProduceTimeMin ());
		}

		get.text = Locale.Text ("Get");
		isInited = true;
	}

	public void OnClickUpgrade()
	{
		
	}

	public void OnClickGet()
	{
		if( itemID == ItemID.Last )
		{
			// The random rare item is chosen and checked for space now. The same itemInfo is then
			// cloned into the inventory in DoGet.
			itemInfo = Singleton<ItemData>.Instance.GetRandomRareItem();
			if( SingletonMono<Inventory>.Instance.CheckCanAdd( itemInfo ) )
			{
                itemType = "RareItemDate";
                // itemType names the user-data date field this item uses. DoGet passes the same
                // string to UpdateItemTime.
                SingletonMono<WWWManager>.Instance.RequestGetFreeItem(this, itemType, GetProduceTimeMin());
            }else
            {
            	SingletonMono<GameTooltip>.Instance.Show(GameTooltipType.GetItem, Locale.Text("Inventory is full. You have to make\r\nan empty slot on your inventory."));
			}
		}else
		{
			itemInfo = Singleton<ItemData>.Instance.GetItem(itemID);
			if( SingletonMono<Inventory>.Instance.CheckCanAdd( itemInfo ) )
			{
				if( itemID == ItemID.Linen1 )
				{
	                itemType = "LinenItemDate";
				}else if( itemID == ItemID.Wood1 )
				{
	                itemType = "WoodItemDate";
				}else if( itemID == ItemID.Ore1 )
				{
	                itemType = "OreItemDate";
				}else if( itemID == ItemID.Substance1 )
				{
	                itemType = "SubstanceItemDate";
				}else if( itemID == ItemID.Reagent1 )
				{
	                itemType = "ReagentItemDate";
				}
	
	            SingletonMono<WWWManager>.Instance.RequestGetFreeItem(this, itemType, GetProduceTimeMin());
            }else
            {
				SingletonMono<GameTooltip>.Instance.Show(GameTooltipType.GetItem, Locale.Text("Inventory is full. You have to make\r\nan empty slot on your inventory."));            
			}
		}
	}

	public void DoGet()
	{
		isGet = true;
		getButton.isEnabled = false;
        
        SingletonMono<WWWManager>.Instance.UpdateItemTime(this, itemType);


		if( itemID == ItemID.Last )
		{
			// Only the rare reward opens the item popup; the other items show a short tooltip
			// instead.
			ItemInfo item = itemInfo.Clone();
			SingletonMono<Inventory>.Instance.AddItem(item);		
			SingletonMono<PopupGetItem>.Instance.Show(item);
		}else
		{
			SingletonMono<Inventory>.Instance.AddItem(itemInfo.Clone());		

			SingletonMono<GameTooltip>.Instance.Show(GameTooltipType.GetItem, Locale.Text("You got the item."));
		}
	}

	void OnClosePopup()
	{
		ConfirmPopup.closePopupEvent -= OnClosePopup;
	}

}
