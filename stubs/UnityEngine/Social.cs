// Stand-in for Unity's social platform (achievements): nobody is signed in, so every report fails.
using System;

namespace UnityEngine
{
	public static class Social
	{
		public static void ReportProgress(string achievementID, double progress, Action<bool> callback) { callback(false); }
	}
}
