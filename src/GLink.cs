/// <summary>
/// Lazily creates one GLinkAndroid on first call and returns it thereafter.
/// </summary>
public class GLink
{
	public GLink()
	{


	}
	
	
	static IGLink	glink = null;
	public static IGLink sharedInstance()
	{
		if(glink == null)
		{
            
			glink = new GLinkAndroid();

            
        }
		
		return glink;
	}

}
