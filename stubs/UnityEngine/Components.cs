// Stand-in for the engine's GUI and its rendering, sound, animation, particle and terrain
// components (UnityEngine). Nothing is drawn or played: members hold the values set on them.
// Not the engine; see README.md.
using System.Collections.Generic;

namespace UnityEngine
{
	public static class GUI
	{
		/// <summary>One GUI call of the frame, as the host shows it.</summary>
		public class Drawn
		{
			public string kind, text, style;
			public Rect rect;
		}

		internal static int sliderCount;
		public static GUISkin skin;

		static void Record(string kind, Rect rect, string text, string style)
		{
			Engine.Gui.Add(new Drawn { kind = kind, rect = rect, text = text, style = style });
		}

		public static void Label(Rect position, string text) { Record("label", position, text, null); }
		public static void Label(Rect position, string text, string style) { Record("label", position, text, style); }
		public static void Box(Rect position, string text) { Record("box", position, text, null); }
		public static void Box(Rect position, string text, string style) { Record("box", position, text, style); }
		public static bool Button(Rect position, string text) { return Button(position, text, null); }
		// The click goes to the first button of the frame whose rect holds it.
		public static bool Button(Rect position, string text, string style)
		{
			Record("button", position, text, style);
			if (!Engine.click.HasValue || !position.Contains(Engine.click.Value)) return false;
			Engine.click = null;
			return true;
		}
		public static string TextField(Rect position, string text, int maxLength)
		{
			if (Engine.typed != null) text = Engine.typed.Length > maxLength ? Engine.typed.Substring(0, maxLength) : Engine.typed;
			Record("textfield", position, text, null);
			return text;
		}
		public static float HorizontalSlider(Rect position, float value, float leftValue, float rightValue)
		{
			float set;
			// Unlike Unity, where a slider moves by mouse drag, a value reaches it here only from
			// Engine.Slide, keyed by its draw order within the frame.
			if (Engine.sliders.TryGetValue(sliderCount++, out set)) value = Mathf.Clamp(set, leftValue, rightValue);
			Record("slider", position, value.ToString("0.00"), null);
			return value;
		}
	}

	public enum EventType { Repaint }

	// OnGUI runs once a frame here, as the frame's repaint.
	public class Event
	{
		public EventType type;
		public static readonly Event current = new Event { type = EventType.Repaint };
	}

	public class GUISkin : Object { }
	public class Texture : Object { }
	public class AudioClip : Object { }

	public class GUIText : Behaviour
	{
		public string text;
	}

	public class GUITexture : Behaviour
	{
		public Color color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
	}

	public class Shader : Object
	{
		static readonly Dictionary<string, Shader> shaders = new Dictionary<string, Shader>();
		public static Shader Find(string name)
		{
			Shader s;
			// Any name gives a shader here, made on first request and reused after that. Unity's
			// Shader.Find gives null for a shader it does not have.
			if (!shaders.TryGetValue(name, out s)) shaders[name] = s = new Shader { name = name };
			return s;
		}
	}

	public class Material : Object
	{
		readonly Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>();
		public Color color = Color.white;
		public Texture mainTexture;
		public Shader shader;
		public Material(Shader shader) { this.shader = shader; }
		public Material(Material source)
		{
			color = source.color;
			mainTexture = source.mainTexture;
			shader = source.shader;
			foreach (var kv in source.offsets) offsets[kv.Key] = kv.Value;
		}
		public void SetTextureOffset(string propertyName, Vector2 offset) { offsets[propertyName] = offset; }
		public Vector2 GetTextureOffset(string propertyName) { Vector2 v; offsets.TryGetValue(propertyName, out v); return v; }
	}

	public class Renderer : Component
	{
		Material ownMaterial;
		public bool enabled = true;
		public Material material
		{
			get { return ownMaterial ?? (ownMaterial = new Material(Shader.Find("Diffuse"))); }
			set { ownMaterial = value; }
		}
		internal override Component CloneFor(GameObject owner)
		{
			var copy = (Renderer)base.CloneFor(owner);
			if (ownMaterial != null) copy.ownMaterial = new Material(ownMaterial);
			return copy;
		}
	}

	public enum LightRenderMode { Auto, ForcePixel, ForceVertex }

	public class Light : Behaviour
	{
		public LightRenderMode renderMode;
	}

	public class Projector : Behaviour
	{
		public Material material;
	}

	public class Camera : Behaviour
	{
		public float fieldOfView = 60f;

		// A perspective ray from the camera's transform through a screen point (y up).
		public Ray ScreenPointToRay(Vector3 position)
		{
			float tan = (float)System.Math.Tan(fieldOfView * Mathf.Deg2Rad / 2);
			float aspect = (float)Screen.width / Screen.height;
			float x = (position.x / Screen.width * 2 - 1) * tan * aspect;
			float y = (position.y / Screen.height * 2 - 1) * tan;
			return new Ray(transform.position, transform.TransformDirection(new Vector3(x, y, 1)));
		}
	}

	public static class RenderSettings
	{
		public static float fogDensity;
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f, pitch = 1f, rolloffFactor = 1f;
		public bool loop;
		public bool isPlaying { get; private set; }
		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
	}

	public class AnimationState
	{
		public float normalizedTime;
	}

	public class Animation : Behaviour
	{
		readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
		public AnimationState this[string name]
		{
			get
			{
				AnimationState s;
				if (!states.TryGetValue(name, out s)) states[name] = s = new AnimationState();
				return s;
			}
		}
	}

	public class ParticleEmitter : Component
	{
		public Vector3 worldVelocity;
		public float minSize, maxSize, minEmission, maxEmission;
		/// <summary>How many times Emit was called.</summary>
		public int emitted;
		/// <summary>
		/// Emit only counts calls here, where Unity's emits particles.
		/// </summary>
		public void Emit() { emitted++; }
	}

	public class TerrainData : Object
	{
		float[,] heights;
		public int heightmapWidth, heightmapHeight;
		public Vector3 size;
		public float[,] GetHeights(int xBase, int yBase, int width, int height)
		{
			var part = new float[height, width];
			for (int y = 0; y < height; y++)
				for (int x = 0; x < width; x++)
					part[y, x] = heights == null ? 0f : heights[yBase + y, xBase + x];
			return part;
		}
		public void SetHeights(int xBase, int yBase, float[,] values)
		{
			if (heights == null) heights = new float[heightmapHeight, heightmapWidth];
			for (int y = 0; y < values.GetLength(0); y++)
				for (int x = 0; x < values.GetLength(1); x++)
					heights[yBase + y, xBase + x] = values[y, x];
		}
	}

	public class Terrain : Behaviour
	{
		public TerrainData terrainData;
		public static Terrain activeTerrain { get { return (Terrain)FindObjectOfType(typeof(Terrain)); } }
	}
}
