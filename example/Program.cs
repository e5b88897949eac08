// The host's part: loads the menu and the game level on the engine stand-in and runs them.
public static class Program
{
	public static void Main()
	{
	}
}
