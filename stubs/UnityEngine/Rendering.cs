// Plain stand-in for the Unity engine (not Unity itself): renderers, materials, sprites, textures, TextMesh, Camera, particles.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Material : Object
    {
        Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>();
        public Material() { name = "Material"; }
        public void SetTextureOffset(string prop, Vector2 offset) => offsets[prop] = offset;
        public Vector2 GetTextureOffset(string prop) => offsets.TryGetValue(prop, out var v) ? v : Vector2.zero;
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material sharedMaterial = new Material();
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class MeshRenderer : Renderer { }

    public class Texture : Object
    {
        public virtual int width { get; set; }
        public virtual int height { get; set; }
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height) { this.width = width; this.height = height; name = ""; }
    }

    public class Sprite : Object
    {
        public Rect rect { get; private set; }
        public Texture2D texture { get; private set; }
        public Vector2 pivot { get; private set; }
        public float pixelsPerUnit { get; private set; }
        public static Sprite Create(Texture2D tex, Rect rect, Vector2 pivot, float pixelsPerUnit, uint extrude) =>
            new Sprite { texture = tex, rect = rect, pivot = pivot, pixelsPerUnit = pixelsPerUnit, name = tex?.name ?? "" };
        public static Sprite Create(Texture2D tex, Rect rect, Vector2 pivot, float pixelsPerUnit) => Create(tex, rect, pivot, pixelsPerUnit, 0);
        public static Sprite Create(Texture2D tex, Rect rect, Vector2 pivot) => Create(tex, rect, pivot, 100f, 0);
    }

    public class TextMesh : Component
    {
        public string text = "";
    }

    public class Camera : Behaviour
    {
        public Rect rect = new Rect(0, 0, 1, 1);

        public static Camera main
        {
            get
            {
                foreach (var go in Engine.all)
                {
                    if (!go.IsLiveScene || !go.activeInHierarchy || go.tag != "MainCamera") continue;
                    foreach (var c in go.components) if (c is Camera cam && cam.enabled && !cam._destroyed) return cam;
                }
                return null;
            }
        }
        public Vector3 ScreenToWorldPoint(Vector3 s)
        {
            var p = transform.position;
            // Fixed 60 pixels a unit around the screen centre here; Unity projects through the
            // camera's own size or field of view and its viewport.
            return new Vector3(p.x + (s.x - Screen.width / 2f) / 60f, p.y + (s.y - Screen.height / 2f) / 60f, p.z + s.z);
        }
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }
        public int playCount { get; private set; }
        /// <summary>
        /// isPlaying never turns false here; Unity's does when the system stops.
        /// </summary>
        public void Play() { isPlaying = true; playCount++; }
        internal override void OnCloned() { isPlaying = false; playCount = 0; }
    }
}
