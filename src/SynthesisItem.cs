/*
 * One selectable item row in the item selection popup for synthesis. SetData shows an ItemInfo and
 * starts the row unselected; OnClick clears the popup's other selections, highlights this row,
 * closes the popup and hands the item to PopupSynthesis.
 */
using UnityEngine;

public class SynthesisItem : MonoBehaviour
{
	public UISprite selectBG;

	public UISprite icon;

	public UILabel name;

	public UILabel level;

	public ItemInfo item;

	public void SetData(ItemInfo item)
	{
		this.item = item;
		icon.spriteName = item.sprite;
		name.text = item.GetItemName();
		// The level text shows the item's count followed by the localized word for Level, so a
		// count of 3 gives "3 Level".
		level.text = string.Format("{0} {1}", item.GetItemCount(), Locale.Text("Level"));
		SetSelected(false);
	}

	public void SetSelected(bool selected)
	{
		if (selected)
		{
			selectBG.color = new Color(1f, 1f, 1f, 1f);
		}
		else
		{
			// Unselected rows keep the background at alpha 71/255, about 0.28; selected rows are
			// fully opaque.
			selectBG.color = new Color(1f, 1f, 1f, 71f / 255f);
		}
	}

	public void OnClick()
	{
		SingletonMono<PopupSelectItem>.Instance.SetUnselect();
		SetSelected(true);
		SingletonMono<PopupSelectItem>.Instance.Close();
		SingletonMono<PopupSynthesis>.Instance.SetSelectedItem(item);
	}
}
