// Stand-in for the CoolaData tracker, an analytics service: it keeps every event as the server would.
using System.Collections.Generic;

namespace com.cooladata.tracking.sdk.unity
{
	public class TrackedEvent
	{
		public string Name, UserId, SessionId;
		public Dictionary<string, string> Parameters;
	}

	public class CoolaDataTracker
	{
		static CoolaDataTracker instance;
		string userId, sessionId;
		public List<TrackedEvent> events = new List<TrackedEvent>();

		public static CoolaDataTracker getInstance() { if (instance == null) instance = new CoolaDataTracker(); return instance; }

		/// <summary>
		/// The app key and endpoint are ignored; the real tracker sends the events to that
		/// endpoint, while this one only keeps them in memory.
		/// </summary>
		public void setup(string appKey, string endpoint, string userId, string sessionId) { this.userId = userId; this.sessionId = sessionId; }

		public void trackEvent(string name, Dictionary<string, string> parameters)
		{
			events.Add(new TrackedEvent { Name = name, Parameters = new Dictionary<string, string>(parameters), UserId = userId, SessionId = sessionId });
		}
	}
}
