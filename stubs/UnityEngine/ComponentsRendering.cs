// Stand-in for the Unity engine (UnityEngine): renderers, materials and textures that keep their values and draw nothing.
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Textures, materials and renderers that only store values: a material keeps floats, colors,
	/// textures, offsets and scales by property name, and a name never set reads as a fixed
	/// default. Reading Renderer.material or materials replaces each shared entry with a copy from
	/// Material.Copy, named with " (Instance)". The renderer remembers each copy, and anything set
	/// through material or materials, so later reads return that same object rather than copying
	/// again.
	/// </summary>
	public enum TextureWrapMode
	{
		Repeat = 0,
		Clamp = 1
	}

	public class Texture : Object
	{
		public virtual int width { get; protected set; }
		public virtual int height { get; protected set; }
		public TextureWrapMode wrapMode { get; set; }
	}

	public class Texture2D : Texture
	{
		// Stand-in: a blank texture (what a placeholder asset is made of) has no pixels.
		public Texture2D()
		{
		}

		public Texture2D(int width, int height)
		{
			this.width = width;
			this.height = height;
		}
	}

	public class ProceduralTexture : Texture
	{
	}

	public class Sprite : Object
	{
	}

	public class Material : Object
	{
		readonly Dictionary<string, float> floats = new Dictionary<string, float>();
		readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();
		readonly Dictionary<string, Texture> textures = new Dictionary<string, Texture>();
		readonly Dictionary<string, Vector2> textureOffsets = new Dictionary<string, Vector2>();
		readonly Dictionary<string, Vector2> textureScales = new Dictionary<string, Vector2>();

		// Stand-in: a blank material, as a placeholder asset or a renderer's default material.
		public Material()
		{
		}

		public Material(Material source)
		{
			name = source.name;
			foreach (var pair in source.floats)
			{
				floats[pair.Key] = pair.Value;
			}
			foreach (var pair in source.colors)
			{
				colors[pair.Key] = pair.Value;
			}
			foreach (var pair in source.textures)
			{
				textures[pair.Key] = pair.Value;
			}
			foreach (var pair in source.textureOffsets)
			{
				textureOffsets[pair.Key] = pair.Value;
			}
			foreach (var pair in source.textureScales)
			{
				textureScales[pair.Key] = pair.Value;
			}
		}

		public Color color
		{
			get { return GetColor("_Color"); }
			set { SetColor("_Color", value); }
		}

		public Texture mainTexture
		{
			get { return GetTexture("_MainTex"); }
			set { SetTexture("_MainTex", value); }
		}

		public Vector2 mainTextureOffset
		{
			get { return GetTextureOffset("_MainTex"); }
			set { SetTextureOffset("_MainTex", value); }
		}

		public Vector2 mainTextureScale
		{
			get { return GetTextureScale("_MainTex"); }
			set { SetTextureScale("_MainTex", value); }
		}

		public void SetFloat(string propertyName, float value)
		{
			floats[propertyName] = value;
		}

		public float GetFloat(string propertyName)
		{
			float value;
			return floats.TryGetValue(propertyName, out value) ? value : 0f;
		}

		public void SetColor(string propertyName, Color color)
		{
			colors[propertyName] = color;
		}

		public Color GetColor(string propertyName)
		{
			Color value;
			return colors.TryGetValue(propertyName, out value) ? value : Color.white;
		}

		public void SetTexture(string propertyName, Texture texture)
		{
			textures[propertyName] = texture;
		}

		public Texture GetTexture(string propertyName)
		{
			Texture value;
			return textures.TryGetValue(propertyName, out value) ? value : null;
		}

		public void SetTextureOffset(string propertyName, Vector2 offset)
		{
			textureOffsets[propertyName] = offset;
		}

		public Vector2 GetTextureOffset(string propertyName)
		{
			Vector2 value;
			return textureOffsets.TryGetValue(propertyName, out value) ? value : Vector2.zero;
		}

		public void SetTextureScale(string propertyName, Vector2 scale)
		{
			textureScales[propertyName] = scale;
		}

		public Vector2 GetTextureScale(string propertyName)
		{
			Vector2 value;
			return textureScales.TryGetValue(propertyName, out value) ? value : Vector2.one;
		}

		// A copy of the same kind, for Renderer.material's per-renderer instance.
		internal virtual Material Copy()
		{
			return new Material(this);
		}
	}

	public class ProceduralMaterial : Material
	{
		readonly Dictionary<string, float> proceduralFloats = new Dictionary<string, float>();
		readonly Dictionary<string, Vector2> proceduralVectors = new Dictionary<string, Vector2>();
		readonly Dictionary<string, ProceduralTexture> generatedTextures = new Dictionary<string, ProceduralTexture>();

		// Stand-in: a blank substance material.
		public ProceduralMaterial()
		{
		}

		public ProceduralMaterial(ProceduralMaterial source) : base(source)
		{
			foreach (var pair in source.proceduralFloats)
			{
				proceduralFloats[pair.Key] = pair.Value;
			}
			foreach (var pair in source.proceduralVectors)
			{
				proceduralVectors[pair.Key] = pair.Value;
			}
		}

		public void SetProceduralFloat(string inputName, float value)
		{
			proceduralFloats[inputName] = value;
		}

		public float GetProceduralFloat(string inputName)
		{
			float value;
			return proceduralFloats.TryGetValue(inputName, out value) ? value : 0f;
		}

		// Unity takes a Vector4 here; the stand-in has no Vector4, and the game passes Vector2s.
		public void SetProceduralVector(string inputName, Vector2 inputVector)
		{
			proceduralVectors[inputName] = inputVector;
		}

		public Vector2 GetProceduralVector(string inputName)
		{
			Vector2 value;
			return proceduralVectors.TryGetValue(inputName, out value) ? value : Vector2.zero;
		}

		/// <summary>
		/// Empty in this stub: Unity regenerates the substance's textures at once, but nothing is
		/// generated here.
		/// </summary>
		public void RebuildTexturesImmediately()
		{
		}

		/// <summary>
		/// Any name gives a texture, made blank on its first request and kept by name, so repeated
		/// calls return the same object; Unity's generated textures come from the substance.
		/// </summary>
		public ProceduralTexture GetGeneratedTexture(string textureName)
		{
			ProceduralTexture texture;
			if (!generatedTextures.TryGetValue(textureName, out texture))
			{
				texture = new ProceduralTexture();
				texture.name = textureName;
				generatedTextures[textureName] = texture;
			}
			return texture;
		}

		internal override Material Copy()
		{
			return new ProceduralMaterial(this);
		}
	}

	public class Renderer : Component
	{
		Material[] shared = { new Material { name = "Default-Material" } };
		// Materials this renderer owns (made by reading material, or set through material).
		readonly HashSet<Material> instances = new HashSet<Material>();

		public bool enabled { get; set; } = true;

		public Material sharedMaterial
		{
			get { return shared.Length > 0 ? shared[0] : null; }
			set
			{
				if (shared.Length == 0)
				{
					shared = new Material[1];
				}
				shared[0] = value;
			}
		}

		// As in Unity: reading material gives this renderer its own copy of the shared material.
		public Material material
		{
			get
			{
				if (shared.Length == 0)
				{
					return null;
				}
				return Instance(0);
			}
			set
			{
				sharedMaterial = value;
				if ((object)value != null)
				{
					instances.Add(value);
				}
			}
		}

		public Material[] materials
		{
			get
			{
				var result = new Material[shared.Length];
				for (int i = 0; i < shared.Length; i++)
				{
					result[i] = Instance(i);
				}
				return result;
			}
			set
			{
				shared = value != null ? (Material[])value.Clone() : new Material[0];
				foreach (var m in shared)
				{
					if ((object)m != null)
					{
						instances.Add(m);
					}
				}
			}
		}

		Material Instance(int index)
		{
			var m = shared[index];
			if ((object)m == null || instances.Contains(m))
			{
				return m;
			}
			var copy = m.Copy();
			copy.name = m.name + " (Instance)";
			shared[index] = copy;
			instances.Add(copy);
			return copy;
		}
	}

	public class MeshRenderer : Renderer
	{
	}

	public class LineRenderer : Renderer
	{
		List<Vector3> positions = new List<Vector3> { Vector3.zero, Vector3.zero };

		public void SetPosition(int index, Vector3 position)
		{
			if (index >= 0 && index < positions.Count)
			{
				positions[index] = position;
			}
		}

		public Vector3 GetPosition(int index)
		{
			return positions[index];
		}
	}
}
