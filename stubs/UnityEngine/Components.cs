// Part of the stand-in for the engine's scripting API: Transform and the engine's components and assets
// (renderer, material, texture, camera, light, animation, particles, text mesh, colliders, mesh), held as state,
// and the physics ray cast against the colliders.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public sealed class Transform : Component
	{
		Vector3 lp, ls = Vector3.one;
		Quaternion lr = Quaternion.identity;
		internal Transform parentT;
		internal readonly List<Transform> children = new List<Transform>();

		public Vector3 localPosition { get => lp; set => lp = value; }
		public Quaternion localRotation { get => lr; set => lr = value; }
		public Vector3 localScale { get => ls; set => ls = value; }
		public Vector3 localEulerAngles { get => lr.eulerAngles; set => lr = Quaternion.Euler(value); }
		/// <summary>Setting it keeps the world position, rotation and (as far as it can) scale.</summary>
		public Transform parent
		{
			get => parentT;
			set
			{
				Vector3 p = position, s = lossyScale; Quaternion r = rotation;
				SetParentRaw(value);
				position = p; rotation = r;
				Vector3 ps = value != null ? value.lossyScale : Vector3.one;
				ls = new Vector3(ps.x != 0 ? s.x / ps.x : s.x, ps.y != 0 ? s.y / ps.y : s.y, ps.z != 0 ? s.z / ps.z : s.z);
			}
		}
		internal void SetParentRaw(Transform p)
		{
			parentT?.children.RemoveAll(c => ReferenceEquals(c, this));
			parentT = p;
			p?.children.Add(this);
		}
		public int childCount => children.Count;
		internal string Path() => (parentT != null ? parentT.Path() : "") + "/" + name;

		public Vector3 position
		{
			get => parentT == null ? lp : parentT.TransformPoint(lp);
			set => lp = parentT == null ? value : parentT.InverseTransformPoint(value);
		}
		public Quaternion rotation
		{
			get => parentT == null ? lr : parentT.rotation * lr;
			set => lr = parentT == null ? value : Quaternion.Inverse(parentT.rotation) * value;
		}
		public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
		public Vector3 lossyScale => parentT == null ? ls : Vector3.Scale(parentT.lossyScale, ls);
		public Vector3 forward => rotation * Vector3.forward;

		public Vector3 TransformPoint(Vector3 p)
		{
			Vector3 v = lp + lr * Vector3.Scale(ls, p);
			return parentT == null ? v : parentT.TransformPoint(v);
		}
		public Vector3 InverseTransformPoint(Vector3 p)
		{
			if (parentT != null) p = parentT.InverseTransformPoint(p);
			p = Quaternion.Inverse(lr) * (p - lp);
			return new Vector3(ls.x != 0 ? p.x / ls.x : 0, ls.y != 0 ? p.y / ls.y : 0, ls.z != 0 ? p.z / ls.z : 0);
		}
		public Vector3 TransformDirection(Vector3 d) => rotation * d;

		public void Translate(Vector3 translation, Space relativeTo = Space.Self) =>
			position += relativeTo == Space.World ? translation : TransformDirection(translation);
		public void Translate(float x, float y, float z, Space relativeTo = Space.Self) => Translate(new Vector3(x, y, z), relativeTo);
		public void Rotate(Vector3 eulerAngles, Space relativeTo = Space.Self)
		{
			var q = Quaternion.Euler(eulerAngles);
			if (relativeTo == Space.Self) lr = lr * q; else rotation = q * rotation;
		}
	}

	/// <summary>Each renderer has its own material.</summary>
	public class Renderer : Component
	{
		Material mat;
		public bool enabled = true;
		internal bool visible;
		public Material material { get => mat ??= new Material((Shader)null) { name = "Default-Diffuse" }; set => mat = value; }
		internal override void CopyTo(Component copy, Dictionary<Object, Object> map)
		{
			var r = (Renderer)copy;
			r.enabled = enabled;
			r.mat = mat != null ? new Material(mat) : null;
		}
	}
	public class MeshRenderer : Renderer { }

	public class Material : Object
	{
		readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();
		readonly Dictionary<string, float> floats = new Dictionary<string, float>();
		readonly Dictionary<string, Texture> textures = new Dictionary<string, Texture>();
		readonly Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>();
		public Material(Shader shader) { name = shader != null ? shader.name : ""; }
		public Material(Material source)
		{
			name = source.name;
			colors = new Dictionary<string, Color>(source.colors); floats = new Dictionary<string, float>(source.floats);
			textures = new Dictionary<string, Texture>(source.textures);
			offsets = new Dictionary<string, Vector2>(source.offsets);
		}
		public Color color { get => GetColor("_Color"); set => SetColor("_Color", value); }
		public Texture mainTexture { get => GetTexture("_MainTex"); set => SetTexture("_MainTex", value); }
		public void SetColor(string property, Color c) => colors[property] = c;
		/// <summary>White until set, as the shaders' colour properties start.</summary>
		public Color GetColor(string property) => colors.TryGetValue(property, out var c) ? c : Color.white;
		public void SetFloat(string property, float v) => floats[property] = v;
		public float GetFloat(string property) => floats.TryGetValue(property, out var v) ? v : 0f;
		public void SetTexture(string property, Texture t) => textures[property] = t;
		public Texture GetTexture(string property) => textures.TryGetValue(property, out var t) ? t : null;
		public void SetTextureOffset(string property, Vector2 v) => offsets[property] = v;
	}

	public sealed class Shader : Object { }

	public class Texture : Object
	{
		internal int w, h;
		public int width => w;
	}

	public sealed class Texture2D : Texture
	{
		Color[] pixels;
		public Texture2D(int width, int height) { Resize(width, height); }
		void Resize(int width, int height) { w = width; h = height; pixels = new Color[Math.Max(0, width * height)]; }
		/// <summary>
		/// Coordinates outside the texture are dropped in this stub, unlike Unity, which clamps or
		/// repeats them according to the texture's wrap mode.
		/// </summary>
		public void SetPixel(int x, int y, Color c) { if (x >= 0 && y >= 0 && x < w && y < h) pixels[y * w + x] = c; }
		/// <summary>
		/// The body is empty here, since nothing is uploaded to a graphics device, unlike Unity,
		/// where Apply copies the changed pixels to the GPU.
		/// </summary>
		public void Apply() { }
		/// <summary>Reads the size of a PNG or JPEG image; anything else leaves the engine's 8x8 placeholder and false.</summary>
		public bool LoadImage(byte[] data)
		{
			int width = 0, height = 0;
			if (data != null && data.Length >= 24 && data[0] == 0x89 && data[1] == 'P' && data[2] == 'N' && data[3] == 'G')
			{
				width = data[16] << 24 | data[17] << 16 | data[18] << 8 | data[19];
				height = data[20] << 24 | data[21] << 16 | data[22] << 8 | data[23];
			}
			else if (data != null && data.Length > 4 && data[0] == 0xFF && data[1] == 0xD8)
			{
				for (int i = 2; i + 8 < data.Length;)
				{
					if (data[i] != 0xFF) { i++; continue; }
					byte m = data[i + 1];
					if (m == 0xD8 || m == 0x01 || (m >= 0xD0 && m <= 0xD7) || m == 0xFF) { i += m == 0xFF ? 1 : 2; continue; }
					if (m >= 0xC0 && m <= 0xCF && m != 0xC4 && m != 0xC8 && m != 0xCC)
					{
						height = data[i + 5] << 8 | data[i + 6];
						width = data[i + 7] << 8 | data[i + 8];
						break;
					}
					i += 2 + (data[i + 2] << 8 | data[i + 3]);
				}
			}
			bool ok = width > 0 && height > 0;
			// Only the size is taken from the image, and Resize clears every pixel to the default
			// colour, unlike Unity, which decodes the image into the texture's pixels.
			Resize(ok ? width : 8, ok ? height : 8);
			return ok;
		}
	}

	public sealed class Camera : Behaviour
	{
		public float fieldOfView = 60, nearClipPlane = 0.3f, orthographicSize = 5;
		public bool orthographic;
		public Rect rect = new Rect(0, 0, 1, 1);
		public DepthTextureMode depthTextureMode;
		/// <summary>The first enabled camera of an active object tagged "MainCamera".</summary>
		public static Camera main => Object.FindObjectsOfType(typeof(Camera)).Cast<Camera>().FirstOrDefault(c => c.enabled && c.tag == "MainCamera");
		public float pixelWidth => Screen.width * rect.width;
		public float pixelHeight => Screen.height * rect.height;
		public Rect pixelRect => new Rect(Screen.width * rect.x, Screen.height * rect.y, pixelWidth, pixelHeight);
		public float aspect => pixelHeight > 0 ? pixelWidth / pixelHeight : 1;
		float HalfHeight(float z) => orthographic ? orthographicSize : z * Mathf.Tan(fieldOfView * Mathf.Deg2Rad / 2);

		/// <summary>Screen pixels from the bottom-left; z is the distance in front of the camera.</summary>
		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			Vector3 c = Quaternion.Inverse(transform.rotation) * (p - transform.position);
			float hh = HalfHeight(c.z), hw = hh * aspect;
			Rect pr = pixelRect;
			return new Vector3(pr.x + (c.x / hw + 1) / 2 * pr.width, pr.y + (c.y / hh + 1) / 2 * pr.height, c.z);
		}
		public Vector3 ScreenToWorldPoint(Vector3 s)
		{
			float hh = HalfHeight(s.z), hw = hh * aspect;
			Rect pr = pixelRect;
			var c = new Vector3(((s.x - pr.x) / pr.width * 2 - 1) * hw, ((s.y - pr.y) / pr.height * 2 - 1) * hh, s.z);
			return transform.position + transform.rotation * c;
		}
		public Ray ScreenPointToRay(Vector3 s)
		{
			if (orthographic) return new Ray(ScreenToWorldPoint(new Vector3(s.x, s.y, nearClipPlane)), transform.forward);
			return new Ray(transform.position, ScreenToWorldPoint(new Vector3(s.x, s.y, 1)) - transform.position);
		}
	}

	public sealed class Light : Behaviour
	{
		public float range = 10;
	}

	/// <summary>Clips as state: a played clip counts as playing for its length at its speed, then stops and rewinds.</summary>
	public sealed class Animation : Behaviour
	{
		readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
		bool autoPlayed;
		public AnimationClip clip;
		public bool playAutomatically = true;
		public AnimationState this[string name] => states.TryGetValue(name, out var s) ? s : null;
		public void AddClip(AnimationClip clip, string newName)
		{
			states[newName] = new AnimationState { clip = clip };
			if (this.clip == null) this.clip = clip;
		}
		public bool IsPlaying(string name) => this[name]?.enabled == true;
		public bool Play(string name)
		{
			var s = this[name];
			if (s == null) { Debug.LogWarning("The animation state " + name + " could not be played because it couldn't be found!"); return false; }
			foreach (var o in states.Values) if (o != s) o.Halt();
			s.enabled = true;
			return true;
		}
		internal void Advance(float dt)
		{
			if (!autoPlayed && playAutomatically && clip != null && !states.Values.Any(s => s.enabled))
				Play(states.FirstOrDefault(p => p.Value.clip == clip).Key ?? clip.name);
			autoPlayed = true;
			foreach (var s in states.Values.ToArray()) if (s.enabled) s.Advance(dt);
		}
		internal override void CopyTo(Component copy, Dictionary<Object, Object> map)
		{
			var a = (Animation)copy;
			a.clip = clip; a.playAutomatically = playAutomatically;
			foreach (var p in states) a.states[p.Key] = new AnimationState { clip = p.Value.clip, speed = p.Value.speed };
		}
	}

	public sealed class AnimationState
	{
		internal AnimationClip clip;
		internal bool enabled;
		public float time, speed = 1;
		public float length => clip != null ? clip.length : 0;
		internal void Halt() { enabled = false; time = 0; }
		internal void Advance(float dt)
		{
			time += dt * speed;
			if ((speed >= 0 && time >= length) || (speed < 0 && time <= 0)) Halt();
		}
	}

	/// <summary>A clip; its length is set where the scene's clip gave it.</summary>
	public sealed class AnimationClip : Object
	{
		public float length { get; set; }
	}

	public struct Particle
	{
		public Vector3 position, velocity;
		public float energy, size;
		public Color color;
	}

	/// <summary>Particles as state: Emit adds one; nothing moves by itself.</summary>
	public class ParticleEmitter : Component
	{
		Particle[] list = new Particle[0];
		public bool emit = true;
		public Particle[] particles { get => (Particle[])list.Clone(); set => list = value != null ? (Particle[])value.Clone() : new Particle[0]; }
		public void Emit(Vector3 pos, Vector3 velocity, float size, float energy, Color color) =>
			list = list.Append(new Particle { position = pos, velocity = velocity, size = size, energy = energy, color = color }).ToArray();
	}

	public sealed class ParticleAnimator : Component
	{
		public Color[] colorAnimation = { Color.white, Color.white, Color.white, Color.white, Color.white };
	}

	public sealed class TextMesh : Component
	{
		public string text = "";
	}

	public class Collider : Component { }
	public sealed class BoxCollider : Collider { public Vector3 size = Vector3.one; }
	public sealed class MeshCollider : Collider { public Mesh sharedMesh; public bool convex, smoothSphereCollisions; }

	public sealed class Mesh : Object { }

	/// <summary>A ray hits the nearest collider of an active object that lies ahead of its origin (one that holds the
	/// origin is not met). Each collider is an axis-aligned box centred on its transform's world position: BoxCollider.size,
	/// any other collider a unit box, times the transform's lossyScale.</summary>
	public static class Physics
	{
		public static bool Raycast(Ray ray, out RaycastHit hit)
		{
			hit = new RaycastHit();
			float nearest = float.PositiveInfinity;
			foreach (Collider c in Object.FindObjectsOfType(typeof(Collider)))
			{
				// The box ignores the transform's rotation in this stub, unlike Unity, where a
				// collider turns with its transform and a mesh collider has the shape of its mesh.
				Vector3 size = Vector3.Scale(c is BoxCollider box ? box.size : Vector3.one, c.transform.lossyScale), centre = c.transform.position;
				float[] o = { ray.origin.x - centre.x, ray.origin.y - centre.y, ray.origin.z - centre.z };
				float[] d = { ray.direction.x, ray.direction.y, ray.direction.z }, h = { Math.Abs(size.x) / 2, Math.Abs(size.y) / 2, Math.Abs(size.z) / 2 };
				float enter = float.NegativeInfinity, leave = float.PositiveInfinity;
				for (int i = 0; i < 3; i++)
				{
					if (d[i] == 0) { if (Math.Abs(o[i]) > h[i]) leave = float.NegativeInfinity; continue; }
					float t1 = (-h[i] - o[i]) / d[i], t2 = (h[i] - o[i]) / d[i];
					enter = Math.Max(enter, Math.Min(t1, t2));
					leave = Math.Min(leave, Math.Max(t1, t2));
				}
				if (enter >= 0 && enter <= leave && enter < nearest)
				{
					nearest = enter;
					hit.collider = c;
					hit.point = ray.origin + ray.direction * enter;
				}
			}
			return nearest < float.PositiveInfinity;
		}
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit) => Raycast(new Ray(origin, direction), out hit);
	}

	public static class Profiler
	{
		public static bool enabled { get; set; }
		public static string logFile { get; set; }
	}
}
