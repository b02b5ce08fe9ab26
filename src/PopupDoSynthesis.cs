/*
 * Shows a five-second progress bar, then runs the synthesis through PopupSynthesis and shows
 * whether it succeeded. Update drives the bar only while isOpen is true. The Confirm button stays
 * disabled until the result is shown.
 */
using UnityEngine;

public class PopupDoSynthesis : SingletonMono<PopupDoSynthesis>
{
    public UILabel content;
    
    public GameObject progrssContainer;
    public UIProgressBar progress;
	
	public UIButton button;
	public UILabel buttonLabel;
    
    private float sumtime = 0f;
    private bool overTime = false;
	
    /// <summary>
    /// Length of the progress phase in seconds.
    /// </summary>
    private float duration = 5f;

    private bool isOpen;

    void Update()
    {
        if (isOpen == false)
            return;

        // The bar fills in proportion to elapsed time: after 2.5 seconds it reads 0.5.
        if (sumtime < duration)
        {
            sumtime += Time.deltaTime;
            float percent = sumtime / duration;

            progress.value = percent;
        }
        else
        {
            // overTime makes the synthesis run once per Show, even though Update keeps reaching
            // this branch.
            if (overTime == false)
            {
                overTime = true;

                button.isEnabled = true;

                progrssContainer.SetActive(false);
                content.gameObject.SetActive(true);
                
                SingletonMono<PopupSynthesis>.Instance.ExecuteSynthesis();

                if (SingletonMono<PopupSynthesis>.Instance.synthesisSuccess)
                {
                    content.text = Locale.Text("The synthesis item was successful.");
                }
                else
                {
                    content.text = Locale.Text("The synthesis item was failed.");
                }
            }
        }
    }

    public void Show(ItemInfo item)
    {
        isOpen = true;
        // Every Show resets the guard, button, bar and timer, so each opening runs one full cycle.
        overTime = false;
        button.isEnabled = false;
        progrssContainer.SetActive(true);
        content.gameObject.SetActive(false);
        
        progress.value = 0;
        sumtime = 0;
		
		buttonLabel.text = Locale.Text("Confirm");

		GameObject target = GameObject.Find("/UI Root/Popup/PopupDoSynthesis/Popup");
		SingletonMono<UIManager>.Instance.PopupAnimation(target, PopupAnimationType.Open);

        Invoke("SetFocus", 0.5f);
	}
	
    void SetFocus()
    {
        SingletonMono<UIManager>.Instance.SetUICameraEventMask(LayerType.Popup);
        Util.SetLayer(GameObject.Find("UI Root").transform, LayerType.UI);
        Util.SetLayer(GameObject.Find("/UI Root/Popup/PopupDoSynthesis").transform, LayerType.Popup); 
        SingletonMono<GameManager>.Instance.SetPausePlayBattle(true);
    }

	public void OnClickClose()
    {
        // Stops Update from driving the bar.
        isOpen = false;

		GameObject target = GameObject.Find("/UI Root/Popup/PopupDoSynthesis/Popup");
		SingletonMono<UIManager>.Instance.PopupAnimation(target, PopupAnimationType.Close);
	}
}
