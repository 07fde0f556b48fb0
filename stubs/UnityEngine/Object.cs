// Stand-in for UnityEngine.Object (Unity engine): a named thing that Destroy takes away, now (at the
// end of the frame) or after a delay. A destroyed object compares equal to null and is false as a
// bool, as in Unity.
namespace UnityEngine
{
	public class Object
	{
		string sName = "";
		internal bool bDestroyed;

		public virtual string name { get { return sName; } set { sName = value; } }

		public static void Destroy (Object obj, float t = 0f)
		{
			if ((object)obj != null) {
				PlayerLoop.ScheduleDestroy (obj, t);
			}
		}

		public static Object Instantiate (Object original)
		{
			return PlayerLoop.Instantiate ((GameObject)original);
		}

		static bool alive (Object obj)
		{
			return (object)obj != null && !obj.bDestroyed;
		}

		public static bool operator == (Object a, Object b)
		{
			if (!alive (a) || !alive (b)) {
				return !alive (a) && !alive (b);
			}
			return ReferenceEquals (a, b);
		}

		public static bool operator != (Object a, Object b)
		{
			return !(a == b);
		}

		public static implicit operator bool (Object obj)
		{
			return alive (obj);
		}

		public override bool Equals (object other)
		{
			return other is Object ? this == (Object)other : other == null && !alive (this);
		}

		public override int GetHashCode ()
		{
			return base.GetHashCode ();
		}
	}
}
