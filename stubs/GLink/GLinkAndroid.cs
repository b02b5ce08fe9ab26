// Stand-in for the GLink community SDK's GLinkAndroid (the SDK is not here): nothing opens; each
// call is recorded by name in calls, and widgetRunning follows start/stop.
using System.Collections.Generic;

public class GLinkAndroid : IGLink
{
	public readonly List<string> calls = new List<string>();
	public bool widgetRunning;

	public void startWidget()
	{
		calls.Add("startWidget");
		widgetRunning = true;
	}

	public void stopWidget()
	{
		calls.Add("stopWidget");
		widgetRunning = false;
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
