// Stand-in for the Unity engine's asset types (Texture, Texture2D, AudioClip, TextAsset, Material,
// Mesh): no art; an asset carries its name and the plain data the code reads.
namespace UnityEngine
{
	public class Texture : Object
	{
		internal int mWidth;
		internal int mHeight;

		public virtual int width { get { return mWidth; } set { mWidth = value; } }
		public virtual int height { get { return mHeight; } set { mHeight = value; } }
	}

	public class Texture2D : Texture
	{
		public Texture2D(int width, int height) { mWidth = width; mHeight = height; }
	}

	public sealed class AudioClip : Object
	{
		public float length { get; internal set; }
	}

	public class TextAsset : Object
	{
		private readonly string mText;

		public TextAsset(string text) { mText = text ?? ""; }

		public string text { get { return mText; } }
	}

	public class Material : Object
	{
		public Material(Shader shader) { this.shader = shader; }
		public Material(Material source) { shader = source.shader; mainTexture = source.mainTexture; color = source.color; mainTextureOffset = source.mainTextureOffset; name = source.name; }

		public Shader shader { get; set; }
		public Texture mainTexture { get; set; }
		public Color color { get; set; } = Color.white;
		public Vector2 mainTextureOffset { get; set; }
	}

	public sealed class Mesh : Object
	{
	}
}
