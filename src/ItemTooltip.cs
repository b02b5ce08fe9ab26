/*
 * Shows a timed tooltip for an item next to a position, with one of four arrows, and sizes its
 * frame from the text. ShowTooltip resets the timer and places the frame through SetTooltipPos and
 * SetActiveArrow. It then fills title and content and only afterwards measures them to set width
 * and height. Update hides the tooltip once duration seconds have passed since the last
 * ShowTooltip, and DisapearTooltip hides it together with the CommonTooltip.
 */
using UnityEngine;
using System;

public class ItemTooltip : SingletonMono<ItemTooltip>
{
    public GameObject tooltip;
    public UIWidget frame;
    public UILabel title;
    public UILabel content;
    public GameObject left;
    public GameObject right;
    public GameObject up;
    public GameObject down;

    /// <summary>
    /// Seconds since the tooltip was last shown; only ShowTooltip resets it.
    /// </summary>
    private float sumTime;
    private float duration = 3.0f;
    private object caller;
    private int orgHiehgt = 0;
    
    void Start () 
    {
        // The editor-set frame height, read once here, is the base that GetTextHeight's extra
        // pixels are added to. It must be read before the first ShowTooltip changes frame.height.
        orgHiehgt = frame.height;
    }
    
    void Update () 
    {
        if(tooltip.activeSelf)
        {
            if(sumTime < duration)
            {
                sumTime += Time.deltaTime;
            }
            else
            {
                tooltip.SetActive(false);
            }
        }
    }

    private int GetContentHeight()
    {
        // 줄바꿈 개수
        var lineCount = Util.GetLineCount(content.text);
        // Content with 2 line breaks and a label height of 20 gives (2+1)*20 = 60.
        var height = (lineCount + 1) * content.height;
        return height;
    }

    public void ShowTooltip(Vector3 pos, ItemInfo itemInfo, object caller, float offsetFactor = 1, int layer = 7)
    {
        this.caller = caller;
        var panel = tooltip.GetComponent<UIPanel>();
        panel.depth = layer;

        // An empty item hides the tooltip instead, although caller and panel depth have already
        // been updated.
        if(itemInfo.itemID == ItemID.None)
        {
            DisapearTooltip();
            return;
        }

        sumTime = 0;
        tooltip.SetActive(true);
        frame.width = 0;
        title.color = itemInfo.GetItemColor();
        SetTooltipPos(pos, offsetFactor);

        title.text = string.Format("{0}({1})", itemInfo.GetItemName(), itemInfo.GetCountText());
        content.text = itemInfo.GetTooltip();
        

        // Measured only after title and content are set. The width is the larger of the title
        // length and the widest content line, each multiplied by 7.
        frame.width = GetTextWidth();
        frame.height = orgHiehgt + GetTextHeight();
    }
    
    public void DisapearTooltip()
    {
        tooltip.SetActive(false);
        SingletonMono<CommonTooltip>.Instance.DisapearTooltip();
    }

    private int GetTextWidth()
    {
        // 제목 길이
        float titleWidth = Util.GetTextLength(title.text) * 7;

        // 컨텐트의 문장중 가장 긴 문장
        var str = content.text;
        // Splits on "\r\n" and keeps the largest GetTextLength of any line. Lines of lengths 12,
        // 30 and 8 give 30, for a width of 210.
        int contentWidth = 0;
        while(true)
        {
            var idx = str.IndexOf("\r\n");
            if(idx > -1)
            {
                var substr = str.Substring(0, idx);
                var length = Util.GetTextLength(substr);
                if(length > contentWidth)
                {
                    contentWidth = length;
                }
                str = str.Substring(idx + 2, str.Length - (idx + 2));
            }
            else
            {
                // The text after the last "\r\n" is the last line.
                var length = Util.GetTextLength(str);
                if(length > contentWidth)
                {
                    contentWidth = length;
                }
                break;
            }
        }

        // If every line measured zero, the whole text is measured instead.
        if(contentWidth == 0)
        {
            contentWidth = Util.GetTextLength(content.text);
        }

        float length2 = contentWidth * 7;

        if(titleWidth > length2)
        {
            return Mathf.RoundToInt(titleWidth);
        }
        else
        {
            return Mathf.RoundToInt(length2);
        }
    }

    /// <summary>
    /// Counts "\r\n" pairs at 20 pixels each, so a three-line text adds 40 to the base height and a
    /// single line adds nothing.
    /// </summary>
    private int GetTextHeight()
    {
        var str = content.text;
        int cnt = 0;
        while(true)
        {
            var idx = str.IndexOf("\r\n");
            if(idx > -1)
            {
                str = str.Substring(idx + 2, str.Length - (idx + 2));
                cnt++;
            }
            else
            {
                break;
            }
        }
        return cnt * 20;
    }

    /// <summary>
    /// Picks a side by fixed x and y thresholds. An x below -33.8 uses the Left pivot and an x
    /// above -31.8 the Right pivot; between them, y below -1.8 gives Down and anything else Up. For
    /// example, x = -32.5 and y = -2.0 gives Down, shifted by (0.21, 0.70) when offsetFactor is 1.
    /// </summary>
    private void SetTooltipPos(Vector3 pos, float offsetFactor)
    {
        TooltipDirection dir = TooltipDirection.Left;

        if(pos.x < -33.8f)
        {
            dir = TooltipDirection.Left;
            pos.x += 0.70f * offsetFactor;
            frame.pivot = UIWidget.Pivot.Left;
        }
        else if(pos.x > -31.8f)
        {
            dir = TooltipDirection.Right;
            pos.x -= 0.35f * offsetFactor;
            frame.pivot = UIWidget.Pivot.Right;
        }
        else if(pos.y < -1.8f)
        {
            dir = TooltipDirection.Down;
            // Vertical placements use one fixed offset pair when offsetFactor is exactly 1 and
            // another for any other factor, while horizontal ones scale by offsetFactor.
            if(offsetFactor == 1)
            {
                pos.x += 0.21f;
                pos.y += 0.70f;
            }
            else
            {
                pos.x -= 0.07f;
                pos.y += 0.80f;
            }
            frame.pivot = UIWidget.Pivot.Center;
        }
        else
        {
            dir = TooltipDirection.Up;
            if(offsetFactor == 1)
            {
                pos.x += 0.21f;
                pos.y -= 0.70f;
            }
            else
            {
                pos.x -= 0.07f;
                pos.y -= 0.80f;
            }
            frame.pivot = UIWidget.Pivot.Center;
        }
            
        SetActiveArrow(dir);
        
        tooltip.transform.position = pos;
    }

    private void SetActiveArrow(TooltipDirection dir)
    {
        // All four arrows are turned off first, so at most one is active afterwards.
        left.SetActive(false);
        right.SetActive(false);
        up.SetActive(false);
        down.SetActive(false);

        switch (dir)
        {
            case TooltipDirection.Left:
                left.SetActive(true);
                break;
            case TooltipDirection.Right:
                right.SetActive(true);
                break;
            case TooltipDirection.Up:
                up.SetActive(true);
                break;
            case TooltipDirection.Down:
                down.SetActive(true);
                break;
        }
    }
    
}
