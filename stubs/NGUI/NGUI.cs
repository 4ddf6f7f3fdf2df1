// Small working replacement for the NGUI members that src/ calls: widgets, buttons and tweens.
// Written from its callers; tweens really move position, scale and alpha over their duration.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	public Color color = Color.white;
}

public class UILabel : UIWidget
{
	public string text = "";
}

public class UISprite : UIWidget
{
	public string spriteName;
}

public class UIButton : MonoBehaviour
{
	// The button whose click is being handled
	public static UIButton current;
	public Color defaultColor = Color.white;
	public string normalSprite;
}

public class UIAnchor : MonoBehaviour
{
}

public class UISlider : MonoBehaviour
{
}

public abstract class UITweener : MonoBehaviour
{
	public float duration = 1;
	float factor;

	public void ResetToBeginning()
	{
		factor = 0;
		Sample(0);
	}

	public void PlayForward()
	{
		enabled = true;
	}

	void Update()
	{
		factor = Mathf.Clamp01(factor + Time.deltaTime / duration);
		Sample(factor);
		if (factor >= 1) enabled = false;
	}

	protected abstract void Sample(float t);
}

public class TweenPosition : UITweener
{
	public Vector3 from;
	public Vector3 to;

	protected override void Sample(float t)
	{
		transform.localPosition = Vector3.Lerp(from, to, t);
	}
}

public class TweenScale : UITweener
{
	public Vector3 from = Vector3.one;
	public Vector3 to = Vector3.one;

	protected override void Sample(float t)
	{
		transform.localScale = Vector3.Lerp(from, to, t);
	}
}

public class TweenAlpha : UITweener
{
	public float from = 1;
	public float to = 1;

	// The widget's alpha
	protected override void Sample(float t)
	{
		UIWidget widget = GetComponent<UIWidget>();
		Color c = widget.color;
		c.a = Mathf.Lerp(from, to, t);
		widget.color = c;
	}
}
