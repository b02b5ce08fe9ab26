/*
 * A Melee unit reporting UnitID.Sergeant; it walks up and strikes its target directly.
 */
using UnityEngine;

public class Sergeant : Melee
{
	protected override UnitID GetID()
	{
		return UnitID.Sergeant;
	}
}
