// Stand-in for Unity's engine (UnityEngine, UnityEngine.UI): sprites, textures, the camera, the
// screen, sound sources and UI elements. Not Unity: nothing is drawn or heard; the screen is text.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Texture2D : Object
    {
        public int width, height;

        public Texture2D(int width, int height) { this.width = width; this.height = height; }

        // Reads a PNG's size from its header; other data answers false and leaves the texture.
        public bool LoadImage(byte[] data)
        {
            // Only a PNG header is read and no pixels are decoded; Unity's LoadImage also takes
            // JPG and decodes the whole image.
            byte[] png = { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A };
            if (data.Length < 24) return false;
            for (int i = 0; i < png.Length; i++)
                if (data[i] != png[i]) return false;
            width = (data[16] << 24) | (data[17] << 16) | (data[18] << 8) | data[19];
            height = (data[20] << 24) | (data[21] << 16) | (data[22] << 8) | data[23];
            return true;
        }
    }

    public class Sprite : Object
    {
        internal Rect rect;
        internal Vector2 size;

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit)
        {
            return new Sprite { rect = rect, size = new Vector2(rect.width / pixelsPerUnit, rect.height / pixelsPerUnit) };
        }
    }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
        internal bool visible;

        public Bounds bounds
        {
            get
            {
                Vector2 size = sprite == null ? new Vector2(0, 0) : sprite.size;
                return new Bounds(transform.position, new Vector3(size.x * transform.localScale.x, size.y * transform.localScale.y, 0));
            }
        }

        internal override string Describe() { return "at " + transform.position; }
    }

    public static class Screen
    {
        /// <summary>
        /// The size is fixed at 1080 by 1920 here; in Unity it follows the real display.
        /// </summary>
        public static int width { get { return 1080; } }
        public static int height { get { return 1920; } }
    }

    public class Camera : Component
    {
        static readonly List<Camera> cameras = new List<Camera>();
        public float orthographicSize = 5;

        public Camera() { cameras.Add(this); }

        public static Camera main
        {
            get
            {
                cameras.RemoveAll(c => c.destroyed);
                // This takes the first active scene camera and ignores its tag; Unity's
                // Camera.main needs the MainCamera tag.
                return cameras.Find(c => !c.gameObject.prefab && c.gameObject.activeInHierarchy);
            }
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            float halfWidth = orthographicSize * Screen.width / Screen.height;
            Vector3 at = transform.position;
            return new Vector3(at.x + (position.x / Screen.width * 2 - 1) * halfWidth,
                at.y + (position.y / Screen.height * 2 - 1) * orthographicSize, at.z + position.z);
        }

        // After LateUpdate: OnBecameInvisible to a sprite that was in view and is not now.
        internal static void Visibility()
        {
            Camera camera = main;
            if (camera == null) return;
            Vector3 at = camera.transform.position;
            float halfHeight = camera.orthographicSize, halfWidth = halfHeight * Screen.width / Screen.height;
            foreach (GameObject g in World.objects.ToArray())
            {
                SpriteRenderer renderer = g.GetComponent<SpriteRenderer>();
                if (renderer == null) continue;
                bool was = renderer.visible;
                renderer.visible = false;
                if (g.dying || !g.activeInHierarchy) continue;
                Bounds b = renderer.bounds;
                renderer.visible = System.Math.Abs(b.center.x - at.x) <= halfWidth + b.size.x / 2
                    && System.Math.Abs(b.center.y - at.y) <= halfHeight + b.size.y / 2;
                if (was && !renderer.visible) World.SendAll(g, "OnBecameInvisible");
            }
        }
    }

    public class AudioClip : Object
    {
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip { name = name };
        }
    }

    public class AudioSource : Component
    {
        public float volume = 1;

        // There is no sound device here: the clip is played to no one.
        public void PlayOneShot(AudioClip clip) { }

        internal override string Describe() { return "volume " + volume; }
    }
}

namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text = "";

        internal override string Describe() { return "\"" + text + "\""; }
    }

    public class Image : Component
    {
        public Sprite sprite;
        public float fillAmount = 1;

        internal override string Describe()
        {
            string[] parts = { fillAmount < 1 ? "fill " + fillAmount.ToString("0.00") : null, sprite == null ? null : "sprite",
                sprite == null ? null : sprite.name, sprite == null ? null : sprite.rect.width + "x" + sprite.rect.height };
            string info = string.Join(" ", parts.Where(p => !string.IsNullOrEmpty(p)));
            return info.Length == 0 ? null : info;
        }
    }
}
