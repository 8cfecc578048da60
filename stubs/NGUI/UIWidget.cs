// Stand-in for the NGUI UI kit's widgets, panels and tweens: sprites keep their sprite name, alpha
// and atlas; tweens move their object over their duration while enabled.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	public float alpha = 1f;
}

public class UISprite : UIWidget
{
	public string spriteName;
	public UIAtlas atlas;
}

public class UIAtlas : MonoBehaviour { }

public class UIPanel : MonoBehaviour
{
	public Vector2 clipOffset;
}

public abstract class UITweener : MonoBehaviour
{
	public enum Style { Once, Loop }

	public Style style = Style.Once;
	public float duration = 1f;
	float factor;

	void Update()
	{
		factor += Time.deltaTime / duration;
		if (factor >= 1f && style == Style.Loop) factor -= 1f;
		OnUpdate(Mathf.Clamp01(factor));
		if (factor >= 1f)
		{
			factor = 0f;
			enabled = false;
		}
	}

	protected abstract void OnUpdate(float f);
}

public class TweenScale : UITweener
{
	public Vector3 from = Vector3.one;
	public Vector3 to = Vector3.one;
	protected override void OnUpdate(float f) { transform.localScale = Vector3.Lerp(from, to, f); }
}

public class TweenRotation : UITweener
{
	public Vector3 from;
	public Vector3 to;
	protected override void OnUpdate(float f) { transform.localRotation = Quaternion.Euler(Vector3.Lerp(from, to, f)); }
}
