// Stand-in for UnityEngine.Transform (Unity engine): an object's parent and children, found by
// path, and its local position, scale and rotation. World positions apply the parents' positions
// and scales (rotations are kept but not applied: nothing draws here).
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component, IEnumerable
	{
		internal Transform tParent;
		internal List<Transform> children = new List<Transform> ();
		public Vector3 localPosition;
		public Vector3 localScale = Vector3.one;
		public Quaternion localRotation;

		public Transform parent {
			get { return tParent; }
			set { PlayerLoop.SetParent (this, value); }
		}

		public Transform root {
			get {
				Transform t = this;
				while ((object)t.tParent != null) {
					t = t.tParent;
				}
				return t;
			}
		}

		public Vector3 lossyScale {
			get {
				Vector3 v3Parent = (object)tParent == null ? Vector3.one : tParent.lossyScale;
				return new Vector3 (v3Parent.x * localScale.x, v3Parent.y * localScale.y, v3Parent.z * localScale.z);
			}
		}

		public Vector3 position {
			get { return (object)tParent == null ? localPosition : tParent.TransformPoint (localPosition); }
			set {
				Vector3 v3Scale = (object)tParent == null ? Vector3.one : tParent.lossyScale;
				Vector3 v3Local = (object)tParent == null ? value : value - tParent.position;
				localPosition = new Vector3 (v3Local.x / v3Scale.x, v3Local.y / v3Scale.y, v3Local.z / v3Scale.z);
			}
		}

		public Vector3 TransformPoint (Vector3 point)
		{
			Vector3 v3Scale = lossyScale;
			return position + new Vector3 (point.x * v3Scale.x, point.y * v3Scale.y, point.z * v3Scale.z);
		}

		public Transform FindChild (string name)
		{
			return Find (name, true);
		}

		// A child of an object made from a prefab that is not there yet is made blank when
		// bMakeBlank; the host looks without making anything.
		public Transform Find (string sPath, bool bMakeBlank)
		{
			Transform t = this;
			foreach (string sName in sPath.Split ('/')) {
				Transform tNext = null;
				foreach (Transform c in t.children) {
					if (c.gameObject.name == sName) {
						tNext = c;
						break;
					}
				}
				if (tNext == null) {
					if (!bMakeBlank || !t.gameObject.bPrefab) {
						return null;
					}
					GameObject go = new GameObject (sName);
					go.bPrefab = true;
					go.transform.parent = t;
					tNext = go.transform;
				}
				t = tNext;
			}
			return t;
		}

		public IEnumerator GetEnumerator ()
		{
			return children.ToArray ().GetEnumerator ();
		}
	}
}
