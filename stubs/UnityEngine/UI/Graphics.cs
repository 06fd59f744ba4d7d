// Stand-in for UnityEngine.UI's graphics: Graphic, Image (+Type, FillMethod), RawImage and Text; they keep what the code sets, nothing is drawn.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	[RequireComponent(typeof(RectTransform))]
	public abstract class Graphic : UIBehaviour
	{
		static Material _default;
		protected Material m_Material;
		Color _color = new Color(1, 1, 1, 1);

		/// <summary>
		/// Made with a null shader in this stub, where Unity's default UI material uses the
		/// built-in UI shader.
		/// </summary>
		public static Material defaultGraphicMaterial { get { return _default ?? (_default = new Material((Shader)null) { name = "Default UI Material" }); } }

		public virtual Color color { get { return _color; } set { _color = value; } }
		/// <summary>The material set, else the shared default one.</summary>
		public virtual Material material { get { return m_Material ?? defaultGraphicMaterial; } set { m_Material = value; } }
		public RectTransform rectTransform { get { return transform as RectTransform; } }

		public CanvasRenderer canvasRenderer
		{
			get { var cr = GetComponent<CanvasRenderer>(); return cr != null ? cr : gameObject.AddComponent<CanvasRenderer>(); }
		}
	}

	public abstract class MaskableGraphic : Graphic { }

	public class Image : MaskableGraphic
	{
		public enum Type { Simple, Sliced, Tiled, Filled }
		public enum FillMethod { Horizontal, Vertical, Radial90, Radial180, Radial360 }

		Sprite _override;
		public Sprite sprite;
		public Type type;
		public FillMethod fillMethod;
		float _fill = 1f;

		/// <summary>The override when set, else sprite.</summary>
		public Sprite overrideSprite { get { return _override != null ? _override : sprite; } set { _override = value; } }
		public float fillAmount { get { return _fill; } set { _fill = Mathf.Clamp01(value); } }
	}

	public class RawImage : MaskableGraphic
	{
		public Texture texture;
	}

	public class Text : MaskableGraphic
	{
		string _text = "";
		public Font font;
		public int fontSize = 14;
		public HorizontalWrapMode horizontalOverflow;
		public VerticalWrapMode verticalOverflow;

		public virtual string text { get { return _text; } set { _text = value ?? ""; } }
	}
}
