/*
 * Shows the player's PvP match history, with PvPLogData holding the fields of one history row.
 * Show clears the grid, plays the open animation, schedules SetFocus after 0.5 seconds and asks
 * WWWManager for the PvP data of the current user ID. LoadData turns a list of PvPLogData into
 * PvPLogItem rows under the grid, passes the rows to WWWManager.LoadImages and stops the loading
 * indicator.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Plain data for one PvP history row, handed to PvPLogItem.SetData.
/// </summary>
public class PvPLogData
{
    public string userID;
    public string userName;
    public string userPortrait;
    public string pvpType;
    public string date;
    public int rating;
    public bool result;
}

public class PopupPvPLog : SingletonMono<PopupPvPLog>
{
    /*===========================================================================
     * Fields
     *=========================================================================*/

    public UIGrid grid;





    /*===========================================================================
     * Public Method
     *=========================================================================*/

    public void Show()
    {
        // Rows from an earlier opening are removed before the new request.
        Util.DestroyChild(grid.transform);

        var popup = GameObject.Find("/UI Root/Popup/PopupPvPLog/Popup");

        UIManager.Instance.PopupAnimation(popup, PopupAnimationType.Open);

        Invoke("SetFocus", 0.5f);

        // The request is sent after the open animation starts, so the popup stays empty until
        // LoadData builds the rows.
        WWWManager.Instance.GetPvPData(DataManager.Instance.GetUserID());
    }

    public void Close()
    {
        GameObject popup = GameObject.Find("/UI Root/Popup/PopupPvPLog/Popup");
        UIManager.Instance.PopupAnimation(popup, PopupAnimationType.Close);
    }





    /*===========================================================================
     * Private Method
     *=========================================================================*/

    void SetFocus()
    {
        UIManager.Instance.SetUICameraEventMask(LayerType.Popup);

        Util.SetLayer(GameObject.Find("UI Root").transform, LayerType.UI);
        Util.SetLayer(GameObject.Find("/UI Root/Popup/PopupPvPLog/Popup").transform, LayerType.Popup);
        GameManager.Instance.SetPausePlayBattle(true);
    }

    public void LoadData(List<PvPLogData> list)
    {
        // Collects the rows so they can be handed to LoadImages in one call after all are built.
        var items = new List<PvPLogItem>();

        for (int i = 0; i < list.Count; ++i)
        {
            var go = Util.CreateGameObject(GamePrefabType.UI, "PvPLogItem");
            go.transform.parent = grid.transform;
            // Parenting keeps the world transform, so the prefab's scale and position are reset to
            // the grid's local space before Reposition lays it out.
            go.transform.localScale = new Vector3(1f, 1f, 1f);
            go.transform.localPosition = Vector3.zero;
            go.name = "Item" + i;
            go.layer = (int)LayerType.Popup;

            var item = go.GetComponent<PvPLogItem>();
            item.SetData(list[i]);

            items.Add(item);
            grid.Reposition();
        }

        WWWManager.Instance.LoadImages(items);

        // The indicator is stopped even when the list is empty.
        Util.StopLoadingIndicator();
    }
}
