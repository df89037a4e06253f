// Stand-in for Unity's physics: rigid bodies and colliders.
namespace UnityEngine
{
    public class Collider : Component
    {
        public bool isTrigger;
    }

    public class Collision
    {
        public GameObject gameObject;

        public Transform transform => gameObject.transform;
    }

    public class Rigidbody : Component
    {
        public float mass = 1;
        public Vector3 velocity;
        private Vector3 _force;

        public void AddForce(Vector3 force) => _force += force;
    }
}
