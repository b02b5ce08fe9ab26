// Stand-in for the GLink community SDK's GLinkAndroid (the SDK is not here): nothing opens; each
// call is recorded by name in calls.
using System.Collections.Generic;

public class GLinkAndroid : IGLink
{
	public readonly List<string> calls = new List<string>();

	public void startWidget()
	{
		calls.Add("startWidget");
	}

	public void stopWidget()
	{
		calls.Add("stopWidget");
	}

	public void executeNotice()
	{
		calls.Add("executeNotice");
	}

	public void executeHome()
	{
		calls.Add("executeHome");
	}
}
