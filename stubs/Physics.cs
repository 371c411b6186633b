// Stand-in for the Unity engine, not that engine: 2D bodies that move under gravity. There is no
// collision detection; the host delivers contacts with SendMessage and a Collision2D.
using System.Linq;

namespace UnityEngine
{
    public enum ForceMode2D { Force, Impulse }

    public enum RigidbodyConstraints2D { None = 0, FreezeAll = 7 }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity { get; set; }
        public float angularVelocity { get; set; }
        public bool isKinematic { get; set; }
        public RigidbodyConstraints2D constraints { get; set; }

        public void AddForce(Vector2 force, ForceMode2D mode = ForceMode2D.Force) =>
            velocity += force * (mode == ForceMode2D.Impulse ? 1 : Time.fixedDeltaTime);

        public void MovePosition(Vector2 position) => transform.position = new Vector3(position.x, position.y, transform.position.z);
    }

    public class Collider2D : Behaviour { }

    /// <summary>A collider whose rectangle, centred on its object, Physics2D.RaycastAll tests.</summary>
    public class BoxCollider2D : Collider2D
    {
        public Vector2 size { get; set; } = new Vector2(1, 1);
    }

    public struct ContactPoint2D
    {
        public Vector2 normal { get; set; }
    }

    /// <summary>What a host hands to OnCollisionEnter2D: the other collider and how they met.</summary>
    public class Collision2D
    {
        public Collision2D(Collider2D collider, Vector2 relativeVelocity, Vector2 normal)
        {
            this.collider = collider;
            this.relativeVelocity = relativeVelocity;
            contacts = new[] { new ContactPoint2D { normal = normal } };
        }

        public Collider2D collider { get; }
        public GameObject gameObject => collider.gameObject;
        public Vector2 relativeVelocity { get; }
        public ContactPoint2D[] contacts { get; }
    }

    public struct RaycastHit2D
    {
        public Collider2D collider { get; internal set; }
        public Transform transform => collider.transform;
    }

    public static class Physics2D
    {
        public static readonly Vector2 gravity = new Vector2(0, -9.81f);
        public static bool autoSimulation = true;

        /// <summary>Moves every free body of the scene: gravity, then velocity, over one step.</summary>
        public static bool Simulate(float step)
        {
            foreach (var body in Object.FindObjectsOfType<Rigidbody2D>().Where(b => b.gameObject.activeInHierarchy && !b.isKinematic))
            {
                if (body.constraints == RigidbodyConstraints2D.FreezeAll)
                {
                    body.velocity = Vector2.zero;
                    continue;
                }
                body.velocity += gravity * step;
                body.transform.position += (Vector3)(body.velocity * step);
            }
            return true;
        }

        /// <summary>The active box colliders whose rectangle holds the origin.</summary>
        public static RaycastHit2D[] RaycastAll(Vector2 origin, Vector2 direction) =>
            Object.FindObjectsOfType<BoxCollider2D>()
                .Where(c => c.enabled && c.gameObject.activeInHierarchy && Holds(c, origin))
                .Select(c => new RaycastHit2D { collider = c }).ToArray();

        static bool Holds(BoxCollider2D box, Vector2 point)
        {
            Vector2 offset = point - (Vector2)box.transform.position;
            return System.Math.Abs(offset.x) <= box.size.x / 2 && System.Math.Abs(offset.y) <= box.size.y / 2;
        }
    }
}
