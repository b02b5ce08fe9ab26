/*
 * A Melee unit reporting UnitID.Hurricane; it walks up and strikes its target directly.
 */
using UnityEngine;

public class Hurricane : Melee
{
	protected override UnitID GetID()
	{
		return UnitID.Hurricane;
	}
}
