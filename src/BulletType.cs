/// <summary>
/// Direct lands on its target at once; FlyToGoal flies from the attacker, landing on arrival.
/// </summary>
public enum BulletType
{
	Direct,
	FlyToGoal,
}
