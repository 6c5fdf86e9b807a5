// Stand-in for Unity (UnityEngine): 2D bodies, box colliders and their triggers, no real physics.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class Physics2D
    {
        private static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();

        /// <summary>
        /// Only the zero-length point test the scripts make: the collider of an active object that
        /// contains origin, the one created last where several do.
        /// </summary>
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance) =>
            new RaycastHit2D { collider = Engine.Active<Collider2D>().LastOrDefault(c => c.Contains(origin)) };

        /// <summary>Moves the bodies by their velocity, then sends OnTriggerEnter2D for each new overlap.</summary>
        internal static void Step()
        {
            foreach (Rigidbody2D body in Engine.Active<Rigidbody2D>())
                body.Step();
            List<Collider2D> colliders = Engine.Active<Collider2D>().ToList();
            var now = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < colliders.Count; i++)
            {
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    if (colliders[i].Overlaps(colliders[j]))
                        now.Add((colliders[i], colliders[j]));
                }
            }
            foreach ((Collider2D a, Collider2D b) in now.Except(touching).ToList())
            {
                Enter(a, b);
                Enter(b, a);
            }
            touching = now;
        }

        // Disabled scripts get the message too, as in Unity.
        static void Enter(Collider2D collider, Collider2D other)
        {
            foreach (MonoBehaviour script in collider.gameObject.components.OfType<MonoBehaviour>().ToList())
                Engine.Send(script, "OnTriggerEnter2D", other);
        }
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;

        public static implicit operator bool(RaycastHit2D hit) => hit.collider != null;
    }

    public abstract class Collider2D : Behaviour
    {
        internal abstract Vector2 extents { get; }

        internal bool Contains(Vector2 point) => Overlaps(transform.position, extents, point, Vector2.zero);

        internal bool Overlaps(Collider2D other) => Overlaps(transform.position, extents, other.transform.position, other.extents);

        static bool Overlaps(Vector2 a, Vector2 aExtents, Vector2 b, Vector2 bExtents) =>
            System.Math.Abs(a.x - b.x) <= aExtents.x + bExtents.x && System.Math.Abs(a.y - b.y) <= aExtents.y + bExtents.y;
    }

    /// <summary>A box of size centred on the transform's position.</summary>
    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);

        internal override Vector2 extents => size * 0.5f;
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        /// <summary>Degrees per second: the body turns its transform.up.</summary>
        public float angularVelocity;

        public void MovePosition(Vector2 position) => transform.position = position;

        internal void Step()
        {
            transform.position += (Vector3)(velocity * Time.deltaTime);
            double turn = angularVelocity * Time.deltaTime * System.Math.PI / 180;
            Vector3 up = transform.up;
            transform.up = new Vector3((float)(up.x * System.Math.Cos(turn) - up.y * System.Math.Sin(turn)), (float)(up.x * System.Math.Sin(turn) + up.y * System.Math.Cos(turn)), 0);
        }
    }
}
