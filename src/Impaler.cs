/*
 * A Melee unit reporting UnitID.Impaler; it walks up and strikes its target directly.
 */
using UnityEngine;

public class Impaler : Melee
{
	protected override UnitID GetID()
	{
		return UnitID.Impaler;
	}
}
