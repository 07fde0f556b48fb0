/*
 * Instantiates a Resources prefab under a parent. setParrent reparents the clone, restores the
 * prefab's own local scale and position, and renames it after the last path segment, so
 * "Prefabs/GameSecne/TapEffect" yields an object named TapEffect instead of "TapEffect(Clone)".
 */
using UnityEngine;

namespace MyLibrary
{
	public class MyMethod
	{
		//Resourcesのプレハブを生成して親の下に置く
		public static GameObject _ObjectInstanceStartRetrun (string strPath, Transform tParent)
		{
			GameObject goObj = (GameObject)Object.Instantiate (Resources.Load (strPath));
			GameObject goParent = tParent.gameObject;
			setParrent (ref goObj, ref goParent, goObj.transform.localScale, goObj.transform.localPosition, strPath.Substring (strPath.LastIndexOf ('/') + 1));
			return goObj;
		}

		public static void setParrent (ref GameObject goChild, ref GameObject goParent, Vector3 v3Scale, Vector3 v3Position, string strName = "")
		{
			goChild.transform.parent = goParent.transform;
			goChild.transform.localScale = v3Scale;
			goChild.transform.localPosition = v3Position;
			if (strName != string.Empty) {
				goChild.name = strName;
			}
		}
	}
}
