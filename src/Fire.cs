/*
 * A Melee unit reporting UnitID.Fire; it walks up and strikes its target directly.
 */
using UnityEngine;

public class Fire : Melee
{
	protected override UnitID GetID()
	{
		return UnitID.Fire;
	}
}
