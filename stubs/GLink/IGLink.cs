// Stand-in for the GLink community SDK's IGLink (the SDK is not here): the community widget calls.
public interface IGLink
{
	void startWidget();
	void stopWidget();
	void executeNotice();
	void executeHome();
}
