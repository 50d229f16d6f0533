// Stand-in for the Unity engine (not the real engine): textures, materials and fonts; they hold
// their values and nothing is rendered.
namespace UnityEngine
{
    public class Texture : Object
    {
        internal int pixelWidth;
        internal int pixelHeight;

        public int width { get { return pixelWidth; } }
        public int height { get { return pixelHeight; } }
    }

    public class Texture2D : Texture
    {
        readonly Color[] pixels;
        public FilterMode filterMode = FilterMode.Bilinear;

        public Texture2D(int width, int height)
        {
            pixelWidth = width;
            pixelHeight = height;
            pixels = new Color[width * height];
        }

        public void SetPixel(int x, int y, Color color)
        {
            if (x >= 0 && x < pixelWidth && y >= 0 && y < pixelHeight) pixels[y * pixelWidth + x] = color;
        }

        // Nothing to upload: the pixels are kept as they were set.
        public void Apply() { }
    }

    public class Material : Object
    {
        public Color color = Color.white;
        public Texture mainTexture;
        public Vector2 mainTextureScale = new Vector2(1f, 1f);
        public Vector2 mainTextureOffset;
        public int renderQueue = 2000;
    }

    public class Font : Object
    {
        Material fontMaterial;

        public Material material
        {
            get { return fontMaterial ?? (fontMaterial = new Material()); }
            set { fontMaterial = value; }
        }
    }
}
