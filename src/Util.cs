/*
 * Static helpers for the game. They cover squared unit distances, prefab loading by type,
 * recursive work over transform children and NGUI click binding. Most of them do date arithmetic
 * on "yyyy-MM-dd HH:mm:ss" strings, against either the local clock or a server clock estimated by
 * NowServer. The rest handle popups, per-language label fonts, texture scaling and number
 * conversions. Because times round-trip through strings, comparisons work in whole seconds.
 * SetFont relies on SetFontSize and the shared labelList so that each label is enlarged at most
 * once.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;

public static class Util 
{
    /// <summary>
    /// Set true by ShowPopup once a system popup is created; nothing in this class clears it.
    /// </summary>
    public static bool isShowSystemPopup = false;
    /// <summary>
    /// Labels already enlarged by SetFontSize; static, and entries are only ever added here.
    /// </summary>
    private static List<UILabel> labelList = new List<UILabel>();

    #region Game

    /// <summary>
    /// Squared distance on x and y only, with no square root: (0,0) and (3,4) give 25, so compare
    /// it against squared ranges.
    /// </summary>
    public static float Distance(Unit a, Unit b) {
        return (b.GetCurPos().x - a.GetCurPos().x) * (b.GetCurPos().x - a.GetCurPos().x)
            + (b.GetCurPos().y - a.GetCurPos().y) * (b.GetCurPos().y - a.GetCurPos().y);
    }

    public static float Distance(Bullet a, Unit b) {
        return (b.GetCurPos().x - a.GetCurPos().x) * (b.GetCurPos().x - a.GetCurPos().x)
            + (b.GetCurPos().y - a.GetCurPos().y) * (b.GetCurPos().y - a.GetCurPos().y);
    }

    public static float Distance(Unit a, GameObject b) {
        return (b.transform.position.x - a.GetCurPos().x) * (b.transform.position.x - a.GetCurPos().x)
            + (b.transform.position.y - a.GetCurPos().y) * (b.transform.position.y - a.GetCurPos().y);
    }

    #endregion

    #region Transform

    /// <summary>
    /// Builds a Resources path from the type: Tile with "grass" loads Prefabs/Tile/TileGrass, Unit
    /// loads Prefabs/Unit/Unit, and unlisted types load Prefabs/Effect/ plus the type name.
    /// </summary>
    public static GameObject CreateGameObject(GamePrefabType prefabType, string prefabName = "") {
        string path = "Prefabs/" + prefabType.ToString();

        if(prefabType == GamePrefabType.Tile) {
            // Capitalises only the first character, so a Tile call needs a non-empty prefabName or
            // indexing [0] throws.
            prefabName = char.ToUpper(prefabName[0]) + prefabName.Substring(1);
            path += "/Tile" + prefabName;
        }
        else if(prefabType == GamePrefabType.Unit) {
            path += "/Unit";
        }
        else if(prefabType == GamePrefabType.CombatText) {
            path = "Prefabs/Unit/Damage";
        }
        else if(prefabType == GamePrefabType.Bullet) {
            path += "/Bullet";
        }
        else if(prefabType == GamePrefabType.Effect) {
            path = "Prefabs/Effect/" + prefabName;
        }
        else if(prefabType == GamePrefabType.UI) {
            path = "Prefabs/UI/" + prefabName;
        }
        else {
            path = "Prefabs/Effect/" + prefabType.ToString();
        }

        GameObject go = GameObject.Instantiate(Resources.Load(path)) as GameObject;
        if(go == null) Debug.Log("Error CreateGameObject, path:" + path);

        // Only Unit instances are forced active; other types keep the active state saved in their
        // prefab.
        if (prefabType == GamePrefabType.Unit)
            go.SetActive(true);

        return go;
    }

    /// <summary>
    /// Recursively sets the layer on every descendant of parent, but not on parent itself.
    /// </summary>
    public static void SetLayer(Transform parent, LayerType lt) {
        foreach(Transform child in parent) {
            child.gameObject.layer = (int)lt;
            SetLayer(child, lt);
        }
    }

    public static void DestroyChild(GameObject parent, bool recurrence = false) {
        DestroyChild(parent.transform, recurrence);
    }

    /// <summary>
    /// Unity defers destruction to the end of the frame, so the loop still visits every child while
    /// destroying them.
    /// </summary>
    public static void DestroyChild(Transform parent, bool recurrence = false) {
        foreach(Transform child in parent) {
            GameObject.DestroyObject(child.gameObject);

            if(recurrence) {
                DestroyChild(child, true);
            }
        }
    }

    /// <summary>
    /// With recurrence every descendant is set; without it, deeper objects keep their own
    /// activeSelf. Parent itself is unchanged.
    /// </summary>
    public static void SetActiveChild(Transform parent, bool active, bool recurrence = false) {
        foreach(Transform child in parent) {
            child.gameObject.SetActive(active);

            if(recurrence) {
                SetActiveChild(child, active, true);
            }
        }
    }

    // sprite, height값으로 BottomAnchor를 고정하는 느낌으로 widget犬リ 크기 조절.
    public static void UIWidgetHeightSizeTo(UISprite sprite, int height, float runTime) {
        Vector2 start = new Vector2(0.0f, sprite.height);
        Vector2 end = new Vector2(0.0f, height);
        // len is the height to remove, e.g. 100 to 60 gives 40; the eased curve runs from 0 to
        // len.
        float len = sprite.height - height, curTime = 0.0f, curValue = 0.0f, prevValue = 0.0f, resultValue;

        float value = 0.0f;
        while(curTime < runTime) {            
            curTime += Time.deltaTime;
            curValue = Interpolate.EaseInOutCubic(0.0f, len, curTime / runTime);
            value = curValue - prevValue;            
            prevValue = curValue;

            resultValue = value;
            if (resultValue > 1) {
                sprite.height = sprite.height - 1;
                resultValue--;
            }
        }
    }

    #endregion

    #region Utility

    /// <summary>
    /// Two decimals in the current culture: 3.14159 becomes "3.14" and 2 becomes "2.00".
    /// </summary>
    public static string ToString(float f) {
        return string.Format("{0:F2}", f);
    }

    #endregion

    #region UIManager

    /// <summary>
    /// Binds the named UIManager method to the sender's onClick with the sender as argument;
    /// indexing parameters[0] requires that method to take at least one parameter.
    /// </summary>
    public static void AddClickEventToUIManager(GameObject sender, string callback) {
        EventDelegate compMethod = new EventDelegate(SingletonMono<UIManager>.Instance.gameObject.GetComponent<UIManager>(), callback);
        EventDelegate.Parameter param = new EventDelegate.Parameter();
        param.obj = sender;
        param.expectedType = typeof(GameObject);
        compMethod.parameters[0] = param;

        EventDelegate.Add(sender.GetComponent<UIButton>().onClick, compMethod);
    }

    public static void AddClickEvent(GameObject sender, string callback) {
        // Targets the UnitItem on the sender's direct parent; no argument is bound.
        EventDelegate compMethod = new EventDelegate(sender.transform.parent.GetComponent<UnitItem>(), callback);
        EventDelegate.Add(sender.GetComponent<UIButton>().onClick, compMethod);
    }

    #endregion

    #region Date Time

    /// <summary>
    /// Parsing this string back, as the helpers below do, drops fractions of a second.
    /// </summary>
    public static string Now24() {
        return System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
    }

    /// <summary>
    /// Estimates the server clock as DataManager.serverTime plus seconds since the level loaded, so
    /// it equals serverTime only at level load.
    /// </summary>
    public static string NowServer() {
        DateTime time = DateTime.Parse(DataManager.serverTime);
        time = time.AddSeconds(Time.timeSinceLevelLoad);

        string result = time.ToString("yyyy-MM-dd HH:mm:ss");
        return result;
    }
    
    public static string NowServerDay() {
        DateTime time = DateTime.Parse(DataManager.serverTime);
        time = time.AddSeconds(Time.timeSinceLevelLoad);

        string result = time.ToString("yyyy-MM-dd");
        return result;
    }

    /// <summary>
    /// Remaining seconds are totalSec minus seconds elapsed since time: started 10:00:00, now
    /// 10:01:30, totalSec 300 gives 210, shown as 3 m 30 s. Values under 60, negatives included,
    /// print as plain seconds.
    /// </summary>
    public static string GetDiffTime24(string time, int totalSec) {
        TimeSpan timeSpan = (DateTime.Parse(Now24())) - (DateTime.Parse(time));
        int localTime = totalSec - (int)timeSpan.TotalSeconds;

        if(localTime < 60) {
            return localTime.ToString() + Locale.Text("s");
        }
        else {
            return string.Format("{0}{2} {1}{3}", localTime / 60, localTime % 60, Locale.Text("m"), Locale.Text("s"));
        }
    }

    public static string GetDiffServerTime24(string time, int totalSec) {
        
        TimeSpan timeSpan = (DateTime.Parse(NowServer())) - (DateTime.Parse(time));
        int localTime = totalSec - (int)timeSpan.TotalSeconds;

        if(localTime < 60) {
            return localTime.ToString() + Locale.Text("s");
        }
        else {
            return string.Format("{0}{2} {1}{3}", localTime / 60, localTime % 60, Locale.Text("m"), Locale.Text("s"));
        }
    }

    public static int GetRemainSec24(string time, int totalSec) {
        TimeSpan timeSpan = (DateTime.Parse(Now24())) - (DateTime.Parse(time));
        int localTime = totalSec - (int)timeSpan.TotalSeconds;
        return localTime;
    }

    public static int GetRemainServerSec24(string time, int totalSec) {
        TimeSpan timeSpan = (DateTime.Parse(NowServer())) - (DateTime.Parse(time));
        int localTime = totalSec - (int)timeSpan.TotalSeconds;
        return localTime;
    }

    // 현재 시간에서 남은 시간 계산. 일, 시간, 분, 초 단위로 표시.
    public static string GetRemainDate(string time) {
        TimeSpan timeSpan = (DateTime.Parse(time)) - (DateTime.Parse(Now24()));

        if((int)timeSpan.TotalDays > 0) {
            return string.Format("{0}{1}", (int)timeSpan.TotalDays, Locale.Text("day"));
        }
        else if((int)timeSpan.TotalHours > 0) {
            return string.Format("{0}{1}", (int)timeSpan.TotalHours, Locale.Text("hour"));
        }
        else if((int)timeSpan.TotalMinutes > 0) {
            // Leftover seconds are truncated total seconds minus whole minutes times 60, e.g. 320
            // - 300 = 20.
            return string.Format("{0}{1} {2}{3}", (int)timeSpan.TotalMinutes, Locale.Text("m"), (int)timeSpan.TotalSeconds - (int)timeSpan.TotalMinutes * 60, Locale.Text("s"));
        }
        else if((int)timeSpan.TotalSeconds > 0) {
            return string.Format("{0}{1}", (int)timeSpan.TotalSeconds, Locale.Text("s"));
        }

        return string.Format("0{0}", Locale.Text("s"));
    }

    public static string GetRemainServerDate(string time) {
        TimeSpan timeSpan = (DateTime.Parse(time)) - (DateTime.Parse(NowServer()));

        if((int)timeSpan.TotalDays > 0) {
            return string.Format("{0}{1}", (int)timeSpan.TotalDays, Locale.Text("day"));
        }
        else if((int)timeSpan.TotalHours > 0) {
            return string.Format("{0}{1}", (int)timeSpan.TotalHours, Locale.Text("hour"));
        }
        else if((int)timeSpan.TotalMinutes > 0) {
            int sec = (int)timeSpan.TotalSeconds - (int)timeSpan.TotalMinutes * 60;
            return string.Format("{0}{1} {2}{3}", (int)timeSpan.TotalMinutes, Locale.Text("m"), sec, Locale.Text("s"));
        }
        else if((int)timeSpan.TotalSeconds > 0) {
            return string.Format("{0}{1}", (int)timeSpan.TotalSeconds, Locale.Text("s"));
        }
        
        return string.Format("0{0}", Locale.Text("s"));
    }

    /// <summary>
    /// Summing the components equals TotalSeconds truncated toward zero; a past time gives a
    /// negative result.
    /// </summary>
    public static int GetRemainServerSec(string time) {
        TimeSpan timeSpan = (DateTime.Parse(time)) - (DateTime.Parse(NowServer()));
        return timeSpan.Days * 24 * 60 * 60 + timeSpan.Hours * 60 * 60 + timeSpan.Minutes * 60 + timeSpan.Seconds;
    }

    public static string Now() {
        return System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
    }

    public static string GetDiffTime(string time, int totalSec) {
        TimeSpan timeSpan = (DateTime.Parse(Now())) - (DateTime.Parse(time));
        int localTime = totalSec - (int)timeSpan.TotalSeconds;

        if (localTime < 60) {
            return localTime.ToString() + Locale.Text("s");
        }
        else {
            return string.Format("{0}{2} {1}{3}", localTime / 60, localTime % 60, Locale.Text("m"), Locale.Text("s"));
        }
    }

    /// <summary>
    /// Seconds elapsed since time, truncated; negative when time is in the future.
    /// </summary>
    public static int GetDiffSec(string time) {
        TimeSpan timeSpan = (DateTime.Parse(Now())) - (DateTime.Parse(time));
        return (int)timeSpan.TotalSeconds;
    }

    /// <summary>
    /// Whole days elapsed, truncated: 1 day 23 hours gives 1.
    /// </summary>
    public static int GetDiffDay(string time) {
        return (DateTime.Parse(Now()) - DateTime.Parse(time)).Days;
    }

    /// <summary>
    /// Always minutes and seconds, e.g. 125 seconds left shows 2 m 5 s.
    /// </summary>
    public static string GetRemainTime(string time, int secs) {
        TimeSpan timeSpan = (DateTime.Parse(Now())) - (DateTime.Parse(time));
        
        int total = 0;
        // If time is not in the past, total stays 0 and the text is 0 s, as for an expired
        // countdown.
        if(timeSpan.TotalSeconds > 0) {
            total = secs - (int)timeSpan.TotalSeconds;
        }

        if(total <= 0)
            return string.Format("0{0}", Locale.Text("s"));

        int min = total / 60;
        total -= (min * 60);
        
        return string.Format("{0}{1} {2}{3}", min, Locale.Text("m"), total, Locale.Text("s"));
    }

    /// <summary>
    /// True when secs have run out, and also when time is not in the past, since total then stays
    /// 0.
    /// </summary>
    public static bool IsElapseTime(string time, int secs) {
        TimeSpan timeSpan = (DateTime.Parse(Now())) - (DateTime.Parse(time));

        int total = 0;
        if(timeSpan.TotalSeconds > 0) {
            total = secs - (int)timeSpan.TotalSeconds;
        }

        if(total > 0)
            return false;

        return true;
    }

    /// <summary>
    /// GetAddedTimeMin below formats the same result without seconds, truncating rather than
    /// rounding.
    /// </summary>
    public static string GetAddedTime(string time, int addSecs) {
        return DateTime.Parse(time).AddSeconds(addSecs).ToString("yyyy-MM-dd HH:mm:ss");        
    }

    public static string GetAddedTimeMin(string time, int addSecs) {
        return DateTime.Parse(time).AddSeconds(addSecs).ToString("yyyy-MM-dd HH:mm");
    }

    public static bool IsOverTime(string finishTime) {
        if((DateTime.Parse(finishTime) - DateTime.Parse(Now())).TotalSeconds > 0) {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Seconds to finishTime on the estimated server clock; negative once passed.
    /// </summary>
    public static int GetRemainSecs(string finishTime) {
        TimeSpan ts = (DateTime.Parse(finishTime) - DateTime.Parse(NowServer()));

        int result = ts.Days * 24 * 60 * 60;
        result += ts.Hours * 60 * 60;
        result += ts.Minutes * 60;
        result += ts.Seconds;

        return result;
    }

    /// <summary>
    /// The first test simplifies to elapsed &lt; -100, so a time over 100 seconds ahead also counts
    /// as over: totalSec 60 and elapsed -150 give -210 &lt; -160.
    /// </summary>
    public static bool IsOverTime(string time, int totalSec) {
        TimeSpan timeSpan = (DateTime.Parse(Now())) - (DateTime.Parse(time));

        if(timeSpan.TotalSeconds - totalSec < -(totalSec + 100)) {
            return true;
        }
        else if(timeSpan.TotalSeconds > totalSec) {
            return true;
        }

        return false;
    }

    #endregion

    #region Popup

    /// <summary>
    /// Parents the PopupSystem prefab to the root object named UI Root, shows it, then raises
    /// isShowSystemPopup.
    /// </summary>
    public static void ShowPopup(SystemPopupType pt, string description = "") {
        GameObject uiRoot = GameObject.Find("/UI Root");

        GameObject showPopup = GameObject.Instantiate(Resources.Load("Prefabs/UI/PopupSystem")) as GameObject;
        showPopup.transform.parent = uiRoot.transform;

        PopupSystem ps = showPopup.GetComponent<PopupSystem>();
        ps.ShowPopup(pt, description);
        isShowSystemPopup = true;

    }

    #endregion

    #region UILabel

    /// <summary>
    /// Counts '\n' characters rather than lines: "a\nb" gives 1.
    /// </summary>
    public static int GetLineCount(string text) {
        int lineCount = 0;
        for(int i = 0; i < text.Length; i++) {
            if(text[i] == '\n')
                lineCount++;
        }

        return lineCount;
    }

    /// <summary>
    /// Tests each character alone against ASCII letters and digits, whitespace and punctuation; an
    /// empty string returns true.
    /// </summary>
    public static bool IsEnglish(string text) {
        Regex regex = new Regex(@"^[a-zA-Z0-9\s\p{P}-%]*$", RegexOptions.None);
        for(int i = 0; i < text.Length; i++) {
            string umStr = text[i].ToString();
            
            if(!regex.IsMatch(umStr)) {
                return false;
            }
        }

        return true;
    }

    /// <summary>
    /// True only when every character is an ASCII digit; an empty string returns true.
    /// </summary>
    public static bool IsNumber(string text) {
        Regex regex = new Regex(@"^[0-9]", RegexOptions.None);
        for(int i = 0; i < text.Length; i++) {
            string umStr = text[i].ToString();

            if(!regex.IsMatch(umStr)) {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// ASCII letters and digits count 1 and every other character counts 2, spaces included: "a b"
    /// gives 4.
    /// </summary>
    public static int GetTextLength(string text) {
        int result = 0;

        Regex regex = new Regex(@"^[a-zA-Z0-9]*$", RegexOptions.None);
        for(int i = 0; i < text.Length; i++) {
            string umStr = text[i].ToString();

            if(regex.IsMatch(umStr)) {
                result += 1;
            }
            else {
                result += 2;
            }
        }

        return result;
    }

    /// <summary>
    /// Recurses over all descendants, not parent itself. In Japanese, labels in the name list below
    /// are skipped. Others get the Japanese font plus a one-time +6 size if their text is not
    /// English, or else korFont at size 14. In Chinese every label gets chnFont, and other
    /// languages are left unchanged.
    /// </summary>
    public static void SetFont(Transform parent) {
        foreach (Transform child in parent) {
            UILabel label = child.gameObject.GetComponent<UILabel>();
            if (label != null) {
                if (DataManager.language == SystemLanguage.Japanese) {
                    if (label.name ==  "AllyName" || label.name == "OpponentName" || label.name == "WindowTitle" || label.name == "InfoLabel" || label.name == "InfoValue" || 
                        label.name == "AmountJewel" || label.name == "UserNameLabel" || label.name == "RankingViewRanking" || label.name == "RankingViewRating" || label.name == "Username" ||
                        label.name == "SeasonRanking" || label.name == "GiftItemCount" || label.name == "Ranking" || label.name == "RankingGrade") {
                    } else {
                        if (!IsEnglish(label.text)) {
                            label.bitmapFont = SingletonMono<UIManager>.Instance.jpnFont;
                            label.spacingX = 0;
                            SetFontSize(label, 6);
                        } else {
                            label.bitmapFont = SingletonMono<UIManager>.Instance.korFont;
                            label.fontSize = 14;
                        }
                    }
                } else if (DataManager.language == SystemLanguage.Chinese) {
                    label.trueTypeFont = SingletonMono<UIManager>.Instance.chnFont;
                }
            }

            SetFont(child);
        }
    }

    // 리스트에 중복으로 Size가 커지지 않도록 리스트 체크.
    public static void SetFontSize(UILabel label, int addSize) {
        // The membership test is a linear scan by reference; one specific text gets a fixed
        // position and size 15 instead of the increment.
        for(int i = 0; i < labelList.Count; i++) {
            if(labelList[i] == label) {
                return;
            }
        }

        if(label.text == "インベントリの\r\n拡張:") {
            label.transform.localPosition = new Vector3(6.5f, 2.96f, 0);
            label.fontSize = 15;
        }
        else
            label.fontSize += addSize;

        labelList.Add(label);
    }

    #endregion

    /// <summary>
    /// Any system string without "iPhone OS", editor and desktop included, reports Android.
    /// </summary>
    public static SystemOS GetOS() {
        if(SystemInfo.operatingSystem.IndexOf("iPhone OS") != -1) {
            return SystemOS.iOS;
        }
        else {
            return SystemOS.Android;
        }
    }

    #region Texture

    /// <summary>
    /// Bilinear resample into a new mipmapped texture of the same format; source must be readable.
    /// </summary>
    public static Texture2D ScaleTexture(Texture2D source, int targetWidth, int targetHeight) {
        Texture2D result = new Texture2D(targetWidth, targetHeight, source.format, true);

        Color[] rpixels = result.GetPixels(0);

        float incX = 1.0f / targetWidth;
        float incY = 1.0f / targetHeight;

        for(int px = 0; px < rpixels.Length; px++) {
            // Pixels are row-major, so px % targetWidth is the column and px / targetWidth the
            // row: width 4 and px 6 give u 0.5, v 1/targetHeight.
            rpixels[px] = source.GetPixelBilinear(incX * ((float)px % targetWidth), incY * Mathf.Floor(px / targetWidth));
        }

        result.SetPixels(rpixels, 0);
        result.Apply();

        return result;
    }

    #endregion

    #region LoadingIndicator

    /// <summary>
    /// Shows the platform activity indicator in the small Android style.
    /// </summary>
    public static void StartLoadingIndicator() {
        Handheld.SetActivityIndicatorStyle(AndroidActivityIndicatorStyle.Small);
        Handheld.StartActivityIndicator();
    }

    public static void StopLoadingIndicator() {
        Handheld.StopActivityIndicator();
    }

    #endregion

    #region Etc(Number, boolean)
    
    /// <summary>
    /// Current-culture group separators and no decimals: 1234567 becomes "1,234,567" in English.
    /// </summary>
    public static string GetNumberFormat(long number) {
        return string.Format("{0:n0}", number);
    }

    public static int GetBoolToInt(bool b) {
        return (b == true ? 1 : 0);
    }

    /// <summary>
    /// Only exactly 1 is true; 2 or -1 give false.
    /// </summary>
    public static bool GetIntToBool(int i) {
        return (i == 1 ? true : false);
    }

    /// <summary>
    /// If min exceeds max the max check wins: Clamp(0, 10, 5) gives 5.
    /// </summary>
    public static long Clamp(long val, long min, long max) {
        if(val < min) val = min;
        if(val > max) val = max;

        return val;
    }

    /// <summary>
    /// Rounds to nearest with ties to even, so 2.5 gives 2 and 3.5 gives 4; values outside the long
    /// range give 0.
    /// </summary>
    public static long ToLong(float val) {
        try {
            return Convert.ToInt64(val);
        }
        catch(OverflowException) {
            return 0L;
        }
    }

    /// <summary>
    /// Convert.ToInt32 throws OverflowException outside the int range; nothing here catches it.
    /// </summary>
    public static int ToInt(long val) {
        return Convert.ToInt32(val);
    }

    #endregion
}
