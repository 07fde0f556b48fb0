// Stand-in for UnityEngine.AudioSource, BoxCollider, Animation, Camera and Input (Unity engine).
// An AudioSource plays its clip for the clip's length (or on and on where it loops); an Animation
// plays the named clip until stopped; nothing is heard or drawn. Input.gyro reads still (gravity
// straight down) unless a test sets it; Camera.main maps a screen point to the same world point.
namespace UnityEngine
{
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop;
		public float volume = 1f;
		double dStarted = -1;

		public bool isPlaying {
			get { return dStarted >= 0 && clip != null && (loop || Time.dTime - dStarted < clip.length); }
		}

		public void Play ()
		{
			dStarted = Time.dTime;
		}

		public void Stop ()
		{
			dStarted = -1;
		}
	}

	public class BoxCollider : Behaviour
	{
		internal override string Describe ()
		{
			return enabled ? "" : " (no tap)";
		}
	}

	public class Animation : Behaviour
	{
		string sPlaying;

		public bool isPlaying { get { return sPlaying != null; } }

		public void Play (string animation)
		{
			sPlaying = animation;
		}

		public void Stop ()
		{
			sPlaying = null;
		}

		internal override string Describe ()
		{
			return isPlaying ? " <" + sPlaying + ">" : "";
		}
	}

	public class Camera : Behaviour
	{
		public static Camera main {
			get {
				GameObject go = GameObject.FindGameObjectWithTag ("MainCamera");
				return go == null ? null : go.GetComponent<Camera> ();
			}
		}

		public Vector3 ScreenToWorldPoint (Vector3 position)
		{
			return position;
		}
	}

	public class Gyroscope
	{
		public Vector3 gravity = new Vector3 (0f, 0f, -1f);
	}

	public static class Input
	{
		public static Vector3 mousePosition;
		public static Gyroscope gyro = new Gyroscope ();
	}
}
