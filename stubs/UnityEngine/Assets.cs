// Stand-in for part of the Unity engine: the asset types the game handles (Texture, Texture2D,
// Sprite, Material, Shader, TextAsset). Textures keep their pixels and materials their values;
// nothing is uploaded or drawn. A blank one of each stands for missing art.
using System;
using System.Collections.Generic;
using System.Text;

namespace UnityEngine {

	public enum TextureFormat {
		RGB24 = 3,
		RGBA32 = 4,
		ARGB32 = 5
	}

	public enum FilterMode {
		Point = 0,
		Bilinear = 1,
		Trilinear = 2
	}

	public class Texture : Object {
		public virtual int width { get { return 0; } }

		public virtual int height { get { return 0; } }

		public FilterMode filterMode { get; set; } = FilterMode.Bilinear;
	}

	public class Texture2D : Texture {
		readonly int w;
		readonly int h;
		// made on the first write; an unwritten texture reads as clear
		Color[] pixels;

		internal Texture2D() : this(2, 2) {}

		public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) {}

		public Texture2D(int width, int height, TextureFormat format, bool mipmap) {
			w = Math.Max(1, width);
			h = Math.Max(1, height);
		}

		public override int width { get { return w; } }

		public override int height { get { return h; } }

		// out of range reads clamp to the edge, as Unity's default wrap mode
		public Color GetPixel(int x, int y) {
			if (pixels == null) return new Color(0f, 0f, 0f, 0f);
			x = Mathf.Clamp(x, 0, w - 1);
			y = Mathf.Clamp(y, 0, h - 1);
			return pixels[x + y * w];
		}

		public void SetPixels(Color[] colors) { SetPixels(0, 0, w, h, colors); }

		public void SetPixels(int x, int y, int blockWidth, int blockHeight, Color[] colors) {
			if (x < 0 || y < 0 || x + blockWidth > w || y + blockHeight > h) throw new ArgumentException("Texture2D.SetPixels: the block is outside the texture");
			if (colors == null || colors.Length < blockWidth * blockHeight) throw new ArgumentException("Texture2D.SetPixels: too few colors");
			if (pixels == null) pixels = new Color[w * h];
			for (int row = 0; row < blockHeight; row++) {
				Array.Copy(colors, row * blockWidth, pixels, x + (y + row) * w, blockWidth);
			}
		}

		// nothing to upload
		public void Apply() {}
	}

	public class Sprite : Object {
		internal Sprite() {}

		public Texture2D texture { get; private set; }

		public Rect rect { get; private set; }

		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) {
			return new Sprite { texture = texture, rect = rect };
		}
	}

	public class Shader : Object {
		internal Shader() {}
	}

	public class Material : Object {
		Dictionary<string, Color> colors = new Dictionary<string, Color>();
		Dictionary<string, float> floats = new Dictionary<string, float>();
		Material self;

		internal Material() { self = this; }

		// a copy made by Instantiate gets values of its own
		void Own() {
			if (ReferenceEquals(self, this)) return;
			colors = new Dictionary<string, Color>(colors);
			floats = new Dictionary<string, float>(floats);
			self = this;
		}

		public Color GetColor(string name) {
			colors.TryGetValue(name, out Color value);
			return value;
		}

		public void SetColor(string name, Color value) {
			Own();
			colors[name] = value;
		}

		public float GetFloat(string name) {
			floats.TryGetValue(name, out float value);
			return value;
		}

		public void SetFloat(string name, float value) {
			Own();
			floats[name] = value;
		}
	}

	public class TextAsset : Object {
		readonly byte[] data;

		public TextAsset(string text) { data = new UTF8Encoding(false).GetBytes(text ?? ""); }

		internal TextAsset(byte[] bytes) { data = bytes ?? new byte[0]; }

		internal TextAsset() : this(new byte[0]) {}

		public byte[] bytes { get { return (byte[])data.Clone(); } }

		// read as UTF-8; a byte order mark is dropped
		public string text {
			get {
				string s = Encoding.UTF8.GetString(data);
				return s.Length > 0 && s[0] == '\uFEFF' ? s.Substring(1) : s;
			}
		}
	}
}
