// Plain stand-in for the Unity engine (not Unity itself): 2D/3D box colliders (trigger checks run in Engine.Step).
namespace UnityEngine
{
    public class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Vector2 offset;
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;
        internal void Box(out Vector2 center, out Vector2 half)
        {
            var s = transform.lossyScale;
            center = (Vector2)transform.position + offset;
            half = new Vector2(size.x * Mathf.Abs(s.x) / 2f, size.y * Mathf.Abs(s.y) / 2f);
        }
    }

    public class Collider : Behaviour
    {
        public bool isTrigger;
    }

    public class BoxCollider : Collider
    {
    }
}
