// Stand-in for Unity's 2D colliders (Collider2D, BoxCollider2D, CircleCollider2D, PolygonCollider2D) and
// Rigidbody2D. A collider's world shape comes from its transform's position and scale (the stand-in has no
// rotation); Physics2D answers queries over these shapes and moves the bodies.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Collider2D : Behaviour
    {
        public bool isTrigger;

        // The axis-aligned box around the collider's world shape.
        public Bounds bounds
        {
            get
            {
                List<Shape2D> shapes = WorldShapes();
                if (shapes.Count == 0) return new Bounds(transform.position, Vector3.zero);
                Vector2 min = shapes[0].min, max = shapes[0].max;
                for (int i = 1; i < shapes.Count; i++)
                {
                    min = new Vector2(Math.Min(min.x, shapes[i].min.x), Math.Min(min.y, shapes[i].min.y));
                    max = new Vector2(Math.Max(max.x, shapes[i].max.x), Math.Max(max.y, shapes[i].max.y));
                }
                Vector2 center = (min + max) * 0.5f;
                return new Bounds(new Vector3(center.x, center.y, transform.position.z), max - min);
            }
        }

        // The Rigidbody2D this collider moves with: one on its own object or the nearest one above it.
        internal Rigidbody2D attachedRigidbody
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parent)
                {
                    Rigidbody2D body = t.gameObject.GetComponent<Rigidbody2D>();
                    if (body != null) return body;
                }
                return null;
            }
        }

        internal virtual List<Shape2D> WorldShapes() { return new List<Shape2D>(); }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1f, 1f);

        internal override List<Shape2D> WorldShapes()
        {
            Vector2 scale = Physics2D.LossyScale(transform);
            Vector2 center = transform.position;
            float hx = Math.Abs(size.x * scale.x) * 0.5f, hy = Math.Abs(size.y * scale.y) * 0.5f;
            return new List<Shape2D>
            {
                Shape2D.Polygon(new[]
                {
                    new Vector2(center.x - hx, center.y - hy), new Vector2(center.x + hx, center.y - hy),
                    new Vector2(center.x + hx, center.y + hy), new Vector2(center.x - hx, center.y + hy),
                })
            };
        }
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;

        // Like Unity, the radius grows with the larger of the two scales.
        internal override List<Shape2D> WorldShapes()
        {
            Vector2 scale = Physics2D.LossyScale(transform);
            float r = radius * Math.Max(Math.Abs(scale.x), Math.Abs(scale.y));
            return new List<Shape2D> { Shape2D.Circle(transform.position, r) };
        }
    }

    public class PolygonCollider2D : Collider2D
    {
        readonly List<Vector2[]> paths = new List<Vector2[]>();

        public int pathCount
        {
            get { return paths.Count; }
            set
            {
                while (paths.Count > value) paths.RemoveAt(paths.Count - 1);
                while (paths.Count < value) paths.Add(new Vector2[0]);
            }
        }

        // Points are in the collider's local space.
        public void SetPath(int index, Vector2[] points)
        {
            paths[index] = (Vector2[])points.Clone();
        }

        internal override List<Shape2D> WorldShapes()
        {
            Vector2 scale = Physics2D.LossyScale(transform);
            Vector2 origin = transform.position;
            var shapes = new List<Shape2D>();
            foreach (Vector2[] path in paths)
            {
                if (path.Length < 3) continue;
                var world = new Vector2[path.Length];
                for (int i = 0; i < path.Length; i++)
                    world[i] = new Vector2(origin.x + path[i].x * scale.x, origin.y + path[i].y * scale.y);
                shapes.Add(Shape2D.Polygon(world));
            }
            return shapes;
        }
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float gravityScale = 1f;
        public float drag;
        public float angularDrag = 0.05f;
        public float mass = 1f;
        public bool isKinematic;

        // Force added since the last physics step; applied (and cleared) by the next one.
        internal Vector2 pendingForce;
        // The velocity of the last step before it met anything: what its collisions report.
        internal Vector2 impactVelocity;

        public Vector2 position
        {
            get { return transform.position; }
            set { transform.position = new Vector3(value.x, value.y, transform.position.z); }
        }

        public void AddForce(Vector2 force) { pendingForce += force; }
    }
}
