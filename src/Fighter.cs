/*
 * A Melee unit reporting UnitID.Fighter; it walks up and strikes its target directly.
 */
using UnityEngine;

public class Fighter : Melee
{
	protected override UnitID GetID()
	{
		return UnitID.Fighter;
	}
}
