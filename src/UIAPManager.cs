/*
 * Sets up Unity IAP with a fixed catalog of consumable products, receives the store's callbacks as
 * its IStoreListener, and grants in-game rewards for completed purchases. Init builds the catalog
 * and starts initialization, and OnInitialized then keeps the controller and extensions that later
 * calls rely on. DoPurchase turns a short key into a store product ID through GetProductID,
 * remembers the ItemInfo passed in, and starts the purchase. When the store reports the purchase,
 * ProcessPurchase checks it, logs it and calls UpdateAsset, which picks the reward by product ID
 * and saves the user data to the server. The item and purchaseState fields carry state between
 * these calls, and DoPurchase needs Init to have finished first.
 */
using UnityEngine;
using UnityEngine.Purchasing;

public class UIAPManager : SingletonMono<UIAPManager>,IStoreListener
{
	/// <summary>
	/// Set only in UpdateAsset's fallback jewel branch, from GetAmountByProductID; other products
	/// leave the previous value in place.
	/// </summary>
	public int purchasedAmount ;

    /// <summary>
    /// Assigned in OnInitialized and null until then, which is what IsInitialized and DoPurchase
    /// depend on.
    /// </summary>
    private IStoreController controller;
    private IExtensionProvider extensions;

    /// <summary>
    /// Written by ProcessPurchase and OnPurchaseFailed as "Purchased", "Invalid receipt" or
    /// "Failed:" plus a reason; nothing in this class clears it.
    /// </summary>
    public string purchaseState = string.Empty;
    
    /// <summary>
    /// Set by DoPurchase and read by UpdateAsset for the item box and SAPPHIRE2 rewards, so it
    /// holds whatever the most recent DoPurchase call passed, null included.
    /// </summary>
    private ItemInfo item;

    /// <summary>
    /// initiate 1) OnInitialized, 2) OnInitializeFailed
    /// </summary>
    public void Init()
    {
        var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
        // The Google Play public key comes from WWWManager, so it must be loaded before Init runs.
        builder.Configure<IGooglePlayConfiguration>().SetPublicKey(SingletonMono<WWWManager>.Instance.IAPKey);
        builder.AddProduct(Global.JEWEL100, ProductType.Consumable, new IDs {{Global.JEWEL100, GooglePlay.Name}});
        builder.AddProduct(Global.JEWEL1000, ProductType.Consumable, new IDs {{Global.JEWEL1000, GooglePlay.Name}});
        builder.AddProduct(Global.JEWEL3000, ProductType.Consumable, new IDs {{Global.JEWEL3000, GooglePlay.Name}});
        builder.AddProduct(Global.JEWEL5000, ProductType.Consumable, new IDs {{Global.JEWEL5000, GooglePlay.Name}});
        // JEWEL10000 is the one product that is also registered for the Mac App Store, under the
        // same ID.
        builder.AddProduct(Global.JEWEL10000, ProductType.Consumable, new IDs {{Global.JEWEL10000, GooglePlay.Name},
                                                                               {Global.JEWEL10000, MacAppStore.Name}});
        builder.AddProduct(Global.JEWEL15000, ProductType.Consumable, new IDs {{Global.JEWEL15000, GooglePlay.Name}});
        builder.AddProduct(Global.JEWEL20000, ProductType.Consumable, new IDs {{Global.JEWEL20000, GooglePlay.Name}});
        builder.AddProduct(Global.SPEED1, ProductType.Consumable, new IDs {{Global.SPEED1, GooglePlay.Name}});
        builder.AddProduct(Global.SPEED2, ProductType.Consumable, new IDs {{Global.SPEED2, GooglePlay.Name}});
        builder.AddProduct(Global.SPEED3, ProductType.Consumable, new IDs {{Global.SPEED3, GooglePlay.Name}});
        builder.AddProduct(Global.ITEMBOX1, ProductType.Consumable, new IDs {{Global.ITEMBOX1, GooglePlay.Name}});
        builder.AddProduct(Global.ITEMBOX2, ProductType.Consumable, new IDs {{Global.ITEMBOX2, GooglePlay.Name}});
        builder.AddProduct(Global.SAPPHIRE1, ProductType.Consumable, new IDs {{Global.SAPPHIRE1, GooglePlay.Name}});
        builder.AddProduct(Global.SAPPHIRE2, ProductType.Consumable, new IDs {{Global.SAPPHIRE2, GooglePlay.Name}});
        builder.AddProduct(Global.DAILY1, ProductType.Consumable, new IDs {{Global.DAILY1 , GooglePlay.Name}});
        builder.AddProduct(Global.RESET, ProductType.Consumable, new IDs {{Global.RESET, GooglePlay.Name}});

        // Initialization is asynchronous; the result arrives later through OnInitialized or
        // OnInitializeFailed on this object.
        UnityPurchasing.Initialize(this, builder);
    }

    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        this.controller = controller;
        this.extensions = extensions;
        // Runs right after both fields are set, so the IsInitialized check inside RestorePurchases
        // passes; on non-Apple platforms it does nothing.
        RestorePurchases();
        
        Debug.Log("OnInitialized");
    }

    public void OnInitializeFailed(InitializationFailureReason error)
    {
        Debug.Log("OnInitializeFailed:" + error.ToString());
    }

    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e)
    {
        Debug.Log("ProcessPurchase:" + e.purchasedProduct.transactionID);
        // On desktop devices the reward is granted at once, with no transaction check and no
        // purchase log, and purchaseState is left unchanged.
        if (SystemInfo.deviceType == DeviceType.Desktop)
        {
            UpdateAsset(e.purchasedProduct.definition.id);
            return PurchaseProcessingResult.Complete;
        }

        
        // A transaction ID without "GPA." is logged and marked Complete with no reward, so the
        // store treats it as handled and does not deliver it again.
        if(e.purchasedProduct.transactionID.IndexOf("GPA.") == -1)
        {
            purchaseState = "Invalid receipt";
            SingletonMono<WWWManager>.Instance.SendPurchaseLog(e.purchasedProduct);
            return PurchaseProcessingResult.Complete;
        }
        // The purchase log goes out before the reward is applied.
        purchaseState = "Purchased";
        SingletonMono<WWWManager>.Instance.SendPurchaseLog(e.purchasedProduct);
        UpdateAsset(e.purchasedProduct.definition.id);
        // Every path returns Complete, so no purchase is left pending for the store to deliver
        // again.
        return PurchaseProcessingResult.Complete;
    }

    public void OnPurchaseFailed(Product i, PurchaseFailureReason p)
    {
        // For example, a cancelled purchase sets "Failed:UserCancelled", and the product is still
        // sent to the purchase log.
        purchaseState = "Failed:" + p.ToString();
        
        SingletonMono<WWWManager>.Instance.SendPurchaseLog(i);
        
        Debug.Log(purchaseState);
    }

    private void OnTransactionsRestored(bool success)
    {
        Debug.Log("Transactions restored:" + success);
    }

    private void OnDeferred(Product item)
    {
        Debug.Log("Purchase deferred: " + item.definition.id);
    }

    private bool IsInitialized()
    {
        // Both fields are assigned together in OnInitialized, so either both are null or both are
        // set.
        return controller != null && extensions != null;
    }

    public void RestorePurchases()
    {
        if (!IsInitialized())
        {
            Debug.Log("RestorePurchases FAIL. Not initialized.");
            return;
        }

        // Restoring is attempted only on iPhone and macOS players; on other platforms the method
        // returns without logging.
        if (Application.platform == RuntimePlatform.IPhonePlayer || 
            Application.platform == RuntimePlatform.OSXPlayer)
        {
            Debug.Log("RestorePurchases started ...");

            var apple = extensions.GetExtension<IAppleExtensions>();
            // The callback receives only a success flag, and it is just logged here.
            apple.RestoreTransactions((result) => {
                Debug.Log("RestorePurchases continuing: " + result +
                    ". If no further messages, no purchases available to restore.");
            });
        }
    }

    /// <summary>
    /// Picks the reward by exact string comparison against the Global IDs; any ID that matches no
    /// branch, JEWEL100 included, falls to the final jewel branch.
    /// </summary>
    private void UpdateAsset(string productID)
    {
        Debug.Log("UpdateAsset:" + productID);
        if (productID == Global.SPEED1)
        {
            Singleton<DataManager>.Instance.userData.AddStoreItemBuff(StoreItemType.GameSpeedUp2Hour);
            SingletonMono<UIManager>.Instance.ShowConfirmPopup(ConfirmPopupType.PurchasedBuff);
        }
        else if (productID == Global.SPEED2)
        {
            Singleton<DataManager>.Instance.userData.AddStoreItemBuff(StoreItemType.GameSpeedUp6Hour);
            SingletonMono<UIManager>.Instance.ShowConfirmPopup(ConfirmPopupType.PurchasedBuff);
        }
        else if (productID == Global.SPEED3)
        {
            Singleton<DataManager>.Instance.userData.AddStoreItemBuff(StoreItemType.GameSpeedUp12Hour);
            SingletonMono<UIManager>.Instance.ShowConfirmPopup(ConfirmPopupType.PurchasedBuff);
        }
        else if (productID == Global.VIP1)
        {
            // The VIP branches hand off to WWWManager and show no popup from here.
            SingletonMono<WWWManager>.Instance.UpdateVIP(VIPType.VIP1);
        }
        else if (productID == Global.VIP2)
        {
            SingletonMono<WWWManager>.Instance.UpdateVIP(VIPType.VIP2);
        }
        else if (productID == Global.ITEMBOX1)
        {
            // Uses the ItemInfo stored by DoPurchase rather than anything from the store's
            // purchase data.
            SingletonMono<Inventory>.Instance.AddItem(item);
            SingletonMono<PopupPurchasedItem>.Instance.Show(item);
        }
        else if (productID == Global.ITEMBOX2)
        {
            SingletonMono<Inventory>.Instance.AddItem(item);
            SingletonMono<PopupPurchasedItem>.Instance.Show(item);
        }
        else if (productID == Global.SAPPHIRE1)
        {
            ItemInfo e = Singleton<ItemData>.Instance.GetItem(ItemID.Gem);
            // Adds the gem item through 99 separate AddItem calls, one unit at a time.
            for (int i = 0; i < 99; i++)
            {
                SingletonMono<Inventory>.Instance.AddItem(e);
            }
            SingletonMono<UIManager>.Instance.ShowConfirmPopup(ConfirmPopupType.PurchasedBuff);
        }
        else if (productID == Global.SAPPHIRE2)
        {
            SingletonMono<Inventory>.Instance.AddItem(item);
            SingletonMono<UIManager>.Instance.ShowConfirmPopup(ConfirmPopupType.PurchasedBuff);
        }
        else if (productID == Global.DAILY1)
        {
            // DAILY1 grants two buffs and 5000 jewels, then tells the server the daily item was
            // taken.
            Singleton<DataManager>.Instance.userData.AddStoreItemBuff(StoreItemType.Daily1);
            Singleton<DataManager>.Instance.userData.AddStoreItemBuff(StoreItemType.GameSpeedUp6Hour);
            Singleton<DataManager>.Instance.IncreaseAsset(AssetType.Jewel, (long)5000, AssetGainReason.Purchase);
            SingletonMono<WWWManager>.Instance.SendDailyItemTaken();
            SingletonMono<UIManager>.Instance.ShowConfirmPopup(ConfirmPopupType.PurchasedBuff);
        }
        else if (productID == Global.RESET)
        {
            // Restart is enabled before stats and skills are reset, and then the reset popup is
            // shown.
            SingletonMono<UIManager>.Instance.SetEnableRestart();
            Singleton<DataManager>.Instance.userData.ResetStatsAndSkills();
            SingletonMono<UIManager>.Instance.ShowConfirmPopup(ConfirmPopupType.Reset);
        }
        else
        {
            // Both the jewel count and any bundled speed buff come from GetAmountByProductID,
            // which applies the buff itself.
            purchasedAmount = GetAmountByProductID(productID);
            Singleton<DataManager>.Instance.IncreaseAsset(AssetType.Jewel, purchasedAmount, AssetGainReason.Purchase);
            
            SingletonMono<UIManager>.Instance.ShowConfirmPopup(ConfirmPopupType.Purchased);
        }

        // Runs after every branch, so each granted reward is pushed to the server.
        Singleton<DataManager>.Instance.userData.ForceSaveToServer();
    }

    /// <summary>
    /// Returns the jewel count for a product and, as a side effect, adds a speed buff for the
    /// larger packs; for example JEWEL3000 adds the 4-hour buff and returns 45000, while JEWEL100
    /// or any unmatched ID adds nothing and returns 2500.
    /// </summary>
    private int GetAmountByProductID(string productID)
    {
        if (productID == Global.JEWEL1000)
        {
            Singleton<DataManager>.Instance.userData.AddStoreItemBuff(StoreItemType.GameSpeedUp2Hour);
            return 15000;
        }

        if (productID == Global.JEWEL3000)
        {
            Singleton<DataManager>.Instance.userData.AddStoreItemBuff(StoreItemType.GameSpeedUp4Hour);
            return 45000; 
        }

        if (productID == Global.JEWEL5000)
        {
            Singleton<DataManager>.Instance.userData.AddStoreItemBuff(StoreItemType.GameSpeedUp6Hour);
            return 75000; 
        }

        if (productID == Global.JEWEL10000)
        {
            Singleton<DataManager>.Instance.userData.AddStoreItemBuff(StoreItemType.GameSpeedUp12Hour);
            return 150000;
        }

        if (productID == Global.JEWEL15000)
        {
            Singleton<DataManager>.Instance.userData.AddStoreItemBuff(StoreItemType.GameSpeedUp24Hour);
            return 225000;
        }

        if (productID == Global.JEWEL20000)
        {
            Singleton<DataManager>.Instance.userData.AddStoreItemBuff(StoreItemType.GameSpeedUp48Hour);
            return 300000;
        }
        return 2500;
    }
    
    
    /// <summary>
    /// Maps the short keys used by callers to Global product IDs; an unknown key, null included,
    /// becomes JEWEL100 because every comparison fails.
    /// </summary>
    private string GetProductID(string productID)
    {
        if (productID == "jewel1000")
        {
            return Global.JEWEL1000;
        }

        if (productID == "jewel3000")
        {
            return Global.JEWEL3000;
        }

        if (productID == "jewel5000")
        {
            return Global.JEWEL5000;
        }

        if (productID == "jewel10000")
        {
            return Global.JEWEL10000;
        }

        if (productID == "jewel15000")
        {
            return Global.JEWEL15000;
        }

        if (productID == "jewel20000")
        {
            return Global.JEWEL20000;
        }
        
        if (productID == "speed1")
        {
            return Global.SPEED1;
        }

        if (productID == "speed2")
        {
            return Global.SPEED2;
        }

        if (productID == "speed3")
        {
            return Global.SPEED3;
        }

        if (productID == "vip1")
        {
            return Global.VIP1;
        }

        if (productID ==  "vip2")
        {
            return Global.VIP2;
        }

        if (productID == "itembox1")
        {
            return Global.ITEMBOX1;
        }

        if (productID == "itembox2")
        {
            return Global.ITEMBOX2;
        }
        
        if (productID == "sapphire100")
        {
            return Global.SAPPHIRE1;
        }

        if (productID == "sapphire250")
        {
            return Global.SAPPHIRE2;
        }
        
        // The "monthly1" key maps to the DAILY1 product.
        if (productID == "monthly1")
        {
            return Global.DAILY1;
        }

        if (productID == "reset")
        {
            return Global.RESET;
        }

        return Global.JEWEL100;
    }

    /// <summary>
    /// The optional item is stored before the product key is translated, so UpdateAsset can read it
    /// when the purchase completes.
    /// </summary>
    public void DoPurchase(string product, ItemInfo item = null)
    {
        this.item = item;
        product = GetProductID(product);
	    Debug.Log("DoPurchase:" + product);
	    
	    // controller stays null until OnInitialized runs, so this call depends on Init having
	    // succeeded first.
	    controller.InitiatePurchase(product);
    }
}
