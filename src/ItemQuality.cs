/// <summary>
/// Item quality grades, declared in order from Normal up through Legend to Artifact.
/// </summary>
public enum ItemQuality
{
	Normal,
	Rare,
	Epic,
	Legend,
	Artifact,
}
