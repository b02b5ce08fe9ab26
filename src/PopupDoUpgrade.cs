/*
 * Runs a timed upgrade dialog in which Show resets the state and starts a five-second fill of the
 * progress bar, and Update advances that fill each frame while the popup is open. When the time is
 * up, Update enables the button, swaps the progress bar for a result label and calls
 * PopupUpgrade.Instance.ExecuteUpgrade. It then reads that popup's upgradeSuccess flag to choose
 * the message. OnClickClose stops the per-frame work and returns to the inventory tooltip.
 */
using UnityEngine;

public class PopupDoUpgrade : SingletonMono<PopupDoUpgrade>
{
    public UILabel content;
    public GameObject progrssContainer;
    public UIProgressBar progress;

    public UIButton button;
    public UILabel buttonLabel;

    private float sumtime = 0f;
    private bool overTime = false;
    private bool isOpen = false;
    private float duration = 5f;

    /// <summary>
    /// Does nothing until Show sets isOpen. Progress is elapsed time over duration, so 2.5 s of 5 s
    /// gives 0.5.
    /// </summary>
    void Update()
    {
        if (isOpen == false)
            return;

        if (sumtime < duration)
        {
            sumtime += Time.deltaTime;
            float progressValue = sumtime / duration;
            progress.value = progressValue;
        }
        else
        {
            // Once the time is up, this check runs only every tenth frame. The disabled button
            // acts as a run-once guard because the block enables it, so the upgrade executes once
            // per Show.
            if (Time.frameCount % 10 == 0)
            {
                if (button.isEnabled == false)
                {
                    overTime = true;

                    // Button Enable
                    button.isEnabled = true;

                    // Doing...progress hide
                    progrssContainer.SetActive(false);

                    // Result info show
                    content.gameObject.SetActive(true);

                    // Execute
                    PopupUpgrade.Instance.ExecuteUpgrade();

                    if (PopupUpgrade.Instance.upgradeSuccess)
                    {
                        content.text = Locale.Text("The item upgrade was successful.");
                    }
                    else
                    {
                        content.text = Locale.Text("The item upgrade was failed.");
                    }
                }
            }
        }
    }

    /// <summary>
    /// Must run before Update does any work. It sets isOpen, zeroes sumtime and disables the
    /// button, which re-arms the one-time execution in Update.
    /// </summary>
    public void Show(ItemInfo item)
    {
        isOpen = true;
        overTime = false;

        // Button Disable
        button.isEnabled = false;

        // Doing...progress show
        progrssContainer.SetActive(true);

        // Result info hide
        content.gameObject.SetActive(false);

        // Progress 
        progress.value = 0f;
        sumtime = 0f;

        // Button label
        buttonLabel.text = Locale.Text("Confirm");

        GameObject go = GameObject.Find("/UI Root/Popup/PopupDoUpgrade/Popup");
        UIManager.Instance.PopupAnimation(go, PopupAnimationType.Open, 0f);

        // Invoke finds SetFocus by name and runs it 0.5 s after the open animation starts, so
        // renaming the method breaks focus.
        Invoke("SetFocus", 0.5f);
    }

    /// <summary>
    /// Limits UI camera events to the Popup layer and puts all of UI Root back on the UI layer. It
    /// then moves this popup onto the Popup layer and pauses battle play.
    /// </summary>
    void SetFocus()
    {
        UIManager.Instance.SetUICameraEventMask(LayerType.Popup);
        Util.SetLayer(GameObject.Find("UI Root").transform, LayerType.UI);
        Util.SetLayer(GameObject.Find("/UI Root/Popup/PopupDoUpgrade").transform, LayerType.Popup);
        GameManager.Instance.SetPausePlayBattle(true);
    }

    /// <summary>
    /// Clearing isOpen freezes Update, so no further progress or execution happens until the next
    /// Show.
    /// </summary>
    public void OnClickClose()
    {
        isOpen = false;

        GameObject go = GameObject.Find("/UI Root/Popup/PopupDoUpgrade/Popup");
        UIManager.Instance.PopupAnimation(go, PopupAnimationType.Close, 0f);

        Inventory.Instance.ShowItemTooltip();
    }
}
