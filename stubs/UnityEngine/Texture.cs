// Stand-in for the engine's textures, sprites and renderers: data holders; a Texture2D keeps real pixels.
namespace UnityEngine
{
    public class Texture : Object { }

    public class Texture2D : Texture
    {
        Color[] pixels;

        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
            pixels = new Color[width * height];
        }

        public int width { get; private set; }
        public int height { get; private set; }

        /// <summary>A block of pixels, rows from the bottom, as SetPixels takes them.</summary>
        public Color[] GetPixels(int x, int y, int blockWidth, int blockHeight, int miplevel)
        {
            Color[] block = new Color[blockWidth * blockHeight];
            for (int j = 0; j < blockHeight; j++)
                for (int i = 0; i < blockWidth; i++) block[j * blockWidth + i] = pixels[(y + j) * width + x + i];
            return block;
        }

        public void SetPixels(int x, int y, int blockWidth, int blockHeight, Color[] colors, int miplevel = 0)
        {
            for (int j = 0; j < blockHeight; j++)
                for (int i = 0; i < blockWidth; i++) pixels[(y + j) * width + x + i] = colors[j * blockWidth + i];
        }

        /// <summary>Uploads to the graphics card in the engine; nothing to do here.</summary>
        public void Apply() { }
    }

    public class Sprite : Object { }

    public class Renderer : Component
    {
        Material materialValue;

        public int sortingOrder { get; set; }
        public Material material
        {
            get { return materialValue ?? (materialValue = new Material()); }
            set { materialValue = value; }
        }
    }

    public class ParticleRenderer : Renderer { }
}
