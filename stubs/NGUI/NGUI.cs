// Small working replacement of the NGUI classes the game's scripts call (not NGUI's code): widgets
// with text, sprite name, fill and alpha; tweens that move, fade, scale and colour their object
// over time; an anchor that places its object at a side of the screen.
using UnityEngine;

public class UIWidget : MonoBehaviour {
	public float alpha = 1;
	public Color color = new Color(1, 1, 1, 1);
}

public class UILabel : UIWidget {
	public string text = "";
}

public class UISprite : UIWidget {
	public string spriteName = "";
	public float fillAmount { get; set { field = Mathf.Clamp(value, 0, 1); } } = 1;
}

public class NGUITools {
	/// <summary>The first active camera that draws the layer.</summary>
	public static Camera FindCameraForLayer(int layer) {
		foreach (GameObject go in Host.Objects()) {
			Camera c = go.GetComponent<Camera>();
			if (c != null && go.activeInHierarchy && (c.cullingMask & (1 << layer)) != 0) return c;
		}
		return null;
	}
}

public class UIAnchor : MonoBehaviour {
	public enum Side { BottomLeft, BottomRight }
	public Side side;
	public Vector2 relativeOffset;

	/// <summary>The side's corner of the screen, moved by relativeOffset in screen widths and heights.</summary>
	void Update() {
		Camera cam = NGUITools.FindCameraForLayer(gameObject.layer);
		if (cam == null) return;
		float x = (side == Side.BottomLeft ? 0 : Screen.width) + relativeOffset.x * Screen.width;
		Vector3 p = cam.ScreenToWorldPoint(new Vector3(x, relativeOffset.y * Screen.height, 0));
		transform.position = new Vector3(p.x, p.y, transform.position.z);
	}
}

/// <summary>After its delay, plays from 0 to 1 over its duration; Once then disables itself, Loop
/// starts over.</summary>
public abstract class UITweener : MonoBehaviour {
	public enum Style { Once, Loop }
	public Style style;
	public float delay, duration = 1;
	float factor, startTime;
	bool started;
	int direction = 1;

	void Update() {
		if (!started) {
			started = true;
			startTime = Time.time + delay;
		}
		if (Time.time < startTime) return;
		factor += direction * (duration > 0 ? Time.deltaTime / duration : 1);
		if (style == Style.Loop && (factor > 1 || factor < 0)) {
			factor -= (float)System.Math.Floor(factor);
		}
		else if (style == Style.Once && (factor > 1 || factor < 0)) {
			factor = Mathf.Clamp(factor, 0, 1);
			Sample(factor);
			enabled = false;
			return;
		}
		Sample(factor);
	}

	public void ResetToBeginning() {
		started = false;
		factor = direction < 0 ? 1 : 0;
		Sample(factor);
	}

	public void Play(bool forward) {
		direction = forward ? 1 : -1;
		enabled = true;
	}

	protected abstract void Sample(float f);

	protected static T Begin<T>(GameObject go, float duration) where T : UITweener {
		T t = go.GetComponent<T>() ?? go.AddComponent<T>();
		t.duration = duration;
		t.style = Style.Once;
		t.direction = 1;
		t.factor = 0;
		t.started = false;
		t.enabled = true;
		return t;
	}
}

public class TweenPosition : UITweener {
	public Vector3 from, to;
	protected override void Sample(float f) { transform.localPosition = Vector3.Lerp(from, to, f); }
}

public class TweenScale : UITweener {
	public Vector3 from = Vector3.one, to = Vector3.one;
	protected override void Sample(float f) { transform.localScale = Vector3.Lerp(from, to, f); }

	public static TweenScale Begin(GameObject go, float duration, Vector3 scale) {
		TweenScale t = Begin<TweenScale>(go, duration);
		t.from = go.transform.localScale;
		t.to = scale;
		return t;
	}
}

public class TweenAlpha : UITweener {
	public float from = 1, to = 1, value = 1;
	protected override void Sample(float f) {
		value = Mathf.Lerp(from, to, f);
		UIWidget w = GetComponent<UIWidget>();
		if (w != null) w.alpha = value;
	}

	public static TweenAlpha Begin(GameObject go, float duration, float alpha) {
		TweenAlpha t = Begin<TweenAlpha>(go, duration);
		UIWidget w = go.GetComponent<UIWidget>();
		t.from = w != null ? w.alpha : t.value;
		t.to = alpha;
		return t;
	}
}

public class TweenColor : UITweener {
	public Color from = new Color(1, 1, 1, 1), to = new Color(1, 1, 1, 1);
	protected override void Sample(float f) {
		UIWidget w = GetComponent<UIWidget>();
		if (w != null) w.color = Color.Lerp(from, to, f);
	}
}
