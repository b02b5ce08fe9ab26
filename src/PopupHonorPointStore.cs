/*
 * Shows an honor-point store whose items are a Gem followed by every legend and every artifact
 * equipment item. The first Show starts coLoadItem to build the HonorPointItem rows, and later
 * Shows only reposition the existing grid. Update refreshes the player's honor point label every
 * 60 frames, whether or not the popup is open.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PopupHonorPointStore : SingletonMono<PopupHonorPointStore>
{
    public UIGrid grid;
    public UILabel myHonorPoint;

    /// <summary>
    /// Becomes true only at the end of coLoadItem, after its final reposition.
    /// </summary>
    private bool inited = false;
    private bool isShow = false;

    public void Show()
    {
        GameObject go = GameObject.Find("/UI Root/Popup/PopupHonorStore/Popup");
        UIManager.Instance.PopupAnimation(go, PopupAnimationType.Open, 0f);

        // Rows are built once and then kept for later openings.
        if (inited == false)
        {
            StartCoroutine(coLoadItem());
        }
        else
        {
            grid.Reposition();
        }

        isShow = true;
    }

    void Update()
    {
        // Refreshes about once a second at 60 fps instead of formatting the label every frame.
        if (Time.frameCount % 60 == 0)
        {
            myHonorPoint.text = string.Format("{0}: {1}", Locale.Text("My Honor Point"), Util.GetNumberFormat(Singleton<DataManager>.Instance.GetAsset(AssetType.HonorPoint)));
        }
    }

    public void DoFocus()
    {
        Invoke("SetFocus", 0.4f);
    }

    void SetFocus()
    {
        UIManager.Instance.SetUICameraEventMask(LayerType.Popup);
        Util.SetLayer(GameObject.Find("UI Root").transform, LayerType.UI);
        Util.SetLayer(GameObject.Find("/UI Root/Popup/PopupHonorStore/Popup").transform, LayerType.Popup);
        GameManager.Instance.SetPausePlayBattle(true);
    }

    IEnumerator coLoadItem()
    {
        // This first label has no space after the colon, unlike Update's format, until Update next
        // rewrites it.
        myHonorPoint.text = string.Format("{0}:{1}", Locale.Text("My Honor Point"), Util.GetNumberFormat(Singleton<DataManager>.Instance.GetAsset(AssetType.HonorPoint)));

        Util.DestroyChild(grid.transform);

        List<ItemInfo> itemList = new List<ItemInfo>();

        // 젬
        itemList.Add(Singleton<ItemData>.Instance.GetItem(ItemID.Gem));

        // Grid order follows list order: the Gem first, then the legend items, then the artifact
        // items.
        itemList.AddRange(Singleton<ItemData>.Instance.GetItemList(ItemType.Equipment, ItemQuality.Legend));
        itemList.AddRange(Singleton<ItemData>.Instance.GetItemList(ItemType.Equipment, ItemQuality.Artifact));


        for (int i = 0; i < itemList.Count; i++)
        {
            GameObject go = Util.CreateGameObject(GamePrefabType.UI, "HonorPointItem");
            go.transform.parent = grid.transform;
            go.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
            go.transform.localPosition = Vector3.zero;
            go.name = "Item" + i;
            go.layer = (int)LayerType.Popup;

            HonorPointItem item = go.GetComponent<HonorPointItem>();
            item.SetItem(itemList[i]);

            grid.Reposition();
        }

        // Waits one frame, repositions once more, and only then marks the store as built.
        yield return null;

        grid.Reposition();

        inited = true;
    }

    public void Close()
    {
        GameObject go = GameObject.Find("/UI Root/Popup/PopupHonorStore/Popup");
        UIManager.Instance.PopupAnimation(go, PopupAnimationType.Close, 0f);

        ItemTooltip.Instance.DisapearTooltip();

        isShow = false;
    }
}
