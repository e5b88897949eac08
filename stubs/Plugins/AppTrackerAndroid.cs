// Stand-in for the ad plug-in: records which ad placement was asked for and shows nothing.
public static class AppTrackerAndroid
{
	public static string LastPlacement;

	public static void loadModule(string placement)
	{
		LastPlacement = placement;
	}
}
