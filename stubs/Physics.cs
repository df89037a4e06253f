// Stand-in for Unity's physics, the plainest that the game needs: rigid bodies under gravity and box colliders
// that move with their Transforms, some of them triggers. No rotation, friction or bounce.
namespace UnityEngine
{
    public class Collider : Component
    {
        public bool isTrigger;
    }

    /// <summary>
    /// An axis-aligned box of this size in world units, centred on the Transform.
    /// </summary>
    public class BoxCollider : Collider
    {
        public Vector3 size = new Vector3(1, 1, 1);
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
        private HashSet<Collider> _touching = new HashSet<Collider>();

        public void AddForce(Vector3 force) => _force += force;

        internal static void Simulate()
        {
            foreach (var body in Engine.components.OfType<Rigidbody>().ToList())
            {
                body._step();
            }
        }

        /// <summary>
        /// Moves the body one frame, pushes it out of each solid box along the axis of least overlap, and tells
        /// both sides of each contact begun or ended and of each trigger entered.
        /// </summary>
        private void _step()
        {
            if (!gameObject.activeInHierarchy)
            {
                velocity = _force = Vector3.zero;
                _touching.Clear();
                return;
            }
            var own = GetComponent<BoxCollider>();
            velocity += _force * (Time.deltaTime / mass) + new Vector3(0, -9.81f * Time.deltaTime, 0);
            _force = Vector3.zero;
            transform.position += velocity * Time.deltaTime;
            var touching = new HashSet<Collider>();
            // Solid boxes first, so that triggers see where the body ends up.
            var others = Engine.components.OfType<BoxCollider>().Where(c => c != own && c.gameObject.activeInHierarchy);
            foreach (var other in others.OrderBy(c => c.isTrigger).ToList())
            {
                var apart = transform.position - other.transform.position;
                int axis = 0;
                var overlap = Vector3.zero;
                for (int i = 0; i < 3; i++)
                {
                    overlap[i] = (own.size[i] + other.size[i]) / 2 - Math.Abs(apart[i]);
                    axis = overlap[i] < overlap[axis] ? i : axis;
                }
                if (overlap[axis] <= 0)
                {
                    continue;
                }
                touching.Add(other);
                if (!other.isTrigger)
                {
                    var push = Vector3.zero;
                    push[axis] = apart[axis] < 0 ? -overlap[axis] : overlap[axis];
                    transform.position += push;
                    velocity[axis] = 0;
                }
            }
            foreach (var other in touching.Except(_touching))
            {
                _tell(other, other.isTrigger ? "OnTriggerEnter" : "OnCollisionEnter");
            }
            foreach (var other in _touching.Except(touching).Where(c => !c.isTrigger))
            {
                _tell(other, "OnCollisionExit");
            }
            _touching = touching;
        }

        private void _tell(Collider other, string message)
        {
            bool trigger = other.isTrigger;
            gameObject.SendMessage(message, trigger ? other : new Collision { gameObject = other.gameObject });
            other.gameObject.SendMessage(message, trigger ? GetComponent<Collider>() : new Collision { gameObject = gameObject });
        }
    }
}
