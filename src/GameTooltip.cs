/*
 * Drives one shared tooltip that shows a message chosen by type at a fixed position, hides itself
 * after a duration set per type, and uses PlayerPrefs to remember which one-time hints were
 * dismissed. Show picks the text, font size, frame width, pointer arrow and duration. Update
 * counts time only while the tooltip is visible and calls DisappearTooltip when the duration runs
 * out. Dismissing the skill hint, by click or by timeout, goes straight on to the gift-box hint.
 */
using UnityEngine;

public class GameTooltip : SingletonMono<GameTooltip>
{
    public GameObject tooltip;
    public UILabel content;
    public GameObject up;
    public GameObject down;
    public UISprite frame;
    public UIPanel panel;
    public GameTooltipType tooltipType = GameTooltipType.Skill;

    /// <summary>
    /// Reset by every Show; duration is replaced by the chosen type's value.
    /// </summary>
    private float sumTime = 0;
    private float duration = 10f;

    private void Update()
    {
        // While hidden, the timer does not advance.
        if (!this.IsShow())
            return;

        if (this.sumTime < this.duration)
        {
            this.sumTime += Time.deltaTime;
        }
        else
        {
            this.DisappearTooltip();
        }
    }

    public bool IsShow()
    {
        return this.tooltip.activeSelf;
    }

    public void Show(GameTooltipType tooltipType, string text = "", float customDuration = 0)
    {
        this.tooltipType = tooltipType;
        // Font size, arrows and frame width go back to defaults on every call, so nothing carries
        // over from the previous type.
        this.content.fontSize = 12;
        this.HideAllPivot();
        this.frame.width = 191;

        this.sumTime = 0;
        if (tooltipType == GameTooltipType.Skill)
        {
            this.duration = 10f;
            // An unset PlayerPrefs key reads as 0, so the hint shows until its flag is set; after
            // that, Show still records the type and duration but shows nothing.
            if (PlayerPrefs.GetInt("ShowSkillTooltip") == 0)
            {
                this.down.SetActive(true);
                this.tooltip.SetActive(true);
                this.tooltip.transform.localPosition = new Vector3(-58.21f, 117.21f, 0);
                this.content.text = Locale.Text(" When you long touch the skill\r\nbutton, you can use to skill\r\nautomatically set the On/Off.");
            }
        }
        else if (tooltipType == GameTooltipType.GiftBox)
        {
            this.duration = 10f;
            if (PlayerPrefs.GetInt("ShowGiftBoxTooltip") == 0)
            {
                this.down.SetActive(true);
                this.tooltip.SetActive(true);
                // The gift-box hint sits higher in the free version.
                if(!Global.FREE_VERSION)
                    this.tooltip.transform.localPosition = new Vector3(-85.6f, -297.8f, 0);
                else
                    this.tooltip.transform.localPosition = new Vector3(-85.6f, -235.09f, 0);
                this.content.text = Locale.Text("Check out the gift box\r\nin the inventory menu.");
            }
        }
        else if (tooltipType == GameTooltipType.Pause)
        {
            // About 11.6 days, so the pause message stays until DisappearTooltip hides it.
            this.duration = 999999f;
            this.content.fontSize = 15;
            this.tooltip.SetActive(true);
            this.tooltip.transform.localPosition = new Vector3(-56.1f, 245.9f, 0);
            this.content.text = Locale.Text("Game Paused");
        }
        else if (tooltipType == GameTooltipType.SkillAutoSet || tooltipType == GameTooltipType.SkillAutoUnset)
        {
            this.duration = 1f;
            this.content.fontSize = 13;
            this.tooltip.SetActive(true);
            this.tooltip.transform.localPosition = new Vector3(-56.1f, 245.9f, 0);
            if(tooltipType == GameTooltipType.SkillAutoSet)
                this.content.text = Locale.Text("Set Auto");
            else
                this.content.text = Locale.Text("Unset Auto");
        }
        else if (tooltipType == GameTooltipType.Custom)
        {
            this.duration = 1.5f;
            this.frame.width = 263;
            this.tooltip.SetActive(true);
            this.tooltip.transform.localPosition = new Vector3(-56.1f, 283.31f, 0);
            this.content.text = text;
        }
        else if (tooltipType == GameTooltipType.GetItem)
        {
            this.duration = 2f;
            
            // A customDuration of 0 keeps the default of 2 seconds.
            if (customDuration != 0)
                this.duration = customDuration;

            this.frame.width = 263;
            this.tooltip.SetActive(true);
            this.tooltip.transform.localPosition = new Vector3(-56.1f, 228.08f, 0);
            this.content.text = text;
        }
        else
        {
            // Every type not matched above, Restart included, lands here with a 999-second
            // duration and the up arrow.
            this.duration = 999f;
            if (PlayerPrefs.GetInt("ShowRestartTooltip") == 0)
            {
                this.up.SetActive(true);
                this.tooltip.SetActive(true);
                this.tooltip.transform.localPosition = new Vector3(-51.9f, -40.7f, 0);
                this.content.text = Locale.Text("You can purchase the auto\r\nrestart item in the store.");
            }
        }
    }

    private void HideAllPivot()
    {
        this.up.SetActive(false);
        this.down.SetActive(false);
    }

    public void OnClick()
    {
        DisappearTooltip();
    }

    public void DisappearTooltip()
    {
        this.duration = 0;
        this.tooltip.SetActive(false);

        // Only Skill, GiftBox and Restart record their dismissal. Skill also opens the gift-box
        // hint, which shows only if that hint has not been seen.
        if (this.tooltipType == GameTooltipType.Skill)
        {
            PlayerPrefs.SetInt("ShowSkillTooltip", 1);
            this.Show(GameTooltipType.GiftBox);
        }
        else if (this.tooltipType == GameTooltipType.GiftBox)
        {
            PlayerPrefs.SetInt("ShowGiftBoxTooltip", 1);
        }
        else if (this.tooltipType == GameTooltipType.Restart)
        {
            PlayerPrefs.SetInt("ShowRestartTooltip", 1);
        }
    }
}
