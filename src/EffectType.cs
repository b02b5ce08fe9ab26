/// <summary>
/// Effects attached to a unit by EffectManager.CreateEffect(Transform, EffectType). Each name is the
/// prefab Prefabs/Effect/&lt;name&gt;.
/// </summary>
public enum EffectType
{
	Revive,
	LevelUp,
}
