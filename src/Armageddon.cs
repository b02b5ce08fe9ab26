/*
 * A Melee unit reporting UnitID.Armageddon; it walks up and strikes its target directly.
 */
using UnityEngine;

public class Armageddon : Melee
{
	protected override UnitID GetID()
	{
		return UnitID.Armageddon;
	}
}
