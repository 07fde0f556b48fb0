/*
 * Offsets the object by the gyro gravity's x and y times 20, undoing the previous frame's offset
 * first so that shifts never accumulate.
 */
using UnityEngine;

//背景を端末の傾きに合わせて動かす
public class GyroControl : MonoBehaviour {
	float fMoveRange = 20f;
	Vector3 v3Offset;

	void Update () {
		Vector3 v3Gravity = Input.gyro.gravity;
		Vector3 v3NewOffset = new Vector3(v3Gravity.x, v3Gravity.y, 0f) * fMoveRange;
		transform.localPosition = transform.localPosition + v3NewOffset - v3Offset;
		v3Offset = v3NewOffset;
	}
}
