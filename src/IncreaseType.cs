public enum IncreaseType
{
	Add,
	Mul,
	Rate,
}
