/*
 * Runs the start scene: shows server choices, stores the chosen server, then loads user data and
 * the next scene. Start requests server info and initializes language, messages, locale, other
 * managers and sound. When the reply arrives, OnGetServerInfoEvent shows a popup on failure. On
 * success it enables the available server toggles, shows the event icon and preselects the server
 * saved under the "Server" key in PlayerPrefs. Server clicks go through SelectServer, which writes
 * DataManager.server. A connect click saves that value and requests the version, and the version
 * reply starts coLoading, which initializes DataManager, waits for user data and activates scene 1
 * once the progress bar fills.
 */
using System.Collections;
using UnityEngine;

public class StartManager : MonoBehaviour {
    public UIProgressBar progress;

    public GameObject loading;
    public UILabel loadingLabel;
    public GameObject loading2;
    public GameObject server;

    public UIToggle server1;
    public UIToggle server2;
    public UIToggle server3;
    public UIToggle server4;
    public UIToggle server5;

    /// <summary>
    /// Indexed 0 to 3 by SetEnable, which pairs them with server1 to server4 in that order. The
    /// arrays must hold at least four elements in the scene.
    /// </summary>
    public UISprite[] backgrounds;
    public UILabel[] labels;

    public UIButton connect;
    
    public UISprite server1_On;
    public UISprite server2_On;
    public UISprite server3_On;
    public UISprite server4_On;
    public UISprite server5_On;

    public UISprite title;

    public GameObject NewLoading;
    public UISprite newProgress;

    public UIButton newConnect;

    public UISprite eventIcon1;
    public UISprite eventInfo1;
    public UISprite eventIcon2;
    public UISprite eventInfo2;
    public UISprite eventIcon3;
    public UISprite eventInfo3;
    public UISprite eventIcon4;
    public UISprite eventInfo4;

    void Awake() {
        // Connect stays disabled until OnValueChange sees a selected server whose availability
        // flag is on.
        connect.isEnabled = false;
    }

    void Start() {
        DataManager.test = false;
        DataManager.loadDataFromStartScene = true;

        SingletonMono<WWWManager>.Instance.GetServerInfo();
        // OnGetServerInfoEvent removes itself when first called, so it handles a single
        // server-info response.
        WWWManager.getServerInfoEventHandler += OnGetServerInfoEvent;

        DataManager.language = Application.systemLanguage;
        SingletonMono<MsgManager>.Instance.Init();
        Locale.Init();

        SingletonMono<GPGSManager>.Instance.Init();

        SoundManager.instance.SetSoundList();

        // The title sprite is swapped only for Korean. Every other language keeps the sprite set
        // in the scene.
        if(DataManager.language == SystemLanguage.Korean) {
            title.spriteName = "ti_kor";
        }
    }

    /// <summary>
    /// Calls SetEnable with false for each of the five toggles.
    /// </summary>
    void SetDisables() {
        SetEnable(server1, false);
        SetEnable(server2, false);
        SetEnable(server3, false);
        SetEnable(server4, false);
        SetEnable(server5, false);
    }

    /// <summary>
    /// Hides the server panel and shows the loading view. It then saves DataManager.server so that
    /// the next launch preselects this server in OnGetServerInfoEvent, and starts the version
    /// request that leads to loading.
    /// </summary>
    public void OnClickConnect() {
        server.SetActive(false);
        loading2.SetActive(true);

        PlayerPrefs.SetInt("Server", DataManager.server);

        GetVersion();
    }

    /// <summary>
    /// The first toggle found on, in order 1 to 4, decides DataManager.server. Connect is enabled
    /// only if that server's flag is on. Nothing here sets connect back to false, so it stays
    /// enabled once turned on.
    /// </summary>
    public void OnValueChange() {
        if(server1.value) {
            DataManager.server = 1;
            if(DataManager.serverOn1) {
                connect.isEnabled = true;
            }
        } else if(server2.value) {
            DataManager.server = 2;
            if(DataManager.serverOn2) {
                connect.isEnabled = true;
            }
        } else if(server3.value) {
            DataManager.server = 3;
            if(DataManager.serverOn3) {
                connect.isEnabled = true;
            }
        } else if(server4.value) {
            DataManager.server = 4;
            if(DataManager.serverOn4) {
                connect.isEnabled = true;
            }
        }
        
    }

    /// <summary>
    /// The optional popup type and description are passed to Util.ShowPopup when the request
    /// failed.
    /// </summary>
    void OnGetServerInfoEvent(bool isOk, SystemPopupType pt = SystemPopupType.ConnectError, string description = "") {
        WWWManager.getServerInfoEventHandler -= OnGetServerInfoEvent;

        if(!isOk) {
            Util.ShowPopup(pt, description);
        } else {
            // SetEnables runs half a second later, through Invoke by its method name as a string.
            // Renaming SetEnables would make this call find nothing without any compile error.
            Invoke("SetEnables", 0.5f);

            if(DataManager.language == SystemLanguage.Korean) {
                // The widget, notice and home calls run only for Korean. Notice takes precedence
                // over banner when both flags are set.
                GLink.sharedInstance().startWidget();
                if(DataManager.showNotice) {
                    GLink.sharedInstance().executeNotice();
                } else if(DataManager.showBanner) {
                    GLink.sharedInstance().executeHome();
                }
            }

            // GetInt returns 0 when the key is missing, so on first launch the stored server
            // becomes 1 and server 1 is preselected below.
            if(PlayerPrefs.GetInt("Server") == 0) {
                PlayerPrefs.SetInt("Server", 1);
            }

            // Only servers 2 to 4 have event icons. Any other eventServer value shows none.
            if(DataManager.eventServer == 2) {
                eventIcon2.gameObject.SetActive(true);
            } else if(DataManager.eventServer == 3) {
                eventIcon3.gameObject.SetActive(true);
            } else if(DataManager.eventServer == 4) {
                eventIcon4.gameObject.SetActive(true);
            }

            // A saved server is preselected only if its availability flag is on. Otherwise no
            // toggle is set here, and DataManager.server keeps whatever value it had.
            if(PlayerPrefs.GetInt("Server") == 1) {
                if(DataManager.serverOn1) {
                    server1.value = true;
                    server2.value = false;
                    server3.value = false;
                    server4.value = false;
                    server1_On.gameObject.SetActive(true);
                    DataManager.server = 1;
                }
            } else if(PlayerPrefs.GetInt("Server") == 2) {
                if(DataManager.serverOn2) {
                    server1.value = false;
                    server2.value = true;
                    server3.value = false;
                    server4.value = false;
                    server2_On.gameObject.SetActive(true);
                    DataManager.server = 2;
                }
            } else if(PlayerPrefs.GetInt("Server") == 3) {
                if(DataManager.serverOn3) {
                    server1.value = false;
                    server2.value = false;
                    server3.value = true;
                    server4.value = false;
                    server3_On.gameObject.SetActive(true);
                    DataManager.server = 3;
                }
            } else if(PlayerPrefs.GetInt("Server") == 4) {
                if(DataManager.serverOn4) {
                    server1.value = false;
                    server2.value = false;
                    server3.value = false;
                    server4.value = true;
                    server4_On.gameObject.SetActive(true);
                    DataManager.server = 4;
                }
            } else if(PlayerPrefs.GetInt("Server") == 5) {
                if(DataManager.serverOn5) {
                    server1.value = false;
                    server2.value = false;
                    server3.value = false;
                    server4.value = false;
                    server5_On.gameObject.SetActive(true);
                    DataManager.server = 5;
                }
            }
        }
    }

    /// <summary>
    /// Sets the toggle's enabled flag, then recolors the matching button default colour, background
    /// and label by index. Disabled entries use a grey of 181/255 on every channel, with an 81/255
    /// label effect colour. Enabled entries use the colour values given below.
    /// </summary>
    void SetEnable(UIToggle server, bool b) {
        server.enabled = b;
        if(!b) {
            if(server == server1) {
                server1.GetComponent<UIButton>().defaultColor = new Color(181 / 255f, 181 / 255f, 181 / 255f);
                backgrounds[0].color = new Color(181 / 255f, 181 / 255f, 181 / 255f);
                labels[0].color = new Color(181 / 255f, 181 / 255f, 181 / 255f);
                labels[0].effectColor = new Color(81 / 255f, 81 / 255f, 81 / 255f);
            } else if(server == server2) {
                server2.GetComponent<UIButton>().defaultColor = new Color(181 / 255f, 181 / 255f, 181 / 255f);
                backgrounds[1].color = new Color(181 / 255f, 181 / 255f, 181 / 255f);
                labels[1].color = new Color(181 / 255f, 181 / 255f, 181 / 255f);
                labels[1].effectColor = new Color(81 / 255f, 81 / 255f, 81 / 255f);
            } else if(server == server3) {
                server3.GetComponent<UIButton>().defaultColor = new Color(181 / 255f, 181 / 255f, 181 / 255f);
                backgrounds[2].color = new Color(181 / 255f, 181 / 255f, 181 / 255f);
                labels[2].color = new Color(181 / 255f, 181 / 255f, 181 / 255f);
                labels[2].effectColor = new Color(81 / 255f, 81 / 255f, 81 / 255f);
            }
            else if (server == server4) {
                server4.GetComponent<UIButton>().defaultColor = new Color(181 / 255f, 181 / 255f, 181 / 255f);
                backgrounds[3].color = new Color(181 / 255f, 181 / 255f, 181 / 255f);
                labels[3].color = new Color(181 / 255f, 181 / 255f, 181 / 255f);
                labels[3].effectColor = new Color(81 / 255f, 81 / 255f, 81 / 255f);
            }
        } else {
            if(server == server1) {
                server1.GetComponent<UIButton>().defaultColor = new Color(136 / 255f, 196 / 255f, 1f);
                backgrounds[0].color = new Color(136 / 255f, 196 / 255f, 1f);
                labels[0].color = new Color(1f, 1f, 1f);
                labels[0].effectColor = new Color(69 / 255f, 94 / 255f, 161 / 255f);
            } else if(server == server2) {
                server2.GetComponent<UIButton>().defaultColor = new Color(136 / 255f, 196 / 255f, 1f);
                backgrounds[1].color = new Color(136 / 255f, 196 / 255f, 1f);
                labels[1].color = new Color(1f, 1f, 1f);
                labels[1].effectColor = new Color(69 / 255f, 94 / 255f, 161 / 255f);
            } else if(server == server3) {
                server3.GetComponent<UIButton>().defaultColor = new Color(136 / 255f, 196 / 255f, 1f);
                backgrounds[2].color = new Color(136 / 255f, 196 / 255f, 1f);
                labels[2].color = new Color(1f, 1f, 1f);
                labels[2].effectColor = new Color(69 / 255f, 94 / 255f, 161 / 255f);
            }else if (server == server4) {
                server4.GetComponent<UIButton>().defaultColor = new Color(136 / 255f, 196 / 255f, 1f);
                backgrounds[3].color = new Color(136 / 255f, 196 / 255f, 1f);
                labels[3].color = new Color(1f, 1f, 1f);
                labels[3].effectColor = new Color(69 / 255f, 94 / 255f, 161 / 255f);
            }
        }
    }

    /// <summary>
    /// Only servers whose flag is on are switched to the enabled look. The others keep the state
    /// they had in the scene.
    /// </summary>
    void SetEnables() {
        if(DataManager.serverOn1) {
            SetEnable(server1, true);
        }
        if(DataManager.serverOn2) {
            SetEnable(server2, true);
        }
        if(DataManager.serverOn3) {
            SetEnable(server3, true);
        }
        if(DataManager.serverOn4) {
            SetEnable(server4, true);
        }
    }

    /// <summary>
    /// The request is started first and the handler is attached afterwards. OnGetVersionEvent
    /// detaches it again, so each GetVersion call handles one reply.
    /// </summary>
    void GetVersion() {
        SingletonMono<WWWManager>.Instance.GetVersion();
        WWWManager.getVersionEvent += OnGetVersionEvent;
    }

    void OnGetVersionEvent(string version) {
        WWWManager.getVersionEvent -= OnGetVersionEvent;

        // The version is stored globally before loading starts, so that later code can read it.
        Global.SERVER_VERSION = version;

        Loading();
    }

    /// <summary>
    /// Starts loading when a popup closes, and removes itself so that this happens only once per
    /// subscription.
    /// </summary>
    void OnClosePopupEvent() {
        PopupSystem.closePopupEvent -= OnClosePopupEvent;

        Loading();
    }

    /// <summary>
    /// Each call starts a separate coroutine, so calling it twice would run two loading sequences.
    /// </summary>
    public void Loading() {
        StartCoroutine(coLoading());
    }

    IEnumerator coLoading() {
        if(DataManager.language == SystemLanguage.Korean) {
            GLink.sharedInstance().stopWidget();
        }

        // Waits 2 seconds before DataManager.Init. For Korean, the widget has already been stopped
        // at this point.
        yield return new WaitForSeconds(2f);

        Singleton<DataManager>.Instance.Init();

        // Polls once per frame until the user data reports loadComplete. There is no timeout, so
        // the scene waits here indefinitely if loading never completes.
        while(!Singleton<DataManager>.Instance.userData.loadComplete) {
            yield return null;
        }

        if(Singleton<DataManager>.Instance.userData.loadComplete) {
            // Loads build index 1 in the background. With allowSceneActivation false, Unity holds
            // progress at 0.9, which is why the loop below waits for 0.9 rather than 1.
            AsyncOperation op = Application.LoadLevelAsync(1);
            op.allowSceneActivation = false;

            while(op.progress < 0.9f) {
                newProgress.fillAmount = op.progress;
                yield return null;
            }

            // On non-desktop devices the bar is filled from 0.9 to 1.0 over 3 seconds. For
            // example, after 1.5 seconds it reads 0.9 + 0.5 × 0.1 = 0.95. On desktop the scene
            // activates straight away.
            if(SystemInfo.deviceType != DeviceType.Desktop) {
                float sumTime = 0f;
                float delay = 3f;
                while(sumTime < delay) {
                    newProgress.fillAmount = 0.9f + (sumTime / delay) * 0.1f;
                    sumTime += Time.deltaTime;
                    yield return null;
                }
            }

            op.allowSceneActivation = true;
        }
    }

    /// <summary>
    /// Each click handler only forwards its server number to SelectServer.
    /// </summary>
    public void OnClickServer1() {
        SelectServer(1);
    }

    public void OnClickServer2() {
        SelectServer(2);
    }

    public void OnClickServer3() {
        SelectServer(3);
    }

    public void OnClickServer4() {
        SelectServer(4);
    }

    public void OnClickServer5() {
        SelectServer(5);
    }

    /// <summary>
    /// Hides every selection marker and event info panel, then shows the event icon again for
    /// eventServer. For Korean, choosing the event server replaces its icon with the info panel.
    /// For example, with eventServer 3, clicking 3 shows info3, and then clicking 2 hides info3 and
    /// shows icon3 again. The server's availability flag and the connect button are not checked
    /// here.
    /// </summary>
    void SelectServer(int i) {
        server1_On.gameObject.SetActive(false);
        server2_On.gameObject.SetActive(false);
        server3_On.gameObject.SetActive(false);
        server4_On.gameObject.SetActive(false);
        server5_On.gameObject.SetActive(false);

        eventIcon2.gameObject.SetActive(false);
        eventIcon3.gameObject.SetActive(false);
        eventIcon4.gameObject.SetActive(false);

        eventInfo2.gameObject.SetActive(false);
        eventInfo3.gameObject.SetActive(false);
        eventInfo4.gameObject.SetActive(false);

        if(DataManager.eventServer == 2) {
            eventIcon2.gameObject.SetActive(true);
        } else if(DataManager.eventServer == 3) {
            eventIcon3.gameObject.SetActive(true);
        } else if(DataManager.eventServer == 4) {
            eventIcon4.gameObject.SetActive(true);
        }

        if(i == 1) {
            server1_On.gameObject.SetActive(true);
        } else if(i == 2) {
            if(DataManager.language == SystemLanguage.Korean && DataManager.eventServer == i) {
                eventIcon2.gameObject.SetActive(false);
                eventInfo2.gameObject.SetActive(true);
            }
            server2_On.gameObject.SetActive(true);
        } else if(i == 3) {
            if(DataManager.language == SystemLanguage.Korean && DataManager.eventServer == i) {
                eventIcon3.gameObject.SetActive(false);
                eventInfo3.gameObject.SetActive(true);
            }
            server3_On.gameObject.SetActive(true);
        } else if(i == 4) {
            if(DataManager.language == SystemLanguage.Korean && DataManager.eventServer == i) {
                eventIcon4.gameObject.SetActive(false);
                eventInfo4.gameObject.SetActive(true);
            }
            server4_On.gameObject.SetActive(true);
        } else if(i == 5) {
            server5_On.gameObject.SetActive(true);
        }

        // This value is what the two connect handlers save to PlayerPrefs.
        DataManager.server = i;
    }

    /// <summary>
    /// Follows the same flow as OnClickConnect, but swaps the new connect button for the new
    /// loading view. coLoading fills newProgress in either case.
    /// </summary>
    public void OnClickNewConnect() {
        newConnect.gameObject.SetActive(false);
        NewLoading.gameObject.SetActive(true);

        PlayerPrefs.SetInt("Server", DataManager.server);

        GetVersion();
    }
}
