// Engine stand-in: UnityEngine.Material, a shader's named colors and texture placements as data.
using System.Collections.Generic;

namespace UnityEngine {
	public class Material : Object {
		Dictionary<string, Color> _colors = new Dictionary<string, Color>();
		Dictionary<string, Vector2> _offsets = new Dictionary<string, Vector2>();
		Dictionary<string, Vector2> _scales = new Dictionary<string, Vector2>();
		// The renderer whose own copy this is (made by Renderer.material), else null.
		internal Renderer owner;

		public Shader shader;
		public Texture mainTexture;

		public Material(Shader shader) {
			this.shader = shader;
			// Each new material starts with a white _Color whatever the shader, whereas Unity
			// takes a new material's starting values from its shader's property defaults.
			_colors["_Color"] = Color.white;
		}

		// A copy of the source's shader and properties.
		public Material(Material source) {
			shader = source.shader;
			mainTexture = source.mainTexture;
			name = source.name;
			_colors = new Dictionary<string, Color>(source._colors);
			_offsets = new Dictionary<string, Vector2>(source._offsets);
			_scales = new Dictionary<string, Vector2>(source._scales);
		}

		internal override Object CloneAsset() {
			Material copy = (Material)base.CloneAsset();
			copy._colors = new Dictionary<string, Color>(_colors);
			copy._offsets = new Dictionary<string, Vector2>(_offsets);
			copy._scales = new Dictionary<string, Vector2>(_scales);
			copy.owner = null;
			return copy;
		}

		public Color color {
			get { return GetColor("_Color"); }
			set { SetColor("_Color", value); }
		}

		public Color GetColor(string propertyName) {
			Color c;
			return _colors.TryGetValue(propertyName, out c) ? c : new Color(0f, 0f, 0f, 0f);
		}

		public void SetColor(string propertyName, Color color) {
			_colors[propertyName] = color;
		}

		public Vector2 mainTextureOffset {
			get { return GetTextureOffset("_MainTex"); }
			set { SetTextureOffset("_MainTex", value); }
		}

		public Vector2 mainTextureScale {
			get { return GetTextureScale("_MainTex"); }
			set { _scales["_MainTex"] = value; }
		}

		public Vector2 GetTextureOffset(string propertyName) {
			Vector2 v;
			return _offsets.TryGetValue(propertyName, out v) ? v : Vector2.zero;
		}

		public void SetTextureOffset(string propertyName, Vector2 offset) {
			_offsets[propertyName] = offset;
		}

		/// <summary>
		/// Private in this stub, unlike Unity, where GetTextureScale is public; an unset scale
		/// reads as (1, 1).
		/// </summary>
		Vector2 GetTextureScale(string propertyName) {
			Vector2 v;
			return _scales.TryGetValue(propertyName, out v) ? v : Vector2.one;
		}
	}
}
