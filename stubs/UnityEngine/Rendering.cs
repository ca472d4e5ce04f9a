// Stand-in for the Unity engine's rendering components and assets: renderers, materials, meshes, textures, sprites, cameras, lights, particles.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using UnityEngine.Rendering;

namespace UnityEngine
{
	public class Renderer : Component
	{
		public bool enabled = true;
		public Bounds bounds;
		public LightProbeUsage lightProbeUsage;
		static readonly ConditionalWeakTable<Renderer, Material[]> own = new ConditionalWeakTable<Renderer, Material[]>();

		// Each renderer, a copy too, has six blank materials of its own (no art is loaded; the code indexes up to 5).
		public Material[] materials
		{
			get { return own.GetValue(this, r => Array.ConvertAll(new Material[6], m => new Material())); }
		}
		public Material material { get { return materials[0]; } set { materials[0] = value; } }
	}

	public class MeshRenderer : Renderer { }
	public class TrailRenderer : Renderer { }
	public class SpriteRenderer : Renderer { public Sprite sprite; }

	public class Shader : Object
	{
		public static Shader Find(string name) { return new Shader { name = name }; }
	}

	public class Material : Object
	{
		readonly Dictionary<string, object> props = new Dictionary<string, object> { { "_Color", Color.white } };
		readonly HashSet<string> keywords = new HashSet<string>();
		public Shader shader;
		public Color color { get { return (Color)props["_Color"]; } set { props["_Color"] = value; } }
		public bool HasProperty(string name) { return props.ContainsKey(name); }
		public void SetColor(string name, Color value) { props[name] = value; }
		public void SetFloat(string name, float value) { props[name] = value; }
		public void SetTexture(string name, Texture value) { props[name] = value; }
		public void SetTextureOffset(string name, Vector2 value) { props[name + "_Offset"] = value; }
		public void SetTextureScale(string name, Vector2 value) { props[name + "_Scale"] = value; }
		public void EnableKeyword(string keyword) { keywords.Add(keyword); }
	}

	public class Mesh : Object { public Bounds bounds; }

	public class MeshFilter : Component
	{
		Mesh m;
		public Mesh mesh { get { return m ?? (m = new Mesh()); } set { m = value; } }
		public Mesh sharedMesh { get { return mesh; } }
	}

	public class Texture : Object
	{
		public int width { get; protected set; }
	}

	public class Texture2D : Texture
	{
		Color[] pixels;
		public Texture2D() : this(0, 0) { }
		public Texture2D(int width, int height) { this.width = width; pixels = new Color[width * height]; }

		public Color[] GetPixels(int x, int y, int blockWidth, int blockHeight)
		{
			Color[] c = new Color[blockWidth * blockHeight];
			for (int j = 0; j < blockHeight; j++)
				Array.Copy(pixels, (y + j) * width + x, c, j * blockWidth, blockWidth);
			return c;
		}
		public void SetPixels(Color[] colors) { Array.Copy(colors, pixels, pixels.Length); }
		public void Apply() { }
	}

	public class RenderTexture : Texture
	{
		public bool isCubemap;
		public RenderTexture() { }
		public RenderTexture(int width, int height, int depth) { this.width = width; }
	}

	public class Sprite : Object
	{
		public Rect rect, textureRect;
		Texture2D tex;
		public Texture2D texture { get { return tex ?? (tex = new Texture2D()); } }
	}

	public class Camera : Behaviour
	{
		const float fieldOfView = 60f;
		public Color backgroundColor;
		public int cullingMask = -1;
		public float farClipPlane = 1000f;

		// Nothing is drawn; a render succeeds when the target is a cubemap, as the engine requires.
		public bool RenderToCubemap(RenderTexture cubemap, int faceMask) { return cubemap.isCubemap; }

		// Perspective projection through this camera onto the Screen, z = depth in front of the camera.
		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 v = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			float f = Screen.height * 0.5f / (float)Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
			return new Vector3(Screen.width * 0.5f + v.x * f / v.z, Screen.height * 0.5f + v.y * f / v.z, v.z);
		}
	}

	public class Canvas : Behaviour { }
	public class Projector : Behaviour { }
	public class Light : Behaviour { public float intensity = 1f; }
	public class LensFlare : Behaviour { public float brightness = 1f; public Color color = Color.white; }

	public class TextMesh : Component
	{
		public string text;
		public TextAlignment alignment;
		public TextAnchor anchor;
	}

	public class ParticleSystem : Component
	{
		public float emissionRate = 10f;
		public bool enableEmission = true;
	}

	public class ParticleEmitter : Component { public bool emit = true; }

	// Plays no motion; the events that a scene table declares for a clip call the methods of this object's scripts at their times, in unscaled time, while enabled.
	public class Animator : Behaviour
	{
		public string state;
		public Dictionary<string, (float time, string function, int arg)[]> clipEvents = new Dictionary<string, (float, string, int)[]>();
		float clock;

		public void Play(string stateName) { state = stateName; clock = 0f; }

		internal void Step(float dt)
		{
			if (state == null || !clipEvents.TryGetValue(state, out var events)) return;
			float from = clock;
			clock += dt;
			foreach (var e in events)
				if (e.time > from && e.time <= clock)
					foreach (MonoBehaviour m in gameObject.components.OfType<MonoBehaviour>().ToList()) EngineHost.Send(m, e.function, e.arg);
		}
	}
}
