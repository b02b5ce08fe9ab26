/*
 * Shows a random-box popup with two grids: every legend equipment item goes in the first, and the
 * artifact weapons from GetItemListEx go in the second. Show clears both grids, hides the tooltip,
 * opens the popup and restarts coLoadItem. coLoadItem adds one RandomItemInfo entry per frame and
 * finishes the first list before starting the second.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PopupLegendRandomBox : SingletonMono<PopupLegendRandomBox>
{
    public UIGrid grid;
    public UIGrid grid2;

    public void Show()
    {
        Util.DestroyChild(grid.transform);
        Util.DestroyChild(grid2.transform);

        ItemTooltip.Instance.DisapearTooltip();

        GameObject go = GameObject.Find("/UI Root/Popup/PopupLegendRandomBox/Popup");
        UIManager.Instance.PopupAnimation(go, PopupAnimationType.Open, 0f);
        // A running loader would otherwise keep adding its remaining entries into the freshly
        // cleared grids.
        StopAllCoroutines();
        StartCoroutine(coLoadItem());
    }

    IEnumerator coLoadItem()
    {
        List<ItemInfo> list = Singleton<ItemData>.Instance.GetItemList(ItemType.Equipment, ItemQuality.Legend);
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

        // The second list starts only after every legend entry is placed, so 12 legend items and 4
        // weapons fill the popup after 16 frames.
        list = Singleton<ItemData>.Instance.GetItemListEx(ItemType.Equipment, ItemQuality.Artifact, EquipmentType.Weapon);
        for (int i = 0; i < list.Count; i++)
        {
            GameObject go = Util.CreateGameObject(GamePrefabType.UI, "RandomItemInfo");
            go.transform.parent = grid2.transform;
            go.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
            go.transform.localPosition = Vector3.zero;
            // Names restart at Item0, so they are unique within grid2 but repeat names already
            // used in grid.
            go.name = "Item" + i;
            go.layer = (int)LayerType.Popup;

            RandomItemInfo item = go.GetComponent<RandomItemInfo>();
            item.SetData(list[i]);

            grid2.Reposition();

            yield return null;
        }
    }

    public void Close()
    {
        ItemTooltip.Instance.DisapearTooltip();

        GameObject go = GameObject.Find("/UI Root/Popup/PopupLegendRandomBox/Popup");
        UIManager.Instance.PopupAnimation(go, PopupAnimationType.Close, 0f);
    }
}
