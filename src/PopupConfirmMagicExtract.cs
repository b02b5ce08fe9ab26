/*
 * Asks the player to confirm magic extraction and lets them choose, by toggles, which items take
 * part: everything that meets the condition, gear or runes, and normal, rare or epic grade. Toggle
 * states are kept in PlayerPrefs under keys ending in DataManager.server, so each server keeps its
 * own choices. On confirm, the choices are copied into the public check fields and saved before
 * confirmPopupEvent is raised with true. Cancelling raises the event with false and saves nothing.
 */
using UnityEngine;

public class PopupConfirmMagicExtract : SingletonMono<PopupConfirmMagicExtract>
{
    public UILabel content;
	public UILabel buttonTitle;
	
    public UIToggle toggle;
	public UILabel toggleTitle;
	
    public UIToggle toggleGear;
	public UILabel gearTitle;
    public UIToggle toggleRune;
	public UILabel runeTitle;
	
	public UIToggle toggleNormal;
	public UILabel normalTitle;
    public UIToggle toggleRare;
	public UILabel rareTitle;
    public UIToggle toggleEpic;
	public UILabel epicTitle;
	
    /// <summary>
    /// Filled only when extraction is confirmed; until then they keep their last values.
    /// </summary>
    public bool checkAll;
    public bool checkGear;
    public bool checkRune;
    public bool checkNormal;
    public bool checkRare;
    public bool checkEpic;
	
	public void Show() 
    {
        // Overwritten below by the saved value.
        toggle.value = false;
		
        toggleTitle.text = Locale.Text("All item that meet the condition");
        gearTitle.text = Locale.Text("Gear");
        runeTitle.text = Locale.Text("Rune");
		normalTitle.text = Locale.Text("Normal");
		rareTitle.text = Locale.Text("Rare");
		epicTitle.text = Locale.Text("Epic");
        content.text = Locale.Text("Do you want to extract the magic?");
        buttonTitle.text = Locale.Text("Extract Magic");

		if(DataManager.language == SystemLanguage.Korean)
		{
			toggle.transform.localPosition = new Vector3(-107.5999f, 14f, 0);
		}
		else if(DataManager.language == SystemLanguage.Japanese)		
		{
			toggle.transform.localPosition = new Vector3(-107.5999f, 14f, 0);
		}
		else
		{
			toggle.transform.localPosition = new Vector3(-107.5999f, 14f, 0);
		}

        // The first time per server, gear and normal grade start checked. The marker key stops
        // this block from running again.
        if(PlayerPrefs.GetInt("MagicExtractCheckBox"+ DataManager.server) != 1)
        {
            PlayerPrefs.SetInt("CheckBoxGear"+ DataManager.server, 1);
            PlayerPrefs.SetInt("CheckBoxNormal"+ DataManager.server, 1);
            PlayerPrefs.SetInt("MagicExtractCheckBox"+ DataManager.server, 1);
        }

        // Each toggle is restored from its saved value. A key that was never saved reads as 0.
        toggle.value = Util.GetIntToBool(PlayerPrefs.GetInt("CheckBoxAll" + DataManager.server));
        toggleGear.value = Util.GetIntToBool(PlayerPrefs.GetInt("CheckBoxGear" + DataManager.server));
        toggleRune.value = Util.GetIntToBool(PlayerPrefs.GetInt("CheckBoxRune" + DataManager.server));
        toggleNormal.value = Util.GetIntToBool(PlayerPrefs.GetInt("CheckBoxNormal" + DataManager.server));
        toggleRare.value = Util.GetIntToBool(PlayerPrefs.GetInt("CheckBoxRare" + DataManager.server));
        toggleEpic.value = Util.GetIntToBool(PlayerPrefs.GetInt("CheckBoxEpic" + DataManager.server));

		GameObject target = GameObject.Find("/UI Root/Popup/PopupConfirmMagicExtract/Popup");
		SingletonMono<UIManager>.Instance.PopupAnimation(target, PopupAnimationType.Open);

        // Half a second after opening, input moves to this popup and the battle pauses. OnClose
        // cancels the call if it is still pending.
        Invoke("SetFocus", 0.5f);
    }

    void SetFocus()
    {
        SingletonMono<UIManager>.Instance.SetUICameraEventMask(LayerType.Popup);
        Util.SetLayer(GameObject.Find("UI Root").transform, LayerType.UI);
        Util.SetLayer(GameObject.Find("/UI Root/Popup/PopupConfirmMagicExtract").transform, LayerType.Popup); 
        SingletonMono<GameManager>.Instance.SetPausePlayBattle(true);
    }
    
	public void OnClickMagicExtract() 
	{
        // OnClose raises the event with false first. The fields and PlayerPrefs are then set
        // before the event with true, so a listener can read the choices at that point.
        OnClose();
        checkAll = toggle.value;
        checkGear = toggleGear.value;
        checkRune = toggleRune.value;
        checkNormal = toggleNormal.value;
        checkRare = toggleRare.value;
        checkEpic = toggleEpic.value;

        PlayerPrefs.SetInt("CheckBoxAll" + DataManager.server, Util.GetBoolToInt(checkAll));
        PlayerPrefs.SetInt("CheckBoxGear" + DataManager.server, Util.GetBoolToInt(checkGear));
        PlayerPrefs.SetInt("CheckBoxRune" + DataManager.server, Util.GetBoolToInt(checkRune));
        PlayerPrefs.SetInt("CheckBoxNormal" + DataManager.server, Util.GetBoolToInt(checkNormal));
        PlayerPrefs.SetInt("CheckBoxRare" + DataManager.server, Util.GetBoolToInt(checkRare));
        PlayerPrefs.SetInt("CheckBoxEpic" + DataManager.server, Util.GetBoolToInt(checkEpic));

        if(confirmPopupEvent != null)  confirmPopupEvent(true);
	}
    
    public void OnClose() 
    {
        CancelInvoke("SetFocus");
		GameObject target = GameObject.Find("/UI Root/Popup/PopupConfirmMagicExtract/Popup");
		SingletonMono<UIManager>.Instance.PopupAnimation(target, PopupAnimationType.Close);
        if(confirmPopupEvent != null) confirmPopupEvent(false);
    }
    
    public static event ConfirmEventHandler confirmPopupEvent;
}
