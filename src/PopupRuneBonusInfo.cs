/*
 * Shows the totals of the account's rune bonuses, which the content text says apply to all
 * characters. Show reads each stat's bonus from UserData, turns it into a displayed number and
 * writes two parallel multi-line labels, names in title and values in value, one row per stat.
 */
using UnityEngine;

public class PopupRuneBonusInfo : SingletonMono<PopupRuneBonusInfo>
{
    /*===========================================================================
     * Fields
     *=========================================================================*/

    public UILabel content;
    public UILabel title;
    public UILabel value;



    /*===========================================================================
     * Public Method
     *=========================================================================*/

    public void Show(UserData userData)
    {
        content.text = Locale.Text("It applies to all characters.");

        // Bonuses are fractions multiplied by 100 for percent display, e.g. 0.125 becomes
        // "+12.50%".
        float attack = userData.GetRuneBonus(StatType.Attack) * 100;
        float vitality = userData.GetRuneBonus(StatType.Vitility) * 100;
        float defence = userData.GetRuneBonus(StatType.Defence) * 100;
        float regen = userData.GetRuneBonus(StatType.Regen) * 100;
        float baseHaste = 3;
        // Haste is shown in seconds instead: the absolute bonus times a base of 3, e.g. a bonus of
        // -0.1 gives 0.3, shown as "-0.30s".
        float haste = Mathf.Abs(baseHaste * userData.GetRuneBonus(StatType.Haste));
        float evade = userData.GetRuneBonus(StatType.Evade) * 100;
        float critical = userData.GetRuneBonus(StatType.Critical) * 100;
        float cooltime = userData.GetRuneBonus(StatType.Cooltime) * 100;
        float gold = userData.GetRuneBonus(StatType.Gold) * 100;
        float jewel = userData.GetRuneBonus(StatType.Jewel) * 100;
        float item = userData.GetRuneBonus(StatType.Item) * 100;

        // Rows in title and value must stay in the same order; regen is computed fourth but passed
        // seventh so its value lines up with the Regen row.
        title.text = "Atk\r\n" +
                     "HP\r\n" +
                     "DEF\r\n" +
                     "Haste\r\n" +
                     "Evade\r\n" +
                     "Cri\r\n" +
                     "Regen\r\n" +
                     "Cool\r\n" +
                     "Gold\r\n" +
                     "Jewel\r\n" +
                     "Item";

        // Signs are fixed in the format, so the haste and cooldown rows always show a minus and
        // the others a plus. F2 gives two decimals with the current culture's decimal separator.
        value.text = string.Format("+{0:F2}%\r\n" +
                                   "+{1:F2}%\r\n" +
                                   "+{2:F2}%\r\n" +
                                   "-{3:F2}s\r\n" +
                                   "+{4:F2}%\r\n" +
                                   "+{5:F2}%\r\n" +
                                   "+{6:F2}%\r\n" +
                                   "-{7:F2}%\r\n" +
                                   "+{8:F2}%\r\n" +
                                   "+{9:F2}%\r\n" +
                                   "+{10:F2}%", attack, vitality, defence, haste, evade, critical, 
                                                regen, cooltime, gold, jewel, item);

        GameObject popup = GameObject.Find("/UI Root/Popup/PopupRuneBonusInfo/Popup");
        UIManager.Instance.PopupAnimation(popup, PopupAnimationType.Open);
    }

    public void Close()
    {
        GameObject popup = GameObject.Find("/UI Root/Popup/PopupRuneBonusInfo/Popup");
        UIManager.Instance.PopupAnimation(popup, PopupAnimationType.Close);
    }
}
