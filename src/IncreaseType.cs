// Rate is first, so a stat that names no type (most of the catalogue) is a percentage.
public enum IncreaseType
{
	Rate,
	Add,
	Mul,
}
