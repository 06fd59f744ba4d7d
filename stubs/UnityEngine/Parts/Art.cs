// Stand-in for UnityEngine's art types (Renderer, SpriteRenderer, Material, Shader, Texture, Texture2D, RenderTexture,
// Sprite, Font, TextAsset, wrap modes): blank placeholders that keep the values the code sets; nothing is drawn.
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Text;

namespace UnityEngine
{
	public class Renderer : Component
	{
		public bool enabled = true;
		public Material sharedMaterial;
		public string sortingLayerName = "Default";
		// The instance made on first use of material/materials, per renderer (a copy of a renderer makes its own).
		static readonly ConditionalWeakTable<Renderer, Material[]> _own = new ConditionalWeakTable<Renderer, Material[]>();

		/// <summary>The renderer's own material, copied from sharedMaterial on first use.</summary>
		public Material material
		{
			get { return materials[0]; }
			set { sharedMaterial = value; _own.AddOrUpdate(this, new[] { value }); }
		}

		public Material[] materials
		{
			get
			{
				Material[] own;
				if (!_own.TryGetValue(this, out own))
				{
					// The copy keeps the source material's name unchanged, whereas Unity names the
					// per-renderer instance with an added " (Instance)".
					own = new[] { sharedMaterial != null ? new Material(sharedMaterial) : new Material((Shader)null) };
					_own.Add(this, own);
					sharedMaterial = own[0];
				}
				return own;
			}
		}

		/// <summary>
		/// Visibility here depends only on the renderer being enabled and its object active; Unity
		/// reports true only when some camera actually renders it.
		/// </summary>
		public bool isVisible { get { return enabled && gameObject.activeInHierarchy; } }

		/// <summary>A unit box at the transform, scaled by it.</summary>
		public Bounds bounds
		{
			get
			{
				var p = transform.TransformPoint(new Vector3(0, 0, 0));
				var min = p;
				var max = p;
				for (int i = 0; i < 8; i++)
				{
					var w = transform.TransformPoint(new Vector3((i & 1) == 0 ? -0.5f : 0.5f, (i & 2) == 0 ? -0.5f : 0.5f, (i & 4) == 0 ? -0.5f : 0.5f));
					min = Vector3.Min(min, w);
					max = Vector3.Max(max, w);
				}
				return new Bounds((min + max) * 0.5f, max - min);
			}
		}
	}

	public sealed class SpriteRenderer : Renderer
	{
		public Sprite sprite;
	}

	public class Material : Object
	{
		public Shader shader;
		public Color color = new Color(1, 1, 1, 1);
		public Vector2 mainTextureOffset;
		readonly Dictionary<string, object> _values = new Dictionary<string, object>();

		Material() { }
		public Material(Shader shader) { this.shader = shader; name = shader != null ? shader.name : ""; }

		public Material(Material source)
		{
			shader = source.shader;
			color = source.color;
			mainTextureOffset = source.mainTextureOffset;
			foreach (var kv in source._values) _values[kv.Key] = kv.Value;
			name = source.name;
		}

		/// <summary>
		/// Always reports success and sets up nothing, whereas Unity can return false for a pass
		/// that should not be rendered.
		/// </summary>
		public bool SetPass(int pass) { return true; }
		public void SetFloat(string name, float value) { _values[name] = value; }
		public void SetInt(string name, int value) { _values[name] = value; }
		public float GetFloat(string name) { object v; return _values.TryGetValue(name, out v) ? System.Convert.ToSingle(v) : 0f; }
		public int GetInt(string name) { object v; return _values.TryGetValue(name, out v) ? System.Convert.ToInt32(v) : 0; }
	}

	public sealed class Shader : Object
	{
		Shader() { }

		/// <summary>A blank shader of that name.</summary>
		public static Shader Find(string name) { return new Shader { name = name }; }
		public static void WarmupAllShaders() { }
	}

	public class Texture : Object
	{
		internal int _width = 1, _height = 1;
		protected Texture() { }
		public virtual int width { get { return _width; } set { _width = value; } }
		public virtual int height { get { return _height; } set { _height = value; } }
	}

	public sealed class Texture2D : Texture
	{
		Texture2D() { }
		public Texture2D(int width, int height) { _width = width; _height = height; }
		/// <summary>
		/// Leaves the texture untouched, whereas Unity copies pixels from the active render target
		/// into it.
		/// </summary>
		public void ReadPixels(Rect source, int destX, int destY) { }
		public void Apply() { }
	}

	public sealed class RenderTexture : Texture
	{
		public static RenderTexture active;
		RenderTexture() { }
		public RenderTexture(int width, int height, int depth) { _width = width; _height = height; }
		/// <summary>
		/// Each call makes a fresh texture, and ReleaseTemporary does nothing; Unity reuses pooled
		/// textures between these two calls.
		/// </summary>
		public static RenderTexture GetTemporary(int width, int height) { return new RenderTexture(width, height, 0); }
		public static void ReleaseTemporary(RenderTexture temp) { }
	}

	public sealed class Sprite : Object
	{
		public Texture2D texture { get; private set; }
		public Rect rect { get; private set; }
		public Vector2 pivot { get; private set; }

		Sprite() { }

		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
		{
			return new Sprite { texture = texture, rect = rect, pivot = pivot, name = texture != null ? texture.name : "" };
		}
	}

	public sealed class Font : Object
	{
		Font() { }
		/// <summary>Host: a blank font of that name.</summary>
		public Font(string name) { this.name = name; }
	}

	public class TextAsset : Object
	{
		byte[] _bytes = new byte[0];

		public TextAsset() { }
		/// <summary>Host: an asset holding this text.</summary>
		public TextAsset(string text) { _bytes = Encoding.UTF8.GetBytes(text ?? ""); }
		/// <summary>Host: an asset holding these bytes.</summary>
		public TextAsset(byte[] bytes) { _bytes = bytes ?? new byte[0]; }

		public string text { get { return Encoding.UTF8.GetString(_bytes); } }
		public byte[] bytes { get { return _bytes; } }
		public override string ToString() { return text; }
	}

	public enum HorizontalWrapMode { Wrap, Overflow }
	public enum VerticalWrapMode { Truncate, Overflow }
}
