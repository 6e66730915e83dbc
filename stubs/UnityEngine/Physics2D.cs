// A plain stand-in for the Unity engine, written from the scripts' calls: 2D colliders as
// axis-aligned shapes, overlap queries, trigger enter messages and Rigidbody2D velocity. No real
// physics: nothing blocks or pushes anything.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum ForceMode2D { Force, Impulse }

    public abstract class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Vector2 offset;

        internal abstract Shape Shape();
        internal Vector2 Center => transform.TransformPoint(offset);
        internal Vector2 Scale => new Vector2(Math.Abs(transform.lossyScale.x), Math.Abs(transform.lossyScale.y));
    }

    /// <summary>An axis-aligned box by its half size, or a circle when it has a radius.</summary>
    internal struct Shape
    {
        public Collider2D collider;
        public Vector2 center, half;
        public float radius;

        public bool Overlaps(Shape o)
        {
            if (radius > 0 && o.radius > 0) return Vector2.Distance(center, o.center) < radius + o.radius;
            if (radius > 0) return o.Overlaps(this);
            if (o.radius > 0)
            {
                float dx = Math.Max(Math.Abs(o.center.x - center.x) - half.x, 0), dy = Math.Max(Math.Abs(o.center.y - center.y) - half.y, 0);
                return dx * dx + dy * dy < o.radius * o.radius;
            }
            return Math.Abs(center.x - o.center.x) < half.x + o.half.x && Math.Abs(center.y - o.center.y) < half.y + o.half.y;
        }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);
        internal override Shape Shape() => new Shape { collider = this, center = Center, half = new Vector2(size.x * Scale.x / 2, size.y * Scale.y / 2) };
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;
        internal override Shape Shape() => new Shape { collider = this, center = Center, radius = radius * Math.Max(Scale.x, Scale.y) };
    }

    public class Rigidbody2D : Component
    {
        /// <summary>
        /// Only AddForce and scripts change this velocity, unlike Unity, where a dynamic body also
        /// falls under gravity and slows with drag.
        /// </summary>
        public Vector2 velocity;
        public float mass = 1;

        public void AddForce(Vector2 force, ForceMode2D mode = ForceMode2D.Force) =>
            velocity += force / mass * (mode == ForceMode2D.Impulse ? 1 : Time.fixedDeltaTime);
    }

    public static class Physics2D
    {
        static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();
        static List<Shape> live = new List<Shape>();
        static int liveVersion = -1;

        /// <summary>The shapes of the active colliders, worked out again after anything moved or changed.</summary>
        static List<Shape> Live()
        {
            if (liveVersion != Engine.version)
            {
                live = Engine.colliders.Where(c => !c.destroyed && c.enabled && c.gameObject.activeInHierarchy).Select(c => c.Shape()).ToList();
                liveVersion = Engine.version;
            }
            return live;
        }

        static Collider2D[] Overlap(Shape query) => Live().Where(s => s.Overlaps(query)).Select(s => s.collider).ToArray();

        public static Collider2D[] OverlapCircleAll(Vector2 point, float radius) => Overlap(new Shape { center = point, radius = radius });
        /// <summary>
        /// The angle is ignored, so the box always stays axis-aligned, unlike Unity, which rotates
        /// the query box by it.
        /// </summary>
        public static Collider2D[] OverlapBoxAll(Vector2 point, Vector2 size, float angle) => Overlap(new Shape { center = point, half = size / 2 });

        public static Collider2D OverlapBox(Vector2 point, Vector2 size, float angle, int layerMask) =>
            OverlapBoxAll(point, size, angle).FirstOrDefault(c => (layerMask & (1 << c.gameObject.layer)) != 0);

        /// <summary>Positions are always current here.</summary>
        public static void SyncTransforms() { }

        /// <summary>One physics step: bodies move by their velocity, then new trigger overlaps are reported to both sides.</summary>
        internal static void Step()
        {
            foreach (Rigidbody2D body in Engine.Objects().Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<Rigidbody2D>()))
                body.transform.position += (Vector3)(body.velocity * Time.fixedDeltaTime);
            List<Shape> shapes = Live();
            var now = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < shapes.Count; i++)
                for (int j = i + 1; j < shapes.Count; j++)
                {
                    Collider2D a = shapes[i].collider, b = shapes[j].collider;
                    // A pair is reported even when neither object has a Rigidbody2D, which Unity
                    // requires before it sends trigger messages. Only the enter message is sent
                    // here, with no stay or exit.
                    if ((a.isTrigger || b.isTrigger) && a.gameObject != b.gameObject && shapes[i].Overlaps(shapes[j])) now.Add((a, b));
                }
            foreach (var (a, b) in now.Where(pair => !touching.Contains(pair)).ToList())
            {
                foreach (MonoBehaviour script in a.gameObject.components.OfType<MonoBehaviour>().ToList()) Engine.Call(script, "OnTriggerEnter2D", b);
                foreach (MonoBehaviour script in b.gameObject.components.OfType<MonoBehaviour>().ToList()) Engine.Call(script, "OnTriggerEnter2D", a);
            }
            touching = now;
        }
    }
}
