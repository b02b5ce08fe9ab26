/// <summary>
/// Kinds of system popup, numbered 0 to 4 in declaration order.
/// </summary>
public enum SystemPopupType
{
	Upgrade,
	Change,
	ShallYouDownload,
	ServerDown,
	ConnectError,
}
