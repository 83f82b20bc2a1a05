// A plain stand-in for Unity's 2D physics: boxes that fall, are blocked, touch and are queried, as the scripts use them.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public struct LayerMask
    {
        public int value;
        public static implicit operator int(LayerMask mask) => mask.value;
        public static implicit operator LayerMask(int value) => new LayerMask { value = value };
    }

    public struct Bounds
    {
        public Vector3 center, size;
    }

    public enum CapsuleDirection2D { Vertical, Horizontal }

    public class Collider2D : Component
    {
        public bool isTrigger;
        public Vector2 size = new Vector2(1, 1);
        public LayerMask excludeLayers;
        /// <summary>
        /// The size is not scaled by the transform and there is no offset, unlike Unity, whose
        /// bounds are in world space.
        /// </summary>
        public Bounds bounds => new Bounds { center = transform.position, size = size };
    }

    public class BoxCollider2D : Collider2D { }

    public class CompositeCollider2D : Collider2D { }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float gravityScale = 1;
    }

    public class Collision2D
    {
        public GameObject gameObject { get; internal set; }
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
        public static implicit operator bool(RaycastHit2D hit) => hit.collider;
    }

    public static class Physics2D
    {
        public static Vector2 gravity = new Vector2(0, -9.81f);
        internal static HashSet<(Collider2D, Collider2D)> ignored = new HashSet<(Collider2D, Collider2D)>();
        internal static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();

        static IEnumerable<Collider2D> Colliders(int layerMask = -1) =>
            Engine.Live().SelectMany(o => o.components.OfType<Collider2D>()).Where(c => (layerMask & 1 << c.gameObject.layer) != 0);

        static bool Overlap(Vector2 center, Vector2 size, Bounds b, float margin = 0) =>
            MathF.Abs(center.x - b.center.x) < (size.x + b.size.x) / 2 + margin && MathF.Abs(center.y - b.center.y) < (size.y + b.size.y) / 2 + margin;

        // A pair told to IgnoreCollision, or whose layer the other excludes, neither blocks nor touches.
        static bool Meet(Collider2D a, Collider2D b) =>
            a.gameObject != b.gameObject && !ignored.Contains((a, b)) && !ignored.Contains((b, a))
            && (a.excludeLayers & 1 << b.gameObject.layer) == 0 && (b.excludeLayers & 1 << a.gameObject.layer) == 0;

        public static Collider2D[] OverlapCircleAll(Vector2 point, float radius, int layerMask) =>
            Colliders(layerMask).Where(c =>
            {
                float dx = MathF.Max(MathF.Abs(point.x - c.bounds.center.x) - c.size.x / 2, 0), dy = MathF.Max(MathF.Abs(point.y - c.bounds.center.y) - c.size.y / 2, 0);
                return dx * dx + dy * dy <= radius * radius;
            }).ToArray();

        /// <summary>
        /// The direction and angle are ignored and the capsule is tested as a box, unlike Unity.
        /// </summary>
        public static Collider2D OverlapCapsule(Vector2 point, Vector2 size, CapsuleDirection2D direction, float angle, int layerMask) =>
            Colliders(layerMask).FirstOrDefault(c => Overlap(point, size, c.bounds));

        // Sweeps the box along the direction: the box that it passes through, from start to end.
        public static RaycastHit2D BoxCast(Vector2 origin, Vector2 size, float angle, Vector2 direction, float distance, int layerMask)
        {
            var move = direction.normalized * distance;
            var swept = new Vector2(size.x + MathF.Abs(move.x), size.y + MathF.Abs(move.y));
            // The angle is ignored, and the result is the first collider in scene order, not the
            // nearest hit. The hit carries no point, normal or distance, unlike Unity's.
            return new RaycastHit2D { collider = Colliders(layerMask).FirstOrDefault(c => Overlap(origin + move * 0.5f, swept, c.bounds)) };
        }

        public static void IgnoreCollision(Collider2D collider1, Collider2D collider2, bool ignore = true)
        {
            ignored.Remove((collider2, collider1));
            if (ignore)
            {
                ignored.Add((collider1, collider2));
            }
            else
            {
                ignored.Remove((collider1, collider2));
            }
        }

        // One step: gravity into velocity, velocity into position an axis at a time, solid colliders block; then contact messages.
        internal static void Simulate()
        {
            var all = Colliders().ToList();
            // There is one step per frame using Time.deltaTime, unlike Unity, which steps on the
            // fixed timestep.
            foreach (var body in Engine.Live().Select(o => o.GetComponent<Rigidbody2D>()).Where(b => b != null).ToList())
            {
                body.velocity += gravity * body.gravityScale * Time.deltaTime;
                var me = body.GetComponent<Collider2D>();
                for (int axis = 0; axis < 2; axis++)
                {
                    var start = body.transform.position;
                    float step = (axis == 0 ? body.velocity.x : body.velocity.y) * Time.deltaTime;
                    var p = start;
                    if (axis == 0) p.x += step; else p.y += step;
                    body.transform.position = p;
                    if (me == null || me.isTrigger)
                    {
                        continue;
                    }
                    foreach (var c in all.Where(c => !c.isTrigger && Meet(me, c) && Overlap(p, me.size, c.bounds, -0.001f) && !Overlap(start, me.size, c.bounds, -0.001f)))
                    {
                        float edge = (axis == 0 ? me.size.x + c.size.x : me.size.y + c.size.y) / 2 * MathF.Sign(step);
                        if (axis == 0)
                        {
                            p.x = c.bounds.center.x - edge;
                            body.velocity.x = 0;
                        }
                        else
                        {
                            p.y = c.bounds.center.y - edge;
                            body.velocity.y = 0;
                        }
                        body.transform.position = p;
                    }
                }
            }

            // Touching counts: pairs with at least one body, overlapping or side by side.
            var now = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < all.Count; i++)
            {
                for (int j = i + 1; j < all.Count; j++)
                {
                    var (a, b) = (all[i], all[j]);
                    if ((a.GetComponent<Rigidbody2D>() != null || b.GetComponent<Rigidbody2D>() != null) && Meet(a, b) && Overlap(a.bounds.center, a.size, b.bounds, 0.01f))
                    {
                        now.Add((a, b));
                    }
                }
            }
            foreach (var (a, b) in now.Except(touching))
            {
                Contact(a, b, "Enter");
                Contact(b, a, "Enter");
            }
            // Pairs where either collider is a trigger are dropped here, so OnTriggerExit2D is
            // never sent, unlike Unity.
            foreach (var (a, b) in touching.Except(now).Where(p => !p.Item1.isTrigger && !p.Item2.isTrigger))
            {
                Contact(a, b, "Exit");
                Contact(b, a, "Exit");
            }
            touching = now;
        }

        static void Contact(Collider2D to, Collider2D other, string phase)
        {
            if (to.isTrigger || other.isTrigger)
            {
                Engine.Send(to.gameObject, "OnTrigger" + phase + "2D", other);
            }
            else
            {
                Engine.Send(to.gameObject, "OnCollision" + phase + "2D", new Collision2D { gameObject = other.gameObject });
            }
        }
    }
}
