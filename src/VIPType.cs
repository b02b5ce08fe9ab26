/// <summary>
/// Sent to the server as a number.
/// </summary>
public enum VIPType
{
	VIP1 = 1,
	VIP2 = 2,
}
