// Stand-in for Unity's engine (UnityEngine): 2D physics with axis-aligned boxes, contact messages
// and raycasts. Not Unity; there is no collision response.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Collider2D : Component
    {
        public bool isTrigger;
    }

    public class BoxCollider2D : Collider2D
    {
        // Zero until set: then the sprite's size, else 1 by 1.
        public Vector2 size;

        internal Vector2 Half()
        {
            Vector2 s = size;
            if (s.x == 0 && s.y == 0)
            {
                SpriteRenderer sprite = GetComponent<SpriteRenderer>();
                s = sprite != null && sprite.sprite != null ? sprite.sprite.size : new Vector2(1, 1);
            }
            return new Vector2(s.x * transform.localScale.x / 2, s.y * transform.localScale.y / 2);
        }
    }

    public class Rigidbody2D : Component
    {
        public Vector2 position { get { return transform.position; } }

        public void MovePosition(Vector2 position)
        {
            // Moves the transform at once; Unity applies MovePosition at the next physics step.
            transform.position = new Vector3(position.x, position.y, transform.position.z);
        }
    }

    public class Collision2D
    {
        public GameObject gameObject { get; internal set; }
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
    }

    public static class LayerMask
    {
        static readonly string[] layers = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "", "Box" };

        public static int NameToLayer(string layerName) { return Array.IndexOf(layers, layerName); }

        public static int GetMask(params string[] layerNames)
        {
            int mask = 0;
            // An unknown name gives -1, and 1 << -1 sets bit 31 here; Unity leaves unknown names
            // out of the mask.
            foreach (string layerName in layerNames) mask |= 1 << NameToLayer(layerName);
            return mask;
        }
    }

    public static class Physics2D
    {
        static HashSet<(int, int)> touching = new HashSet<(int, int)>();

        static List<BoxCollider2D> Colliders()
        {
            List<BoxCollider2D> list = new List<BoxCollider2D>();
            foreach (GameObject g in World.objects)
            {
                if (g.dying || !g.activeInHierarchy) continue;
                foreach (Component c in g.components)
                    if (c is BoxCollider2D box) list.Add(box);
            }
            return list;
        }

        static bool Overlap(BoxCollider2D a, BoxCollider2D b)
        {
            Vector2 ha = a.Half(), hb = b.Half();
            Vector3 pa = a.transform.position, pb = b.transform.position;
            return Math.Abs(pa.x - pb.x) < ha.x + hb.x && Math.Abs(pa.y - pb.y) < ha.y + hb.y;
        }

        // After a fixed step: each body's collider against every other; a pair that overlaps now
        // and did not before sends OnTriggerEnter2D or OnCollisionEnter2D to both objects.
        internal static void Step()
        {
            List<BoxCollider2D> colliders = Colliders();
            HashSet<(int, int)> now = new HashSet<(int, int)>();
            List<(BoxCollider2D, BoxCollider2D)> entered = new List<(BoxCollider2D, BoxCollider2D)>();
            foreach (BoxCollider2D a in colliders)
            {
                if (a.GetComponent<Rigidbody2D>() == null) continue;
                foreach (BoxCollider2D b in colliders)
                {
                    if (b.gameObject == a.gameObject || !Overlap(a, b)) continue;
                    (int, int) key = a.id < b.id ? (a.id, b.id) : (b.id, a.id);
                    if (now.Add(key) && !touching.Contains(key)) entered.Add((a, b));
                }
            }
            touching = now;
            // Only enter messages are sent; Unity also sends Stay and Exit messages for triggers
            // and collisions.
            foreach ((BoxCollider2D a, BoxCollider2D b) in entered)
            {
                if (a.isTrigger || b.isTrigger)
                {
                    World.SendAll(a.gameObject, "OnTriggerEnter2D", b);
                    World.SendAll(b.gameObject, "OnTriggerEnter2D", a);
                }
                else
                {
                    World.SendAll(a.gameObject, "OnCollisionEnter2D", new Collision2D { gameObject = b.gameObject });
                    World.SendAll(b.gameObject, "OnCollisionEnter2D", new Collision2D { gameObject = a.gameObject });
                }
            }
        }

        internal static void Reset() { touching.Clear(); }

        // The nearest active collider on a masked layer that the segment meets or starts in.
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask)
        {
            // Only the collider is filled in; Unity's hit also carries point, normal, distance and
            // fraction.
            RaycastHit2D hit = new RaycastHit2D();
            float nearest = float.MaxValue;
            foreach (BoxCollider2D box in Colliders())
            {
                if ((layerMask & (1 << box.gameObject.layer)) == 0) continue;
                Vector2 half = box.Half();
                Vector3 centre = box.transform.position;
                float enter = 0, exit = distance;
                if (!Slab(origin.x, direction.x, centre.x - half.x, centre.x + half.x, ref enter, ref exit)
                    || !Slab(origin.y, direction.y, centre.y - half.y, centre.y + half.y, ref enter, ref exit)
                    || enter >= nearest) continue;
                nearest = enter;
                hit.collider = box;
            }
            return hit;
        }

        static bool Slab(float start, float direction, float min, float max, ref float enter, ref float exit)
        {
            if (direction == 0) return start >= min && start <= max;
            float t1 = (min - start) / direction, t2 = (max - start) / direction;
            enter = Math.Max(enter, Math.Min(t1, t2));
            exit = Math.Min(exit, Math.Max(t1, t2));
            return enter <= exit;
        }
    }
}
