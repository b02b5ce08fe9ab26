/// <summary>
/// Categories of game prefab; a bullet's category is carried in its BulletInfo.gpt field.
/// </summary>
public enum GamePrefabType
{
	Unit,
	Bullet,
	Tile,
	Effect,
	UI,
	CombatText,
}
