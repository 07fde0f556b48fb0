// Stand-in for NGUI's widgets (UIWidget, UISprite, UILabel) and UISpriteAnimation: what a widget
// shows (sprite name, text, depth, colour, alpha, fill), kept for the screen written as text.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	public int depth;
	public Color color = Color.white;

	public float alpha {
		get { return color.a; }
		set { color.a = value; }
	}

	internal override string Describe ()
	{
		string s = "";
		if (color.r < 1f || color.g < 1f || color.b < 1f) {
			s += " color=(" + color.r + "," + color.g + "," + color.b + ")";
		}
		return alpha < 1f ? s + " alpha=" + alpha.ToString ("0.00") : s;
	}
}

public class UISprite : UIWidget
{
	public string spriteName;
	public float fillAmount = 1f;

	internal override string Describe ()
	{
		if (!enabled) {
			return " (hidden)";
		}
		string s = spriteName == "" ? "" : " [" + spriteName + "]";
		return s + (fillAmount < 1f ? " fill=" + fillAmount.ToString ("0.00") : "") + base.Describe ();
	}
}

public class UILabel : UIWidget
{
	public string text;
	public int maxLineCount;
	public int fontSize;

	internal override string Describe ()
	{
		return " \"" + text.Replace ("\n", "/") + "\"" + base.Describe ();
	}
}

// Plays the sprite's frames named by namePrefix while enabled; without an atlas the first frame,
// the prefix itself, is the one shown.
public class UISpriteAnimation : MonoBehaviour
{
	public string namePrefix;

	public void ResetToBeginning ()
	{
		UISprite uisTarget = (UISprite)gameObject.FindComponent (typeof (UISprite));
		if (uisTarget != null && namePrefix != "") {
			uisTarget.spriteName = namePrefix;
		}
	}

	internal override string Describe ()
	{
		return enabled ? " (animating)" : "";
	}
}
