/*
 * A Melee unit reporting UnitID.Hero; it walks up and strikes its target directly.
 */
using UnityEngine;

public class Hero : Melee
{
	protected override UnitID GetID()
	{
		return UnitID.Hero;
	}
}
