/// <summary>
/// The two device platforms; Android is 0, so default(SystemOS) is Android.
/// </summary>
public enum SystemOS
{
	Android,
	iOS,
}
