/*
 * Plays this object's Animation by a stored clip name; changeAnimationName only stores the name,
 * so playAnimation must follow to start that clip.
 */
using UnityEngine;

//人形のアニメーション
public class CharaManager : MonoBehaviour {
	Animation animChara;
	string strAnimationName = string.Empty;

	void Awake () {
		animChara = GetComponent<Animation>();
	}

	public void changeAnimationName (string strName) {
		strAnimationName = strName;
	}

	public void playAnimation () {
		animChara.Play(strAnimationName);
	}

	public void StopAnimation () {
		animChara.Stop();
	}
}
