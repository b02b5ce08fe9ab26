/*
 * A Melee unit reporting UnitID.Master; it walks up and strikes its target directly.
 */
using UnityEngine;

public class Master : Melee
{
	protected override UnitID GetID()
	{
		return UnitID.Master;
	}
}
