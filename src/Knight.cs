/*
 * A Melee unit reporting UnitID.Knight; it walks up and strikes its target directly.
 */
using UnityEngine;

public class Knight : Melee
{
	protected override UnitID GetID()
	{
		return UnitID.Knight;
	}
}
