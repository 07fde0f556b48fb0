// Stand-in for UnityEngine.GameObject (Unity engine): its components, its children (through its
// Transform), the active switch, tags and messages. An object made from a prefab gives a blank
// component of the asked type when asked for one it lacks; a scene's own object gives null.
using System;
using System.Reflection;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		public string tag = "Untagged";
		public Transform transform;
		internal List<Component> components = new List<Component> ();
		internal bool bActive = true;
		internal bool bPrefab;
		internal bool bAsset;

		public GameObject (string name = "New Game Object") : this (name, false)
		{
		}

		internal GameObject (string sObjName, bool bIsAsset)
		{
			name = sObjName;
			bAsset = bIsAsset;
			transform = new Transform ();
			transform.gameObject = this;
			components.Add (transform);
			if (!bAsset) {
				PlayerLoop.objects.Add (this);
			}
		}

		public GameObject gameObject { get { return this; } }

		public bool activeSelf { get { return bActive; } }

		public bool activeInHierarchy {
			get { return !bAsset && !bDestroyed && bActive && ((object)transform.tParent == null || transform.tParent.gameObject.activeInHierarchy); }
		}

		public void SetActive (bool value)
		{
			if (bActive == value) {
				return;
			}
			bool bWasActive = activeInHierarchy;
			bActive = value;
			PlayerLoop.ActiveChanged (this, bWasActive);
		}

		/// <summary>
		/// An undefined tag simply gives null in this stub, unlike Unity, which throws for a tag
		/// that is not defined.
		/// </summary>
		public static GameObject FindGameObjectWithTag (string tag)
		{
			foreach (GameObject go in PlayerLoop.objects) {
				if (go.tag == tag && go.activeInHierarchy) {
					return go;
				}
			}
			return null;
		}

		public T GetComponent<T> () where T : Component
		{
			return (T)GetComponent (typeof (T));
		}

		public Component GetComponent (string type)
		{
			Type t = PlayerLoop.FindType (type);
			return t == null ? null : GetComponent (t);
		}

		public Component GetComponent (Type type)
		{
			Component c = FindComponent (type);
			// On a prefab clone, a missing component is added blank and returned here; Unity's
			// GetComponent returns null when the component is missing.
			if (c == null && bPrefab && !type.IsAbstract) {
				c = AddComponent (type);
			}
			return c;
		}

		internal Component FindComponent (Type type)
		{
			foreach (Component c in components) {
				if (type.IsInstanceOfType (c)) {
					return c;
				}
			}
			return null;
		}

		public T AddComponent<T> () where T : Component
		{
			return (T)AddComponent (typeof (T));
		}

		public Component AddComponent (Type type)
		{
			Component c = (Component)Activator.CreateInstance (type);
			foreach (FieldInfo f in type.GetFields (BindingFlags.Public | BindingFlags.Instance)) {
				if (f.FieldType == typeof (string) && f.GetValue (c) == null) {
					f.SetValue (c, "");
				}
			}
			c.gameObject = this;
			components.Add (c);
			PlayerLoop.Awaken (c);
			return c;
		}

		public void SendMessage (string methodName)
		{
			PlayerLoop.SendMessage (this, methodName, null, false, true);
		}

		public void SendMessage (string methodName, object value)
		{
			PlayerLoop.SendMessage (this, methodName, value, true, true);
		}
	}
}
