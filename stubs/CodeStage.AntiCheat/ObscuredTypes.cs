// Stand-in for the Anti-Cheat Toolkit's CodeStage.AntiCheat.ObscuredTypes namespace (the toolkit is
// not here). The scripts import it but use nothing from it; a namespace needs a type to be importable.
namespace CodeStage.AntiCheat.ObscuredTypes
{
	internal static class Placeholder
	{
	}
}
