// Replacement of the NGUI members that src/ calls (global namespace, as in NGUI). Tweeners
// really animate and call back; widgets hold the values that a screen shows.
using System.Collections.Generic;
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	public float alpha = 1;
}

public class UILabel : UIWidget
{
	public string text = string.Empty;
}

public class UISprite : UIWidget
{
	public string spriteName = string.Empty;
}

public class UIPanel : UIWidget
{
	public float width;
}

public class UIRoot : MonoBehaviour
{
	public float pixelSizeAdjustment = 1;
}

public class UIGrid : MonoBehaviour
{
	public bool repositionNow;
}

public class UITable : MonoBehaviour
{
	public bool repositionNow;
}

public class UIDragScrollView : MonoBehaviour { }

public static class UICamera
{
	public static int currentTouchID = -1;
	public static GameObject hoveredObject;
}

public static class UIDragDropRoot
{
	public static Transform root;
}

public static class RealTime
{
	public static float time { get { return Time.time; } }
}

// A method to run on a target, private ones included.
public class EventDelegate
{
	public MonoBehaviour target;
	public string methodName;

	public EventDelegate() { }
	public EventDelegate(MonoBehaviour target, string methodName)
	{
		this.target = target;
		this.methodName = methodName;
	}

	public void Execute()
	{
		if (target != null) Host.Call(target, methodName);
	}
}

// Moves its factor toward the end of its direction while enabled; at the end it samples it,
// disables itself, runs its onFinished delegates and sends callWhenFinished to eventReceiver.
public abstract class UITweener : MonoBehaviour
{
	public float duration = 1;
	public float delay;
	public AnimationCurve animationCurve = new AnimationCurve();
	public GameObject eventReceiver;
	public string callWhenFinished;
	public List<EventDelegate> onFinished = new List<EventDelegate>();

	float factor;
	int direction = 1;
	float startTime = -1;

	void Update()
	{
		if (startTime < 0) startTime = Time.time;
		if (Time.time < startTime + delay) return;
		factor = Mathf.Clamp01(factor + direction * (duration > 0 ? Time.deltaTime / duration : 1));
		bool finished = direction > 0 ? factor >= 1 : factor <= 0;
		Sample(factor, finished);
		if (!finished) return;
		enabled = false;
		foreach (EventDelegate ev in onFinished.ToArray()) ev.Execute();
		if (eventReceiver != null && !string.IsNullOrEmpty(callWhenFinished))
			eventReceiver.SendMessage(callWhenFinished, SendMessageOptions.DontRequireReceiver);
	}

	// Kept, one per target and method.
	public void AddOnFinished(EventDelegate ev)
	{
		if (!onFinished.Exists(e => e.target == ev.target && e.methodName == ev.methodName)) onFinished.Add(ev);
	}

	public void Play(bool forward)
	{
		direction = forward ? 1 : -1;
		startTime = Time.time;
		enabled = true;
	}

	public void PlayForward() { Play(true); }
	public void PlayReverse() { Play(false); }

	public void ResetToBeginning()
	{
		factor = direction > 0 ? 0 : 1;
		Sample(factor, false);
	}

	public void Sample(float at, bool isFinished)
	{
		OnUpdate(animationCurve.Evaluate(at), isFinished);
	}

	protected abstract void OnUpdate(float value, bool isFinished);
}

public class TweenAlpha : UITweener
{
	public float from = 1, to = 1;

	protected override void OnUpdate(float value, bool isFinished)
	{
		UIWidget widget = GetComponent<UIWidget>();
		if (widget != null) widget.alpha = Mathf.Lerp(from, to, value);
	}
}

public class TweenPosition : UITweener
{
	public Vector3 from, to;

	protected override void OnUpdate(float value, bool isFinished)
	{
		transform.localPosition = Vector3.Lerp(from, to, value);
	}
}

public class TweenRotation : UITweener
{
	public Vector3 from, to;

	protected override void OnUpdate(float value, bool isFinished)
	{
		transform.localEulerAngles = Vector3.Lerp(from, to, value);
	}
}

public static class NGUITools
{
	public static void PlaySound(AudioClip clip)
	{
		// Only reports the clip's name to the host and plays nothing, unlike NGUI, which plays the
		// clip through an audio source.
		if (clip != null) Host.Report("sound " + clip.name);
	}

	public static T FindInParents<T>(Transform t) where T : Component
	{
		for (; t != null; t = t.parent)
		{
			T found = t.GetComponent<T>();
			if (found != null) return found;
		}
		return null;
	}

	/// <summary>
	/// Empty: no widget is told that its parent changed, unlike NGUI, which notifies the widgets
	/// under the object.
	/// </summary>
	public static void MarkParentAsChanged(GameObject go) { }

	public static void Destroy(Object o) { Object.Destroy(o); }
}

// Reads `key = value` lines; blank lines and `//` lines are skipped.
public class ByteReader
{
	readonly string text;

	public ByteReader(TextAsset asset) { text = asset.text; }

	public Dictionary<string, string> ReadDictionary()
	{
		Dictionary<string, string> dictionary = new Dictionary<string, string>();
		foreach (string raw in text.Split('\n'))
		{
			string line = raw.Trim();
			int equals = line.IndexOf('=');
			if (line.Length == 0 || line.StartsWith("//") || equals < 0) continue;
			dictionary[line.Substring(0, equals).Trim()] = line.Substring(equals + 1).Trim().Replace("\\n", "\n");
		}
		return dictionary;
	}
}
