// Stand-in for Unity's rendering parts (UnityEngine.CoreModule, TextRenderingModule, ParticleSystemModule,
// Physics2DModule, UIModule's Canvas): nothing is drawn; each renderer keeps the values set on it, and
// bounds and camera conversions are computed from the transforms.
using System;
using System.Linq;

namespace UnityEngine
{
    public class Texture : Object
    {
        public int width { get; protected set; }
        public int height { get; protected set; }
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
    }

    public enum RenderTextureFormat { ARGB32 = 0 }

    public class RenderTexture : Texture
    {
        /// <summary>
        /// The depth and format arguments are dropped in this stub, while Unity keeps them as the
        /// texture's depth and format properties.
        /// </summary>
        public RenderTexture(int width, int height, int depth, RenderTextureFormat format)
        {
            this.width = width;
            this.height = height;
        }
        /// <summary>Nothing is drawn, so there is no GPU memory to make or free.</summary>
        public bool Create() => true;
        public void Release() { }
    }

    public class Sprite : Object
    {
        public Rect rect { get; private set; }
        public Vector2 pivot { get; private set; }
        public float pixelsPerUnit { get; private set; }
        /// <summary>Local bounds in world units, around the pivot.</summary>
        public Bounds bounds => new Bounds(new Vector3(rect.width / 2f - pivot.x, rect.height / 2f - pivot.y) / pixelsPerUnit,
            new Vector3(rect.width, rect.height) / pixelsPerUnit);

        /// <summary>pivot is relative (0..1) to the rect, as in Unity.</summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => new Sprite
        {
            name = texture?.name ?? "",
            rect = rect,
            pivot = Vector2.Scale(pivot, rect.size),
            pixelsPerUnit = 100f
        };
    }

    public class Material : Object { }

    public class Font : Object
    {
        public Material material { get; set; }
    }

    public enum FontStyle { Normal }
    public enum TextAnchor { UpperLeft }
    public enum TextAlignment { Left }

    public class Renderer : Component
    {
        public bool enabled { get; set; } = true;
        public int sortingOrder { get; set; }
        public string sortingLayerName { get; set; } = "Default";
        public Material material { get; set; }
        /// <summary>
        /// Rotation is ignored in this stub, so only position and lossyScale shape the box, whereas
        /// Unity's world bounds enclose the renderer after rotation as well.
        /// </summary>
        public Bounds bounds => new Bounds(transform.position + Vector3.Scale(LocalBounds.center, transform.lossyScale),
            Vector3.Scale(LocalBounds.size, transform.lossyScale));
        internal virtual Bounds LocalBounds => GetComponent<TextMesh>()?.LocalBounds ?? new Bounds();
    }

    public class MeshRenderer : Renderer { }

    public class ParticleSystemRenderer : Renderer { }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
        internal override Bounds LocalBounds => sprite == null ? new Bounds() : sprite.bounds;
    }

    [RequireComponent(typeof(MeshRenderer))]
    public class TextMesh : Component
    {
        public string text { get; set; } = "";
        public Color color { get; set; } = Color.white;
        public Font font { get; set; }
        public int fontSize { get; set; }
        public FontStyle fontStyle { get; set; }
        public float characterSize { get; set; } = 1f;
        public float lineSpacing { get; set; } = 1f;
        public float offsetZ { get; set; }
        public float tabSize { get; set; } = 4f;
        public bool richText { get; set; } = true;
        public TextAnchor anchor { get; set; }
        public TextAlignment alignment { get; set; }

        /// <summary>Text size estimated at 0.1 unit per font point (13 when unset), glyphs half as wide as high.</summary>
        internal Bounds LocalBounds
        {
            get
            {
                string[] lines = (text ?? "").Split('\n');
                float lineHeight = 0.1f * (fontSize > 0 ? fontSize : 13) * characterSize;
                var size = new Vector2(lines.Max(l => l.Length) * lineHeight * 0.5f, lines.Length * lineHeight * lineSpacing);
                int a = (int)anchor;
                var center = new Vector2((1 - a % 3) * size.x / 2f, (a / 3 - 1) * size.y / 2f);
                return new Bounds(center, size);
            }
        }
    }

    public class Camera : Behaviour
    {
        /// <summary>The first enabled camera tagged "MainCamera".</summary>
        public static Camera main => (Camera)Object.FindObjectsOfType(typeof(Camera)).FirstOrDefault(c => ((Camera)c).enabled && ((Camera)c).tag == "MainCamera");
        public float orthographicSize { get; set; } = 5f;
        public RenderTexture targetTexture { get; set; }

        /// <summary>
        /// Every camera is treated here as an unrotated orthographic one, unlike Unity, where a
        /// perspective camera projects screen points through its field of view.
        /// </summary>
        private float UnitsPerPixel => 2f * orthographicSize / (targetTexture?.height ?? Screen.height);
        private Vector2 ScreenCenter => new Vector2(targetTexture?.width ?? Screen.width, targetTexture?.height ?? Screen.height) / 2f;

        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            Vector3 c = transform.position;
            Vector2 d = ((Vector2)p - ScreenCenter) * UnitsPerPixel;
            return new Vector3(c.x + d.x, c.y + d.y, c.z + p.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            Vector3 c = transform.position;
            Vector2 s = new Vector2(p.x - c.x, p.y - c.y) / UnitsPerPixel + ScreenCenter;
            return new Vector3(s.x, s.y, p.z - c.z);
        }
    }

    [RequireComponent(typeof(RectTransform))]
    public class Canvas : Behaviour { }

    public class ParticleSystem : Component
    {
        /// <summary>
        /// Play does nothing in this stub, while Unity starts the system emitting particles.
        /// </summary>
        public void Play() { }
    }

    public class Collider2D : Behaviour { }
}
