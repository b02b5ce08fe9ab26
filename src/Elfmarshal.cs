/*
 * A Melee unit reporting UnitID.Elfmarshal; it walks up and strikes its target directly.
 */
using UnityEngine;

public class Elfmarshal : Melee
{
	protected override UnitID GetID()
	{
		return UnitID.Elfmarshal;
	}
}
