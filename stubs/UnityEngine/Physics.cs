// Stand-in for the Unity engine, which can't be had here: box colliders and a character
// controller that moves in the x-y plane and stops at the faces of other colliders.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    [System.Flags]
    public enum CollisionFlags { None = 0, CollidedSides = 1, CollidedAbove = 2, CollidedBelow = 4 }

    public class ControllerColliderHit
    {
        public Collider collider;
    }

    public class Rigidbody : Component
    {
        public bool isKinematic;
    }

    /// <summary>A box: its centre is offset from the object's position, and its size is set by the host.</summary>
    public class Collider : Component
    {
        const float Touch = 1e-4f;
        public bool enabled = true;
        public bool isTrigger;
        public Vector3 center;
        public Vector3 size = new Vector3(1, 1, 1);

        public Rigidbody attachedRigidbody { get { return GetComponent<Rigidbody>(); } }
        internal virtual Vector3 extent { get { return size; } }
        internal Vector3 min { get { return transform.position + center - extent * 0.5f; } }
        internal Vector3 max { get { return transform.position + center + extent * 0.5f; } }

        static bool Overlap(Vector3 aMin, Vector3 aMax, Vector3 bMin, Vector3 bMax, int axis)
        {
            return aMin[axis] < bMax[axis] - Touch && aMax[axis] > bMin[axis] + Touch;
        }
        internal static bool Overlap(Collider a, Collider b)
        {
            Vector3 aMin = a.min, aMax = a.max, bMin = b.min, bMax = b.max;
            return Overlap(aMin, aMax, bMin, bMax, 0) && Overlap(aMin, aMax, bMin, bMax, 1) && Overlap(aMin, aMax, bMin, bMax, 2);
        }

        /// <summary>Moves along one axis by at most delta, stopping at the face of the nearest collider in the way.</summary>
        internal float Sweep(List<Collider> others, int axis, float delta, out Collider hit)
        {
            hit = null;
            Vector3 low = min, high = max;
            foreach (var c in others)
            {
                Vector3 cLow = c.min, cHigh = c.max;
                if (!Overlap(low, high, cLow, cHigh, 1 - axis) || !Overlap(low, high, cLow, cHigh, 2)) continue;
                if (delta > 0 && high[axis] <= cLow[axis] + Touch && high[axis] + delta > cLow[axis])
                {
                    delta = cLow[axis] - high[axis];
                    hit = c;
                }
                else if (delta < 0 && low[axis] >= cHigh[axis] - Touch && low[axis] + delta < cHigh[axis])
                {
                    delta = cHigh[axis] - low[axis];
                    hit = c;
                }
            }
            return delta;
        }
    }

    public class MeshCollider : Collider { }

    public class CharacterController : Collider
    {
        public float radius = 0.5f;
        public float height = 2;
        internal override Vector3 extent { get { return new Vector3(2 * radius, height, 2 * radius); } }

        /// <summary>Moves in x, then y, stopping at any enabled non-trigger collider of another object,
        /// and sends OnControllerColliderHit for each collider that stopped it.</summary>
        public CollisionFlags Move(Vector3 motion)
        {
            var flags = CollisionFlags.None;
            var others = Host.Colliders().Where(c => c.gameObject != gameObject && !c.isTrigger).ToList();
            var hits = new List<Collider>();
            for (int axis = 0; axis < 2; axis++)
            {
                var moved = transform.position;
                moved[axis] += Sweep(others, axis, motion[axis], out var hit);
                transform.position = moved;
                if (hit == null) continue;
                hits.Add(hit);
                flags |= axis == 0 ? CollisionFlags.CollidedSides : motion.y < 0 ? CollisionFlags.CollidedBelow : CollisionFlags.CollidedAbove;
            }
            transform.position += new Vector3(0, 0, motion.z);
            foreach (var hit in hits)
                foreach (var b in gameObject.components.OfType<MonoBehaviour>().ToList())
                    Host.Call(b, "OnControllerColliderHit", new ControllerColliderHit { collider = hit });
            return flags;
        }
    }
}
