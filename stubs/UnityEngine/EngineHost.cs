// Part of the stand-in for the engine's scripting API: the host side (frames, input, prefabs, records)
// and the engine's own bookkeeping: scene objects, messages, coroutines, destroys, Instantiate.
#pragma warning disable SYSLIB0050 // the engine copies what its serialisation copies: [Serializable] types, no [NonSerialized] fields
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class EngineHost
	{
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Coroutine> routines = new List<Coroutine>();
		internal static readonly List<(Object obj, double due)> pendingDestroys = new List<(Object, double)>();
		internal static double time, realtime, fixedTime;
		static bool inStep, inEndOfFrame;
		static GameObject mouseOver, lastOver, pressed;

		public static List<string> LoadedLevels { get; } = new List<string>();
		public static bool QuitCalled { get; internal set; }
		public static List<string> OpenedUrls { get; } = new List<string>();
		/// <summary>The host's name table, as a hosts entry points a name at this machine: a request whose URL
		/// starts with a key (scheme://host:port) goes to the key's value instead.</summary>
		public static Dictionary<string, string> Hosts { get; } = new Dictionary<string, string>();

		/// <summary>Drops every object without messages and puts time, input and the services back to their start.</summary>
		public static void Reset()
		{
			foreach (var go in objects) { go.destroyed = true; foreach (var c in go.components) c.compDestroyed = true; }
			objects.Clear(); routines.Clear(); pendingDestroys.Clear();
			time = realtime = fixedTime = 0;
			Time.frameCount = 0; Time.deltaTime = 0; Time.timeScale = 1; Time.fixedDeltaTime = 0.02f;
			Input.Reset();
			mouseOver = lastOver = pressed = null;
			inStep = inEndOfFrame = false;
			LoadedLevels.Clear(); QuitCalled = false; OpenedUrls.Clear(); Hosts.Clear();
			GUIDriver.Reset();
			HostServices.Reset();
		}

		/// <summary>One frame: time, Start, FixedUpdate once per fixed step (Time.fixedDeltaTime) of game time the frame
		/// completes (none on some frames when they are shorter), mouse messages, Update, coroutines, animations, LateUpdate,
		/// the OnGUI passes, end-of-frame coroutines, destroys that are due, a resolution set this frame; then the frame's
		/// input flags clear.</summary>
		public static void Step(float deltaTime = 0.02f)
		{
			inStep = true;
			Time.frameCount++;
			Time.deltaTime = deltaTime * Time.timeScale;
			time += Time.deltaTime;
			realtime += deltaTime;
			StartPending();
			// Each frame runs as many FixedUpdate steps as the game time it adds needs, with no
			// upper bound, unlike the engine, which caps how much time one frame can add to the
			// fixed-step clock with Time.maximumDeltaTime; with deltaTime 1 and fixedDeltaTime
			// 0.02, this loop makes 50 FixedUpdate passes.
			for (; Time.fixedDeltaTime > 0 && fixedTime + Time.fixedDeltaTime <= time + 1e-5; fixedTime += Time.fixedDeltaTime)
				foreach (var m in Live()) if (m.started && Runs(m)) Call(m, "FixedUpdate");
			MouseMessages();
			StartPending();
			foreach (var m in Live()) if (m.started && Runs(m)) Call(m, "Update");
			foreach (var c in routines.ToArray())
			{
				if (c.done) continue;
				if (!c.owner.Alive || !c.owner.go.activeFlag) { StopRoutine(c); continue; }
				bool ready = c.kind == 0 ? Time.frameCount >= c.frame
					: c.kind == 1 ? Time.frameCount >= c.frame && time + 1e-5 >= c.until
					: c.kind == 4 && ((IYieldWait)c.waitOn).IsDone;
				if (ready) Advance(c);
			}
			foreach (var a in LiveOf<Animation>()) a.Advance(Time.deltaTime);
			foreach (var m in Live()) if (m.started && Runs(m)) Call(m, "LateUpdate");
			Visibility();
			GUIDriver.Frame();
			inEndOfFrame = true;
			foreach (var c in routines.ToArray()) if (!c.done && c.kind == 2 && c.frame <= Time.frameCount) Advance(c);
			inEndOfFrame = false;
			var due = pendingDestroys.Where(d => d.due <= time + 1e-5).ToList();
			pendingDestroys.RemoveAll(d => d.due <= time + 1e-5);
			foreach (var d in due) DestroyNow(d.obj);
			Screen.ApplyResolution();
			Input.EndFrame();
			inStep = false;
		}
		public static void Steps(int frames, float deltaTime = 0.02f) { for (int i = 0; i < frames; i++) Step(deltaTime); }
		/// <summary>Steps until the given seconds of unscaled time have passed.</summary>
		public static void Run(float seconds, float deltaTime = 0.02f) => Steps((int)Math.Ceiling(seconds / deltaTime - 1e-4), deltaTime);

		public static void SetMousePosition(float x, float y) => Input.mousePosition = new Vector3(x, y, 0);
		public static void SetMouseButton(int button, bool held) => Input.SetButton(button, held);
		/// <summary>
		/// The object under the mouse is whatever the host names here, regardless of the mouse
		/// position or of any collider, unlike the engine, which finds it by casting a ray from the
		/// camera through the mouse against colliders; it stays set across frames until changed or
		/// until Reset.
		/// </summary>
		public static void SetMouseOver(GameObject go) => mouseOver = go;
		public static void SetKey(KeyCode key, bool held) => Input.SetKey(key, held);
		public static void TypeText(string s) => Input.Type(s ?? "");
		public static void Click(GameObject go)
		{
			SetMouseOver(go);
			SetMouseButton(0, true); Step();
			SetMouseButton(0, false); Step();
		}
		/// <summary>x, y in GUI points from the top-left of the screen.</summary>
		public static void ClickGUI(float x, float y)
		{
			SetMousePosition(x, Screen.height - y);
			SetMouseButton(0, true); Step();
			SetMouseButton(0, false); Step();
		}

		/// <summary>Takes the object and all below it out of the scene (no messages) to serve as a prefab.</summary>
		public static GameObject MakePrefab(GameObject go)
		{
			foreach (var t in go.GetComponentsInChildren<Transform>(true))
			{
				t.go.prefab = true;
				objects.RemoveAll(o => ReferenceEquals(o, t.go));
				foreach (var c in routines.ToArray()) if (ReferenceEquals(c.owner.go, t.go)) StopRoutine(c);
			}
			return go;
		}

		/// <summary>OnGUI on every enabled, started behaviour of every active object (one GUI pass).</summary>
		internal static void CallOnGUI() { foreach (var m in Live()) if (m.started && Runs(m)) { GUIDriver.BeginOnGUI(); Call(m, "OnGUI"); } }

		/// <summary>Sends OnBecameVisible/OnBecameInvisible when a renderer of an active object is switched on or off
		/// (there is no culling: an enabled renderer counts as seen).</summary>
		static void Visibility()
		{
			foreach (var go in objects.ToArray())
				foreach (var r in go.components.OfType<Renderer>().ToArray())
				{
					bool seen = r.enabled && go.activeFlag && r.Alive;
					if (seen == r.visible) continue;
					r.visible = seen;
					if (go.activeFlag) go.SendMessage(seen ? "OnBecameVisible" : "OnBecameInvisible", SendMessageOptions.DontRequireReceiver);
				}
		}

		/// <summary>OnApplicationQuit on every script, as the engine sends before it quits.</summary>
		internal static void Quit()
		{
			QuitCalled = true;
			foreach (var m in Live()) if (Runs(m)) Call(m, "OnApplicationQuit");
		}

		// ---- scene and lifecycle ----
		static bool Runs(Behaviour m) => m.Alive && m.enabledFlag && m.go.activeFlag && !m.go.prefab;
		static List<MonoBehaviour> Live() => LiveOf<MonoBehaviour>();
		static List<T> LiveOf<T>() where T : Behaviour
		{
			var list = new List<T>();
			foreach (var go in objects.ToArray())
				if (go.activeFlag && go.Alive)
					foreach (var c in go.components.ToArray()) if (c is T m && m.enabledFlag && m.Alive) list.Add(m);
			return list;
		}
		static void StartPending()
		{
			foreach (var m in Live()) if (m.awakened && !m.started && Runs(m)) { m.started = true; Call(m, "Start"); }
		}
		internal static void Wake(Component c)
		{
			if (!(c is Behaviour b)) return;
			if (!b.awakened) { b.awakened = true; Call(b, "Awake"); }
			if (b.enabledFlag && b.Alive && b.go.activeFlag) Call(b, "OnEnable");
		}
		internal static void Activate(GameObject go) { foreach (var c in go.components.ToArray()) if (go.activeFlag) Wake(c); }
		internal static void Deactivate(GameObject go)
		{
			foreach (var c in go.components.ToArray())
				if (c is Behaviour b && b.awakened && b.enabledFlag) Call(b, "OnDisable");
			foreach (var r in routines.ToArray()) if (ReferenceEquals(r.owner.go, go)) StopRoutine(r);
		}

		internal static void DestroyNow(Object obj)
		{
			if (!obj) return;
			if (obj is GameObject go)
			{
				foreach (var t in go.transform.children.ToArray()) DestroyNow(t.go);
				foreach (var c in go.components.ToArray()) Unload(c);
				go.transform.SetParentRaw(null);
				go.destroyed = true;
				objects.RemoveAll(o => ReferenceEquals(o, go));
			}
			else if (obj is Transform) Debug.LogError("Can't destroy Transform component of '" + obj.name + "'. Destroy the game object instead.");
			else if (obj is Component comp) { Unload(comp); comp.go.components.RemoveAll(x => ReferenceEquals(x, comp)); }
			else obj.destroyed = true;
		}
		static void Unload(Component c)
		{
			if (c is Behaviour b && b.awakened && !c.go.prefab)
			{
				if (b.enabledFlag && c.go.activeFlag) Call(b, "OnDisable");
				Call(b, "OnDestroy");
			}
			foreach (var r in routines.ToArray()) if (ReferenceEquals(r.owner, c)) StopRoutine(r);
			c.compDestroyed = true;
		}

		// ---- messages ----
		static readonly Dictionary<(Type, string, bool), MethodInfo> methods = new Dictionary<(Type, string, bool), MethodInfo>();
		/// <summary>The script's method of that name (private too, in the script's own classes), taking one argument or none.</summary>
		internal static MethodInfo FindMethod(Type type, string name, bool withArg)
		{
			if (methods.TryGetValue((type, name, withArg), out var found)) return found;
			MethodInfo none = null, one = null;
			for (var t = type; t != null && t.Assembly != typeof(Object).Assembly && t != typeof(object); t = t.BaseType)
				foreach (var m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (m.Name != name || m.IsGenericMethod) continue;
					int n = m.GetParameters().Length;
					if (n == 0 && none == null) none = m;
					if (n == 1 && one == null) one = m;
				}
			return methods[(type, name, withArg)] = withArg ? one ?? none : none ?? one;
		}
		/// <summary>Calls the method if the script has it; a coroutine method is started. Errors are logged, as the engine did.</summary>
		internal static bool Call(object target, string name, object arg = null, bool withArg = false)
		{
			var m = FindMethod(target.GetType(), name, withArg);
			if (m == null) return false;
			try
			{
				var ps = m.GetParameters();
				object[] args = ps.Length == 0 ? null : new[] { withArg ? arg : (ps[0].ParameterType.IsValueType ? Activator.CreateInstance(ps[0].ParameterType) : null) };
				object r = m.Invoke(target, args);
				if (r is IEnumerator e && target is MonoBehaviour mb) StartRoutine(mb, e, null);
			}
			catch (TargetInvocationException ex) { Debug.LogException(ex.InnerException ?? ex); }
			catch (ArgumentException ex) { Debug.LogException(ex); }
			return true;
		}
		internal static void Send(IEnumerable<GameObject> targets, string name, object value, SendMessageOptions options)
		{
			bool received = false;
			foreach (var go in targets.ToArray())
				if (go.Alive && go.activeFlag)
					foreach (var c in go.components.ToArray())
						if (c is MonoBehaviour && c.Alive) received |= Call(c, name, value, value != null);
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + name + " has no receiver!");
		}
		/// <summary>In the engine's order: down, up (as button first) or drag, then exit, enter and over.</summary>
		static void MouseMessages()
		{
			var over = mouseOver ? mouseOver : null;
			void To(GameObject go, string m) => Send(new[] { go }, m, null, SendMessageOptions.DontRequireReceiver);
			if (Input.GetMouseButtonDown(0)) { pressed = over; if (over) To(over, "OnMouseDown"); }
			else if (!Input.GetMouseButton(0))
			{
				if (pressed)
				{
					if (ReferenceEquals(pressed, over)) To(pressed, "OnMouseUpAsButton");
					To(pressed, "OnMouseUp");
				}
				pressed = null;
			}
			else if (pressed) To(pressed, "OnMouseDrag");
			if (!ReferenceEquals(over, lastOver))
			{
				if (lastOver) To(lastOver, "OnMouseExit");
				if (over) To(over, "OnMouseEnter");
			}
			if (over) To(over, "OnMouseOver");
			lastOver = over;
		}

		// ---- coroutines ----
		internal static Coroutine StartRoutine(MonoBehaviour owner, IEnumerator e, string name)
		{
			if (e == null) return null;
			if (!owner.go.activeFlag || !owner.Alive)
			{
				Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
				return null;
			}
			var c = new Coroutine { routine = e, owner = owner, methodName = name };
			routines.Add(c);
			Advance(c);
			return c;
		}
		internal static void StopRoutine(Coroutine c) { c.done = true; routines.Remove(c); }
		static void Advance(Coroutine c)
		{
			bool more;
			try { more = c.routine.MoveNext(); }
			catch (Exception ex) { Debug.LogException(ex); more = false; }
			if (c.done) return;
			if (!more)
			{
				StopRoutine(c);
				foreach (var w in c.waiters.ToArray()) if (!w.done) Advance(w);
				return;
			}
			object y = c.routine.Current;
			c.waitOn = y;
			c.frame = Time.frameCount + 1;
			if (y is WaitForSeconds s) { c.kind = 1; c.until = time + s.seconds; }
			else if (y is WaitForEndOfFrame) { c.kind = 2; c.frame = inStep && !inEndOfFrame ? Time.frameCount : Time.frameCount + 1; }
			else if (y is Coroutine sub && !sub.done) { c.kind = 3; sub.waiters.Add(c); }
			else if (y is IYieldWait) c.kind = 4;
			else c.kind = 0;
		}

		// ---- Instantiate ----
		internal static Object Clone(Object original, Vector3? position, Quaternion? rotation)
		{
			if (!original) throw new ArgumentException("The Object you want to instantiate is null.");
			if (!(original is GameObject) && !(original is Component))
			{
				var o = original is Material mat ? new Material(mat) : (Object)CopyPlain(original);
				o.name = original.name + "(Clone)";
				return o;
			}
			var root = original is GameObject g ? g : ((Component)original).go;
			var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			var copy = CloneTree(root, map);
			foreach (var pair in map.ToArray())
				if (pair.Key is Component from && !(from is Transform)) CopyComponent(from, (Component)pair.Value, map);
			copy.name = root.name + "(Clone)";
			copy.transform.localPosition = position ?? root.transform.position;
			copy.transform.localRotation = rotation ?? root.transform.rotation;
			foreach (var t in copy.GetComponentsInChildren<Transform>(true)) if (t.go.activeFlag) Activate(t.go);
			return map[original];
		}
		static object CopyPlain(object o) => typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(o, null);
		static GameObject CloneTree(GameObject src, Dictionary<Object, Object> map)
		{
			var go = new GameObject(src.name) { tag = src.tag, layer = src.layer };
			go.activeFlag = src.activeFlag;
			map[src] = go; map[src.transform] = go.transform;
			go.transform.localRotation = src.transform.localRotation;
			go.transform.localScale = src.transform.localScale;
			go.transform.localPosition = src.transform.localPosition;
			foreach (var c in src.components)
			{
				if (c is Transform || !c.Alive) continue;
				var n = (Component)Activator.CreateInstance(c.GetType(), true);
				n.go = go;
				go.components.Add(n);
				map[c] = n;
			}
			foreach (var child in src.transform.children) CloneTree(child.go, map).transform.SetParentRaw(go.transform);
			return go;
		}
		static void CopyComponent(Component from, Component to, Dictionary<Object, Object> map)
		{
			if (from is Behaviour b) ((Behaviour)to).enabledFlag = b.enabledFlag;
			if (from is MonoBehaviour)
			{
				for (var t = from.GetType(); t != typeof(MonoBehaviour); t = t.BaseType)
					foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						if (Serialized(f))
						{
							object v = CopyValue(f.GetValue(from), f.FieldType, map, 0, out bool keep);
							if (keep) f.SetValue(to, v);
						}
			}
			else from.CopyTo(to, map);
		}
		static bool Serialized(FieldInfo f) =>
			!f.IsInitOnly && (f.Attributes & FieldAttributes.NotSerialized) == 0 && (f.IsPublic || f.IsDefined(typeof(SerializeField), false));
		/// <summary>A field value as the engine's serialisation copies it; keep is false for types it does not copy.</summary>
		static object CopyValue(object v, Type type, Dictionary<Object, Object> map, int depth, out bool keep)
		{
			keep = true;
			if (v == null || v is string || type.IsPrimitive || type.IsEnum) return v;
			if (v is Object o) return map.TryGetValue(o, out var m) ? m : o;
			if (type.IsValueType) return v;
			if (depth > 7) { keep = false; return null; }
			if (v is Array a)
			{
				var et = type.GetElementType();
				var n = Array.CreateInstance(et, a.Length);
				for (int i = 0; i < a.Length; i++) n.SetValue(CopyValue(a.GetValue(i), et, map, depth + 1, out _), i);
				return n;
			}
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
			{
				var et = type.GetGenericArguments()[0];
				var n = (IList)Activator.CreateInstance(type);
				foreach (var x in (IList)v) n.Add(CopyValue(x, et, map, depth + 1, out _));
				return n;
			}
			if (type.IsClass && (type.Attributes & TypeAttributes.Serializable) != 0 && !typeof(Delegate).IsAssignableFrom(type) && !(v is ICollection))
			{
				var n = Activator.CreateInstance(v.GetType(), true);
				foreach (var f in v.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
					if (Serialized(f)) f.SetValue(n, CopyValue(f.GetValue(v), f.FieldType, map, depth + 1, out _));
				return n;
			}
			keep = false;
			return null;
		}
		/// <summary>Engine components: every field of their own classes, references into the copied tree pointing to the copies.</summary>
		internal static void CopyAllFields(Component from, Component to, Dictionary<Object, Object> map)
		{
			for (var t = from.GetType(); t != typeof(Component) && t != typeof(Behaviour); t = t.BaseType)
				foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					object v = f.GetValue(from);
					object c = CopyValue(v, f.FieldType, map, 0, out bool keep);
					if (keep || !f.IsInitOnly) f.SetValue(to, keep ? c : v);
				}
		}

		internal static Type FindType(string name) =>
			AppDomain.CurrentDomain.GetAssemblies().SelectMany(a => { try { return a.GetTypes(); } catch (ReflectionTypeLoadException e) { return e.Types.Where(t => t != null); } })
				.FirstOrDefault(t => t.Name == name || t.FullName == name);
	}
}
