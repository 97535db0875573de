// Stand-in for Unity's social platform (game centre, a sign-in service): nobody is signed in, so
// every sign-in and every report fails.
using System;

namespace UnityEngine
{
	public static class Social
	{
		public static void ReportProgress(string achievementID, double progress, Action<bool> callback) { callback(false); }

		public static LocalUser localUser = new LocalUser();

		public class LocalUser
		{
			public void Authenticate(Action<bool> callback) { callback(false); }
		}
	}
}
