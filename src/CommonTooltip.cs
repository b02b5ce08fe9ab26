/*
 * Singleton tooltip that places a framed title and text near a world position, shows the arrow for
 * its side, sizes the frame from the text, and hides itself 3 seconds after each ShowTooltip. The
 * frame height recorded in Start is the base to which the line-based height is added, so Start
 * must run before the first ShowTooltip.
 */
using UnityEngine;

public class CommonTooltip : SingletonMono<CommonTooltip> {
	public GameObject tooltip;
	public UIWidget frame;
	public UILabel title;
	public UILabel content;
	public GameObject left;
	public GameObject right;
	public GameObject up;
	public GameObject down;
	private float duration = 3f;
	private float sumTime;
	private object caller;
	private int orgHiehgt;
	private string desc;

	void Start () {
		this.orgHiehgt = this.frame.height;
	}

	/// <summary>
	/// The timer adds Time.deltaTime and is reset to zero by ShowTooltip, so each new call restarts
	/// the 3-second display.
	/// </summary>
	void Update () {
		if (this.tooltip.activeSelf == true) {
			if (this.sumTime < this.duration) {
				this.sumTime += Time.deltaTime;
			}
			else {
				this.tooltip.SetActive(false);
			}
		}
	}

	private int GetContentHeight() {
		int height = (Util.GetLineCount(this.content.text) + 1) * this.content.height;
		return height;
	}

	/// <summary>
	/// The width is zeroed before positioning and recomputed after the text is set. The content
	/// joins text and desc with a line break, so it holds at least one break.
	/// </summary>
	public void ShowTooltip(Vector3 pos, string name, string text, string desc, object caller, float offsetFactor = 1f, int layer = 7) {
		this.caller = caller;
		this.desc = desc;
		UIPanel panel = tooltip.GetComponent<UIPanel>();
		panel.depth = layer;
		this.sumTime = 0;
		this.tooltip.SetActive(true);
		this.frame.width = 0;
		this.SetTooltipPos(pos, offsetFactor);
		this.title.text = name;
		this.content.text = text + "\r\n" + desc;
		this.frame.width = this.GetTextWidth();
		this.frame.height = orgHiehgt + this.GetTextHeight();
	}

	public void DisapearTooltip() {
		tooltip.SetActive(false);
	}
	
	/// <summary>
	/// Width estimate: the title's GetTextLength times 7, compared against the longest line that
	/// ends in a break. A non-empty desc replaces the line figure with its length times 5. With an
	/// empty desc and no line measured, the whole content length times 7 is used. The larger value
	/// is clamped to at least 130: title 10 and desc 30 give max(70, 150) = 150.
	/// </summary>
	private int GetTextWidth() {
		float w = Util.GetTextLength(this.title.text) * 7;

		string content = this.content.text;
		int wordCount = 0;
		while(true) {
			int index = content.IndexOf("\r\n");
			if (index > -1) {
				string text = content.Substring(0, index);
				int count = Util.GetTextLength(text);
				if (count > wordCount) {
					wordCount = count;
				}
				content = content.Substring(index + 2, content.Length-(index+2));
			}
			else {
				break;
			}
		}
		if (this.desc == string.Empty) {
			if (wordCount == 0) {
				wordCount = Util.GetTextLength(this.content.text) * 7;
			}
		}
		else {
			wordCount = Util.GetTextLength(this.desc) * 5;
		}
		float w2 = wordCount;

		return Mathf.Clamp(Mathf.RoundToInt(Mathf.Max(w, w2)), 130, 9999);
	}
	
	/// <summary>
	/// Adds 20 for each line break in the content. A text and desc with no breaks of their own
	/// still give one break, so 20 is added.
	/// </summary>
	private int GetTextHeight() {
		float w = Util.GetTextLength(this.title.text) * 7;
		
		string content = this.content.text;
		int lineCount = 0;
		while(true) {
			int index = content.IndexOf("\r\n");
			if (index > -1) {
				content = content.Substring(index + 2, content.Length-(index+2));
				lineCount++;
			}
			else {
				break;
			}
		}
		
		return lineCount * 20;
	}

	/// <summary>
	/// For x below -33.8, the tooltip shifts right, pivots on its left edge and shows the left
	/// arrow. For x above -31.8, it shifts left and pivots right. Between those, it shifts up with
	/// the down arrow when y is below -1.8, and down with the up arrow otherwise. The vertical
	/// offsets use one pair of values when offsetFactor is exactly 1 and another pair otherwise.
	/// </summary>
	private void SetTooltipPos(Vector3 pos, float offsetFactor) {
		Vector3 orgPos = pos;
		TooltipDirection dir = TooltipDirection.Left;
		if (pos.x < -33.8f) {
			dir = TooltipDirection.Left;
			pos.x += 0.7f * offsetFactor;
			this.frame.pivot = UIWidget.Pivot.Left;
		}
		else if (pos.x > -31.8f) {
			dir = TooltipDirection.Right;
			pos.x -= 0.35f * offsetFactor;
			this.frame.pivot = UIWidget.Pivot.Right;
		}
		else if (pos.y < -1.8f) {
			dir = TooltipDirection.Down;
			if (offsetFactor == 1f) {
				pos.x += 0.21f;
				pos.y += 0.7f;
			}
			else {
				pos.x -= 0.07f;
				pos.y += 0.8f;
			}
			this.frame.pivot = UIWidget.Pivot.Center;
		}
		else {
			dir = TooltipDirection.Up;
			if (offsetFactor == 1f) {
				pos.x += 0.21f;
				pos.y -= 0.7f;
			}
			else {
				pos.x -= 0.07f;
				pos.y -= 0.8f;
			}
			this.frame.pivot = UIWidget.Pivot.Center;
		}

		this.SetActiveArrow(dir);
		this.tooltip.transform.position = pos;
	}
	
	/// <summary>
	/// Hides all four arrows before enabling one, so a single arrow shows for each of the four
	/// directions.
	/// </summary>
	private void SetActiveArrow(TooltipDirection dir) {
		this.left.SetActive(false);
		this.right.SetActive(false);
		this.up.SetActive(false);
		this.down.SetActive(false);
		switch(dir) {
		case TooltipDirection.Left:
			this.left.SetActive(true);
			break;
		case TooltipDirection.Right:
			this.right.SetActive(true);
			break;
		case TooltipDirection.Up:
			this.up.SetActive(true);
			break;
		case TooltipDirection.Down:
			this.down.SetActive(true);
			break;
		}
	}
}
