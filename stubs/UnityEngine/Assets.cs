// Stand-in for the Unity engine (UnityEngine): assets and the components that show or play them:
// Sprite, Texture, Texture2D, Shader, Material, Renderer, SpriteRenderer, MeshRenderer, TextAsset,
// Resources, AudioClip, AudioSource, Collider2D, BoxCollider2D and Camera. Nothing is drawn or heard:
// a sound or music that plays is printed.
using System;
using System.IO;

namespace UnityEngine
{
	/// <summary>Size 1 x 1 world units unless made otherwise.</summary>
	public class Sprite : Object
	{
		Vector2 m_Size = Vector2.one;

		Sprite() { }

		/// <summary>A sprite of rect's size / pixelsPerUnit world units, named after the texture.</summary>
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit = 100f)
		{
			Sprite s = new Sprite();
			s.name = texture == null ? "" : texture.name;
			s.m_Size = new Vector2(rect.width / pixelsPerUnit, rect.height / pixelsPerUnit);
			return s;
		}

		public Bounds bounds { get { return new Bounds(new Vector3(m_Size.x, m_Size.y, 0f)); } }
	}

	public class Texture : Object
	{
		public virtual int width { get; set; }
		public virtual int height { get; set; }
	}

	public enum TextureFormat { RGB24 = 3, RGBA32 = 4 }

	/// <summary>No pixels are kept: ReadPixels and Apply do nothing.</summary>
	public class Texture2D : Texture
	{
		public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) { }
		public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain)
		{
			this.width = width;
			this.height = height;
		}

		public void ReadPixels(Rect source, int destX, int destY, bool recalculateMipMaps = true) { }
		public void Apply(bool updateMipmaps = true, bool makeNoLongerReadable = false) { }
	}

	public class Shader : Object
	{
		public static Shader Find(string name) { return new Shader { name = name }; }
	}

	public class Material : Object
	{
		public Material() { }
		public Material(Shader shader) { }

		public Texture mainTexture { get; set; }
	}

	public class Renderer : Component
	{
		Material m_Material;

		public int sortingOrder { get; set; }
		/// <summary>Made on first use, as a renderer always has one.</summary>
		public Material material
		{
			get
			{
				if ((object)m_Material == null) m_Material = new Material();
				return m_Material;
			}
			set { m_Material = value; }
		}
		internal static Vector3 Abs(Vector3 v) { return new Vector3(Math.Abs(v.x), Math.Abs(v.y), Math.Abs(v.z)); }
	}

	public class MeshRenderer : Renderer { }

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite { get; set; }
		public Color color { get; set; } = Color.white;

		/// <summary>World bounds: the sprite's size times lossyScale.</summary>
		public Bounds bounds
		{
			get
			{
				Vector3 size = sprite == null ? Vector3.zero : Abs(Vector3.Scale(sprite.bounds.size, transform.lossyScale));
				return new Bounds(size);
			}
		}
	}

	public class TextAsset : Object
	{
		readonly byte[] m_Bytes;

		internal TextAsset(byte[] bytes) { m_Bytes = bytes; }

		public byte[] bytes { get { return m_Bytes; } }
	}

	public static class Resources
	{
		/// <summary>
		/// A TextAsset of AppContext.BaseDirectory/Resources/PATH.bytes (or PATH.txt) named after the
		/// file, or null.
		/// </summary>
		public static Object Load(string path)
		{
			string dir = Path.Combine(AppContext.BaseDirectory, "Resources");
			foreach (string ext in new string[] { ".bytes", ".txt" })
			{
				string file = Path.Combine(dir, path + ext);
				if (File.Exists(file))
				{
					TextAsset asset = new TextAsset(File.ReadAllBytes(file));
					asset.name = Path.GetFileName(path);
					return asset;
				}
			}
			return null;
		}
	}

	public class AudioClip : Object
	{
		AudioClip() { }

		/// <summary>A silent clip of this name.</summary>
		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
		{
			AudioClip clip = new AudioClip();
			clip.name = name;
			return clip;
		}
	}

	/// <summary>Prints "[music] CLIP" on Play and "[sound] CLIP" on PlayOneShot, unless muted.</summary>
	public class AudioSource : Behaviour
	{
		public AudioClip clip { get; set; }
		public bool loop { get; set; }
		// A looping clip that plays is heard again when mute turns off; a clip without loop
		// has no length here, so it counts as ended at once.
		private bool playing;
		private bool muted;
		public bool mute
		{
			get { return muted; }
			set
			{
				if (muted && !value && playing) EngineHost.Print("[music] " + clip.name);
				muted = value;
			}
		}

		public void Play()
		{
			if (clip == null) return;
			playing = loop;
			if (!mute) EngineHost.Print("[music] " + clip.name);
		}
		public void Stop() { playing = false; }
		public bool isPlaying { get { return playing; } }
		public void PlayOneShot(AudioClip clip, float volumeScale)
		{
			if (clip != null && !mute) EngineHost.Print("[sound] " + clip.name);
		}
	}

	public class Collider2D : Behaviour
	{
		public virtual bool OverlapPoint(Vector2 point) { return false; }
	}

	/// <summary>
	/// Hit where the point lies in the world rect: centre at the transform, size *
	/// lossyScale, edges included, rotation ignored (half turns change nothing).
	/// </summary>
	public class BoxCollider2D : Collider2D
	{
		public Vector2 size { get; set; } = Vector2.one;

		public override bool OverlapPoint(Vector2 point)
		{
			Vector3 c = transform.TransformPoint(Vector3.zero), s = transform.lossyScale;
			return Math.Abs(point.x - c.x) <= Math.Abs(size.x * s.x) / 2f + 1e-4f
				&& Math.Abs(point.y - c.y) <= Math.Abs(size.y * s.y) / 2f + 1e-4f;
		}
	}

	/// <summary>Screen point = world point.</summary>
	public class Camera : Behaviour
	{
		/// <summary>The first Camera on an active object; one is made if there is none.</summary>
		public static Camera main
		{
			get
			{
				Camera cam = Object.FindObjectOfType<Camera>();
				return cam != null ? cam : new GameObject("Main Camera").AddComponent<Camera>();
			}
		}

		public Vector3 ScreenToWorldPoint(Vector3 position) { return position; }
	}
}
