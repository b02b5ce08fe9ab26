/*
 * Defines GiftInfo, the record for one gift-box entry, and the gift box popup that lists them.
 * Show clears the grid and asks WWWManager for the gift list. The list arrives through
 * LoadGiftListEvent, which creates one GiftBoxItem per record and then refocuses the popup. Close
 * hides the tooltip and forces a save of user data to the server.
 */
using UnityEngine;
using System.Collections.Generic;

public class GiftInfo
{
    public AssetType assetType = AssetType.None;

    public ItemID itemID;
    public int no = 0;
    public int amount = 0;
    public string date;
    public string term;
}


public class PopupGiftBox : SingletonMono<PopupGiftBox>
{
    public UIGrid grid;

    public void Show()
    {
        Tutorial.Instance.Disappear();

        LoadItem();

        GameObject go = GameObject.Find("/UI Root/Popup/PopupGiftBox/Popup");
        UIManager.Instance.PopupAnimation(go, PopupAnimationType.Open, 0f);

        // Focus is requested again when the list arrives, so SetFocus can run twice for one Show.
        DoFocus();
    }

    public void LoadItem()
    {
        // The grid is emptied before the request, so rows from the last load do not remain next to
        // the new ones.
        Util.DestroyChild(grid.transform);

        WWWManager.Instance.ShowGiftList(true);
    }

    public void DoFocus()
    {
        // Each call schedules one more SetFocus run 0.4 s later.
        Invoke("SetFocus", 0.4f);
    }

    void SetFocus()
    {
        UIManager.Instance.SetUICameraEventMask(LayerType.Popup);
        Util.SetLayer(GameObject.Find("UI Root").transform, LayerType.UI);
        Util.SetLayer(GameObject.Find("/UI Root/Popup/PopupGiftBox/Popup").transform, LayerType.Popup);
        GameManager.Instance.SetPausePlayBattle(true);
    }

    public void Close()
    {
        GameObject go = GameObject.Find("/UI Root/Popup/PopupGiftBox/Popup");
        UIManager.Instance.PopupAnimation(go, PopupAnimationType.Close, 0f);

        ItemTooltip.Instance.DisapearTooltip();

        // 400 아이템의 경우에는 네트워크 지연에 의해 인벤토리 데이타가 복사되지 않아, 서버에 강제 저장을 하도록 함.
        Singleton<DataManager>.Instance.userData.ForceSaveToServer();
    }

    /// <summary>
    /// Builds all rows in one frame, repositioning after each. An empty list only refocuses.
    /// </summary>
    public void LoadGiftListEvent(List<GiftInfo> list)
    {
        for (int i = 0; i < list.Count; i++)
        {
            GameObject go = Util.CreateGameObject(GamePrefabType.UI, "GiftBoxItem");
            go.transform.parent = grid.transform;
            go.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
            go.transform.localPosition = Vector3.zero;
            go.name = "Item" + i;
            go.layer = (int)LayerType.Popup;

            GiftBoxItem item = go.GetComponent<GiftBoxItem>();
            item.SetData(list[i]);

            grid.Reposition();
        }

        DoFocus();
    }
}
