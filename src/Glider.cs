/*
 * A Melee unit reporting UnitID.GLIDER; it walks up and strikes its target directly.
 */
using UnityEngine;

public class Glider : Melee
{
	protected override UnitID GetID()
	{
		return UnitID.GLIDER;
	}
}
