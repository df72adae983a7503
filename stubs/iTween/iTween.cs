// Stand-in for the iTween tweening library (a MonoBehaviour driven by Unity's player loop; the library
// is not on this machine). Written from the game's call sites: MoveTo/MoveFrom (with "path"),
// ScaleTo/ScaleFrom, RotateTo, ValueTo (numbers, Vector3), ShakePosition, PunchScale, Stop(go) and Hash.
// The tween is a component added to the tweened GameObject; its Update advances it by Time.deltaTime
// (Time.unscaledDeltaTime with "ignoretimescale"), eases it, loops it, and sends "onstart" / "onupdate" /
// "oncomplete" by SendMessage to their targets (default: the tweened object). Keys are case-insensitive.
// Defaults: time 1 s, delay 0, easetype easeOutExpo, looptype none, islocal false.
// A finished or stopped tween is disabled at once and destroyed.
// A new Move/Scale/Rotate tween that starts on an object stops the running tween of the same kind
// there when both drive a common axis; value, shake and punch tweens run side by side.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
	public enum EaseType
	{
		easeInQuad, easeOutQuad, easeInOutQuad,
		easeInCubic, easeOutCubic, easeInOutCubic,
		easeInQuart, easeOutQuart, easeInOutQuart,
		easeInQuint, easeOutQuint, easeInOutQuint,
		easeInSine, easeOutSine, easeInOutSine,
		easeInExpo, easeOutExpo, easeInOutExpo,
		easeInCirc, easeOutCirc, easeInOutCirc,
		linear, spring,
		easeInBounce, easeOutBounce, easeInOutBounce,
		easeInBack, easeOutBack, easeInOutBack,
		easeInElastic, easeOutElastic, easeInOutElastic,
		punch
	}

	public enum LoopType { none, loop, pingPong }

	enum Kind { Move, Scale, Rotate, Value, Shake, Punch }

	// ---------------------------------------------------------------- public API

	/// <summary>Builds the argument table from name/value pairs.</summary>
	public static Hashtable Hash(params object[] args)
	{
		Hashtable table = new Hashtable(args.Length / 2);
		if (args.Length % 2 != 0)
		{
			Debug.LogError("iTween.Hash: an odd number of arguments (name/value pairs expected)");
			return table;
		}
		for (int i = 0; i < args.Length; i += 2)
		{
			table[args[i]] = args[i + 1];
		}
		return table;
	}

	public static void MoveTo(GameObject target, Hashtable args) { Launch(target, args, Kind.Move, false); }
	public static void MoveFrom(GameObject target, Hashtable args) { Launch(target, args, Kind.Move, true); }
	public static void ScaleTo(GameObject target, Hashtable args) { Launch(target, args, Kind.Scale, false); }
	public static void ScaleFrom(GameObject target, Hashtable args) { Launch(target, args, Kind.Scale, true); }
	public static void RotateTo(GameObject target, Hashtable args) { Launch(target, args, Kind.Rotate, false); }
	public static void ValueTo(GameObject target, Hashtable args) { Launch(target, args, Kind.Value, false); }
	public static void ShakePosition(GameObject target, Hashtable args) { Launch(target, args, Kind.Shake, false); }
	public static void PunchScale(GameObject target, Hashtable args) { Launch(target, args, Kind.Punch, false); }

	/// <summary>Stops every tween on the object (not on its children).</summary>
	public static void Stop(GameObject target)
	{
		if (target == null)
		{
			return;
		}
		foreach (iTween tween in target.GetComponents<iTween>())
		{
			tween.Dispose();
		}
	}

	// ---------------------------------------------------------------- state

	Kind kind;
	bool reverse;                 // the From variants: tween from the given values back to the current ones
	Hashtable args;
	float time, delay;
	EaseType easeType;
	LoopType loopType;
	bool isLocal, ignoreTimeScale;

	bool started, finished;
	float runningTime;
	bool pingPongBack;

	bool[] mask = new bool[3];    // the axes a Move/Scale/Rotate/Shake/Punch drives
	Vector3 fromVec, toVec;       // Move, Scale, Rotate; Shake and Punch: origin and amount
	Vector3[] path;               // Move along a path
	object fromValue, toValue;    // Value

	static void Launch(GameObject target, Hashtable source, Kind kind, bool reverse)
	{
		if (target == null)
		{
			Debug.LogError("iTween: the target GameObject is null");
			return;
		}
		iTween tween = target.AddComponent<iTween>();
		tween.Setup(kind, reverse, source);
	}

	void Setup(Kind kind, bool reverse, Hashtable source)
	{
		this.kind = kind;
		this.reverse = reverse;
		args = new Hashtable(StringComparer.OrdinalIgnoreCase);
		if (source != null)
		{
			foreach (DictionaryEntry e in source)
			{
				args[e.Key.ToString()] = e.Value;
			}
		}
		time = args.Contains("time") ? ToFloat(args["time"]) : 1f;
		delay = args.Contains("delay") ? ToFloat(args["delay"]) : 0f;
		easeType = kind == Kind.Punch || kind == Kind.Shake ? EaseType.linear : ReadEase(args["easetype"]);
		loopType = ReadLoop(args["looptype"]);
		isLocal = args.Contains("islocal") && Convert.ToBoolean(args["islocal"]);
		ignoreTimeScale = args.Contains("ignoretimescale") && Convert.ToBoolean(args["ignoretimescale"]);
	}

	// ---------------------------------------------------------------- player loop

	void Update()
	{
		// A bare component that no tween call set up (one a placeholder object answered GetComponent with) runs nothing, and
		// reads as not running (callers wait for a tween's enabled to go off, as a finished one's does).
		if (finished || args == null)
		{
			if (args == null) enabled = false;
			return;
		}
		float dt = ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;

		if (!started)
		{
			delay -= dt;
			if (delay > 0f)
			{
				return;
			}
			Begin();
			if (finished)
			{
				return;
			}
			Apply(0f);
			SendCallback("onupdate", CurrentValue(0f));
			return;
		}

		runningTime += dt;
		if (time <= 0f || runningTime >= time)
		{
			Apply(1f);
			SendCallback("onupdate", CurrentValue(1f));
			if (!finished)
			{
				EndOfCycle();
			}
			return;
		}
		float p = runningTime / time;
		Apply(p);
		SendCallback("onupdate", CurrentValue(p));
	}

	void Begin()
	{
		started = true;
		runningTime = 0f;
		Transform t = transform;
		switch (kind)
		{
		case Kind.Move:
			Vector3 pos = isLocal ? t.localPosition : t.position;
			if (args.Contains("path"))
			{
				SetupPath(pos);
				mask[0] = mask[1] = mask[2] = true;
			}
			else
			{
				SetupTargets(pos, "position");
			}
			break;
		case Kind.Scale:
			SetupTargets(t.localScale, "scale");
			break;
		case Kind.Rotate:
			SetupTargets(isLocal ? t.localEulerAngles : t.eulerAngles, "rotation");
			// each angle turns the short way (by at most one wrap of 360 degrees)
			for (int i = 0; i < 3; i++)
			{
				float d = toVec[i] - fromVec[i];
				if (d > 180f) toVec[i] -= 360f;
				else if (d < -180f) toVec[i] += 360f;
			}
			break;
		case Kind.Value:
			fromValue = args["from"];
			toValue = args["to"];
			if (fromValue == null || toValue == null)
			{
				Debug.LogError("iTween.ValueTo needs both \"from\" and \"to\"");
				Dispose();
				return;
			}
			if (reverse)
			{
				object swap = fromValue; fromValue = toValue; toValue = swap;
			}
			break;
		case Kind.Shake:
			fromVec = isLocal ? t.localPosition : t.position;
			toVec = ReadAmount();
			break;
		case Kind.Punch:
			fromVec = t.localScale;
			toVec = ReadAmount();
			break;
		}
		StopConflicts();
		SendCallback("onstart", args["onstartparams"]);
	}

	/// <summary>Start values from the transform; end values from a Vector3 key and the x/y/z keys.</summary>
	void SetupTargets(Vector3 current, string key)
	{
		fromVec = current;
		toVec = current;
		if (args[key] is Vector3)
		{
			toVec = (Vector3)args[key];
			mask[0] = mask[1] = mask[2] = true;
		}
		string[] axes = { "x", "y", "z" };
		for (int i = 0; i < 3; i++)
		{
			if (args.Contains(axes[i]))
			{
				toVec[i] = ToFloat(args[axes[i]]);
				mask[i] = true;
			}
		}
		if (reverse)
		{
			Vector3 swap = fromVec; fromVec = toVec; toVec = swap;
		}
	}

	void SetupPath(Vector3 current)
	{
		Vector3[] points = (Vector3[])((Vector3[])args["path"]).Clone();
		bool moveToPath = !args.Contains("movetopath") || Convert.ToBoolean(args["movetopath"]);
		if (moveToPath || points.Length < 2)
		{
			Vector3[] withStart = new Vector3[points.Length + 1];
			withStart[0] = current;
			Array.Copy(points, 0, withStart, 1, points.Length);
			points = withStart;
		}
		if (reverse)
		{
			Array.Reverse(points);
		}
		path = points;
	}

	Vector3 ReadAmount()
	{
		Vector3 amount = Vector3.zero;
		if (args["amount"] is Vector3)
		{
			amount = (Vector3)args["amount"];
			mask[0] = mask[1] = mask[2] = true;
		}
		string[] axes = { "x", "y", "z" };
		for (int i = 0; i < 3; i++)
		{
			if (args.Contains(axes[i]))
			{
				amount[i] = ToFloat(args[axes[i]]);
				mask[i] = true;
			}
		}
		return amount;
	}

	void StopConflicts()
	{
		if (kind != Kind.Move && kind != Kind.Scale && kind != Kind.Rotate)
		{
			return;
		}
		foreach (iTween other in gameObject.GetComponents<iTween>())
		{
			if (other == this || other.finished || !other.started || other.kind != kind)
			{
				continue;
			}
			if ((mask[0] && other.mask[0]) || (mask[1] && other.mask[1]) || (mask[2] && other.mask[2]))
			{
				other.Dispose();
			}
		}
	}

	void EndOfCycle()
	{
		switch (loopType)
		{
		case LoopType.loop:
			runningTime = 0f;
			Apply(0f);
			SendCallback("oncomplete", args["oncompleteparams"]);
			break;
		case LoopType.pingPong:
			runningTime = 0f;
			pingPongBack = !pingPongBack;
			SendCallback("oncomplete", args["oncompleteparams"]);
			break;
		default:
			Dispose();
			SendCallback("oncomplete", args["oncompleteparams"]);
			break;
		}
	}

	void Dispose()
	{
		finished = true;
		enabled = false;
		Destroy(this);
	}

	// ---------------------------------------------------------------- applying a step

	/// <summary>The eased share of the way from the start values to the end values at progress p.</summary>
	float Eased(float p)
	{
		if (pingPongBack)
		{
			p = 1f - p;
		}
		return Ease(easeType, p);
	}

	void Apply(float p)
	{
		Transform t = transform;
		float e = Eased(p);
		switch (kind)
		{
		case Kind.Move:
			Vector3 pos = path != null ? PathPoint(path, e) : Masked(isLocal ? t.localPosition : t.position, Lerp(fromVec, toVec, e));
			if (isLocal) t.localPosition = pos; else t.position = pos;
			break;
		case Kind.Scale:
			t.localScale = Masked(t.localScale, Lerp(fromVec, toVec, e));
			break;
		case Kind.Rotate:
			Vector3 angles = Masked(isLocal ? t.localEulerAngles : t.eulerAngles, Lerp(fromVec, toVec, e));
			if (isLocal) t.localEulerAngles = angles; else t.eulerAngles = angles;
			break;
		case Kind.Shake:
			// a random offset inside the amount, shrinking to nothing; back at the origin at the end
			float left = 1f - p;
			Vector3 shaken = fromVec;
			if (p < 1f)
			{
				for (int i = 0; i < 3; i++)
				{
					if (mask[i])
					{
						shaken[i] += UnityEngine.Random.Range(-toVec[i], toVec[i]) * left;
					}
				}
			}
			if (isLocal) t.localPosition = shaken; else t.position = shaken;
			break;
		case Kind.Punch:
			t.localScale = Masked(t.localScale, fromVec + toVec * PunchCurve(p));
			break;
		}
	}

	/// <summary>What "onupdate" receives: the value for ValueTo, else "onupdateparams".</summary>
	object CurrentValue(float p)
	{
		if (kind != Kind.Value)
		{
			return args["onupdateparams"];
		}
		float e = Eased(p);
		if (fromValue is Vector3)
		{
			return Lerp((Vector3)fromValue, ToVector3(toValue), e);
		}
		float from = ToFloat(fromValue), to = ToFloat(toValue);
		return from + (to - from) * e;
	}

	void SendCallback(string name, object param)
	{
		object method = args[name];
		if (method == null)
		{
			return;
		}
		GameObject target = args[name + "target"] as GameObject;
		if (target == null)
		{
			target = gameObject;
		}
		if (target == null)
		{
			return;
		}
		target.SendMessage(method.ToString(), param, SendMessageOptions.DontRequireReceiver);
	}

	// ---------------------------------------------------------------- helpers

	Vector3 Masked(Vector3 current, Vector3 wanted)
	{
		for (int i = 0; i < 3; i++)
		{
			if (mask[i])
			{
				current[i] = wanted[i];
			}
		}
		return current;
	}

	static Vector3 Lerp(Vector3 a, Vector3 b, float e)
	{
		return new Vector3(a.x + (b.x - a.x) * e, a.y + (b.y - a.y) * e, a.z + (b.z - a.z) * e);
	}

	static Vector3 ToVector3(object o)
	{
		return o is Vector3 ? (Vector3)o : Vector3.zero;
	}

	static float ToFloat(object o)
	{
		return o == null ? 0f : Convert.ToSingle(o, System.Globalization.CultureInfo.InvariantCulture);
	}

	static EaseType ReadEase(object o)
	{
		if (o is EaseType)
		{
			return (EaseType)o;
		}
		EaseType parsed;
		if (o != null && Enum.TryParse(o.ToString(), true, out parsed))
		{
			return parsed;
		}
		return EaseType.easeOutExpo;
	}

	static LoopType ReadLoop(object o)
	{
		if (o is LoopType)
		{
			return (LoopType)o;
		}
		LoopType parsed;
		if (o != null && Enum.TryParse(o.ToString(), true, out parsed))
		{
			return parsed;
		}
		return LoopType.none;
	}

	/// <summary>Catmull-Rom curve through the points, the end points doubled; u runs 0..1 over the whole path.</summary>
	static Vector3 PathPoint(Vector3[] pts, float u)
	{
		int sections = pts.Length - 1;
		if (sections < 1)
		{
			return pts[0];
		}
		float scaled = u * sections;
		int i = Math.Min(Math.Max((int)Math.Floor(scaled), 0), sections - 1);
		float s = scaled - i;
		Vector3 p0 = pts[Math.Max(i - 1, 0)];
		Vector3 p1 = pts[i];
		Vector3 p2 = pts[i + 1];
		Vector3 p3 = pts[Math.Min(i + 2, sections)];
		float s2 = s * s, s3 = s2 * s;
		return 0.5f * ((2f * p1) + (p2 - p0) * s + (2f * p0 - 5f * p1 + 4f * p2 - p3) * s2 + (3f * p1 - p0 - 3f * p2 + p3) * s3);
	}

	/// <summary>A kick out to the full amount that swings back and settles at zero.</summary>
	static float PunchCurve(float p)
	{
		if (p <= 0f || p >= 1f)
		{
			return 0f;
		}
		float decay = (1f - p) * (1f - p);
		return (float)Math.Sin(p * Math.PI * 3.0) * decay * 1.6f;
	}

	/// <summary>Easing curves: the share (0 at p = 0, 1 at p = 1) for progress p.</summary>
	static float Ease(EaseType type, float p)
	{
		const float PI = (float)Math.PI;
		const float back = 1.70158f;
		switch (type)
		{
		case EaseType.linear: return p;
		case EaseType.easeInQuad: return p * p;
		case EaseType.easeOutQuad: return 1f - (1f - p) * (1f - p);
		case EaseType.easeInOutQuad: return InOut(p, x => x * x);
		case EaseType.easeInCubic: return p * p * p;
		case EaseType.easeOutCubic: return 1f - Pow(1f - p, 3);
		case EaseType.easeInOutCubic: return InOut(p, x => x * x * x);
		case EaseType.easeInQuart: return Pow(p, 4);
		case EaseType.easeOutQuart: return 1f - Pow(1f - p, 4);
		case EaseType.easeInOutQuart: return InOut(p, x => Pow(x, 4));
		case EaseType.easeInQuint: return Pow(p, 5);
		case EaseType.easeOutQuint: return 1f - Pow(1f - p, 5);
		case EaseType.easeInOutQuint: return InOut(p, x => Pow(x, 5));
		case EaseType.easeInSine: return 1f - (float)Math.Cos(p * PI / 2f);
		case EaseType.easeOutSine: return (float)Math.Sin(p * PI / 2f);
		case EaseType.easeInOutSine: return (1f - (float)Math.Cos(p * PI)) / 2f;
		case EaseType.easeInExpo: return p <= 0f ? 0f : (float)Math.Pow(2, 10 * (p - 1f));
		case EaseType.easeOutExpo: return p >= 1f ? 1f : 1f - (float)Math.Pow(2, -10 * p);
		case EaseType.easeInOutExpo: return InOut(p, x => x <= 0f ? 0f : (float)Math.Pow(2, 10 * (x - 1f)));
		case EaseType.easeInCirc: return 1f - (float)Math.Sqrt(Math.Max(0f, 1f - p * p));
		case EaseType.easeOutCirc: return (float)Math.Sqrt(Math.Max(0f, 1f - (1f - p) * (1f - p)));
		case EaseType.easeInOutCirc: return InOut(p, x => 1f - (float)Math.Sqrt(Math.Max(0f, 1f - x * x)));
		case EaseType.easeInBack: return p * p * ((back + 1f) * p - back);
		case EaseType.easeOutBack: { float q = 1f - p; return 1f - q * q * ((back + 1f) * q - back); }
		case EaseType.easeInOutBack: return InOut(p, x => x * x * ((back * 1.525f + 1f) * x - back * 1.525f));
		case EaseType.easeInBounce: return 1f - Bounce(1f - p);
		case EaseType.easeOutBounce: return Bounce(p);
		case EaseType.easeInOutBounce: return p < 0.5f ? (1f - Bounce(1f - 2f * p)) / 2f : (1f + Bounce(2f * p - 1f)) / 2f;
		case EaseType.easeInElastic: return 1f - Elastic(1f - p);
		case EaseType.easeOutElastic: return Elastic(p);
		case EaseType.easeInOutElastic: return p < 0.5f ? (1f - Elastic(1f - 2f * p)) / 2f : (1f + Elastic(2f * p - 1f)) / 2f;
		case EaseType.spring:
			// overshoots and settles on 1
			return 1f - (float)(Math.Cos(p * PI * 2.5) * (1f - p) * (1f - p));
		case EaseType.punch: return PunchCurve(p);
		default: return p;
		}
	}

	/// <summary>Symmetric in-out from an ease-in curve f.</summary>
	static float InOut(float p, Func<float, float> f)
	{
		return p < 0.5f ? f(2f * p) / 2f : 1f - f(2f - 2f * p) / 2f;
	}

	static float Pow(float x, int n)
	{
		float r = 1f;
		for (int i = 0; i < n; i++) r *= x;
		return r;
	}

	static float Bounce(float p)
	{
		const float n = 7.5625f, d = 2.75f;
		if (p < 1f / d) return n * p * p;
		if (p < 2f / d) { p -= 1.5f / d; return n * p * p + 0.75f; }
		if (p < 2.5f / d) { p -= 2.25f / d; return n * p * p + 0.9375f; }
		p -= 2.625f / d;
		return n * p * p + 0.984375f;
	}

	static float Elastic(float p)
	{
		if (p <= 0f) return 0f;
		if (p >= 1f) return 1f;
		const float period = 0.3f;
		return (float)(Math.Pow(2, -10 * p) * Math.Sin((p - period / 4f) * (2 * Math.PI) / period)) + 1f;
	}
}
