/*
 * Handles most of the game's talks with its server as Unity coroutines on one singleton component.
 * Each public method starts a coroutine that builds a WWWForm through AddField, posts it to
 * DataManager.URL and waits for the reply. It then parses the JSON body with LitJson and passes
 * each value through ToData before storing it in DataManager, a UserData or a UI singleton.
 * AddField and ToData both follow the applyEncrypt flag, so values going out and coming back are
 * encoded and decoded the same way. Results return through the static events, through interface
 * callbacks, or by direct calls into popups and managers. JsonToUserData is the one record mapper
 * that the full load, the opponent search and the profile lookup all share.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using LitJson;
using UnityEngine.Purchasing;

public interface iConnectFail {
    void ConnectFail();
}

/// <summary>
/// Receives the outcome of CheckConnect. CheckResult gets true only when the server's decoded
/// CheckConnect value parses to 1. It gets false on a network error, an empty reply or any other
/// number.
/// </summary>
public interface iConnectResult {
    void CheckResult(bool val);
}

/// <summary>
/// Raised by the opponent search with the opponent's freshly built UserData, or with null when the
/// request fails or the reply is empty.
/// </summary>
public delegate void OpponentFoundEventHandler(UserData userData);
/// <summary>
/// Raised at the end of every portrait load started by LoadImage, whether or not a texture arrived,
/// so a waiting screen can move on either way.
/// </summary>
public delegate void LoadImageEventHandler();
/// <summary>
/// Raised by GetVersion with the server's decoded version string, or with string.Empty after a
/// network error or an empty reply.
/// </summary>
public delegate void GetVersionEventHandler(string version);
/// <summary>
/// serverOn is true only when GetServerInfo got a reply whose ServerInfo is not SERVERDOWN; that
/// success call carries ConnectError and an empty description, while description is filled only in
/// the ServerDown case.
/// </summary>
public delegate void GetServerInfoEventHandler(bool serverOn, SystemPopupType systemPopupType, string description);

/// <summary>
/// Used through SingletonMono so every request coroutine runs on one component. Apart from saves
/// started by SaveGameData, requests are neither queued nor de-duplicated: two calls start two
/// independent coroutines.
/// </summary>
public class WWWManager : SingletonMono<WWWManager> {
    
    #region EventHandler
    /// <summary>
    /// The events are static, so subscribers attach without a reference to the instance; each raise
    /// checks for null first, so raising with no subscribers is a no-op.
    /// </summary>
    public static event LoadImageEventHandler loadImageEvent;
    public static event OpponentFoundEventHandler opponentFoundEvent;
    public static event GetServerInfoEventHandler getServerInfoEventHandler;
    public static event GetVersionEventHandler getVersionEvent;
    #endregion

    #region Fields
    /// <summary>
    /// Handle of the save coroutine started by SaveGameData; SaveGameData stops it before starting
    /// another, and coSaveGameData sets it back to null when it runs to the end.
    /// </summary>
    private IEnumerator ieSaveGameData;
    /// <summary>
    /// Counts save replies that asked for an update; the update popup appears only when this is a
    /// multiple of 15, so on the 1st, 16th, 31st such reply and so on.
    /// </summary>
    private int confirmCount;
    /// <summary>
    /// Read by both AddField and ToData; with it false, values are sent and read as plain text,
    /// which then has to match what the server expects.
    /// </summary>
    private bool applyEncrypt = true;
    /// <summary>
    /// Filled from the IAPKey value of the GetVersion reply; it stays empty until a GetVersion
    /// request succeeds with a non-empty reply.
    /// </summary>
    public string IAPKey = string.Empty;
    #endregion

    /// <summary>
    /// Only the value is encoded; the field name str1 goes out as written. The value gets an "M"
    /// prefix before encryption, so "GetVersion" is sent as EncryptIt("MGetVersion").
    /// </summary>
    private void AddField(WWWForm form, string str1, string str2) {
        if(applyEncrypt) {
            str2 = Encryption.EncryptIt("M" + str2);
        }
        form.AddField(str1, str2);
    }

    /// <summary>
    /// Decrypts a reply value when applyEncrypt is on. A decrypted result of exactly 32 characters
    /// is rebuilt without its '\0' characters: a 32-character result holding "42" followed by 30
    /// '\0' comes back as "42". Results of any other length are returned unchanged, zero characters
    /// included.
    /// </summary>
    private string ToData(string data) {
        if(applyEncrypt) {
            data = Encryption.DecryptIt(data);
            if(data.Length == 32) {
                string newData = string.Empty;
                for(int i = 0; i < 32; ++i) {
                    // Compares each char with code 0, so only '\0' characters are dropped; spaces
                    // and other padding stay.
                    if(data[i] != 0) {
                        newData += data[i];
                    }
                }
                data = newData;
            }
        }
        return data;
    }

    #region CheckConnect
    /// <summary>
    /// Starts the check and returns at once; the answer arrives later through result.CheckResult,
    /// which must not be null.
    /// </summary>
    public void CheckConnect(iConnectResult result) {
        StartCoroutine(coCheckConnect(result));
    }

    IEnumerator coCheckConnect(iConnectResult result) {
        WWWForm form = new WWWForm();
        AddField(form, "Mode", "CheckConnect");
        byte[] rawData = form.data;

        // Passing the form's body bytes makes WWW send a POST; the yield below resumes the
        // coroutine once the reply or an error is in.
        WWW www = new WWW(DataManager.URL, rawData);
        yield return www;
        // On a network error both the server-info event (with ConnectError) and the result
        // callback fire, so listeners of getServerInfoEventHandler also see a failed connection
        // check.
        if(www.error != null) {
            if (getServerInfoEventHandler != null) {
                getServerInfoEventHandler.Invoke(false, SystemPopupType.ConnectError, string.Empty);
            }
            result.CheckResult(false);
        } else {
            JsonData json = JsonMapper.ToObject(www.text);
            if(json.Count > 0) {
                // A decoded value that is not an integer makes int.Parse throw, which ends the
                // coroutine before CheckResult is called. The same holds for every parse in this
                // class: a bad value stops all later steps, events and callbacks included.
                bool checkConnect = int.Parse(ToData(json["CheckConnect"].ToString())) == 1 ? true : false;
                result.CheckResult(checkConnect);
            } else {
                result.CheckResult(false);
            }
        }
    }
    #endregion

    #region GetServerInfo
    public void GetServerInfo() {
        StartCoroutine(coGetServerInfo());
    }

    /// <summary>
    /// Fills DataManager with the server and client times, five server switches, the event server
    /// number and the notice and banner flags. It then reports through getServerInfoEventHandler
    /// whether the server is running.
    /// </summary>
    IEnumerator coGetServerInfo() {
        WWWForm form = new WWWForm();
        AddField(form, "Mode", "GetServerInfo");
        byte[] rawData = form.data;

        WWW www = new WWW(DataManager.URL, rawData);
        yield return www;
        if (www.error != null) {
            if (getServerInfoEventHandler != null) {
                getServerInfoEventHandler.Invoke(false, SystemPopupType.ConnectError, string.Empty);
            }
        } else {
            JsonData json = JsonMapper.ToObject(www.text);
            if (json.Count > 0) {
                string serverInfo       = ToData(json["ServerInfo"].ToString());
                string description      = ToData(json["Description"].ToString());
                DataManager.serverTime  = ToData(json["ServerTime"].ToString());
                // The client clock is read right after the server time is stored, so serverTime
                // and clientTime are a pair of readings taken as this reply is handled.
                DataManager.clientTime  = Util.Now24();
                
                // Each switch is true only for the exact decoded string "1"; "0", an empty string
                // or "01" all give false.
                DataManager.serverOn1 = ToData(json["Server1"].ToString()) == "1" ? true : false;
                DataManager.serverOn2 = ToData(json["Server2"].ToString()) == "1" ? true : false;
                DataManager.serverOn3 = ToData(json["Server3"].ToString()) == "1" ? true : false;
                DataManager.serverOn4 = ToData(json["Server4"].ToString()) == "1" ? true : false;
                DataManager.serverOn5 = ToData(json["Server5"].ToString()) == "1" ? true : false;
                // eventServer is parsed as an integer, unlike the five switches, so a non-numeric
                // value stops the coroutine here before any event fires.
                DataManager.eventServer = int.Parse(ToData(json["EventServer"].ToString()));

                DataManager.showNotice = ToData(json["ShowNotice"].ToString()) == "1" ? true : false;
                DataManager.showInGameNotice = ToData(json["ShowInGameNotice"].ToString()) == "1" ? true : false;
                DataManager.showBanner = ToData(json["ShowBanner"].ToString()) == "1" ? true : false;
                DataManager.showInGameBanner = ToData(json["ShowInGameBanner"].ToString()) == "1" ? true : false;

                // The match is exact and case-sensitive, and description reaches listeners only in
                // this branch; any other ServerInfo text counts as the server being up.
                if (serverInfo == "SERVERDOWN") {
                    if (getServerInfoEventHandler != null) {
                        getServerInfoEventHandler.Invoke(false, SystemPopupType.ServerDown, description);
                    }
                } else {
                    if (getServerInfoEventHandler != null) {
                        getServerInfoEventHandler.Invoke(true, SystemPopupType.ConnectError, string.Empty);
                    }
                }
            } else {
                if (getServerInfoEventHandler != null) {
                    getServerInfoEventHandler.Invoke(false, SystemPopupType.ConnectError, string.Empty);
                }
            }
        }
    }
    #endregion

    #region GetVersion
    public void GetVersion() {
        StartCoroutine(coGetVersion());
    }

    /// <summary>
    /// Sends the platform, a free-version flag, the client version, language and package name. The
    /// reply carries the current version plus the purchase key and the URL and package name values
    /// stored on Global.
    /// </summary>
    IEnumerator coGetVersion() {
        WWWForm form = new WWWForm();
        AddField(form, "Mode", "GetVersion");
        AddField(form, "OS", Util.GetOS().ToString());
        // FV is "1" for the free version; the load request's Purchased field uses the opposite
        // mapping, "0" when free.
        AddField(form, "FV", (Global.FREE_VERSION ? 1 : 0).ToString());
        AddField(form, "ClientVersion", Global.CLIENT_VERSION.GetVersion());
        AddField(form, "LANG", DataManager.language.ToString());
        AddField(form, "Package", Global.PACKAGE);
        byte[] rawData = form.data;

        WWW www = new WWW(DataManager.URL, rawData);
        yield return www;
        if(www.error == null) {
            JsonData json = JsonMapper.ToObject(www.text);
            if(json.Count > 0) {
                // IAPKey, CHANGE_URL and NEW_PACKAGE_NAME are stored before getVersionEvent fires,
                // so its handlers can already read them.
                string version = ToData(json["Version"].ToString());
                IAPKey = ToData(json["IAPKey"].ToString());
                Global.CHANGE_URL = ToData(json["CHANGE_URL"].ToString());
                Global.NEW_PACKAGE_NAME = WWW.UnEscapeURL(json["NEW_PACKAGE_NAME"].ToString());
                if (getVersionEvent != null) {
                    getVersionEvent.Invoke(version);
                }
            } else {
                if (getVersionEvent != null) {
                    getVersionEvent.Invoke(string.Empty);
                }
            }
        } else {
            if (getVersionEvent != null) {
                getVersionEvent.Invoke(string.Empty);
            }
        }
    }
    #endregion

    /// <summary>
    /// Logs the player in and loads their full record. It sends device details, client version,
    /// starting gold and jewels, identity, the data limits and two date stamps, then reads seven
    /// tuning rates and maps the user record into DataManager's own userData.
    /// </summary>
    IEnumerator coLoadGameData() {
        WWWForm form = new WWWForm();
        AddField(form, "Mode", "LoadData");
        AddField(form, "Server", DataManager.server.ToString());
        AddField(form, "LogonDeviceName", SystemInfo.operatingSystem);
        AddField(form, "LogonDeviceModel", SystemInfo.deviceModel.ToString());
        AddField(form, "LogonDeviceType", SystemInfo.deviceType.ToString());
        AddField(form, "LogonVersion", Global.CLIENT_VERSION.GetVersion());
        AddField(form, "LogonDate", Util.Now());
        AddField(form, "InitGold", Global.INIT_GOLD.ToString());
        AddField(form, "InitJewel", Global.INIT_JEWEL.ToString());

        AddField(form, "UserID",                Singleton<DataManager>.Instance.GetUserID());
        AddField(form, "UserGID",               Singleton<DataManager>.Instance.GetUserGID());
        AddField(form, "UserPortrait",          Singleton<DataManager>.Instance.GetUserPortrait());
        AddField(form, "UserName",              Singleton<DataManager>.Instance.GetUserName());
        AddField(form, "Language",              DataManager.language.ToString());
        AddField(form, "Package",               Global.PACKAGE);
        AddField(form, "MaxCharCount",          Global.MAX_CHARACTER_DATA.ToString());
        AddField(form, "MaxStatCount",          Global.MAX_STAT_DATA.ToString());
        AddField(form, "MaxSkillCount",         Global.MAX_SKILL_DATA.ToString());
        // Purchased is the inverse of the FV flag sent by GetVersion and SaveGameData: "1" when
        // the build is not the free version.
        AddField(form, "Purchased",             (Global.FREE_VERSION ? 0 : 1).ToString());

        // Both date fields carry the current time from Util.Now.
        AddField(form, "LastLoginDate",         Util.Now());
        AddField(form, "LastPvPDate",           Util.Now());
        

        byte[] rawData = form.data;

        WWW www = new WWW(DataManager.URL, rawData);
        yield return www;
        // A failed load shows the ConnectError popup and raises no event, so nothing else is told
        // that loading ended.
        if(www.error != null) {
            Debug.Log("error");
            Util.ShowPopup(SystemPopupType.ConnectError);
        } else {
            JsonData json = JsonMapper.ToObject(www.text);
            if(json.Count > 0) {
                // The invariant culture makes "0.05" parse as 0.05 on any device; under a locale
                // that uses a comma for decimals, the dot would not be read as a decimal point.
                DataManager.itemDropChance          = float.Parse(ToData(json["ItemDropChance"].ToString()), CultureInfo.InvariantCulture);
                DataManager.consumeItemChance       = float.Parse(ToData(json["ConsumeItemChance"].ToString()), CultureInfo.InvariantCulture);
                DataManager.materialItemChance      = float.Parse(ToData(json["MaterialItemChance"].ToString()), CultureInfo.InvariantCulture);
                DataManager.legendItemChange        = float.Parse(ToData(json["LegendItemChange"].ToString()), CultureInfo.InvariantCulture);
                DataManager.epicItemChance          = float.Parse(ToData(json["EpicItemChance"].ToString()), CultureInfo.InvariantCulture);
                DataManager.rareItemChance          = float.Parse(ToData(json["RareItemChance"].ToString()), CultureInfo.InvariantCulture);
                DataManager.bossAttackPower         = float.Parse(ToData(json["BossAttackPower"].ToString()), CultureInfo.InvariantCulture);

                // Passing DataManager's own userData object is what makes JsonToUserData also fill
                // currentAsset and the ladder season fields.
                JsonToUserData(json, Singleton<DataManager>.Instance.userData);
            } else {
                Debug.Log("coLoadGameData() Error!! www.text:" + www.text);
                Util.ShowPopup(SystemPopupType.ConnectError);
            }
        }
    }

    /// <summary>
    /// Maps one user record into userData. Every field is read from json[0], the first entry of the
    /// reply, and decoded with ToData. Number fields go through int.Parse or long.Parse, and flag
    /// fields are true only for 1. Each key must be present: a missing key or an unparsable number
    /// stops the caller's coroutine midway and leaves userData partly filled.
    /// </summary>
    void JsonToUserData(JsonData json, UserData userData) {
        userData.userID                     = ToData(json[0]["UserID"].ToString());
        userData.userGID                    = ToData(json[0]["UserGID"].ToString());
        userData.userName                   = ToData(json[0]["UserName"].ToString());
        userData.userPortrait               = ToData(json[0]["UserPortrait"].ToString());
        userData.currentStage               = int.Parse(ToData(json[0]["CurrentStage"].ToString()));
        userData.maxClearStage              = int.Parse(ToData(json[0]["MaxClearStage"].ToString()));
        userData.realMaxClearStage          = int.Parse(ToData(json[0]["RealMaxClearStage"].ToString()));

        // Gold, jewels and the three PvP power values are parsed as long; heart, honor points,
        // ranks and ratings are int, so a value above 2147483647 stops the parse there.
        userData.gold                       = long.Parse(ToData(json[0]["Gold"].ToString()));
        userData.heart                      = int.Parse(ToData(json[0]["Heart"].ToString()));
        userData.jewel                      = long.Parse(ToData(json[0]["Jewel"].ToString()));
        userData.honorPoint                 = int.Parse(ToData(json[0]["HonorPoint"].ToString()));
        // This test compares object references, while the test further down compares userIDs. A
        // fresh UserData for the player's own ID, such as the one coGetUserData builds after a PvP
        // win, refreshes seasons and the message count but not currentAsset.
        if (userData == Singleton<DataManager>.Instance.userData) {
            // currentAsset is indexed by the AssetType values cast to int, so the array must be at
            // least as long as the largest of these four values plus one.
            Singleton<DataManager>.Instance.currentAsset[(int)AssetType.Gold]       = userData.gold;
            Singleton<DataManager>.Instance.currentAsset[(int)AssetType.Heart]      = userData.heart;
            Singleton<DataManager>.Instance.currentAsset[(int)AssetType.Jewel]      = userData.jewel;
            Singleton<DataManager>.Instance.currentAsset[(int)AssetType.HonorPoint] = userData.honorPoint;
        }
        userData.dailyQuestStep             = int.Parse(ToData(json[0]["DailyQuestStep"].ToString()));
        userData.dailyQuestCurCount         = int.Parse(ToData(json[0]["DailyQuestCurCount"].ToString()));
        userData.heartRegenDate             = ToData(json[0]["HeartRegenDate"].ToString());

        userData.slotDataNo                 = int.Parse(ToData(json[0]["SlotDataNo"].ToString()));
        userData.slotData                   = ToData(json[0]["SlotData"].ToString());

        userData.charDataNo                 = int.Parse(ToData(json[0]["CharDataNo"].ToString()));
        userData.charData                   = ToData(json[0]["CharData"].ToString());

        userData.skillLevelData             = ToData(json[0]["SkillLevelData"].ToString());
        userData.statLevelData              = ToData(json[0]["StatLevelData"].ToString());
        userData.PvPDataNo                  = int.Parse(ToData(json[0]["PvPDataNo"].ToString()));
        userData.PvP3Data                   = ToData(json[0]["PvP3Data"].ToString());
        userData.PvP5Data                   = ToData(json[0]["PvP5Data"].ToString());
        userData.PvP8Data                   = ToData(json[0]["PvP8Data"].ToString());
        userData.PvP3Power                  = long.Parse(ToData(json[0]["PvP3Power"].ToString()));
        userData.PvP5Power                  = long.Parse(ToData(json[0]["PvP5Power"].ToString()));
        userData.PvP8Power                  = long.Parse(ToData(json[0]["PvP8Power"].ToString()));

        userData.SeasonLadderRanking        = int.Parse(ToData(json[0]["SeasonLadderRanking"].ToString()));
        userData.PvP3Ranking                = int.Parse(ToData(json[0]["PvP3Ranking"].ToString()));
        userData.PvP5Ranking                = int.Parse(ToData(json[0]["PvP5Ranking"].ToString()));
        userData.PvP8Ranking                = int.Parse(ToData(json[0]["PvP8Ranking"].ToString()));

        userData.SeasonLadderRating         = int.Parse(ToData(json[0]["SeasonLadderRating"].ToString()));
        userData.PvP3Rating                 = int.Parse(ToData(json[0]["PvP3Rating"].ToString()));
        userData.PvP5Rating                 = int.Parse(ToData(json[0]["PvP5Rating"].ToString()));
        userData.PvP8Rating                 = int.Parse(ToData(json[0]["PvP8Rating"].ToString()));

        userData.LastSeasonLadderRanking    = int.Parse(ToData(json[0]["LastSeasonLadderRanking"].ToString()));

        userData.winCount                   = int.Parse(ToData(json[0]["WinCount"].ToString()));
        userData.loseCount                  = int.Parse(ToData(json[0]["LoseCount"].ToString()));

        userData.charInventoryData          = ToData(json[0]["CharInventoryData"].ToString());
        userData.gameInventoryData          = ToData(json[0]["GameInventoryData"].ToString());
        userData.gameRuneInventoryData      = ToData(json[0]["GameRuneInventoryData"].ToString());
        userData.expandInventoryRow         = int.Parse(ToData(json[0]["ExpandInventoryRow"].ToString()));
        userData.expandRuneInventoryCol     = int.Parse(ToData(json[0]["ExpandRuneInventoryCol"].ToString()));

        userData.lastLoginDate              = ToData(json[0]["LastLoginDate"].ToString());
        userData.joinDate                   = ToData(json[0]["JoinDate"].ToString());
        userData.lastPvPDate                = ToData(json[0]["LastPvPDate"].ToString());
        userData.language                   = ToData(json[0]["Language"].ToString());
        userData.gift                       = int.Parse(ToData(json[0]["Gift"].ToString()));
        userData.rareItemDate               = ToData(json[0]["RareItemDate"].ToString());
        userData.linenItemDate              = ToData(json[0]["LinenItemDate"].ToString());
        userData.woodItemDate               = ToData(json[0]["WoodItemDate"].ToString());
        userData.oreItemDate                = ToData(json[0]["OreItemDate"].ToString());
        userData.substanceItemDate          = ToData(json[0]["SubstanceItemDate"].ToString());
        userData.reagentItemDate            = ToData(json[0]["ReagentItemDate"].ToString());
        userData.speedItemDate              = ToData(json[0]["SpeedItemDate"].ToString());
        // Reviewed, SetName and CanRestart become true only for exactly 1; 0, 2 or -1 all give
        // false.
        userData.reviewed                   = int.Parse(ToData(json[0]["Reviewed"].ToString())) == 1 ? true : false;
        userData.setName                    = int.Parse(ToData(json[0]["SetName"].ToString())) == 1 ? true : false;
        // A decoded StoreItemData of the literal text "null" leaves the existing storeItemData as
        // it was; any other value, including an empty string, replaces it.
        if (ToData(json[0]["StoreItemData"].ToString()) != "null") {
            userData.storeItemData          = ToData(json[0]["StoreItemData"].ToString());
        }
        userData.canRestart                 = int.Parse(ToData(json[0]["CanRestart"].ToString())) == 1 ? true : false;
        // Another user's record (an opponent or a profile) leaves the player's own message count,
        // ladder seasons and flags as they are.
        if (userData.userID == Singleton<DataManager>.Instance.userData.userID) {
            // The unread message count is stored on DataManager directly, not on the userData
            // passed in.
            DataManager.unreadMessageCount      = int.Parse(ToData(json[0]["UnreadMessageCount"].ToString()));

            Singleton<DataManager>.Instance.ladderSeason                    = int.Parse(ToData(json[0]["Season"].ToString()));
            Singleton<DataManager>.Instance.ladderSeasonEndDate             = ToData(json[0]["EndDate"].ToString());
            // Reward item numbers are cast straight to ItemID, so any integer the server sends
            // becomes an ItemID value, named or not.
            DataManager.rewardItem                                          = (ItemID)(int.Parse(ToData(json[0]["RewardItem"].ToString())));
            DataManager.rewardItem2                                         = (ItemID)(int.Parse(ToData(json[0]["RewardItem2"].ToString())));
            DataManager.rewardJewel                                         = int.Parse(ToData(json[0]["RewardJewel"].ToString()));
            DataManager.rewardGold                                          = int.Parse(ToData(json[0]["RewardGold"].ToString()));


            // The regular, new and event ladders each keep a season number, an end date and their
            // own rewards; the event ladder has four item and amount pairs instead of jewels and
            // gold.
            Singleton<DataManager>.Instance.newLadderSeason                 = int.Parse(ToData(json[0]["NewSeason"].ToString()));
            Singleton<DataManager>.Instance.newLadderSeasonEndDate          = ToData(json[0]["NewEndDate"].ToString());
            DataManager.newRewardItem                                       = (ItemID)(int.Parse(ToData(json[0]["NewRewardItem"].ToString())));
            DataManager.newRewardItem2                                      = (ItemID)(int.Parse(ToData(json[0]["NewRewardItem2"].ToString())));
            DataManager.newRewardJewel                                      = int.Parse(ToData(json[0]["NewRewardJewel"].ToString()));
            DataManager.newRewardGold                                       = int.Parse(ToData(json[0]["NewRewardGold"].ToString()));


            Singleton<DataManager>.Instance.eventLadderSeason               = int.Parse(ToData(json[0]["EventSeason"].ToString()));
            Singleton<DataManager>.Instance.eventLadderSeasonEndDate        = ToData(json[0]["EventEndDate"].ToString());
            DataManager.eventRewardItem1                                    = (ItemID)(int.Parse(ToData(json[0]["EventRewardItem1"].ToString())));
            DataManager.eventRewardItem1Amount                              = int.Parse(ToData(json[0]["EventRewardItem1Amount"].ToString()));
            DataManager.eventRewardItem2                                    = (ItemID)(int.Parse(ToData(json[0]["EventRewardItem2"].ToString())));
            DataManager.eventRewardItem2Amount                              = int.Parse(ToData(json[0]["EventRewardItem2Amount"].ToString()));
            DataManager.eventRewardItem3                                    = (ItemID)(int.Parse(ToData(json[0]["EventRewardItem3"].ToString())));
            DataManager.eventRewardItem3Amount                              = int.Parse(ToData(json[0]["EventRewardItem3Amount"].ToString()));
            DataManager.eventRewardItem4                                    = (ItemID)(int.Parse(ToData(json[0]["EventRewardItem4"].ToString())));
            DataManager.eventRewardItem4Amount                              = int.Parse(ToData(json[0]["EventRewardItem4Amount"].ToString()));

            Singleton<DataManager>.Instance.canJoinEventLadder              = int.Parse(ToData(json[0]["CanJoinEventLadder"].ToString())) == 1 ? true : false;
            Singleton<DataManager>.Instance.reset                           = int.Parse(ToData(json[0]["Reset"].ToString()));
        }

        // Runs after every field above has been assigned, the player-only block included, so
        // whatever SetData derives from the raw strings sees the finished record.
        userData.SetData();
    }


    #region CoFunctions
    /// <summary>
    /// Downloads a portrait by plain GET; on success the ally branch also writes the player's own
    /// name, while the opponent branch sets only the texture.
    /// </summary>
    IEnumerator coLoadImage(string url, bool isAlly) {
        WWW www = new WWW(url);
        yield return www;
        if (www.error == null && www.texture != null) {
            if (isAlly) {
                SingletonMono<UIManager>.Instance.allyName.text = Singleton<DataManager>.Instance.userData.userName;
                SingletonMono<UIManager>.Instance.portraitAlly.mainTexture = www.texture;
            } else {
                SingletonMono<UIManager>.Instance.portraitOpponent.mainTexture = www.texture;
            }
        }
        // Fires even after a failed download or a reply that has no texture.
        if (loadImageEvent != null) {
            loadImageEvent.Invoke();
        }
    }

    public void LoadImage(string url, bool isAlly) {
        StartCoroutine(coLoadImage(url, isAlly));
    }

    /// <summary>
    /// prevSeason 0 means the current season of the chosen ladder; any other value asks for that
    /// season number.
    /// </summary>
    public void ShowRankingList(PvPType pvpType, string lang, int prevSeason = 0) {
        StartCoroutine(coShowRankingList(pvpType, lang, prevSeason));
    }
    /// <summary>
    /// Shows the loading indicator and sends server, player, language, the ladder type and, for
    /// ladder types, a season. It then builds one UserRankingData per row and passes the list to
    /// PopupRanking.
    /// </summary>
    IEnumerator coShowRankingList(PvPType pvpType, string lang, int prevSeason) {
        Util.StartLoadingIndicator();
        WWWForm form = new WWWForm();
        AddField(form, "Mode", "RankingList");
        AddField(form, "Server", DataManager.server.ToString());
        AddField(form, "UserID", Singleton<DataManager>.Instance.GetUserID());
        AddField(form, "Lang", lang);
        // Season is sent only for the three season ladder types. With SeasonLadder, prevSeason 0
        // and ladderSeason 7 it sends "7"; with prevSeason 6 it sends "6". PVP3, PVP5, PVP8 and
        // other types send no Season.
        if (pvpType == PvPType.SeasonLadder) {
            if(prevSeason == 0) {
                AddField(form, "Season", Singleton<DataManager>.Instance.ladderSeason.ToString());
            } else {
                AddField(form, "Season", (prevSeason).ToString());
            }
        } else if (pvpType == PvPType.NewSeasonLadder) {
            if (prevSeason == 0) {
                AddField(form, "Season", Singleton<DataManager>.Instance.newLadderSeason.ToString());
            } else {
                AddField(form, "Season", (prevSeason).ToString());
            }
        } else if (pvpType == PvPType.EventSeasonLadder) {
            if (prevSeason == 0) {
                AddField(form, "Season", Singleton<DataManager>.Instance.eventLadderSeason.ToString());
            } else {
                AddField(form, "Season", (prevSeason).ToString());
            }
        }
        AddField(form, "PvPType", pvpType.ToString());
        byte[] rawData = form.data;

        WWW www = new WWW(DataManager.URL, rawData);
        yield return www;
        if(www.error == null) {
            JsonData json = JsonMapper.ToObject(www.text);
            // The row count is read by key while the rows are read by index, so only the first
            // Count entries of the reply become ranking rows.
            var count = int.Parse(ToData(json["Count"].ToString()));
            List<UserRankingData> rankingList = new List<UserRankingData>();
            if (count > 0) {
                for (int i = 0; i < count; i++) {
                    UserRankingData data    = new UserRankingData();
                    data.userID             = ToData(json[i]["UserID"].ToString());
                    data.userName           = ToData(json[i]["UserName"].ToString());
                    data.userPortrait       = ToData(json[i]["UserPortrait"].ToString());
                    data.rating             = int.Parse(ToData(json[i]["Rating"].ToString()));
                    data.ranking            = int.Parse(ToData(json[i]["Ranking"].ToString()));
                    rankingList.Add(data);
                }
            }
            // PopupRanking receives the list even when Count is 0, so an empty ranking still
            // completes the load.
            SingletonMono<PopupRanking>.Instance.LoadRankingListEvent(rankingList);
        } else {
            // An empty list ends the failed load, so the next selection can load again.
            SingletonMono<PopupRanking>.Instance.LoadRankingListEvent(new List<UserRankingData>());
        }
        Util.StopLoadingIndicator();
    }

    /// <summary>
    /// Waits one frame, then asks the server for an opponent matched on the player's battle power.
    /// The opponent's record goes into a new UserData, and the same reply refreshes all three
    /// ladders' season data on DataManager.
    /// </summary>
    IEnumerator coSearchUser(PvPType pvpType) {
        yield return null;

        WWWForm form = new WWWForm();
        AddField(form, "Mode", "FindOpponent");
        AddField(form, "Server", DataManager.server.ToString());
        AddField(form, "UserID", Singleton<DataManager>.Instance.GetUserID());
        AddField(form, "PvPMode", pvpType.ToString());
        // BattlePower is sent only for PVP3, PVP5 and PVP8, using the stored power for that team
        // size; ladder searches send no BattlePower.
        switch(pvpType) {
            case PvPType.PVP3:
                AddField(form, "BattlePower", Singleton<DataManager>.Instance.userData.PvP3Power.ToString());
                break;
            case PvPType.PVP5:
                AddField(form, "BattlePower", Singleton<DataManager>.Instance.userData.PvP5Power.ToString());
                break;
            case PvPType.PVP8:
                AddField(form, "BattlePower", Singleton<DataManager>.Instance.userData.PvP8Power.ToString());
                break;
        }
        
        byte[] rawData  = form.data;
        
        WWW www = new WWW(DataManager.URL, rawData);
        yield return www;
        if(www.error != null) {
            if (opponentFoundEvent != null) {
                opponentFoundEvent.Invoke(null);
            }
        } else {
            JsonData json = JsonMapper.ToObject(www.text);
            if(json.Count > 0) {
                UserData userData = new UserData();
                // isAlly is set before mapping; the opponent's userID differs from the player's,
                // so JsonToUserData skips its player-only block and the fields below fill the same
                // season data from this reply.
                userData.isAlly = false;
                JsonToUserData(json, userData);
                // The history number goes onto the player's own record; coSendPvPResultWin sends
                // it back when a win is reported.
                Singleton<DataManager>.Instance.userData.pvpHistoryNo                               = int.Parse(ToData(json["PvPHistoryNo"].ToString()));
                // Season, EndDate, NewSeason and NewEndDate are read from top-level keys, while
                // reward and event fields come from json[0], so the reply must carry each value in
                // that place.
                Singleton<DataManager>.Instance.ladderSeason                                        = int.Parse(ToData(json["Season"].ToString()));
                Singleton<DataManager>.Instance.ladderSeasonEndDate                                 = ToData(json["EndDate"].ToString());
                DataManager.rewardItem                                                              = (ItemID)(int.Parse(ToData(json[0]["RewardItem"].ToString())));
                DataManager.rewardItem2                                                             = (ItemID)(int.Parse(ToData(json[0]["RewardItem2"].ToString())));
                DataManager.rewardJewel                                                             = int.Parse(ToData(json[0]["RewardJewel"].ToString()));
                DataManager.rewardGold                                                              = int.Parse(ToData(json[0]["RewardGold"].ToString()));
                

                Singleton<DataManager>.Instance.newLadderSeason                                     = int.Parse(ToData(json["NewSeason"].ToString()));
                Singleton<DataManager>.Instance.newLadderSeasonEndDate                              = ToData(json["NewEndDate"].ToString());
                DataManager.newRewardItem                                                           = (ItemID)(int.Parse(ToData(json[0]["NewRewardItem"].ToString())));
                DataManager.newRewardItem2                                                          = (ItemID)(int.Parse(ToData(json[0]["NewRewardItem2"].ToString())));
                DataManager.newRewardJewel                                                          = int.Parse(ToData(json[0]["NewRewardJewel"].ToString()));
                DataManager.newRewardGold                                                           = int.Parse(ToData(json[0]["NewRewardGold"].ToString()));
                

                Singleton<DataManager>.Instance.eventLadderSeason                                   = int.Parse(ToData(json[0]["EventSeason"].ToString()));
                Singleton<DataManager>.Instance.eventLadderSeasonEndDate                            = ToData(json[0]["EventEndDate"].ToString());
                DataManager.eventRewardItem1                                                        = (ItemID)(int.Parse(ToData(json[0]["EventRewardItem1"].ToString())));
                DataManager.eventRewardItem1Amount                                                  = int.Parse(ToData(json[0]["EventRewardItem1Amount"].ToString()));
                DataManager.eventRewardItem2                                                        = (ItemID)(int.Parse(ToData(json[0]["EventRewardItem2"].ToString())));
                DataManager.eventRewardItem2Amount                                                  = int.Parse(ToData(json[0]["EventRewardItem2Amount"].ToString()));
                DataManager.eventRewardItem3                                                        = (ItemID)(int.Parse(ToData(json[0]["EventRewardItem3"].ToString())));
                DataManager.eventRewardItem3Amount                                                  = int.Parse(ToData(json[0]["EventRewardItem3Amount"].ToString()));
                DataManager.eventRewardItem4                                                        = (ItemID)(int.Parse(ToData(json[0]["EventRewardItem4"].ToString())));
                DataManager.eventRewardItem4Amount                                                  = int.Parse(ToData(json[0]["EventRewardItem4Amount"].ToString()));

                // The opponent's name goes into the UI before the event fires, so handlers find it
                // already shown.
                SingletonMono<UIManager>.Instance.opponentName.text = userData.userName;
                if (opponentFoundEvent != null) {
                    opponentFoundEvent.Invoke(userData);
                }
            } else {
                if (opponentFoundEvent != null) {
                    opponentFoundEvent.Invoke(null);
                }
            }
        }
    }

    public void UpdateLadderInfo() {
        StartCoroutine(coUpdateLadderInfo());
    }

    /// <summary>
    /// Refreshes the season number, end date and rewards of all three ladders from the same field
    /// layout as the opponent search. An error or an empty reply changes nothing, and no event or
    /// callback reports the result.
    /// </summary>
    IEnumerator coUpdateLadderInfo() {
        yield return null;

        WWWForm form = new WWWForm();
        AddField(form, "Mode", "UpdateLadderInfo");
        AddField(form, "Server", DataManager.server.ToString());
        byte[] rawData = form.data;

        WWW www = new WWW(DataManager.URL, rawData);
        yield return www;
        if(www.error == null) {
            JsonData json = JsonMapper.ToObject(www.text);
            if(json.Count > 0) {
                Singleton<DataManager>.Instance.ladderSeason                        = int.Parse(ToData(json["Season"].ToString()));
                Singleton<DataManager>.Instance.ladderSeasonEndDate                 = ToData(json["EndDate"].ToString());
                DataManager.rewardItem                                              = (ItemID)(int.Parse(ToData(json[0]["RewardItem"].ToString())));
                DataManager.rewardItem2                                             = (ItemID)(int.Parse(ToData(json[0]["RewardItem2"].ToString())));
                DataManager.rewardJewel                                             = int.Parse(ToData(json[0]["RewardJewel"].ToString()));
                DataManager.rewardGold                                              = int.Parse(ToData(json[0]["RewardGold"].ToString()));
                

                Singleton<DataManager>.Instance.newLadderSeason                     = int.Parse(ToData(json["NewSeason"].ToString()));
                Singleton<DataManager>.Instance.newLadderSeasonEndDate              = ToData(json["NewEndDate"].ToString());
                DataManager.newRewardItem                                           = (ItemID)(int.Parse(ToData(json[0]["NewRewardItem"].ToString())));
                DataManager.newRewardItem2                                          = (ItemID)(int.Parse(ToData(json[0]["NewRewardItem2"].ToString())));
                DataManager.newRewardJewel                                          = int.Parse(ToData(json[0]["NewRewardJewel"].ToString()));
                DataManager.newRewardGold                                           = int.Parse(ToData(json[0]["NewRewardGold"].ToString()));
                

                Singleton<DataManager>.Instance.eventLadderSeason                   = int.Parse(ToData(json[0]["EventSeason"].ToString()));
                Singleton<DataManager>.Instance.eventLadderSeasonEndDate            = ToData(json[0]["EventEndDate"].ToString());
                DataManager.eventRewardItem1                                        = (ItemID)(int.Parse(ToData(json[0]["EventRewardItem1"].ToString())));
                DataManager.eventRewardItem1Amount                                  = int.Parse(ToData(json[0]["EventRewardItem1Amount"].ToString()));
                DataManager.eventRewardItem2                                        = (ItemID)(int.Parse(ToData(json[0]["EventRewardItem2"].ToString())));
                DataManager.eventRewardItem2Amount                                  = int.Parse(ToData(json[0]["EventRewardItem2Amount"].ToString()));
                DataManager.eventRewardItem3                                        = (ItemID)(int.Parse(ToData(json[0]["EventRewardItem3"].ToString())));
                DataManager.eventRewardItem3Amount                                  = int.Parse(ToData(json[0]["EventRewardItem3Amount"].ToString()));
                DataManager.eventRewardItem4                                        = (ItemID)(int.Parse(ToData(json[0]["EventRewardItem4"].ToString())));
                DataManager.eventRewardItem4Amount                                  = int.Parse(ToData(json[0]["EventRewardItem4Amount"].ToString()));

            }
        }
    }

    /// <summary>
    /// Result arrives through opponentFoundEvent, with null on failure.
    /// </summary>
    public void GetOpponent(PvPType pvpType) {
        StartCoroutine(coSearchUser(pvpType));
    }
    
    void GetPortrait(UserData userData) {
        StartCoroutine(coGetPortrait(userData));
    }

    IEnumerator coGetPortrait(UserData userData) {
        WWW www = new WWW(userData.userPortrait);
        yield return www;
    }

    #region GameData
    /// <summary>
    /// Starts the login load; completion is shown only through the data it fills, or the
    /// ConnectError popup on failure.
    /// </summary>
    public void LoadGameData() {
        StartCoroutine(coLoadGameData());
    }

    /// <summary>
    /// Restarts the tracked save. If a second call comes while the first is waiting, the first
    /// coroutine stops, but its request, already sent by new WWW, may still reach the server. Only
    /// the latest coroutine handles a reply.
    /// </summary>
    public void SaveGameData() {
         if(ieSaveGameData != null) {
            StopCoroutine(ieSaveGameData);
            ieSaveGameData = null;
        }

        if(ieSaveGameData == null) {
            ieSaveGameData = coSaveGameData();
            StartCoroutine(ieSaveGameData);
        }
    }

    /// <summary>
    /// Starts a save outside ieSaveGameData, so SaveGameData never stops it and it can run
    /// alongside a tracked save.
    /// </summary>
    public void ForceSaveGameData() {
        StartCoroutine(coSaveGameData());
    }

    /// <summary>
    /// Sends the player's whole state: identity, build details, quest progress, assets, stages, PvP
    /// teams and powers, slot and character data, levels, inventory sizes and contents. The reply
    /// can show a stage-clear reward, set the gift and unread counts, update the event-ladder flag,
    /// ask for an update or force a re-login.
    /// </summary>
    IEnumerator coSaveGameData() {
        WWWForm form = new WWWForm();
        AddField(form, "Mode", "SaveData");
        AddField(form, "Server", DataManager.server.ToString());
        AddField(form, "OS", Util.GetOS().ToString());
        AddField(form, "FV", (Global.FREE_VERSION ? 1 : 0).ToString());
        AddField(form, "ClientVersion", Global.CLIENT_VERSION.GetVersion());
        AddField(form, "Package", Global.PACKAGE);

        AddField(form, "UserID", Singleton<DataManager>.Instance.GetUserID());
        AddField(form, "UserName", Singleton<DataManager>.Instance.GetUserName());
        AddField(form, "UserPortrait", Singleton<DataManager>.Instance.GetUserPortrait());
        AddField(form, "DailyQuestStep", Singleton<DataManager>.Instance.userData.dailyQuestStep.ToString());
        AddField(form, "DailyQuestCurCount", Singleton<DataManager>.Instance.userData.dailyQuestCurCount.ToString());
        AddField(form, "CanRestart", (Singleton<DataManager>.Instance.userData.canRestart ? 1 : 0).ToString());
        // Assets are taken through GetAsset rather than userData.gold and the rest; this is the
        // counterpart of the currentAsset mirror that JsonToUserData fills on load.
        AddField(form, "Gold", Singleton<DataManager>.Instance.GetAsset(AssetType.Gold).ToString());
        AddField(form, "Jewel", Singleton<DataManager>.Instance.GetAsset(AssetType.Jewel).ToString());
        AddField(form, "Heart", Singleton<DataManager>.Instance.GetAsset(AssetType.Heart).ToString());
        AddField(form, "HonorPoint", Singleton<DataManager>.Instance.GetAsset(AssetType.HonorPoint).ToString());
        AddField(form, "HeartRegenDate", Singleton<DataManager>.Instance.userData.heartRegenDate);
        AddField(form, "CurrentStage", Singleton<DataManager>.Instance.userData.currentStage.ToString());
        AddField(form, "MaxClearStage", Singleton<DataManager>.Instance.userData.maxClearStage.ToString());
        AddField(form, "Reviewed", (Singleton<DataManager>.Instance.userData.reviewed) ? "1" : "0");

        AddField(form, "LastPvPDate", Singleton<DataManager>.Instance.userData.lastPvPDate);
        AddField(form, "PvP3Power", Singleton<DataManager>.Instance.userData.PvP3Power.ToString());
        AddField(form, "PvP5Power", Singleton<DataManager>.Instance.userData.PvP5Power.ToString());
        AddField(form, "PvP8Power", Singleton<DataManager>.Instance.userData.PvP8Power.ToString());
        AddField(form, "PvPDataNo", Singleton<DataManager>.Instance.userData.PvPDataNo.ToString());
        AddField(form, "PvP3Data", Singleton<DataManager>.Instance.userData.PvP3Data);
        AddField(form, "PvP5Data", Singleton<DataManager>.Instance.userData.PvP5Data);
        AddField(form, "PvP8Data", Singleton<DataManager>.Instance.userData.PvP8Data);

        AddField(form, "SlotDataNo", Singleton<DataManager>.Instance.userData.slotDataNo.ToString());
        AddField(form, "SlotData", Singleton<DataManager>.Instance.userData.slotData);
                
        AddField(form, "CharDataNo", Singleton<DataManager>.Instance.userData.charDataNo.ToString());
        AddField(form, "CharData", Singleton<DataManager>.Instance.userData.charData);

        AddField(form, "SkillLevelData", Singleton<DataManager>.Instance.userData.skillLevelData);
        AddField(form, "StatLevelData", Singleton<DataManager>.Instance.userData.statLevelData);

        AddField(form, "ExpandInventoryRow", Singleton<DataManager>.Instance.userData.expandInventoryRow.ToString());
        AddField(form, "ExpandRuneInventoryCol", Singleton<DataManager>.Instance.userData.expandRuneInventoryCol.ToString());

        AddField(form, "GameInventoryData", Singleton<DataManager>.Instance.userData.gameInventoryData);
        AddField(form, "GameRuneInventoryData", Singleton<DataManager>.Instance.userData.gameRuneInventoryData);
        AddField(form, "CharInventoryData", Singleton<DataManager>.Instance.userData.charInventoryData);
        AddField(form, "LastLoginDate", Singleton<DataManager>.Instance.userData.lastLoginDate);

        byte[] rawData = form.data;

        WWW www = new WWW(DataManager.URL, rawData);
        yield return www;
        if(www.error == null) {
            JsonData json = JsonMapper.ToObject(www.text);
            if(json.Count > 0) {
                var count               = int.Parse(ToData(json["MyGiftCount"].ToString()));
                bool needUpdate         = int.Parse(ToData(json["NeedUpdate"].ToString())) == 1 ? true : false;
                int rewardLevelForClearMaxStage = int.Parse(ToData(json["ClearStageReward"].ToString()));
                // The reward popup opens for any positive ClearStageReward and for exactly -1.
                // With 3 it shows level 3, with -1 it shows -1, and with 0 or -2 it shows nothing;
                // only those cases read RewardJewel and RewardItem.
                if (rewardLevelForClearMaxStage > 0 || rewardLevelForClearMaxStage == -1) {
                    int rewardJewel         = int.Parse(ToData(json["RewardJewel"].ToString()));
                    int rewardItem          = int.Parse(ToData(json["RewardItem"].ToString()));
                    SingletonMono<PopupRewardForStageClear>.Instance.Show(rewardLevelForClearMaxStage, rewardJewel, rewardItem);
                }
                SingletonMono<Inventory>.Instance.SetGiftItemCount(count);

                Singleton<DataManager>.Instance.canJoinEventLadder = int.Parse(ToData(json["CanJoinEventLadder"].ToString())) == 1 ? true : false;

                // count is reused: first the gift count from MyGiftCount, now the unread message
                // count.
                count                   = int.Parse(ToData(json["UnreadMessageCount"].ToString()));
                SingletonMono<UIManager>.Instance.SetUnReadMessageCount(count);

                if(needUpdate) {
                    if (confirmCount % 15 == 0) {
                        // The handler attaches to the static ConfirmPopup event just before the
                        // popup opens; OnConfirmUpdate detaches itself on its first call.
                        ConfirmPopup.confirmPopupEvent += OnConfirmUpdate;
                        SingletonMono<UIManager>.Instance.ShowConfirmPopup(ConfirmPopupType.NeedToUpdate);
                    }
                    confirmCount++;
                }

                // NeedToReLogin is read after the update check, so both popups can be requested by
                // the same reply.
                bool needToRestart      = int.Parse(ToData(json["NeedToReLogin"].ToString())) == 1 ? true : false;
                if (needToRestart) {
                    ConfirmPopup.confirmPopupEvent += OnConfirmChangeDeviceEvent;
                    SingletonMono<UIManager>.Instance.ShowConfirmPopup(ConfirmPopupType.ChangeDevice);
                }
            }
        }
        // Reached only when the coroutine runs to the end; a coroutine stopped by SaveGameData
        // never gets here, and SaveGameData clears the field itself.
        ieSaveGameData = null;
    }

    /// <summary>
    /// Detaches first so later confirm popups don't reach it; only a positive answer opens the
    /// download page.
    /// </summary>
    void OnConfirmUpdate(bool confirm) {
        ConfirmPopup.confirmPopupEvent -= OnConfirmUpdate;
        if (confirm) {
            Application.OpenURL(Global.DOWNLOAD_URL);
        }
    }
    #endregion
    #region Log
    /// <summary>
    /// Reports a store purchase using the Unity IAP Product's transaction ID and product ID, plus
    /// the purchase state held by UIAPManager. The reply is not read.
    /// </summary>
    public void SendPurchaseLog(Product data) {
        StartCoroutine(coSendPurchaseLog(data));
    }

    IEnumerator coSendPurchaseLog(Product data) {
        WWWForm form = new WWWForm();
        AddField(form, "Mode", "PurchaseLog");
        AddField(form, "Server", DataManager.server.ToString());
        AddField(form, "UserID", Singleton<DataManager>.Instance.GetUserID());
        AddField(form, "Package", Global.PACKAGE);
        AddField(form, "OrderID", data.transactionID);
        AddField(form, "ProductID", data.definition.id);
        AddField(form, "PurchaseState", SingletonMono<UIAPManager>.Instance.purchaseState);
        AddField(form, "Date", Util.Now());

        byte[] rawData = form.data;

        WWW www = new WWW(DataManager.URL, rawData);
        yield return www;
    }

    /// <summary>
    /// Same PurchaseLog request with fixed OrderID and PurchaseState values and a product ID passed
    /// as a string instead of a Product.
    /// </summary>
    public void SendPurchaseLogEx(string product) {
        StartCoroutine(coSendPurchaseLogEx(product));
    }

    IEnumerator coSendPurchaseLogEx(string product) {
        WWWForm form = new WWWForm();
        AddField(form, "Mode", "PurchaseLog");
        AddField(form, "Server", DataManager.server.ToString());
        AddField(form, "UserID", Singleton<DataManager>.Instance.GetUserID());
        AddField(form, "Package", Global.PACKAGE);
        AddField(form, "OrderID", "test");
        AddField(form, "ProductID", product);
        AddField(form, "PurchaseState", "Purchased");
        AddField(form, "Date", Util.Now());

        byte[] rawData = form.data;

        WWW www = new WWW(DataManager.URL, rawData);
        yield return www;
    }

    /// <summary>
    /// Logs an asset change with its amount and the total before it. Gaining 50 gold from 1000
    /// sends Amount 50 and BeforeTotalAmount 1000. The request is sent and the reply is not read.
    /// </summary>
    public void SendAssetLog(AssetType asset, int amount, AssetGainReason reason, int beforeTotalAmount) {
        StartCoroutine(coSendAssetLog(asset, amount, reason, beforeTotalAmount));
    }

    IEnumerator coSendAssetLog(AssetType asset, int amount, AssetGainReason reason, int beforeTotalAmount) {
        WWWForm form = new WWWForm();
        AddField(form, "Mode",                      "AssetLog");
        AddField(form, "Server",                    DataManager.server.ToString());
        AddField(form, "UserID",                    Singleton<DataManager>.Instance.GetUserID());
        AddField(form, "AssetType",                 asset.ToString());
        AddField(form, "Amount",                    amount.ToString());
        AddField(form, "BeforeTotalAmount",         beforeTotalAmount.ToString());
        AddField(form, "Reason",                    reason.ToString());
        AddField(form, "Date",                      Util.Now());

        byte[] rawData = form.data;
        WWW www = new WWW(DataManager.URL, rawData);
        yield return www;
    }

    /// <summary>
    /// Sends the player's current gift value; the local value is not changed here.
    /// </summary>
    public void SendConsumeGift() {
        StartCoroutine(coSendConsumeGift());
    }

    IEnumerator coSendConsumeGift() {
        WWWForm form = new WWWForm();
        AddField(form, "Mode", "ConsumeGift");
        AddField(form, "Server", DataManager.server.ToString());
        AddField(form, "UserID", Singleton<DataManager>.Instance.GetUserID());
        AddField(form, "Gift", Singleton<DataManager>.Instance.userData.gift.ToString());

        byte[] rawData = form.data;
        WWW www = new WWW(DataManager.URL, rawData);
        yield return www;
    }

    /// <summary>
    /// Sends only server and player ID; the reply is not read.
    /// </summary>
    public void SendDailyItemTaken() {
        StartCoroutine(coSendDailyItemTaken());
    }

    IEnumerator coSendDailyItemTaken() {
        WWWForm form = new WWWForm();
        AddField(form, "Mode", "SendDailyItemTaken");
        AddField(form, "Server", DataManager.server.ToString());
        AddField(form, "UserID", Singleton<DataManager>.Instance.GetUserID());

        byte[] rawData = form.data;
        WWW www = new WWW(DataManager.URL, rawData);
        yield return www;
    }

    /// <summary>
    /// Registers a timed store item. The server's No becomes item.itemNo, and UpdateStoreItem and
    /// DeleteStoreItem send that number. They should therefore run only after this reply has
    /// arrived; otherwise they send whatever itemNo held before.
    /// </summary>
    public void AddStoreItem(StoreItem item) {
        StartCoroutine(coAddStoreItem(item));
    }

    IEnumerator coAddStoreItem(StoreItem item) {
        WWWForm form = new WWWForm();
        AddField(form, "Mode", "AddStoreItem");
        AddField(form, "Server", DataManager.server.ToString());
        AddField(form, "UserID", Singleton<DataManager>.Instance.GetUserID());
        AddField(form, "ItemBuffType", ((int)item.itemBuffType).ToString());
        AddField(form, "FinishDate", item.finishDate.ToString());

        byte[] rawData = form.data;
        WWW www = new WWW(DataManager.URL, rawData);
        yield return www;

        if(www.error == null) {
            JsonData json = JsonMapper.ToObject(www.text);
            if(json.Count > 0) {
                // itemNo is set only when the request succeeds and the reply is non-empty.
                item.itemNo = int.Parse(ToData(json["No"].ToString()));
            }
        }
    }

    /// <summary>
    /// Sends the item's number and new finish date; the reply is not read.
    /// </summary>
    public void UpdateStoreItem(StoreItem item) {
        StartCoroutine(coUpdateStoreItem(item));
    }

    IEnumerator coUpdateStoreItem(StoreItem item) {
        WWWForm form = new WWWForm();
        AddField(form, "Mode", "UpdateStoreItem");
        AddField(form, "Server", DataManager.server.ToString());
        AddField(form, "ItemNo", item.itemNo.ToString());
        AddField(form, "FinishDate", item.finishDate.ToString());

        byte[] rawData = form.data;
        WWW www = new WWW(DataManager.URL, rawData);
        yield return www;
    }

    /// <summary>
    /// Deletes on the server by itemNo; the local list entry goes after the request finishes.
    /// </summary>
    public void DeleteStoreItem(StoreItem item) {
        StartCoroutine(coDeleteStoreItem(item));
    }

    IEnumerator coDeleteStoreItem(StoreItem item) {
        WWWForm form = new WWWForm();
        AddField(form, "Mode", "DeleteStoreItem");
        AddField(form, "Server", DataManager.server.ToString());
        AddField(form, "ItemNo", item.itemNo.ToString());

        byte[] rawData = form.data;
        WWW www = new WWW(DataManager.URL, rawData);
        yield return www;

        // Runs once the request is over, whether it failed or not, so the item leaves
        // storeItemList in every case.
        Singleton<DataManager>.Instance.userData.storeItemList.Remove(item);
    }

    /// <summary>
    /// Sends a support message with package, version, player ID, kind, email and text; every value
    /// goes through AddField, so each is encrypted when applyEncrypt is on.
    /// </summary>
    public void SendContact(string kind, string email, string content) {
        StartCoroutine(coSendContact(kind, email, content));
    }

    IEnumerator coSendContact(string kind, string email, string content) {
        WWWForm form = new WWWForm();
        AddField(form,  "Mode",         "SendContact");
        AddField(form,  "Server",       DataManager.server.ToString());
        AddField(form,  "Package",      Global.PACKAGE);
        AddField(form,  "Version",      Global.CLIENT_VERSION.GetVersion());
        AddField(form,  "UserID",       Singleton<DataManager>.Instance.GetUserID());
        AddField(form,  "Kind",         kind);
        AddField(form,  "EMail",        email);
        AddField(form,  "Content",      content);
        AddField(form,  "Date",         Util.Now());

        byte[] rawData = form.data;

        WWW www = new WWW(DataManager.URL, rawData);
        yield return www;
    }

    /// <summary>
    /// Logs an ad view with the ads ID from Global and the asset type; the reply is not read.
    /// </summary>
    public void ADLog(AssetType at) {
        StartCoroutine(coADLog(at));
    }

    IEnumerator coADLog(AssetType at) {
        WWWForm form = new WWWForm();
        AddField(form,  "Mode",         "ADLog");
        AddField(form,  "Server",       DataManager.server.ToString());
        AddField(form,  "Package",      Global.PACKAGE);
        AddField(form,  "Version",      Global.CLIENT_VERSION.GetVersion());
        AddField(form,  "UserID",       Singleton<DataManager>.Instance.GetUserID());
        AddField(form,  "ID",           Global.UNITYADS_ID);
        AddField(form,  "Type",         at.ToString());
        AddField(form,  "Date",         Util.Now());

        byte[] rawData = form.data;

        WWW www = new WWW(DataManager.URL, rawData);
        yield return www;
    }

    /// <summary>
    /// Sends userData.userName as it stands, so the new name must be stored there before this is
    /// called.
    /// </summary>
    public void SetName() {
        StartCoroutine(coSetName());
    }

    IEnumerator coSetName() {
        WWWForm form = new WWWForm();
        AddField(form, "Mode", "SetName");
        AddField(form, "Server", DataManager.server.ToString());
        AddField(form, "UserID", Singleton<DataManager>.Instance.GetUserID());
        AddField(form, "UserName", Singleton<DataManager>.Instance.userData.userName);

        byte[] rawData = form.data;

        WWW www = new WWW(DataManager.URL, rawData);
        yield return www;
    }
    #endregion

    /// <summary>
    /// callback false refreshes only the gift count in Inventory, without the loading indicator or
    /// the gift popup.
    /// </summary>
    public void ShowGiftList(bool callback = true) {
        StartCoroutine(coShowGiftList(callback));
    }
    IEnumerator coShowGiftList(bool callback) {
        if (callback) {
            Util.StartLoadingIndicator();
        }
        WWWForm form = new WWWForm();
        AddField(form, "Mode", "MyGiftList");
        AddField(form, "Server", DataManager.server.ToString());
        AddField(form, "UserID", Singleton<DataManager>.Instance.GetUserID());

        byte[] rawData = form.data;

        WWW www = new WWW(DataManager.URL, rawData);
        yield return www;
        if(www.error == null) {
            JsonData json = JsonMapper.ToObject(www.text);
            if(json.Count > 0) {
                List<GiftInfo> giftList = new List<GiftInfo>();
                // Count is read by key and the gifts by index json[i], so only the first Count
                // entries are read.
                var count               = int.Parse(ToData(json["Count"].ToString()));
                for(int i = 0; i < count; i++) {
                    GiftInfo data       = new GiftInfo();
                    data.assetType      = (AssetType)(int.Parse(ToData(json[i]["AssetType"].ToString())));
                    data.itemID         = (ItemID)(int.Parse(ToData(json[i]["ItemID"].ToString())));
                    data.amount         = int.Parse(ToData(json[i]["Amount"].ToString()));
                    data.no             = int.Parse(ToData(json[i]["No"].ToString()));
                    data.term           = ToData(json[i]["Term"].ToString());
                    data.date           = ToData(json[i]["Date"].ToString());
                    giftList.Add(data);
                }
                // The inventory's gift count is updated whether or not the popup is filled.
                SingletonMono<Inventory>.Instance.SetGiftItemCount(count);
                if (callback) {
                    SingletonMono<PopupGiftBox>.Instance.LoadGiftListEvent(giftList);
                }
            }
        }
        // The indicator is stopped on the failure paths too, because this check sits outside the
        // success branch.
        if (callback) {
            Util.StopLoadingIndicator();
        }
    }

    /// <summary>
    /// Like ShowGiftList: callback false fetches and parses the messages but shows nothing and
    /// starts no indicator.
    /// </summary>
    public void ShowMessageList(bool callback = true) {
        StartCoroutine(coShowMessageList(callback));
    }
    IEnumerator coShowMessageList(bool callback) {
        if (callback) {
            Util.StartLoadingIndicator();
        }
        WWWForm form = new WWWForm();
        AddField(form, "Mode", "MyMessageList");
        AddField(form, "Server", DataManager.server.ToString());
        AddField(form, "UserID", Singleton<DataManager>.Instance.GetUserID());

        byte[] rawData = form.data;

        WWW www = new WWW(DataManager.URL, rawData);
        yield return www;
        if (www.error == null) {
            JsonData json = JsonMapper.ToObject(www.text);
            if (json.Count > 0) {
                List<MessageInfo> messageList = new List<MessageInfo>();
                var count = int.Parse(ToData(json["Count"].ToString()));
                for (int i = 0; i < count; i++) {
                    MessageInfo data        = new MessageInfo();
                    data.no                 = int.Parse(ToData(json[i]["No"].ToString()));
                    // Here any non-zero value counts as read: "2" gives true. Elsewhere in this
                    // class a flag is true only for exactly 1.
                    data.readed             = int.Parse(ToData(json[i]["Readed"].ToString())) == 0 ? false : true;
                    data.title              = ToData(json[i]["Title"].ToString());
                    data.content            = ToData(json[i]["Content"].ToString());
                    data.date               = ToData(json[i]["Date"].ToString());
                    data.senderUserID       = ToData(json[i]["SenderUserID"].ToString());
                    data.senderUserName     = ToData(json[i]["SenderUserName"].ToString());
                    data.senderUserPortrait = ToData(json[i]["SenderUserPortrait"].ToString());

                    messageList.Add(data);
                }
                if (callback) {
                    SingletonMono<PopupMessageBox>.Instance.LoadMessageListEvent(messageList);
                }
            }
        }
        if (callback) {
            Util.StopLoadingIndicator();
        }
    }

    /// <summary>
    /// Lists the accounts tied to this player's Google Play Games ID, each with its three PvP power
    /// values; callback false skips the popup and indicator.
    /// </summary>
    public void ShowAccountList(bool callback = true) {
        StartCoroutine(coShowAccountList(callback));
    }
    IEnumerator coShowAccountList(bool callback) {
        if (callback) {
            Util.StartLoadingIndicator();
        }
        WWWForm form = new WWWForm();
        AddField(form, "Mode", "MyAccountList");
        AddField(form, "Server", DataManager.server.ToString());
        AddField(form, "UserID", Singleton<DataManager>.Instance.GetUserID());
        AddField(form, "UserGID", SingletonMono<GPGSManager>.Instance.GetID());
        

        byte[] rawData = form.data;

        WWW www = new WWW(DataManager.URL, rawData);
        yield return www;
        if (www.error == null) {
            JsonData json = JsonMapper.ToObject(www.text);
            if (json.Count > 0) {
                List<AccountInfo> accountList = new List<AccountInfo>();
                var count = int.Parse(ToData(json["Count"].ToString()));
                for (int i = 0; i < count; i++) {
                    AccountInfo data    = new AccountInfo();
                    data.userID         = ToData(json[i]["UserID"].ToString());
                    data.userName       = ToData(json[i]["UserName"].ToString());
                    data.userPortrait   = ToData(json[i]["UserPortrait"].ToString());
                    data.PvP3Power      = long.Parse(ToData(json[i]["PvP3Power"].ToString()));
                    data.PvP5Power      = long.Parse(ToData(json[i]["PvP5Power"].ToString()));
                    data.PvP8Power      = long.Parse(ToData(json[i]["PvP8Power"].ToString()));

                    accountList.Add(data);
                }
                if (callback) {
                    SingletonMono<PopupMyAccountList>.Instance.LoadAccountListEvent(accountList);
                }
            }
        }
        if (callback) {
            Util.StopLoadingIndicator();
        }
    }

    /// <summary>
    /// Asks the server to move this device to targetUserID; after a successful request the
    /// ChangeDevice popup opens, and any answer to it closes the application.
    /// </summary>
    public void ChangeDevice(string targetUserID) {
        StartCoroutine(coChangeDevice(targetUserID));
    }
    IEnumerator coChangeDevice(string targetUserID) {
        WWWForm form = new WWWForm();
        AddField(form, "Mode", "ChangeDevice");
        AddField(form, "Server", DataManager.server.ToString());
        AddField(form, "UserID", Singleton<DataManager>.Instance.userData.userID.ToString());
        AddField(form, "TargetUserID", targetUserID);
        AddField(form, "UserGID", SingletonMono<GPGSManager>.Instance.GetID());

        byte[] rawData = form.data;

        WWW www = new WWW(DataManager.URL, rawData);
        yield return www;
        if (www.error == null) {
            ConfirmPopup.confirmPopupEvent += OnConfirmChangeDeviceEvent;
            SingletonMono<UIManager>.Instance.ShowConfirmPopup(ConfirmPopupType.ChangeDevice);
        }
    }

    /// <summary>
    /// Quits whether confirm is true or false.
    /// </summary>
    void OnConfirmChangeDeviceEvent(bool confirm) {
        Application.Quit();
    }

    /// <summary>
    /// Deletes gift number no; PopupGiftBox reloads only when the request succeeds.
    /// </summary>
    public void DeleteGift(GiftBoxItem item, int no) {
        StartCoroutine(coDeleteGift(item, no));
    }

    IEnumerator coDeleteGift(GiftBoxItem item, int no) {
        WWWForm form = new WWWForm();
        
        AddField(form, "Mode", "DeleteGift");
        AddField(form, "Server", DataManager.server.ToString());
        AddField(form, "No", no.ToString());

        byte[] rawData = form.data;

        WWW www = new WWW(DataManager.URL, rawData);
        yield return www;
        if (www.error == null) {
            SingletonMono<PopupGiftBox>.Instance.LoadItem();
        }
    }

    public void UpdateItemTime(object caller, string itemType) {
        StartCoroutine(coUpdateItemTime(caller, itemType));
    }

    /// <summary>
    /// The server returns a Time value for the named item timer. Only the seven exact field names
    /// below store it; any other itemType sends the request but stores nothing.
    /// </summary>
    IEnumerator coUpdateItemTime(object caller, string itemType) {
        WWWForm form = new WWWForm();
        AddField(form, "Mode", "UpdateItemTime");
        AddField(form, "Server", DataManager.server.ToString());
        AddField(form, "UserID", Singleton<DataManager>.Instance.userData.userID);
        AddField(form, "ItemType", itemType);
        

        byte[] rawData = form.data;

        WWW www = new WWW(DataManager.URL, rawData);
        yield return www;
        if (www.error == null) {
            JsonData json = JsonMapper.ToObject(www.text);
            var time = ToData(json["Time"].ToString());
            if (itemType == "RareItemDate") {
                Singleton<DataManager>.Instance.userData.rareItemDate = time;
            } else if(itemType == "LinenItemDate") {
                Singleton<DataManager>.Instance.userData.linenItemDate = time;
            } else if(itemType == "WoodItemDate") {
                Singleton<DataManager>.Instance.userData.woodItemDate = time;
            } else if(itemType == "OreItemDate") {
                Singleton<DataManager>.Instance.userData.oreItemDate = time;
            } else if(itemType == "SubstanceItemDate") {
                Singleton<DataManager>.Instance.userData.substanceItemDate = time;
            } else if(itemType == "ReagentItemDate") {
                Singleton<DataManager>.Instance.userData.reagentItemDate = time;
            } else if(itemType == "SpeedItemDate") {
                Singleton<DataManager>.Instance.userData.speedItemDate = time;
            }
        }
    }

    /// <summary>
    /// Deletes message number no; PopupMessageBox reloads only when the request succeeds.
    /// </summary>
    public void DeleteMessage(MessageBoxItem item, int no) {
        StartCoroutine(coDeleteMessage(item, no));
    }

    IEnumerator coDeleteMessage(MessageBoxItem item, int no) {
        WWWForm form = new WWWForm();
        AddField(form, "Mode", "DeleteMessage");
        AddField(form, "Server", DataManager.server.ToString());
        AddField(form, "No", no.ToString());

        byte[] rawData = form.data;

        WWW www = new WWW(DataManager.URL, rawData);
        yield return www;
        if (www.error == null) {
            SingletonMono<PopupMessageBox>.Instance.LoadItem();
        }
    }

    /// <summary>
    /// Marks message number no as read on the server only; no local MessageInfo changes and the
    /// reply is not read.
    /// </summary>
    public void ReadedMessage(MessageBoxItem item, int no) {
        StartCoroutine(coReadedMessage(item, no));
    }

    IEnumerator coReadedMessage(MessageBoxItem item, int no) {
        WWWForm form = new WWWForm();

        AddField(form, "Mode", "ReadedMessage");
        AddField(form, "Server", DataManager.server.ToString());
        AddField(form, "No", no.ToString());

        byte[] rawData = form.data;

        WWW www = new WWW(DataManager.URL, rawData);
        yield return www;
    }

    public void SendPvPResultWin() {
        StartCoroutine(coSendPvPResultWin());
    }

    /// <summary>
    /// Reports a won match against the history entry from the last opponent search, then refreshes
    /// the player's own record from the server.
    /// </summary>
    IEnumerator coSendPvPResultWin() {
        WWWForm form = new WWWForm();

        AddField(form, "Mode", "PvPResultWin");
        AddField(form, "Server", DataManager.server.ToString());
        // The season follows GameManager's pvpType: SeasonLadder or Ladder sends ladderSeason,
        // EventSeasonLadder sends eventLadderSeason, and every other type, NewSeasonLadder and
        // PVP3 included, sends newLadderSeason.
        if (SingletonMono<GameManager>.Instance.pvpType == PvPType.SeasonLadder || SingletonMono<GameManager>.Instance.pvpType == PvPType.Ladder) {
            AddField(form, "Season", Singleton<DataManager>.Instance.ladderSeason.ToString());
        } else if (SingletonMono<GameManager>.Instance.pvpType == PvPType.EventSeasonLadder) {
            AddField(form, "Season", Singleton<DataManager>.Instance.eventLadderSeason.ToString());
        } else {
            AddField(form, "Season", Singleton<DataManager>.Instance.newLadderSeason.ToString());
            Debug.Log("DataManager.Instance.newLadderSeason:" + Singleton<DataManager>.Instance.newLadderSeason);
        }
        AddField(form, "PvPHistoryNo", Singleton<DataManager>.Instance.userData.pvpHistoryNo.ToString());

        byte[] rawData = form.data;

        WWW www = new WWW(DataManager.URL, rawData);
        yield return www;
        if(www.error == null) {
            JsonData json = JsonMapper.ToObject(www.text);
            if(json.Count > 0) {
                // Win and loss counts are written into the player's own record directly.
                Singleton<DataManager>.Instance.userData.winCount = int.Parse(ToData(json["WinCount"].ToString()));
                Singleton<DataManager>.Instance.userData.loseCount = int.Parse(ToData(json["LoseCount"].ToString()));
            }
        }

        // Runs after success and failure alike; popupInfo false means the reloaded record only
        // updates DataManager's player-level fields, since JsonToUserData finds the player's own
        // userID.
        GetUserData(Singleton<DataManager>.Instance.GetUserID(), false);
    }

    public void GetUserData(string userID, bool popupInfo = true) {
        StartCoroutine(coGetUserData(userID, popupInfo));
    }

    /// <summary>
    /// Loads one user's record into a new UserData; when popupInfo is true, PopupUserInfo shows it.
    /// </summary>
    IEnumerator coGetUserData(string userID, bool popupInfo) {
        WWWForm form = new WWWForm();
        AddField(form, "Mode", "GetUserData");
        AddField(form, "Server", DataManager.server.ToString());
        AddField(form, "UserID", userID);

        byte[] rawData = form.data;

        WWW www = new WWW(DataManager.URL, rawData);
        yield return www;
        if (www.error == null) {
            JsonData json = JsonMapper.ToObject(www.text);
            if(json.Count > 0) {
                UserData userData = new UserData();
                JsonToUserData(json, userData);
                if(popupInfo) {
                    SingletonMono<PopupUserInfo>.Instance.SetUserData(userData);
                }
            }
        }
    }
    
    public void GetImage(string url, object caller) {
        StartCoroutine(coGetImage(url, caller));
    }

    /// <summary>
    /// The caller only chooses where the texture goes. A PopupUserInfo caller sends it to the
    /// PopupUserInfo singleton, a MessageBoxItem caller gets it itself, and any other caller gets
    /// nothing.
    /// </summary>
    IEnumerator coGetImage(string url, object caller) {
        WWW www = new WWW(url);
        yield return www;
        if(www.error == null && www.texture != null) {
            if (caller is PopupUserInfo) {
                SingletonMono<PopupUserInfo>.Instance.SetPortrait(www.texture);
            } else if(caller is MessageBoxItem) {
                ((MessageBoxItem)caller).SetPortrait(www.texture);
            }
        }
    }

    public void GetPvPData(string userID) {
        StartCoroutine(coGetPvPData(userID));
    }

    /// <summary>
    /// Loads a user's match log, one PvPLogData per row, with result true only for 1, and hands it
    /// to PopupPvPLog; errors and empty replies show nothing.
    /// </summary>
    IEnumerator coGetPvPData(string userID) {
        WWWForm form = new WWWForm();
        AddField(form, "Mode", "GetPvPData");
        AddField(form, "Server", DataManager.server.ToString());
        AddField(form, "UserID", userID);

        byte[] rawData = form.data;

        WWW www = new WWW(DataManager.URL, rawData);
        yield return www;
        if(www.error == null) {
            JsonData json = JsonMapper.ToObject(www.text);
            if(json.Count > 0) {
                List<PvPLogData> list = new List<PvPLogData>();
                var count = int.Parse(ToData(json["Count"].ToString()));
                for(int i = 0; i < count; i++) {
                    PvPLogData data     = new PvPLogData();
                    data.userID         = ToData(json[i]["UserID"].ToString());
                    data.userName       = ToData(json[i]["UserName"].ToString());
                    data.userPortrait   = ToData(json[i]["UserPortrait"].ToString());
                    data.pvpType        = ToData(json[i]["PvPType"].ToString());
                    data.date           = ToData(json[i]["Date"].ToString());
                    data.result         = int.Parse(ToData(json[i]["Result"].ToString())) == 1 ? true : false;
                    data.rating         = int.Parse(ToData(json[i]["Rating"].ToString()));
                    list.Add(data);
                }
                SingletonMono<PopupPvPLog>.Instance.LoadData(list);
            }
        }
    }

    public void LoadImages(List<RankingItem> rankingItems) {
        StartCoroutine(coLoadImages(rankingItems));
    }

    /// <summary>
    /// Loads portraits one after another in list order, each waiting for the last; a failed
    /// download leaves that item's portrait unchanged and moves on.
    /// </summary>
    IEnumerator coLoadImages(List<RankingItem> rankingItems) {
        for(int i = 0; i < rankingItems.Count; i++) {
            WWW www = new WWW(rankingItems[i].userData.userPortrait);
            yield return www;
            if (www.error == null && www.texture != null) {
                rankingItems[i].SetPortrait(www.texture);
            }
        }
    }

    public void LoadImages(List<PvPLogItem> list) {
        StartCoroutine(coLoadImages(list));
    }

    /// <summary>
    /// Same sequential load for match log rows, using each row's stored portrait URL.
    /// </summary>
    IEnumerator coLoadImages(List<PvPLogItem> list) {
        for(int i = 0; i < list.Count; i++) {
            WWW www = new WWW(list[i].data.userPortrait);
            yield return www;
            if (www.error == null && www.texture != null) {
                list[i].SetPortrait(www.texture);
            }
        }
    }

    public void UpdateVIP(VIPType vipType) {
        StartCoroutine(coUpdateVIP(vipType));
    }

    /// <summary>
    /// Sends the VIP type as its integer value; PopupRestart opens once the request ends, whether
    /// or not it succeeded.
    /// </summary>
    IEnumerator coUpdateVIP(VIPType vipType) {
        WWWForm form = new WWWForm();
        AddField(form, "Mode", "UpdateVIP");
        AddField(form, "Server", DataManager.server.ToString());
        AddField(form, "UserID", Singleton<DataManager>.Instance.GetUserID());
        AddField(form, "VIPType", ((int)vipType).ToString());

        byte[] rawData = form.data;

        WWW www = new WWW(DataManager.URL, rawData);
        yield return www;

        SingletonMono<PopupRestart>.Instance.Show();
    }

    public void WriteMessage(SendMessageInfo msg) {
        StartCoroutine(coWriteMessage(msg));
    }

    /// <summary>
    /// Sends a message from the player to msg.userID; Title is always empty and the reply is not
    /// read.
    /// </summary>
    IEnumerator coWriteMessage(SendMessageInfo msg) {
        WWWForm form = new WWWForm();
        AddField(form, "Mode",          "SendMessage");
        AddField(form, "Server",        DataManager.server.ToString());
        AddField(form, "SenderUserID",  Singleton<DataManager>.Instance.userData.userID);
        AddField(form, "UserID",        msg.userID);
        AddField(form, "Title",         string.Empty);
        AddField(form, "Content",       msg.content);

        byte[] rawData = form.data;
        WWW www = new WWW(DataManager.URL, rawData);
        yield return www;
    }

    /// <summary>
    /// Waits five seconds, takes the Google Play Games profile image, makes a 96 by 96 PNG of it
    /// and uploads it named after the player's ID. It stops early if no image is available. This
    /// form is built with WWWForm.AddField directly, so nothing in it passes through the Encryption
    /// helper.
    /// </summary>
    IEnumerator coUpPortrait() {
        yield return new WaitForSeconds(5.0f);
        Texture2D tex = SingletonMono<GPGSManager>.Instance.GetImage();
        if (tex == null) yield break;

        // Builds a separate texture of the same size and format, without a mip chain, from the
        // source's raw bytes, and applies it before scaling.
        Texture2D texCopy = new Texture2D(tex.width, tex.height, tex.format, false);
        texCopy.LoadRawTextureData(tex.GetRawTextureData());
        texCopy.Apply();
        texCopy = Util.ScaleTexture(texCopy, 96, 96);

        byte[] bytes = texCopy.EncodeToPNG();

        WWWForm form = new WWWForm();
        form.AddField("frameCount", Time.frameCount.ToString());
        form.AddBinaryData("file", bytes, Singleton<DataManager>.Instance.GetUserID() + ".png", "image/png");

        WWW w = new WWW("http://portrait-upload.example/upload.php", form);
        yield return w;
        Debug.Log("www:" + w.text);
        if (w.error != null) {
            Debug.Log(w.error);
        }
    }

    public void RequestGetFreeItem(object caller, string itemType, int delayMin) {
        StartCoroutine(coRequestGetFreeItem(caller, itemType, delayMin));
    }

    /// <summary>
    /// The server's Allow answer decides whether the free item may be taken. On 1, a ProductItem
    /// caller runs DoGet; any other caller is cast to StoreItemButton, so the caller must be one of
    /// those two types.
    /// </summary>
    IEnumerator coRequestGetFreeItem(object caller, string itemType, int delayMin) {
        WWWForm form = new WWWForm();
        AddField(form, "Mode", "RequestGetFreeItem");
        AddField(form, "Server", DataManager.server.ToString());
        AddField(form, "UserID", Singleton<DataManager>.Instance.userData.userID);
        AddField(form, "ItemType", itemType);
        AddField(form, "DelayMin", delayMin.ToString());

        byte[] rawData = form.data;
        WWW www = new WWW(DataManager.URL, rawData);
        yield return www;
        if(www.error == null) {
            JsonData json = JsonMapper.ToObject(www.text);
            var canGet = int.Parse(ToData(json["Allow"].ToString())) == 1 ? true : false;
            if(canGet) {
                if(caller is ProductItem) {
                    ((ProductItem)caller).DoGet();
                } else {
                    ((StoreItemButton)caller).UseSpeedBuff();
                }
            }
        }
    }

    public void CheckQuestReward() {
        StartCoroutine(coCheckQuestReward());
    }

    /// <summary>
    /// Asks the server whether the daily quest reward may be given; only an Allow value of 1 calls
    /// DailyQuest.DoReward, and errors do nothing.
    /// </summary>
    IEnumerator coCheckQuestReward() {
        WWWForm form = new WWWForm();
        AddField(form, "Mode", "CheckQuestReward");
        AddField(form, "Server", DataManager.server.ToString());
        AddField(form, "UserID", Singleton<DataManager>.Instance.userData.userID);

        byte[] rawData = form.data;
        WWW www = new WWW(DataManager.URL, rawData);
        yield return www;
        if(www.error == null) {
            JsonData json = JsonMapper.ToObject(www.text);
            var canGet = int.Parse(ToData(json["Allow"].ToString())) == 1 ? true : false;
            if(canGet) {
                SingletonMono<DailyQuest>.Instance.DoReward();
            }
        }
    }

    #endregion

    
}
