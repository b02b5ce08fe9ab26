/*
 * A Melee unit reporting UnitID.Highlord; it walks up and strikes its target directly.
 */
using UnityEngine;

public class Highlord : Melee
{
	protected override UnitID GetID()
	{
		return UnitID.Highlord;
	}
}
