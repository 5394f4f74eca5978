// Stand-in for the SDK's system services (Sce.PlayStation.Core.Environment): no system events,
// and the system language taken from the LANG environment variable.
using System;

namespace Sce.PlayStation.Core.Environment
{
	public enum CommonDialogState { None, Running, Finished }
	public enum CommonDialogResult { Ok, Canceled, Error }
	public enum SystemLanguage { Japanese, English }

	public static class SystemEvents
	{
		public static void CheckEvents() { }
	}

	public static class SystemParameters
	{
		public static SystemLanguage Language
		{
			get
			{
				string lang = System.Environment.GetEnvironmentVariable("LANG") ?? "";
				return lang.StartsWith("ja") ? SystemLanguage.Japanese : SystemLanguage.English;
			}
		}
	}
}
