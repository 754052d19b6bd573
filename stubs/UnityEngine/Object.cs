// Part of the stand-in for the engine's scripting API: Object, GameObject, Component, Behaviour, MonoBehaviour, coroutines.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>
	/// Imitates the engine's object model for tests: every GameObject registers in
	/// EngineHost.objects, Destroy only queues an entry in EngineHost.pendingDestroys, and Alive
	/// drives the bool conversion and ==, so a destroyed object equals null. Components reach the
	/// engine through their GameObject. Activation, AddComponent and Behaviour.enabled forward
	/// lifecycle calls to EngineHost only while the object is active, not a prefab and alive.
	/// Coroutines are records that EngineHost steps and stops.
	/// </summary>
	public class Object
	{
		static int nextId;
		readonly int id = ++nextId;
		string objName = "";
		internal bool destroyed;
		internal virtual bool Alive => !destroyed;
		public virtual string name { get => objName; set => objName = value; }

		static bool Dead(Object o) => o is null || !o.Alive;
		public static implicit operator bool(Object o) => !Dead(o);
		public static bool operator ==(Object a, Object b) => Dead(a) || Dead(b) ? Dead(a) && Dead(b) : ReferenceEquals(a, b);
		public static bool operator !=(Object a, Object b) => !(a == b);
		public override bool Equals(object o) => o is Object u ? this == u : o is null && Dead(this);
		public override int GetHashCode() => id;
		public override string ToString() => name + " (" + GetType().FullName + ")";

		/// <summary>Destroyed at the end of the frame, or t seconds of scaled time later.</summary>
		public static void Destroy(Object obj, float t) { if (!Dead(obj)) EngineHost.pendingDestroys.Add((obj, EngineHost.time + t)); }
		public static void Destroy(Object obj) => Destroy(obj, 0f);
		/// <summary>Loading a level destroys nothing here, so every object is already kept.</summary>
		public static void DontDestroyOnLoad(Object target) { }

		public static Object Instantiate(Object original) => EngineHost.Clone(original, null, null);
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) => EngineHost.Clone(original, position, rotation);

		public static Object FindObjectOfType(Type type) => FindObjectsOfType(type).FirstOrDefault();
		public static Object[] FindObjectsOfType(Type type)
		{
			var found = new List<Object>();
			foreach (var go in EngineHost.objects.ToArray())
			{
				if (!go.Alive || !go.activeFlag) continue;
				if (type.IsInstanceOfType(go)) found.Add(go);
				foreach (var c in go.components) if (type.IsInstanceOfType(c) && c.Alive) found.Add(c);
			}
			return found.ToArray();
		}
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool activeFlag = true, prefab;
		string tagName = "Untagged";
		public int layer;
		public Transform transform { get; }

		public GameObject() : this("New Game Object") { }
		public GameObject(string name)
		{
			this.name = name;
			transform = new Transform { go = this };
			components.Add(transform);
			EngineHost.objects.Add(this);
		}

		public string tag { get => tagName; set => tagName = value ?? "Untagged"; }

		/// <summary>The object's own flag (objects below keep theirs); switching it sends OnEnable/OnDisable.</summary>
		public bool active
		{
			get => activeFlag;
			set
			{
				if (activeFlag == value) return;
				activeFlag = value;
				if (prefab || !Alive) return;
				if (value) EngineHost.Activate(this); else EngineHost.Deactivate(this);
			}
		}
		public void SetActiveRecursively(bool state)
		{
			active = state;
			foreach (var c in transform.children.ToArray()) c.go.SetActiveRecursively(state);
		}

		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
		public Component AddComponent(Type type)
		{
			if (type == null || !typeof(Component).IsAssignableFrom(type) || type.IsAbstract) { Debug.LogError("AddComponent: no component type " + type); return null; }
			foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
				if (GetComponent(r.m_Type0) == null) AddComponent(r.m_Type0);
			var c = (Component)Activator.CreateInstance(type, true);
			c.go = this;
			components.Add(c);
			if (activeFlag && !prefab && Alive) EngineHost.Wake(c);
			return c;
		}

		public Component GetComponent(Type type) => components.FirstOrDefault(c => type.IsInstanceOfType(c) && c.Alive);
		public T GetComponent<T>() where T : Component => (T)GetComponent(typeof(T));
		public Component GetComponent(string type) => components.FirstOrDefault(c => c.Alive && (c.GetType().Name == type || c.GetType().FullName == type));
		public Component[] GetComponents(Type type) => components.Where(c => type.IsInstanceOfType(c) && c.Alive).ToArray();
		public T[] GetComponents<T>() where T : Component => GetComponents(typeof(T)).Cast<T>().ToArray();
		public Component GetComponentInChildren(Type type) => GetComponentsInChildren(type, false).FirstOrDefault();
		public T GetComponentInChildren<T>() where T : Component => (T)GetComponentInChildren(typeof(T));
		/// <summary>This object and all below it, depth first; objects not active are left out unless asked for.</summary>
		public Component[] GetComponentsInChildren(Type type, bool includeInactive = false)
		{
			var list = new List<Component>();
			Collect(transform, type, includeInactive, list);
			return list.ToArray();
		}
		static void Collect(Transform t, Type type, bool inactive, List<Component> list)
		{
			if (inactive || t.go.activeFlag) list.AddRange(t.go.GetComponents(type));
			foreach (var c in t.children) Collect(c, type, inactive, list);
		}
		public T[] GetComponentsInChildren<T>() where T : Component => GetComponentsInChildren<T>(false);
		public T[] GetComponentsInChildren<T>(bool includeInactive) where T : Component => GetComponentsInChildren(typeof(T), includeInactive).Cast<T>().ToArray();

		public Renderer renderer => GetComponent<Renderer>();
		public Camera camera => GetComponent<Camera>();
		public Animation animation => GetComponent<Animation>();
		public ParticleEmitter particleEmitter => GetComponent<ParticleEmitter>();
		public AudioSource audio => GetComponent<AudioSource>();

		public void SendMessage(string methodName) => SendMessage(methodName, null, SendMessageOptions.RequireReceiver);
		public void SendMessage(string methodName, object value) => SendMessage(methodName, value, SendMessageOptions.RequireReceiver);
		public void SendMessage(string methodName, SendMessageOptions options) => SendMessage(methodName, null, options);
		public void SendMessage(string methodName, object value, SendMessageOptions options) =>
			EngineHost.Send(new[] { this }, methodName, value, options);
		public void SendMessageUpwards(string methodName, SendMessageOptions options) => SendMessageUpwards(methodName, null, options);
		/// <summary>To this object and every one above it.</summary>
		public void SendMessageUpwards(string methodName, object value, SendMessageOptions options)
		{
			var list = new List<GameObject>();
			for (var t = transform; t != null; t = t.parentT) list.Add(t.go);
			EngineHost.Send(list, methodName, value, options);
		}
		/// <summary>To this object and every one below it.</summary>
		public void BroadcastMessage(string methodName, SendMessageOptions options)
		{
			var list = new List<GameObject>();
			Below(transform, list);
			EngineHost.Send(list, methodName, null, options);
		}
		static void Below(Transform t, List<GameObject> list) { list.Add(t.go); foreach (var c in t.children) Below(c, list); }

		/// <summary>First active object with this name; a path with '/' is matched against the end of the hierarchy path.</summary>
		public static GameObject Find(string name)
		{
			foreach (var go in EngineHost.objects)
			{
				if (!go.Alive || !go.activeFlag) continue;
				if (name.Contains('/'))
				{
					string path = go.transform.Path();
					if (name.StartsWith("/") ? path == name : (path == "/" + name || path.EndsWith("/" + name))) return go;
				}
				else if (go.name == name) return go;
			}
			return null;
		}
		public static GameObject FindWithTag(string tag) => FindGameObjectsWithTag(tag).FirstOrDefault();
		public static GameObject FindGameObjectWithTag(string tag) => FindWithTag(tag);
		/// <summary>
		/// An undefined tag gives an empty array here, unlike Unity, which throws for a tag that is
		/// not defined in the project.
		/// </summary>
		public static GameObject[] FindGameObjectsWithTag(string tag) =>
			EngineHost.objects.Where(g => g.Alive && g.activeFlag && g.tagName == tag).ToArray();

		/// <summary>The one primitive the scripts make, a cube: a box collider and a renderer.</summary>
		public static GameObject CreatePrimitive(PrimitiveType type)
		{
			var go = new GameObject(type.ToString());
			go.AddComponent<BoxCollider>();
			go.AddComponent<MeshRenderer>();
			return go;
		}
	}

	public class Component : Object
	{
		internal GameObject go;
		internal bool compDestroyed;
		internal override bool Alive => !compDestroyed && go != null && go.Alive;
		public GameObject gameObject => go;
		public Transform transform => go?.transform;
		public override string name { get => go?.name; set { if (go != null) go.name = value; } }
		public string tag { get => go.tag; set => go.tag = value; }

		public Renderer renderer => go.renderer;
		public Camera camera => go.camera;
		public Animation animation => go.animation;
		public ParticleEmitter particleEmitter => go.particleEmitter;
		public AudioSource audio => go.audio;

		public T GetComponent<T>() where T : Component => go.GetComponent<T>();
		public T[] GetComponents<T>() where T : Component => go.GetComponents<T>();
		public T[] GetComponentsInChildren<T>() where T : Component => go.GetComponentsInChildren<T>();
		public T[] GetComponentsInChildren<T>(bool includeInactive) where T : Component => go.GetComponentsInChildren<T>(includeInactive);

		public void SendMessage(string methodName) => go.SendMessage(methodName);
		public void SendMessage(string methodName, object value) => go.SendMessage(methodName, value);
		public void BroadcastMessage(string methodName, SendMessageOptions options) => go.BroadcastMessage(methodName, options);

		/// <summary>Copies the engine-side state into a copy made by Instantiate; script fields are copied elsewhere.</summary>
		internal virtual void CopyTo(Component copy, Dictionary<Object, Object> map) => EngineHost.CopyAllFields(this, copy, map);
	}

	public class Behaviour : Component
	{
		internal bool enabledFlag = true, awakened, started;
		public bool enabled
		{
			get => enabledFlag;
			set
			{
				if (enabledFlag == value) return;
				enabledFlag = value;
				if (awakened && Alive && go.activeFlag && !go.prefab) EngineHost.Call(this, value ? "OnEnable" : "OnDisable");
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		public Coroutine StartCoroutine(IEnumerator routine) => EngineHost.StartRoutine(this, routine, null);
		public Coroutine StartCoroutine(string methodName) => StartCoroutine(methodName, null);
		public Coroutine StartCoroutine(string methodName, object value)
		{
			var m = EngineHost.FindMethod(GetType(), methodName, value != null);
			if (m == null || !typeof(IEnumerator).IsAssignableFrom(m.ReturnType)) { Debug.LogError("Coroutine '" + methodName + "' couldn't be started!"); return null; }
			var e = (IEnumerator)m.Invoke(this, m.GetParameters().Length == 1 ? new[] { value } : null);
			return EngineHost.StartRoutine(this, e, methodName);
		}
		public void StopCoroutine(string methodName)
		{
			foreach (var c in EngineHost.routines.ToArray()) if (ReferenceEquals(c.owner, this) && c.methodName == methodName) EngineHost.StopRoutine(c);
		}
		public void StopAllCoroutines()
		{
			foreach (var c in EngineHost.routines.ToArray()) if (ReferenceEquals(c.owner, this)) EngineHost.StopRoutine(c);
		}
	}

	public class ScriptableObject : Object
	{
		public static ScriptableObject CreateInstance(string className) => CreateInstance(EngineHost.FindType(className));
		public static ScriptableObject CreateInstance(Type type)
		{
			var s = (ScriptableObject)Activator.CreateInstance(type, true);
			s.name = "";
			EngineHost.Call(s, "Awake");
			EngineHost.Call(s, "OnEnable");
			return s;
		}
	}

	public class YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public sealed class WaitForEndOfFrame : YieldInstruction { }

	public sealed class Coroutine : YieldInstruction
	{
		internal IEnumerator routine;
		internal MonoBehaviour owner;
		internal string methodName;
		internal bool done;
		internal int kind, frame;   // kind: 0 next frame, 1 seconds, 2 end of frame, 3 nested coroutine, 4 IYieldWait
		internal double until;
		internal object waitOn;
		internal readonly List<Coroutine> waiters = new List<Coroutine>();
		internal Coroutine() { }
	}

	/// <summary>Done at once: levels load here without waiting.</summary>
	public class AsyncOperation : YieldInstruction, IYieldWait
	{
		internal AsyncOperation() { }
		bool IYieldWait.IsDone => true;
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute
	{
		public Type m_Type0;
		public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
	}
	[AttributeUsage(AttributeTargets.Class)] public sealed class ExecuteInEditMode : Attribute { }
	[AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
}
