/*
 * A Melee unit reporting UnitID.Burner; it walks up and strikes its target directly.
 */
using UnityEngine;

public class Burner : Melee
{
	protected override UnitID GetID()
	{
		return UnitID.Burner;
	}
}
