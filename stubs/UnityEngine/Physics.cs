// Stand-in for the Unity engine's physics types: no simulation. Velocities, wheel rpm and steer are
// what the host sets, trigger and collision events are sent by the host (SendMessage), and rays
// and wheels see one flat ground at y = 0. See README.md.
using System;

namespace UnityEngine
{
    [Flags]
    public enum RigidbodyConstraints { None = 0, FreezePosition = 14, FreezeRotation = 112, FreezeAll = 126 }
    public enum RigidbodyInterpolation { None, Interpolate }
    public enum CollisionDetectionMode { Discrete, ContinuousDynamic }

    public class Rigidbody : Component
    {
        public RigidbodyConstraints constraints;
        public Vector3 velocity;
        public float mass = 1;
        public RigidbodyInterpolation interpolation;
        public CollisionDetectionMode collisionDetectionMode;

        /// <summary>Changes the velocity by force / mass over one fixed step.</summary>
        public void AddForceAtPosition(Vector3 force, Vector3 position) => velocity = velocity + force * (0.02f / mass);
    }

    public class Collider : Component { }

    public class Collision
    {
        public Collision(GameObject gameObject) { this.gameObject = gameObject; }
        public GameObject gameObject { get; }
    }

    public struct RaycastHit { public Vector3 point; }
    public struct WheelHit { public Vector3 point; }

    public static class Physics
    {
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = default;
            float distance = -origin.y / direction.y * direction.magnitude;
            if (direction.y == 0 || distance < 0 || distance > maxDistance) return false;
            hitInfo.point = origin + direction * (-origin.y / direction.y);
            return true;
        }
    }

    public class WheelCollider : Collider
    {
        public float rpm, steerAngle, radius = 0.5f, suspensionDistance = 0.3f;

        public bool GetGroundHit(out WheelHit hit)
        {
            bool grounded = Physics.Raycast(transform.position, -transform.up, out RaycastHit ray, radius + suspensionDistance);
            hit = new WheelHit { point = ray.point };
            return grounded;
        }
    }
}
