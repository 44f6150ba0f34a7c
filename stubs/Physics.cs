// Stand-in for the Unity engine (namespace UnityEngine), written for this project's scripts; it is
// not Unity's code. 2D physics: every collider is a circle on its object; bodies move by velocity.
using System.Linq;

namespace UnityEngine
{
    public class Collider2D : Component
    {
        public bool isTrigger;
        public float radius = 0.5f;
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
    }

    public struct RaycastHit2D
    {
        public Collider2D collider { get; internal set; }
    }

    public static class Physics2D
    {
        /// <summary>
        /// The active colliders that contain the origin: a zero direction is all the scripts cast.
        /// </summary>
        public static RaycastHit2D[] RaycastAll(Vector2 origin, Vector2 direction)
        {
            return Engine.Live<Collider2D>().Where(collider => Reaches(collider, origin, 0))
                .Select(collider => new RaycastHit2D { collider = collider }).ToArray();
        }

        public static Collider2D[] OverlapCircleAll(Vector2 point, float radius)
        {
            return Engine.Live<Collider2D>().Where(collider => Reaches(collider, point, radius)).ToArray();
        }

        internal static bool Reaches(Collider2D collider, Vector2 point, float radius)
        {
            Vector3 centre = collider.transform.position;
            float x = centre.x - point.x, y = centre.y - point.y;
            return x * x + y * y <= (collider.radius + radius) * (collider.radius + radius);
        }
    }
}
