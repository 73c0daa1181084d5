/*
 * Process-wide flags that live as long as the app: isInitialLoad is true until the main screen has
 * been opened once.
 */
public static class VitalMonitor
{
	public static bool isInitialLoad = true;
}
