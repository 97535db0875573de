// Part of the stand-in for the Unity engine: behaviours, scripts and their lifecycle messages.
namespace UnityEngine
{
	public class Behaviour : Component
	{
		internal bool en = true;
		internal bool awoken, on, started;

		public bool enabled
		{
			get { return en; }
			set { if (en == value) return; en = value; Sync(); }
		}

		/// Awake when first live, then OnEnable/OnDisable as it turns on or off.
		internal void Sync()
		{
			if (destroyed) return;
			bool live = gameObject.live;
			if (live && !awoken) { awoken = true; if (this is MonoBehaviour) Host.Send(this, "Awake", null); }
			bool now = live && en && gameObject.live && !destroyed;
			if (now == on) return;
			on = now;
			if (this is MonoBehaviour) Host.Send(this, now ? "OnEnable" : "OnDisable", null);
		}
	}

	public class MonoBehaviour : Behaviour { }
}
