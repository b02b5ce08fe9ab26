/*
 * Shows the purchased characters as a row of cards that the player steps through with buttons or
 * swipes, and keeps the battle paused while the row is up. Open builds one card per purchased
 * character, anchors every later card to the first, and then moves only the first card.
 * selectedIndex is the state shared by Open, the prev/next handlers, ButtonUpdate, the slide
 * coroutine and both getters. Init must run first so the popup, container and buttons are found.
 * Close undoes what Open set up: it resets the inventory, unpauses the battle, clears the index
 * and removes the swipe handler.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PopupCharacter : SingletonMono<PopupCharacter>
{
    private GameObject popupCharacter;
    private GameObject characterContainer;
    private UIButton btnPrev;
    private UIButton btnNext;
    public AnimationCurve animationCurve = null;
	
    private List<InventoryCharacter> inventoryCharacterList = new List<InventoryCharacter>();
    /// <summary>
    /// Index of the card in view. -1 means none, and then both getters return null; Close sets it
    /// back to -1.
    /// </summary>
    private int selectedIndex = -1;

    void Update()
    {
        // The work here runs only on every 30th frame. Each time, it puts the popup back on the UI
        // layer and, while the popup is open, pauses the battle again.
        if (UnityEngine.Time.frameCount % 30 != 0)
            return;

        Util.SetLayer(GameObject.Find("/UI Root/Popup/PopupCharacter").transform, LayerType.UI);

        if (IsOpen())
            SingletonMono<GameManager>.Instance.SetPausePlayBattle(true);
    }

	/// <summary>
	/// Must be called before any other member. Until it runs, IsOpen returns false and Open has no
	/// container or buttons to use.
	/// </summary>
	public void Init() 
	{
        popupCharacter = GameObject.Find("/UI Root/Popup/PopupCharacter");
		characterContainer = popupCharacter.transform.Find("Popup/Characters").gameObject;
        btnPrev = popupCharacter.transform.Find("Popup/BtnPrev").gameObject.GetComponent<UIButton>();
        btnNext = popupCharacter.transform.Find("Popup/BtnNext").gameObject.GetComponent<UIButton>();
	}

    public bool IsOpen()
    {
        if (popupCharacter == null)
            return false;
        return popupCharacter.activeSelf;
    }

    public void Open()
    {
        if (IsOpen())
            return;

        SingletonMono<ItemTooltip>.Instance.DisapearTooltip();

        inventoryCharacterList.Clear();
        GameObject target = GameObject.Find("/UI Root/Popup/PopupCharacter/Popup");
        SingletonMono<UIManager>.Instance.PopupAnimation(target, PopupAnimationType.Open, true);		

        // Cards left from an earlier opening are destroyed before new ones are made.
        Util.DestroyChild(characterContainer);
        List<CharacterData> list = Singleton<DataManager>.Instance.GetPurchasedCharacterList();

		GameObject firstGO = null;
        for (int i = 0; i < list.Count; i++)
        {
            CharacterData data = list[i];
            GameObject go = Util.CreateGameObject(GamePrefabType.UI, "InventoryCharacter");
            go.name = "InventoryCharacter" + i;
            go.transform.parent = characterContainer.transform;
            go.transform.localScale = new Vector3(1, 1, 1);
			
			// The first card is the pivot: it keeps its prefab position and every later card is
			// anchored to it, so moving it moves the whole row.
			if (i == 0)
			{
				firstGO = go;
			}
			else
			{
	            go.transform.position = new Vector3(0, 0, 0);
	            go.transform.localPosition = new Vector3(0, 0, 0);

				UIWidget widget = go.AddComponent<UIWidget>();	
				widget.SetAnchor(firstGO.transform);
				
				// SetAnchor ties all four edges to the first card; only the left edge moves, by 682
				// per index, so the centre of this widget sits 341 per index along, the step centring
				// uses.
				widget.leftAnchor.SetHorizontal(go.transform, 341 * i * 2);
			}

            InventoryCharacter invenChar = go.GetComponent<InventoryCharacter>();
            invenChar.SetCharacterData(data);


            // The card matching the selected character becomes current. If no card matches,
            // selectedIndex keeps its old value, which is -1 after a Close.
            if (Singleton<DataManager>.Instance.GetSelectedCharacterData() == data)
                selectedIndex = i;

            inventoryCharacterList.Add(invenChar);
        }

        // Places the row without animation so that the current card is centred. With selectedIndex
        // 2, the first card goes to x = -682.
        inventoryCharacterList[0].transform.localPosition = new Vector3(-selectedIndex * 341, 0, 0);

        ButtonUpdate();
        GetCurrentInventoryCharacter().SetSuitableItems();
        GetCurrentInventoryCharacter().SetUnselectItems();

        // Subscribed once per opening, since Open returns early while the popup is already open.
        // Close removes the handler, so swipes do nothing once the popup is closed.
        DeviceManager.wipeEvent += new WipeEventHandler(DeviceManager_wipeEvent);
    }

    public void UpdateData()
    {
        for (int i = 0; i < inventoryCharacterList.Count; i++)
        {
            inventoryCharacterList[i].UpdateStatInfo();
        }
    }

    void DeviceManager_wipeEvent(SwipeDirection direction)
    {
        // A left swipe steps back one card and a right swipe steps forward one.
        if (direction == SwipeDirection.Left)
            OnClickPrevCharacter();
        else if (direction == SwipeDirection.Right)
            OnClickNextCharacter();
    }

    public void OnClickPrevCharacter()
    {
        // Does nothing on the first card. Otherwise it steps back, refreshes the buttons and
        // slide, and hides the item tooltip.
        if (selectedIndex > 0)
        {
            selectedIndex--;
            ButtonUpdate();
            SingletonMono<ItemTooltip>.Instance.DisapearTooltip();
        }
    }

    public void OnClickNextCharacter()
    {
        // Stops at the last card, so selectedIndex stays below the card count.
        if (selectedIndex + 1 < inventoryCharacterList.Count)
        {
            selectedIndex++;
            ButtonUpdate();
            SingletonMono<ItemTooltip>.Instance.DisapearTooltip();
        }
    }

    private void ButtonUpdate()
    {
        // Both buttons are hidden first, and only the current index turns them back on: Prev from
        // index 1, and Next up to the second-to-last card. With a single card, neither button
        // shows.
        btnPrev.gameObject.SetActive(false);
        btnNext.gameObject.SetActive(false);

        // Refreshes the inventory and the current card's item highlights for the newly current
        // character. If an inventory slot is selected, the highlight narrows to that one item.
        SingletonMono<Inventory>.Instance.SetSuitableItems();
        SingletonMono<Inventory>.Instance.SetButtonsDisable();
        GetCurrentInventoryCharacter().SetUnselectItems();
        if (SingletonMono<Inventory>.Instance.selectedSlot != null)
            GetCurrentInventoryCharacter().SelectSuitableItem(SingletonMono<Inventory>.Instance.selectedSlot.GetItem());
        else
            GetCurrentInventoryCharacter().SetSuitableItems();

        for (int i = 0; i < inventoryCharacterList.Count; i++)
        {
            if (i == selectedIndex)
            {
                if (i > 0) btnPrev.gameObject.SetActive(true);
                if (i < inventoryCharacterList.Count - 1) btnNext.gameObject.SetActive(true);

				StartCoroutine(coShowCharacter());
            }
        }
    }

	/// <summary>
	/// Slides the pivot card over 0.4 seconds to x = -selectedIndex * 341 using animationCurve, and
	/// the anchored cards follow. The tween runs on its own, and the coroutine ends after one
	/// frame.
	/// </summary>
	IEnumerator coShowCharacter()
	{
        Vector3 destPos = new Vector3(-selectedIndex * 341, 0, 0);
        GameObject pivot = inventoryCharacterList[0].gameObject;
        TweenPosition tween
            = TweenPosition.Begin(pivot, 0.4f, destPos);
        tween.animationCurve = animationCurve;
		
		yield return null;
	}

    public CharacterData GetCurrentCharacterData()
    {
        // Returns null when no card is current or when the index is past the end of the list.
        if (selectedIndex == -1)
            return null;

        if (selectedIndex > inventoryCharacterList.Count - 1)
            return null;

        return inventoryCharacterList[selectedIndex].GetCharacterData();
    }

    public InventoryCharacter GetCurrentInventoryCharacter()
    {
        // Same bounds rules as GetCurrentCharacterData, but returns the card itself.
        if (selectedIndex == -1)
            return null;

        if (selectedIndex > inventoryCharacterList.Count - 1)
            return null;

        return inventoryCharacterList[selectedIndex];
    }

    public void Close()
    {
        if (!IsOpen())
            return;

        SingletonMono<Inventory>.Instance.ResetButtons();
        SingletonMono<Inventory>.Instance.SetButtonsDisable();

        SingletonMono<UnitManager>.Instance.UpdateUnitsData();

        SingletonMono<ItemTooltip>.Instance.DisapearTooltip();
        SingletonMono<Inventory>.Instance.SetSuitableItems();

        SingletonMono<GameManager>.Instance.SetPausePlayBattle(false);

        // The next Open chooses the index again from the selected character.
        selectedIndex = -1;
        DeviceManager.wipeEvent -= new WipeEventHandler(DeviceManager_wipeEvent);

        GameObject target = GameObject.Find("/UI Root/Popup/PopupCharacter/Popup");
        SingletonMono<UIManager>.Instance.PopupAnimation(target, PopupAnimationType.Close, true);
    }
}
