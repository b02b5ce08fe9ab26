// Stand-in for NGUI's UIScrollBar (NGUI is not here): a progress bar used to scroll.
public class UIScrollBar : UIProgressBar
{
}
