// Stand-in for NGUI's UIWidget (NGUI is not here): a rectangle with a colour, a size and a pivot.
using UnityEngine;

public class UIWidget : UIRect
{
	public enum Pivot { Center, Left, Right }

	public Color color = Color.white;
	public Pivot pivot = Pivot.Center;

	protected int mWidth = 100;
	protected int mHeight = 100;

	public virtual int width { get { return mWidth; } set { mWidth = value; } }
	public virtual int height { get { return mHeight; } set { mHeight = value; } }

	public Vector2 localSize { get { return new Vector2(width, height); } }

	// Snaps the widget to whole pixels.
	public virtual void MakePixelPerfect()
	{
		Vector3 p = transform.localPosition;
		transform.localPosition = new Vector3(Mathf.Round(p.x), Mathf.Round(p.y), Mathf.Round(p.z));
	}
}
