// Stand-in for NGUI's tweens: TweenAlpha fades the alpha of the object's widgets from where it is
// to the asked value over the duration, after the delay; TweenRotation and TweenPosition stand in
// as the parts that the game looks up.
using UnityEngine;

public class TweenAlpha : MonoBehaviour
{
	public float from = 1f;
	public float to = 1f;
	public float duration = 1f;
	public float delay;
	float fElapsed;

	public static TweenAlpha Begin (GameObject go, float duration, float alpha)
	{
		TweenAlpha twa = (TweenAlpha)go.FindComponent (typeof (TweenAlpha));
		if (twa == null) {
			twa = go.AddComponent<TweenAlpha> ();
		}
		UIWidget w = (UIWidget)go.FindComponent (typeof (UIWidget));
		twa.from = w == null ? 1f : w.alpha;
		twa.to = alpha;
		twa.duration = duration;
		twa.fElapsed = 0f;
		twa.enabled = true;
		if (duration <= 0f) {
			twa.apply (1f);
		}
		return twa;
	}

	void Update ()
	{
		fElapsed += Time.deltaTime;
		if (fElapsed >= delay) {
			apply (duration <= 0f ? 1f : Mathf.Min (1f, (fElapsed - delay) / duration));
		}
	}

	void apply (float fFactor)
	{
		foreach (Component c in gameObject.components) {
			if (c is UIWidget) {
				((UIWidget)c).alpha = from + (to - from) * fFactor;
			}
		}
		if (fFactor >= 1f) {
			enabled = false;
		}
	}
}

public class TweenRotation : MonoBehaviour
{
}

public class TweenPosition : MonoBehaviour
{
}
