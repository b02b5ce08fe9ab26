// Stand-in for Google Play Games' GooglePlayGames.BasicApi namespace (the plug-in is not here).
// The scripts import it but use nothing from it; a namespace needs a type to be importable.
namespace GooglePlayGames.BasicApi
{
	internal static class Placeholder
	{
	}
}
