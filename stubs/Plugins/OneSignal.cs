// Stand-in for the OneSignal push SDK's OneSignal class (the SDK is not on this machine): only the log
// level enum and the notification delegate that the project's OneSignalPlatform interface names.
using System.Collections.Generic;

public class OneSignal
{
	public enum LOG_LEVEL { NONE, FATAL, ERROR, WARN, INFO, DEBUG, VERBOSE }

	public delegate void NotificationReceived(string message, Dictionary<string, object> additionalData, bool isActive);
}
