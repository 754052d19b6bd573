// Stands in for the tween add-on in its two versions: iTween takes positional arguments (null =
// default: time 1 s, delay 0, the axis left as it is, alpha 0), iTweenTwo takes a Hashtable of
// named values. Each call adds a component to the object that, after the delay, moves, turns,
// scales, shakes or fades it over the time (linearly, whatever easing is named), then sends the
// oncomplete message with its parameters to its target (default: the object) and removes itself.
using System;
using System.Collections;
using UnityEngine;

public abstract class TweenComponent : MonoBehaviour
{
	internal float time = 1f, delay, clock;
	internal bool running = true;
	internal string onComplete;
	internal object onCompleteParams;
	internal GameObject onCompleteTarget;
	private bool begun;
	private Action begin;
	private Action<float> apply;
	private string kind, values;

	// Like the add-on: a tween that repeats a running one of its kind on the object with the same
	// values is dropped; one with other values replaces it.
	void Start()
	{
		foreach (TweenComponent other in GetComponents<TweenComponent>())
			if (other != this && other.running && other.kind == kind)
			{
				TweenComponent gone = other.values == values ? this : other;
				gone.running = false;
				Destroy(gone);
				if (gone == this)
					return;
			}
	}

	private void Kind(string k, params object[] v)
	{
		kind = k;
		values = string.Join("|", v) + "|" + time + "|" + delay + "|" + onComplete;
	}

	protected void Update()
	{
		if (!running)
			return;
		clock += Time.deltaTime;
		if (clock < delay)
			return;
		if (!begun)
		{
			begun = true;
			begin();
		}
		float t = time > 0f ? Mathf.Clamp01((clock - delay) / time) : 1f;
		apply(t);
		if (t < 1f)
			return;
		running = false;
		Destroy(this);
		if (!string.IsNullOrEmpty(onComplete))
			(onCompleteTarget != null ? onCompleteTarget : gameObject).SendMessage(onComplete, onCompleteParams, SendMessageOptions.DontRequireReceiver);
	}

	// 0 = local position, 1 = local Euler angles, 2 = local scale.
	private Vector3 Get(int channel)
	{
		return channel == 0 ? transform.localPosition : channel == 1 ? transform.localEulerAngles : transform.localScale;
	}

	private void Set(int channel, Vector3 v)
	{
		if (channel == 0)
			transform.localPosition = v;
		else if (channel == 1)
			transform.localEulerAngles = v;
		else
			transform.localScale = v;
	}

	// To (or from) the given axes; angles turn the short way.
	internal void Vector(int channel, float? x, float? y, float? z, bool from)
	{
		Kind("vector" + channel, x, y, z, from);
		Vector3 a = new Vector3(), d = new Vector3();
		begin = () =>
		{
			Vector3 cur = Get(channel);
			Vector3 given = new Vector3(x ?? cur.x, y ?? cur.y, z ?? cur.z);
			a = from ? given : cur;
			d = (from ? cur : given) - a;
			if (channel == 1)
				d = new Vector3(Angle(d.x), Angle(d.y), Angle(d.z));
		};
		apply = t => Set(channel, a + d * t);
	}

	private static float Angle(float d)
	{
		return ((d % 360f) + 540f) % 360f - 180f;
	}

	// Shakes the local position by up to the amount, less and less, and puts it back at the end.
	internal void Shake(Vector3 amount)
	{
		Kind("shake", amount);
		Vector3 origin = new Vector3();
		begin = () => origin = transform.localPosition;
		apply = t => transform.localPosition = t >= 1f ? origin : origin + new Vector3(
			UnityEngine.Random.Range(-amount.x, amount.x), UnityEngine.Random.Range(-amount.y, amount.y), UnityEngine.Random.Range(-amount.z, amount.z)) * (1f - t);
	}

	// Turns by the amount in whole turns (1 = 360 degrees) about the world axes.
	internal void TurnWorld(Vector3 turns)
	{
		Kind("turn", turns);
		float done = 0f;
		begin = () => { };
		apply = t =>
		{
			transform.rotation = Quaternion.Euler(turns * (360f * (t - done))) * transform.rotation;
			done = t;
		};
	}

	// Moves by the amount along the object's own axes.
	internal void MoveBy(Vector3 by)
	{
		Kind("moveby", by);
		float done = 0f;
		begin = () => { };
		apply = t =>
		{
			Vector3 step = by * (t - done);
			transform.Translate(step.x, step.y, step.z);
			done = t;
		};
	}

	// Fades the alpha of the material colour of the object's renderers and those below it.
	internal void Fade(float alpha)
	{
		Kind("fade", alpha);
		Renderer[] rs = new Renderer[0];
		float[] a0 = new float[0];
		begin = () =>
		{
			rs = GetComponentsInChildren<Renderer>();
			a0 = new float[rs.Length];
			for (int i = 0; i < rs.Length; i++)
				a0[i] = rs[i].material.color.a;
		};
		apply = t =>
		{
			for (int i = 0; i < rs.Length; i++)
			{
				Color c = rs[i].material.color;
				c.a = a0[i] + (alpha - a0[i]) * t;
				rs[i].material.color = c;
			}
		};
	}
}

public class iTween : TweenComponent
{
	public enum EasingType { linear, spring, easeOutSine, easeOutCirc }

	public bool inProgress { get { return running; } }

	private static iTween Add(GameObject target, float? time, float? delay, string onComplete = null, object onCompleteParams = null, GameObject onCompleteTarget = null)
	{
		iTween tw = target.AddComponent<iTween>();
		tw.time = time ?? 1f;
		tw.delay = delay ?? 0f;
		tw.onComplete = onComplete;
		tw.onCompleteParams = onCompleteParams;
		tw.onCompleteTarget = onCompleteTarget;
		return tw;
	}

	public static void moveTo(GameObject target, float? time, float? delay, float? x, float? y, float? z, EasingType? easing = null, string onComplete = null, object onCompleteParams = null)
	{
		Add(target, time, delay, onComplete, onCompleteParams).Vector(0, x, y, z, false);
	}

	public static void moveTo(GameObject target, float? time, float? delay, Vector3 position, EasingType? easing = null, string onComplete = null, object onCompleteParams = null, GameObject onCompleteTarget = null)
	{
		Add(target, time, delay, onComplete, onCompleteParams, onCompleteTarget).Vector(0, position.x, position.y, position.z, false);
	}

	public static void moveFrom(GameObject target, float? time, float? delay, float? x, float? y, float? z)
	{
		Add(target, time, delay).Vector(0, x, y, z, true);
	}

	public static void rotateTo(GameObject target, float? time, float? delay, float? x, float? y, float? z)
	{
		Add(target, time, delay).Vector(1, x, y, z, false);
	}

	public static void rotateFrom(GameObject target, float? time, float? delay, float? x, float? y, float? z)
	{
		Add(target, time, delay).Vector(1, x, y, z, true);
	}

	public static void RotateByWorld(GameObject target, float? time, float? delay, Vector3 amount, EasingType? easing = null)
	{
		Add(target, time, delay).TurnWorld(amount);
	}

	public static void scaleTo(GameObject target, float? time, float? delay, Vector3 scale, EasingType? easing = null)
	{
		Add(target, time, delay).Vector(2, scale.x, scale.y, scale.z, false);
	}

	public static void scaleFrom(GameObject target, float? time, float? delay, Vector3 scale, EasingType? easing = null, string onComplete = null, object onCompleteParams = null, GameObject onCompleteTarget = null)
	{
		Add(target, time, delay, onComplete, onCompleteParams, onCompleteTarget).Vector(2, scale.x, scale.y, scale.z, true);
	}

	public static void shake(GameObject target, float? time, float? delay, Vector3 amount)
	{
		Add(target, time, delay).Shake(amount);
	}

	public static void shake(GameObject target, float? time, float? delay, float? x, float? y, float? z)
	{
		Add(target, time, delay).Shake(new Vector3(x ?? 0f, y ?? 0f, z ?? 0f));
	}

	public static void fadeTo(GameObject target, float? time, float? delay, float? alpha)
	{
		Add(target, time, delay).Fade(alpha ?? 0f);
	}
}

public class iTweenTwo : TweenComponent
{
	public static Hashtable Hash(params object[] args)
	{
		Hashtable h = new Hashtable();
		for (int i = 0; i + 1 < args.Length; i += 2)
			h[args[i]] = args[i + 1];
		return h;
	}

	private static float Num(Hashtable args, string key, float otherwise)
	{
		return args.Contains(key) ? Convert.ToSingle(args[key]) : otherwise;
	}

	private static iTweenTwo Add(GameObject target, Hashtable args)
	{
		iTweenTwo tw = target.AddComponent<iTweenTwo>();
		tw.time = Num(args, "time", 1f);
		tw.delay = Num(args, "delay", 0f);
		tw.onComplete = args["oncomplete"] as string;
		tw.onCompleteParams = args["oncompleteparams"];
		tw.onCompleteTarget = args["oncompletetarget"] as GameObject;
		return tw;
	}

	public static void FadeTo(GameObject target, Hashtable args)
	{
		Add(target, args).Fade(Num(args, "amount", Num(args, "alpha", 0f)));
	}

	public static void MoveBy(GameObject target, Hashtable args)
	{
		Add(target, args).MoveBy(new Vector3(Num(args, "x", 0f), Num(args, "y", 0f), Num(args, "z", 0f)));
	}

	// Ends the object's tweens where they are, without their oncomplete.
	public static void Stop(GameObject target)
	{
		foreach (iTweenTwo tw in target.GetComponents<iTweenTwo>())
			if (tw.running)
			{
				tw.running = false;
				Destroy(tw);
			}
	}
}
