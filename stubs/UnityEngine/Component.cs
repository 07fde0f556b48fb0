// Stand-in for UnityEngine.Component and UnityEngine.Behaviour (Unity engine): a part of a
// GameObject; a Behaviour can be switched off.
namespace UnityEngine
{
	public class Component : Object
	{
		public GameObject gameObject;

		public Transform transform { get { return gameObject.transform; } }

		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }

		public T GetComponent<T> () where T : Component
		{
			return gameObject.GetComponent<T> ();
		}

		public Component GetComponent (string type)
		{
			return gameObject.GetComponent (type);
		}

		// What the part shows on the screen (see PlayerLoop.DescribeScreen).
		internal virtual string Describe ()
		{
			return "";
		}

		internal virtual Component CloneFor (GameObject go)
		{
			Component c = (Component)MemberwiseClone ();
			c.gameObject = go;
			return c;
		}
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}
}
