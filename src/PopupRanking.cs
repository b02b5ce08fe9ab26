/*
 * Shows ranking lists in global or local scope for the season, newbie and event ladders and for
 * 3:3, 5:5 and 8:8 PvP. Show builds the drop-down menu, adding each Previous entry only when that
 * ladder's season number is above 1, opens the popup and calls ShowRanking, which sends one
 * request to WWWManager with a PvP type, a country and a season. GetPvPType maps the selected menu
 * index back to a PvPType by repeating the same season checks, so the menu order and those
 * branches must change together. LoadRankingListEvent builds the rows, or requests again if the
 * selection changed meanwhile.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One ranking row, passed to RankingItem.SetData together with the PvP type and scope.
/// </summary>
public class UserRankingData
{
    public string userID;
    public string userName;
    public string userPortrait;
    public int rating;
    public int ranking;
}

public class PopupRanking : SingletonMono<PopupRanking>
{
    /*===========================================================================
     * Fields
     *=========================================================================*/

    public UILabel global;
    public UILabel local;
    public UILabel selectRanking;
    public UILabel selectRankingValue;
    public UIPopupList popupRanking;
    public UIGrid grid;
    public UIToggle globalToggle;
    public UIToggle localToggle;



    /*===========================================================================
     * Private Fields
     *=========================================================================*/

    bool isInited;
    /// <summary>
    /// True between Show and Close; Update and SetFocus do nothing while it is false.
    /// </summary>
    bool isShow;
    /// <summary>
    /// Set by OnClickSelectBox and cleared by Close; Update only patches the drop-down list after
    /// it has been opened.
    /// </summary>
    bool clickedSelectBox;
    /// <summary>
    /// True from the moment ShowRanking sends a request until LoadRankingListEvent handles its
    /// reply.
    /// </summary>
    bool loadingRanking;
    /// <summary>
    /// Selection and scope as they were when the pending request was sent, compared with the
    /// current ones when the reply arrives.
    /// </summary>
    string loadingValue;
    bool loadingLocal;
    



    /*===========================================================================
     * Unity Event Method
     *=========================================================================*/

    void Update()
    {
        if (!isShow)
            return;

        if (!clickedSelectBox)
            return;

        var go = GameObject.Find("/UI Root/Popup/PopupRanking/Popup/Content/Drop-down List");

        if (go == null) 
            return;

        // The UIPanel added below marks the list as already patched, so this work runs once per
        // drop-down instance.
        var panel = go.GetComponent<UIPanel>();
        if (panel != null)
            return;

        panel = go.AddComponent<UIPanel>();
        // The list gets its own panel with depth 10 and moves to the Popup layer, the layer
        // SetFocus limits the UI camera's events to.
        panel.depth = 10;

        Util.SetLayer(panel.transform, LayerType.Popup);

        if (DataManager.language == SystemLanguage.Japanese)
        {
            // Labels 0 through 8 are resized to fit so that longer Japanese entries are not cut
            // off. Nine is the longest menu Show can build.
            for (int i = 0; i < 9; i++)
            {
                var go2 = GameObject.Find("/UI Root/Popup/PopupRanking/Popup/Content/Drop-down List/" + i.ToString());
                if (go2 != null)
                {
                    var label = go2.GetComponent<UILabel>();
                    label.overflowMethod = UILabel.Overflow.ResizeFreely;
                }
            }
        }
    }


    /*===========================================================================
     * Public Method
     *=========================================================================*/

    public void Show()
    {
        // Toggles are moved to fixed per-language positions for Japanese and English; other
        // languages keep their scene positions.
        if (!isInited)
        {
            if (DataManager.language == SystemLanguage.Japanese)
            {
                globalToggle.transform.localPosition = new Vector3(-20.6f, 0f, 0f);
                localToggle.transform.localPosition = new Vector3(-11.38f, 0f, 0f);
            }
            else if (DataManager.language == SystemLanguage.English)
            {
                localToggle.transform.localPosition = new Vector3(-3.4f, 0f, 0f);
            }
        }

        // Refresh Text Label.
        global.text = Locale.Text("Gloabl");
        local.text = Locale.Text("Local");
        selectRanking.text = Locale.Text("Select:");

        var value = new List<string>();
        // The label first supplies the current-season entry text; once the menu is built it is
        // overwritten with the actual selection.
        selectRankingValue.text = string.Format(Locale.Text("Current Season Ladder Ranking"));
        value.Add(selectRankingValue.text);

        // Menu order: current season, previous season, current newbie, previous newbie, current
        // event, previous event, then the three PvP sizes. Each Previous entry appears only when
        // its season is above 1, so the menu has 6 to 9 entries.
        if (DataManager.Instance.ladderSeason > 1)
        {
            value.Add(Locale.Text("Previous Season Ladder Ranking"));
        }

        value.Add(Locale.Text("Current Newbie Ladder Ranking"));

        if (DataManager.Instance.newLadderSeason > 1)
        {
            value.Add(Locale.Text("Previous Newbie Ladder Ranking"));
        }

        value.Add(Locale.Text("Current Event Ladder Ranking"));
        if (DataManager.Instance.eventLadderSeason > 1)
        {
            value.Add(Locale.Text("Previous Event Ladder Ranking"));
        }

        value.Add(Locale.Text("PvP 3:3 Ranking"));
        value.Add(Locale.Text("PvP 5:5 Ranking"));
        value.Add(Locale.Text("PvP 8:8 Ranking"));

        // GetPvPType and ShowRanking both read this list and the selected text, so the entries set
        // here decide what they can match.
        popupRanking.items = value;

        // An empty value means nothing has been picked yet, so the first entry is selected; an
        // earlier selection is kept across openings.
        if (popupRanking.value == string.Empty)
            popupRanking.value = value[0];

        selectRankingValue.text = popupRanking.value;

        var popup = GameObject.Find("/UI Root/Popup/PopupRanking/Popup");
        UIManager.Instance.PopupAnimation(popup, PopupAnimationType.Open);

        // Set before SetFocus is scheduled so the delayed call sees the popup as open.
        isShow = true;

        Invoke("SetFocus", 0.5f);

        ShowRanking();
    }

    public void OnChangeSelect()
    {
        ShowRanking();
    }

    public void Close()
    {
        // Clearing isShow also keeps a pending SetFocus from focusing the popup and pausing battle
        // after a quick close.
        isShow = false;
        clickedSelectBox = false;

        var popup = GameObject.Find("/UI Root/Popup/PopupRanking/Popup");
        UIManager.Instance.PopupAnimation(popup, PopupAnimationType.Close);
    }

    public void OnClickSelectBox()
    {
        clickedSelectBox = true;
    }

    void SetFocus()
    {
        if (!isShow)
            return;

        UIManager.Instance.SetUICameraEventMask(LayerType.Popup);

        Util.SetLayer(GameObject.Find("UI Root").transform, LayerType.UI);
        Util.SetLayer(GameObject.Find("/UI Root/Popup/PopupRanking/Popup").transform, LayerType.Popup);
        GameManager.Instance.SetPausePlayBattle(true);
    }

    public void OnClickGlogal()
    {
        // Clicking the toggle that is already on does nothing. Otherwise both toggles are set so
        // exactly one is on, and the list is refreshed.
        if (globalToggle.value == false)
        {
            globalToggle.value = true;
            localToggle.value = false;
            ShowRanking();
        }
    }

    public void OnClickLocal()
    {
        if (localToggle.value == false)
        {
            globalToggle.value = false;
            localToggle.value = true;
            ShowRanking();
        }
    }

    void ShowRanking()
    {
        // Only one request runs at a time. LoadRankingListEvent clears the flag, so a reply that
        // never arrives blocks every later refresh. A change made meanwhile is requested when the
        // reply arrives.
        if (loadingRanking)
            return;

        loadingRanking = true;
        // The selection and scope are saved so LoadRankingListEvent can tell whether they changed
        // before the reply.
        loadingValue = popupRanking.value;
        loadingLocal = localToggle.value;
        Util.StartLoadingIndicator();
        Util.DestroyChild(grid.transform);

        // local or global
        string country = "All";
        // Local scope sends the user's language setting as the country; global sends "All".
        if (localToggle.value)
            country = DataManager.Instance.userData.language;

        int lastLadderSeason     = DataManager.Instance.ladderSeason - 1;
        string lastSeasonLadder  = Locale.Text("Previous Season Ladder Ranking");
        int lastNewLadderSeason  = DataManager.Instance.newLadderSeason - 1;
        string lastNewSeasonNewbieLadder = Locale.Text("Previous Newbie Ladder Ranking");
        int lastEventLadderSeason = DataManager.Instance.eventLadderSeason - 1;
        string lastEventSeasonLadder = Locale.Text("Previous Event Ladder Ranking");

        // Previous entries are matched by their localized text and send that ladder's season minus
        // one, e.g. a ladderSeason of 4 requests season 3; every other entry sends 0.
        if (popupRanking.value == lastSeasonLadder)
            WWWManager.Instance.ShowRankingList(GetPvPType(), country, lastLadderSeason);
        else if (popupRanking.value == lastNewSeasonNewbieLadder)
            WWWManager.Instance.ShowRankingList(GetPvPType(), country, lastNewLadderSeason);
        else if (popupRanking.value == lastEventSeasonLadder)
            WWWManager.Instance.ShowRankingList(GetPvPType(), country, lastEventLadderSeason);
        else
            WWWManager.Instance.ShowRankingList(GetPvPType(), country, 0);
    }

    PvPType GetPvPType()
    {
        int value = 0;

        // Finds the selected entry's index; if the text matches no entry the index stays 0, which
        // gives SeasonLadder.
        for (int i = 0; i < popupRanking.items.Count; i++)
        {
            if (popupRanking.items[i] == popupRanking.value)
            {
                value = i;
                break;
            }
        }

        // Each branch mirrors one combination of Show's three season checks, since each Previous
        // entry shifts later entries by one. Example: ladderSeason 3, newLadderSeason 1 and
        // eventLadderSeason 2 build Current Season, Previous Season, Current Newbie, Current
        // Event, Previous Event, then PvP 3:3 at index 5, which maps to PVP3 below. These checks
        // use == 1 where Show uses > 1, so the mapping matches the menu only for season numbers of
        // 1 or more.
        if (DataManager.Instance.ladderSeason == 1)
        {
            if (DataManager.Instance.newLadderSeason == 1)
            {
                if (DataManager.Instance.eventLadderSeason == 1)
                {
                    // No Previous entries: six items, and any index past 4 is treated as PVP8.
                    if (value == 0) return PvPType.SeasonLadder;
                    else if (value == 1) return PvPType.NewSeasonLadder;
                    else if (value == 2) return PvPType.EventSeasonLadder;
                    else if (value == 3) return PvPType.PVP3;
                    else if (value == 4) return PvPType.PVP5;
                    else return PvPType.PVP8;
                }
                else
                {
                    // Only Previous Event is present, so indexes 2 and 3 both give
                    // EventSeasonLadder and the PvP types start at index 4.
                    if (value == 0) return PvPType.SeasonLadder;
                    else if (value == 1) return PvPType.NewSeasonLadder;
                    else if (value == 2) return PvPType.EventSeasonLadder;    // Current
                    else if (value == 3) return PvPType.EventSeasonLadder;    // Last    
                    else if (value == 4) return PvPType.PVP3;
                    else if (value == 5) return PvPType.PVP5;
                    else return PvPType.PVP8;
                }
            }
            else
            {
                if (DataManager.Instance.eventLadderSeason == 1)
                {
                    if (value == 0) return PvPType.SeasonLadder;
                    else if (value == 1) return PvPType.NewSeasonLadder;    // Current
                    else if (value == 2) return PvPType.NewSeasonLadder;    // Last
                    else if (value == 3) return PvPType.EventSeasonLadder;
                    else if (value == 4) return PvPType.PVP3;
                    else if (value == 5) return PvPType.PVP5;
                    else return PvPType.PVP8;
                }
                else
                {
                    if (value == 0) return PvPType.SeasonLadder;
                    else if (value == 1) return PvPType.NewSeasonLadder;    // Current
                    else if (value == 2) return PvPType.NewSeasonLadder;    // Last
                    else if (value == 3) return PvPType.EventSeasonLadder;    // Current
                    else if (value == 4) return PvPType.EventSeasonLadder;    // Last    
                    else if (value == 5) return PvPType.PVP3;
                    else if (value == 6) return PvPType.PVP5;
                    else return PvPType.PVP8;
                }
            }
        }
        else
        {
            if (DataManager.Instance.newLadderSeason == 1)
            {
                if (DataManager.Instance.eventLadderSeason == 1)
                {
                    if (value == 0) return PvPType.SeasonLadder;    // Current
                    else if (value == 1) return PvPType.SeasonLadder;    // Last    
                    else if (value == 2) return PvPType.NewSeasonLadder;
                    else if (value == 3) return PvPType.EventSeasonLadder;
                    else if (value == 4) return PvPType.PVP3;
                    else if (value == 5) return PvPType.PVP5;
                    else return PvPType.PVP8;
                }
                else
                {
                    if (value == 0) return PvPType.SeasonLadder;    // Current
                    else if (value == 1) return PvPType.SeasonLadder;    // Last    
                    else if (value == 2) return PvPType.NewSeasonLadder;
                    else if (value == 3) return PvPType.EventSeasonLadder;    // Current
                    else if (value == 4) return PvPType.EventSeasonLadder;    // Last    
                    else if (value == 5) return PvPType.PVP3;
                    else if (value == 6) return PvPType.PVP5;
                    else return PvPType.PVP8;
                }
            }
            else
            {
                if (DataManager.Instance.eventLadderSeason == 1)
                {
                    if (value == 0) return PvPType.SeasonLadder;    // Current
                    else if (value == 1) return PvPType.SeasonLadder;    // Last
                    else if (value == 2) return PvPType.NewSeasonLadder;
                    else if (value == 3) return PvPType.NewSeasonLadder;    // Last
                    else if (value == 4) return PvPType.EventSeasonLadder;
                    else if (value == 5) return PvPType.PVP3;
                    else if (value == 6) return PvPType.PVP5;
                    else return PvPType.PVP8;
                }
                else
                {
                    // All three Previous entries are present: nine items, with the PvP types at
                    // indexes 6 to 8.
                    if (value == 0) return PvPType.SeasonLadder;    // Current
                    else if (value == 1) return PvPType.SeasonLadder;    // Last    
                    else if (value == 2) return PvPType.NewSeasonLadder;
                    else if (value == 3) return PvPType.NewSeasonLadder;    // Last   
                    else if (value == 4) return PvPType.EventSeasonLadder;    // Current
                    else if (value == 5) return PvPType.EventSeasonLadder;    // Last    
                    else if (value == 6) return PvPType.PVP3;
                    else if (value == 7) return PvPType.PVP5;
                    else return PvPType.PVP8;
                }
            }
        }
    }



    /*===========================================================================
     * Event Method
     *=========================================================================*/

    public void LoadRankingListEvent(List<UserRankingData> list)
    {
        // The selection changed after the request, so this list is dropped and the new one asked
        // for.
        if (popupRanking.value != loadingValue || localToggle.value != loadingLocal)
        {
            loadingRanking = false;
            ShowRanking();
            return;
        }

        // Rows are collected and handed together to WWWManager.LoadImages once the whole list is
        // built.
        var items = new List<RankingItem>();

        for (int i = 0; i < list.Count; i++)
        {
            var go = Util.CreateGameObject(GamePrefabType.UI, "RankingItem");
            go.transform.parent = grid.transform;
            go.transform.localScale = new Vector3(1f, 1f, 1f);
            go.transform.localPosition = Vector3.zero;
            go.name = "Item" + i;
            go.layer = (int)LayerType.Popup;

            var item = go.GetComponent<RankingItem>();
            // Each row gets the type and scope the list was requested for.
            item.SetData(list[i], GetPvPType(), globalToggle.value);

            items.Add(item);
            grid.Reposition();
        }
        
        WWWManager.Instance.LoadImages(items);

        // The flag is cleared here on the normal path; the mismatch path above clears it just
        // before sending the next request.
        loadingRanking = false;
        Util.StopLoadingIndicator();
    }
}
