// Stand-in for the Unity engine's 2D physics. Nothing is simulated: bodies move by their velocity
// each frame (see Engine) and the host delivers the contacts. The ray test hits an active
// collider, other than an edge, whose box (position plus or minus half its scale) holds the ray.
using System.Linq;

namespace UnityEngine
{
    public enum ForceMode2D { Impulse }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public bool isKinematic;

        /// <summary>An impulse on a body of mass 1 adds to its velocity.</summary>
        public void AddForce(Vector2 force, ForceMode2D mode) => velocity += force;
    }

    public class Collider2D : Behaviour { }

    public class EdgeCollider2D : Collider2D
    {
        public Vector2[] points = new Vector2[0];
    }

    public struct ContactPoint2D
    {
        public Vector2 normal;
    }

    public class Collision2D
    {
        public GameObject gameObject;
        public ContactPoint2D[] contacts;
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
    }

    public static class Physics2D
    {
        public static RaycastHit2D GetRayIntersection(Ray ray) => new RaycastHit2D
        {
            collider = Engine.FindAll<Collider2D>().FirstOrDefault(c => c.enabled && !(c is EdgeCollider2D)
                && System.Math.Abs(ray.origin.x - c.transform.position.x) <= c.transform.localScale.x / 2
                && System.Math.Abs(ray.origin.y - c.transform.position.y) <= c.transform.localScale.y / 2)
        };
    }
}
