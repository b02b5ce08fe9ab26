/*
 * A read-only skill display that copies a SkillDataInfo's icon, title, value text and cooldown
 * text into its labels when SetSkillData is called.
 */
using UnityEngine;

public class SkillItemInfo : MonoBehaviour
{
	public UISprite icon;

	public UILabel title;

	public UILabel damage;

	public UILabel cooltime;

	public SkillDataInfo skillData;

	private void Start()
	{
	}

	private void Update()
	{
	}

	public void SetSkillData(SkillDataInfo data)
	{
		skillData = data;
		icon.spriteName = skillData.detailInfo.icon;
		title.text = skillData.detailInfo.title;
		damage.text = skillData.detailInfo.valueText;
		cooltime.text = skillData.detailInfo.coolTime;
	}
}
