// Stand-in for the Unity engine: vectors and 2D physics bookkeeping, no motion.
using System;
using System.Linq;

namespace UnityEngine {
    public struct Vector2 {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        public static Vector2 zero => new Vector2(0, 0);
        public float magnitude => (float)Math.Sqrt(x * x + y * y);
        public static Vector2 operator +(Vector2 a, Vector2 b) => new Vector2(a.x + b.x, a.y + b.y);
        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y);
        public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
    }

    public struct Vector3 {
        public float x, y, z;
        public Vector3(float x, float y, float z = 0) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 forward => new Vector3(0, 0, 1);
        public Vector3 normalized {
            get {
                float m = (float)Math.Sqrt(x * x + y * y + z * z);
                return m > 0 ? this * (1 / m) : this;
            }
        }
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
        public static Vector3 operator *(float d, Vector3 a) => a * d;
    }

    public struct Quaternion {
        public static Quaternion identity => new Quaternion();
    }

    public static class Mathf {
        public static float Clamp(float value, float min, float max) => Math.Min(Math.Max(value, min), max);
    }

    public static class Random {
        static System.Random random = new System.Random();

        public static Vector3 insideUnitSphere {
            get {
                var v = new Vector3(Next(), Next(), Next());
                return v.x * v.x + v.y * v.y + v.z * v.z <= 1 ? v : insideUnitSphere;
            }
        }

        static float Next() => (float)random.NextDouble() * 2 - 1;
    }

    // A collider is the box of its transform's world position and scale.
    public class Collider2D : Behaviour {
        public bool isTrigger;

        internal bool Meets(Vector3 center, Vector3 size, float radius) {
            Vector3 p = transform.position, s = transform.lossyScale;
            float dx = Math.Max(Math.Abs(center.x - p.x) - (Math.Abs(s.x) + Math.Abs(size.x)) / 2, 0);
            float dy = Math.Max(Math.Abs(center.y - p.y) - (Math.Abs(s.y) + Math.Abs(size.y)) / 2, 0);
            return dx * dx + dy * dy <= radius * radius;
        }
    }

    public class Collision2D {
        public Collider2D collider;
    }

    [Flags]
    public enum RigidbodyConstraints2D { None = 0, FreezePositionX = 1, FreezePositionY = 2, FreezeRotation = 4 }

    public class Rigidbody2D : Component {
        public Vector2 velocity;
        public float gravityScale = 1f;
        public float rotation;
        public RigidbodyConstraints2D constraints;

        /// <summary>
        /// Sets the rotation at once; Unity applies MoveRotation at the next physics step.
        /// </summary>
        public void MoveRotation(float angle) => rotation = angle;
        /// <summary>
        /// Adds the force straight to velocity with no mass or time step; Unity divides by mass and
        /// applies it in the physics update.
        /// </summary>
        public void AddForce(Vector2 force) => velocity += force;
    }

    public class HingeJoint2D : Behaviour {
        public Vector2 anchor, connectedAnchor;
    }

    public struct RaycastHit2D {
        public Collider2D collider;
    }

    // The scripts cast with a zero direction, so a ray is a point test.
    public static class Physics2D {
        public static RaycastHit2D[] RaycastAll(Vector2 origin, Vector2 direction, float distance, int layerMask) =>
            Engine.Live<Collider2D>().Where(c => c.enabled && (layerMask & 1 << c.gameObject.layer) != 0 && c.Meets(origin, Vector2.zero, 0))
                .Select(c => new RaycastHit2D { collider = c }).ToArray();

        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask) =>
            RaycastAll(origin, direction, distance, layerMask).FirstOrDefault();

        public static Collider2D[] OverlapCircleAll(Vector2 point, float radius) =>
            Engine.Live<Collider2D>().Where(c => c.enabled && c.Meets(point, Vector2.zero, radius)).ToArray();
    }
}
