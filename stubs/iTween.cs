// Replacement for the iTween asset-store script: a small tween component written from how src/ calls it.
using System.Collections;
using UnityEngine;

/// <summary>
/// Each static call adds one iTween component to the target; its Update advances the tween in
/// scaled time (unscaled with "ignoretimescale" true) and the component removes itself when done.
/// Hash keys match without regard to case. Tweens with looptype "loop" never end.
/// </summary>
public class iTween : MonoBehaviour
{
	public enum EaseType { easeOutCubic, linear }

	enum Kind { MoveTo, ShakeScale, RotateBy, ScaleFrom, ScaleTo, ValueTo }

	Kind kind;
	float duration, elapsed;
	EaseType ease = EaseType.linear;   // when no "easetype" is given
	bool loop, ignoreTimeScale, done;
	Vector3 from, to;                  // scales, shake amount, or turns for RotateBy
	Quaternion startRotation;
	Vector3[] path;
	float fromValue, toValue;
	bool intValue;
	string onComplete, onUpdate;
	GameObject onUpdateTarget;

	public static Hashtable Hash(params object[] args)
	{
		Hashtable h = new Hashtable(System.StringComparer.OrdinalIgnoreCase);
		for (int i = 0; i + 1 < args.Length; i += 2) h[args[i].ToString()] = args[i + 1];
		return h;
	}

	/// <summary>Moves along "path" (passing through every point, ending exactly at the last) over "time".
	/// A new MoveTo on an object replaces the one running.</summary>
	public static void MoveTo(GameObject target, Hashtable args)
	{
		Running(target, Kind.MoveTo)?.Stop();
		iTween tween = Launch(target, args, Kind.MoveTo);
		tween.path = args["path"] as Vector3[];
		if (tween.path == null || tween.path.Length == 0)
		{
			Debug.LogError("iTween.MoveTo(" + target.name + "): no path points");
			tween.Stop();
		}
	}

	/// <summary>Shakes localScale by a random offset within ±"amount" (fading out) for "time", then
	/// restores it exactly. A new shake on a shaking object takes over the same original scale.</summary>
	public static void ShakeScale(GameObject target, Hashtable args)
	{
		iTween old = Running(target, Kind.ShakeScale);
		Vector3 original = old != null ? old.from : target.transform.localScale;
		old?.Stop();
		iTween tween = Launch(target, args, Kind.ShakeScale);
		tween.from = original;
		tween.to = Vec(args, "amount", Vector3.zero);
	}

	/// <summary>Turns the local rotation by "x", "y", "z" whole turns (x 360 degrees). Without "time",
	/// "speed" is read in degrees per second: time = turns * 360 / speed (Item: 360 turns at 12).</summary>
	public static void RotateBy(GameObject target, Hashtable args)
	{
		iTween tween = Launch(target, args, Kind.RotateBy);
		tween.startRotation = target.transform.localRotation;
		tween.to = new Vector3(Num(args, "x", 0f), Num(args, "y", 0f), Num(args, "z", 0f)) * 360f;
		tween.duration = Num(args, "time", Speed(args, tween.to.magnitude));
	}

	/// <summary>Sets localScale to "scale" and returns it to the current localScale over "time".</summary>
	public static void ScaleFrom(GameObject target, Hashtable args)
	{
		iTween tween = Launch(target, args, Kind.ScaleFrom);
		tween.to = target.transform.localScale;
		tween.from = Vec(args, "scale", tween.to);
		target.transform.localScale = tween.from;
	}

	/// <summary>Scales to "scale" over "time", or at "speed" (time = distance / speed), then sends
	/// "oncomplete" to the target.</summary>
	public static void ScaleTo(GameObject target, Hashtable args)
	{
		iTween tween = Launch(target, args, Kind.ScaleTo);
		tween.from = target.transform.localScale;
		tween.to = Vec(args, "scale", tween.from);
		tween.duration = Num(args, "time", Speed(args, Vector3.Distance(tween.from, tween.to)));
		tween.onComplete = args["oncomplete"] as string;
	}

	/// <summary>Goes from "from" to "to" over "time", sending "onupdate" to "onupdatetarget" (else the
	/// target) each frame with the value: rounded to the nearest int when both ends are ints.</summary>
	public static void ValueTo(GameObject target, Hashtable args)
	{
		iTween tween = Launch(target, args, Kind.ValueTo);
		tween.fromValue = Num(args, "from", 0f);
		tween.toValue = Num(args, "to", 0f);
		tween.intValue = args["from"] is int && args["to"] is int;
		tween.onUpdate = args["onupdate"] as string;
		tween.onUpdateTarget = args["onupdatetarget"] as GameObject;
	}

	static iTween Launch(GameObject target, Hashtable h, Kind kind)
	{
		iTween tween = target.AddComponent<iTween>();
		tween.kind = kind;
		tween.duration = Num(h, "time", 0f);
		tween.loop = string.Equals(h["looptype"]?.ToString(), "loop", System.StringComparison.OrdinalIgnoreCase);
		tween.ignoreTimeScale = h["ignoretimescale"] is bool b && b;
		object ease = h["easetype"];
		if (ease != null) tween.ease = ease is EaseType t ? t : (EaseType)System.Enum.Parse(typeof(EaseType), ease.ToString(), true);
		return tween;
	}

	static iTween Running(GameObject target, Kind kind)
	{
		foreach (Component c in target.components)
			if (c is iTween tween && !tween.done && tween.kind == kind) return tween;
		return null;
	}

	static float Num(Hashtable h, string key, float fallback)
	{
		return h[key] != null ? System.Convert.ToSingle(h[key]) : fallback;
	}

	static Vector3 Vec(Hashtable h, string key, Vector3 fallback)
	{
		return h[key] is Vector3 v ? v : fallback;
	}

	static float Speed(Hashtable h, float distance)
	{
		float speed = Num(h, "speed", 0f);
		return speed > 0f ? distance / speed : 0f;
	}

	void Stop()
	{
		done = true;
		Destroy(this);
	}

	void Update()
	{
		if (done) return;
		elapsed += ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
		float t = duration > 0f ? System.Math.Min(elapsed / duration, 1f) : 1f;
		Apply(t);
		if (t < 1f) return;
		if (loop)
		{
			elapsed = duration > 0f ? elapsed % duration : 0f;
			return;
		}
		// Finished before the message, as the receiver may start the next tween on this object.
		Stop();
		if (onComplete != null) gameObject.SendMessage(onComplete);
	}

	void Apply(float t)
	{
		float e = ease == EaseType.easeOutCubic ? 1f - (1f - t) * (1f - t) * (1f - t) : t;
		switch (kind)
		{
		case Kind.MoveTo:
			transform.position = PathPoint(path, e);
			break;
		case Kind.ShakeScale:
			Vector3 offset = new Vector3(to.x * Random.Range(-1f, 1f), to.y * Random.Range(-1f, 1f), to.z * Random.Range(-1f, 1f));
			transform.localScale = t < 1f ? from + offset * (1f - t) : from;
			break;
		case Kind.RotateBy:
			transform.localRotation = startRotation * Quaternion.Euler(to.x * e, to.y * e, to.z * e);
			break;
		case Kind.ScaleFrom:
		case Kind.ScaleTo:
			transform.localScale = Vector3.Lerp(from, to, e);
			break;
		case Kind.ValueTo:
			float value = fromValue + (toValue - fromValue) * e;
			GameObject receiver = onUpdateTarget != null ? onUpdateTarget : gameObject;
			if (onUpdate != null && receiver)
				receiver.SendMessage(onUpdate, intValue ? (object)(int)System.Math.Round(value, System.MidpointRounding.AwayFromZero) : value);
			break;
		}
	}

	/// <summary>A Catmull-Rom curve through the points, each segment taking an equal share of t.</summary>
	static Vector3 PathPoint(Vector3[] p, float t)
	{
		int n = p.Length;
		if (n == 1 || t >= 1f) return p[n - 1];
		if (t <= 0f) return p[0];
		float f = t * (n - 1);
		int i = (int)f;
		float u = f - i;
		Vector3 a = i > 0 ? p[i - 1] : p[0] * 2f - p[1];
		Vector3 b = p[i], c = p[i + 1];
		Vector3 d = i + 2 < n ? p[i + 2] : p[n - 1] * 2f - p[n - 2];
		return (b * 2f + (c - a) * u + (a * 2f - b * 5f + c * 4f - d) * (u * u) + (b * 3f - a - c * 3f + d) * (u * u * u)) * 0.5f;
	}
}
