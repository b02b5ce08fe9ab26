/*
 * A Melee unit reporting UnitID.Direwolver; it walks up and strikes its target directly.
 */
using UnityEngine;

public class Direwolver : Melee
{
	protected override UnitID GetID()
	{
		return UnitID.Direwolver;
	}
}
