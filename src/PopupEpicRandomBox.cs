/*
 * Shows a popup listing every epic equipment item. Show hides any item tooltip, clears the grid,
 * plays the open animation and restarts the loading coroutine. coLoadItem builds one
 * RandomItemInfo entry per item, repositioning the grid and yielding a frame after each.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PopupEpicRandomBox : SingletonMono<PopupEpicRandomBox>
{
    public UIGrid grid;

    public void Show()
    {
        ItemTooltip.Instance.DisapearTooltip();

        Util.DestroyChild(grid.transform);

        GameObject go = GameObject.Find("/UI Root/Popup/PopupEpicRandomBox/Popup");
        UIManager.Instance.PopupAnimation(go, PopupAnimationType.Open, 0f);
        // A loader left running from an earlier Show would keep adding entries to the freshly
        // cleared grid, so it is stopped before the new one starts.
        StopAllCoroutines();
        StartCoroutine(coLoadItem());
    }

    /// <summary>
    /// Creates one entry per frame, so a list of 30 items takes 30 frames to fill.
    /// </summary>
    IEnumerator coLoadItem()
    {
        List<ItemInfo> list = Singleton<ItemData>.Instance.GetItemList(ItemType.Equipment, ItemQuality.Epic);
        for (int i = 0; i < list.Count; i++)
        {
            GameObject go = Util.CreateGameObject(GamePrefabType.UI, "RandomItemInfo");
            go.transform.parent = grid.transform;
            go.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
            go.transform.localPosition = Vector3.zero;
            go.name = "Item" + i;
            go.layer = (int)LayerType.Popup;

            RandomItemInfo item = go.GetComponent<RandomItemInfo>();
            item.SetData(list[i]);

            grid.Reposition();

            yield return null;
        }
    }

    public void Close()
    {
        ItemTooltip.Instance.DisapearTooltip();

        GameObject go = GameObject.Find("/UI Root/Popup/PopupEpicRandomBox/Popup");
        UIManager.Instance.PopupAnimation(go, PopupAnimationType.Close, 0f);
    }
}
