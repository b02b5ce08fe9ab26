using UnityEngine;

/// <summary>
/// One character of a user (the local player or another one) in the user info popup's grid.
/// Characters not hired show the lock mark instead of their power.
/// </summary>
public class UserCharacterItem : MonoBehaviour
{
	public UISprite portrait;
	public UILabel unitName;
	public UILabel unitClass;
	public UILabel battlePower;
	public GameObject lockMark;

	public CharacterData characterData;

	public void SetData(CharacterData data)
	{
		characterData = data;

		portrait.spriteName = data.unitPortrait;
		unitName.text = data.unitName;
		unitClass.text = data.unitClassName + "(" + data.unitTypeName + ")";

		lockMark.SetActive(!data.purchased);
		battlePower.gameObject.SetActive(data.purchased);
		if (data.purchased)
		{
			battlePower.text = Locale.Text("Power") + ":" + data.GetTotalBattlePowerString();
		}
	}

	/// <summary>
	/// Shows the character's equipment in the user character popup.
	/// </summary>
	public void OnClick()
	{
		if (characterData == null)
			return;

		SingletonMono<PopupUserCharacter>.Instance.Show(characterData);
	}
}
