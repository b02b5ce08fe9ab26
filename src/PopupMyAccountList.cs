/*
 * Shows the popup that lists the player's accounts. Show hides both content panels, sets the
 * notice text, clears the grid and asks WWWManager for the account list, then plays the open
 * animation. LoadAccountListEvent takes a list of AccountInfo and reveals either the empty-state
 * info panel or the list panel. It fills the grid with one MyAccountItem per entry, then 0.4
 * seconds later, through DoFocus and SetFocus, limits UI events to the Popup layer and pauses
 * battle play. Close only plays the closing animation.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using System.Collections.Generic;
using UnityEngine;

public class PopupMyAccountList : SingletonMono<PopupMyAccountList>
{
    /*===========================================================================
     * Fields
     *=========================================================================*/

    public UIGrid grid;
    public GameObject info;
    public GameObject accountList;

    public UILabel infoLabel;



    /*===========================================================================
     * Public Method
     *=========================================================================*/

    public void Show()
    {
        // Both panels start hidden so that only the one LoadAccountListEvent picks for the
        // returned list is visible.
        info.SetActive(false);
        accountList.SetActive(false);

        infoLabel.text = Locale.Text("You can't to change the device.");

        // Clearing and reloading here means each Show starts from an empty grid instead of adding
        // to the rows of an earlier opening.
        LoadItem();

        var popup = GameObject.Find("/UI Root/Popup/PopupMyAccountList/Popup");
        UIManager.Instance.PopupAnimation(popup, PopupAnimationType.Open);
    }


    public void LoadItem()
    {
        // Old rows are removed before the request so rows from a previous list are not mixed with
        // the new ones.
        Util.DestroyChild(grid.transform);
        WWWManager.Instance.ShowAccountList(true);
    }

    public void DoFocus()
    {
        // Unity's Invoke calls SetFocus by name after 0.4 seconds, so renaming SetFocus breaks
        // this call without a compile error.
        Invoke("SetFocus", 0.4f);
    }

    void SetFocus()
    {
        UIManager.Instance.SetUICameraEventMask(LayerType.Popup);

        // The whole UI tree goes to the UI layer first and the popup subtree to Popup afterwards.
        // In the reverse order the first call would overwrite the popup's layer, and with the
        // event mask set to Popup nothing would get input.
        Util.SetLayer(GameObject.Find("UI Root").transform, LayerType.UI);
        Util.SetLayer(GameObject.Find("/UI Root/Popup/PopupMyAccountList/Popup").transform, LayerType.Popup);
        GameManager.Instance.SetPausePlayBattle(true);
    }



    /*===========================================================================
     * Event Method
     *=========================================================================*/

    public void Close()
    {
        var popup = GameObject.Find("/UI Root/Popup/PopupMyAccountList/Popup");
        UIManager.Instance.PopupAnimation(popup, PopupAnimationType.Close);
    }

    public void LoadAccountListEvent(List<AccountInfo> list)
    {
        // An empty list shows the info panel and any entry shows the list panel. Neither is hidden
        // here, which relies on Show having hidden both.
        if (list.Count == 0)
        {
            info.SetActive(true);
        }
        else
        {
            accountList.SetActive(true);
        }

        for (int i = 0; i < list.Count; i++)
        {
            var go = Util.CreateGameObject(GamePrefabType.UI, "MyAccountItem");
            // Assigning the parent keeps the world transform, so scale and local position are
            // reset to put the prefab in the grid's local space before Reposition places it.
            go.transform.parent = grid.transform;
            go.transform.localScale = new Vector3(1f, 1f, 1f);
            go.transform.localPosition = Vector3.zero;
            go.name = "Item" + i;
            // Rows go straight to the Popup layer so they take input once SetFocus limits events
            // to that layer.
            go.layer = (int)LayerType.Popup;

            var item = go.GetComponent<MyAccountItem>();
            item.SetData(list[i]);

            // Reposition runs after each row, so the grid is laid out again as each item is added;
            // with an empty list it never runs.
            grid.Reposition();
        }

        DoFocus();
    }
}
