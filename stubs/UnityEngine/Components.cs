// Stand-in for Unity's engine: the built-in components and assets, plain holders of their state.

namespace UnityEngine
{
	public class Texture : Object
	{
		[SerializeField] int pixelWidth;
		public Texture(int width) { pixelWidth = width; }
		public int width { get { return pixelWidth; } }
	}

	public class Material : Object
	{
		public Color color = Color.white;
		public Texture mainTexture;
		public Vector2 mainTextureOffset = new Vector2(0, 0);
		public Vector2 mainTextureScale = new Vector2(1, 1);
		public Material() { name = "Material"; }
		public Material(Material source)
		{
			name = source.name;
			color = source.color;
			mainTexture = source.mainTexture;
			mainTextureOffset = source.mainTextureOffset;
			mainTextureScale = source.mainTextureScale;
		}
		/// <summary>
		/// Names other than "_Color" are ignored here, unlike Unity, which sets whichever colour
		/// property is named.
		/// </summary>
		public void SetColor(string propertyName, Color value) { if (propertyName == "_Color") color = value; }
	}

	public class Renderer : Component
	{
		[SerializeField] bool isEnabled = true;
		[SerializeField] Material shared;
		bool ownsMaterial;
		public bool enabled { get { return isEnabled; } set { isEnabled = value; } }
		public Material sharedMaterial { get { return shared; } set { shared = value; ownsMaterial = false; } }
		/// <summary>As in Unity, the first read makes this renderer its own copy of the shared material.</summary>
		public Material material
		{
			get
			{
				if (!ownsMaterial && shared != null) { shared = new Material(shared); ownsMaterial = true; }
				return shared;
			}
			set { shared = value; ownsMaterial = false; }
		}
	}

	public class MeshRenderer : Renderer { }

	public class TextMesh : Component
	{
		public string text = "";
	}


	public class AudioClip : Object
	{
		public AudioClip(string name) { this.name = name; }
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		bool playing;
		public bool isPlaying { get { return playing; } }
		/// <summary>
		/// Nothing here ever stops playback, so isPlaying stays true after Play; in Unity it turns
		/// false when the clip ends.
		/// </summary>
		public void Play() { playing = clip != null; }
		public void PlayOneShot(AudioClip oneShot) { }
	}

	public class Camera : Behaviour { }

	public class ParticleSystem : Component
	{
		public float startLifetime = 1f;
		bool playing = true;
		public bool isPlaying { get { return playing; } }
		public void Play() { playing = true; }
		public void Stop() { playing = false; }
	}

	public class Collider : Component { }

	public class BoxCollider : Collider
	{
		public Vector3 size = Vector3.one;
	}
}
