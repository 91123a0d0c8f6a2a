// Stand-in for the Unity engine's physics types. Nothing is simulated: colliders are axis-aligned
// boxes that raycasts and linecasts test against, bodies keep the values and forces change
// velocity; the host reports touching. WheelCollider holds its values.
using System;
using System.Linq;

namespace UnityEngine
{
    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
        public Vector3 center;
        public Vector3 size = Vector3.one;
        public PhysicMaterial material;
        public Rigidbody attachedRigidbody => gameObject.GetComponent<Rigidbody>();
    }
    public class BoxCollider : Collider { }
    public class CapsuleCollider : Collider { }

    public enum PhysicMaterialCombine { Average, Minimum, Multiply, Maximum }
    public class PhysicMaterial : Object
    {
        public float dynamicFriction, staticFriction, bounciness;
        public PhysicMaterialCombine frictionCombine, bounceCombine;
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity, angularVelocity, centerOfMass;
        public float mass = 1, drag, angularDrag = 0.05f;
        public bool isKinematic, useGravity = true;

        public void AddForce(Vector3 force) { if (!isKinematic) velocity += force / mass * Time.fixedDeltaTime; }
        public void AddForceAtPosition(Vector3 force, Vector3 position)
        {
            AddForce(force);
            if (!isKinematic) angularVelocity += Vector3.Cross(position - transform.TransformPoint(centerOfMass), force) / mass * Time.fixedDeltaTime;
        }
        public void AddRelativeTorque(float x, float y, float z)
        {
            if (!isKinematic) angularVelocity += transform.rotation * new Vector3(x, y, z) / mass * Time.fixedDeltaTime;
        }
    }

    public struct RaycastHit
    {
        public Vector3 point;
        public float distance;
        public Collider collider;
        public Transform transform => collider ? collider.transform : null;
    }

    public class Collision
    {
        public Collider collider;
        public GameObject gameObject => collider ? collider.gameObject : null;
        public Transform transform => gameObject ? gameObject.transform : null;
    }

    public static class Physics
    {
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float maxDistance = float.PositiveInfinity, int layerMask = ~0)
        {
            hit = new RaycastHit { distance = float.PositiveInfinity };
            Vector3 d = direction.normalized;
            foreach (var c in Engine.Live().Where(g => g.activeInHierarchy && (layerMask & (1 << g.layer)) != 0)
                                          .SelectMany(g => g.components.OfType<Collider>()))
            {
                if (!c.enabled || c.isTrigger) continue;
                float t = Enter(c, origin, d);
                if (t >= 0 && t <= maxDistance && t < hit.distance)
                    hit = new RaycastHit { distance = t, point = origin + d * t, collider = c };
            }
            return hit.collider != null;
        }

        public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hit, int layerMask = ~0)
            => Raycast(start, end - start, out hit, (end - start).magnitude, layerMask);

        // Distance along the ray to where it enters the collider's box; -1 for a miss or a ray that
        // starts inside the box, which the engine does not report either.
        static float Enter(Collider c, Vector3 o, Vector3 d)
        {
            Vector3 min = c.transform.position + c.center - c.size / 2, max = min + c.size;
            float near = float.NegativeInfinity, far = float.PositiveInfinity;
            float[] os = { o.x, o.y, o.z }, ds = { d.x, d.y, d.z }, mins = { min.x, min.y, min.z }, maxs = { max.x, max.y, max.z };
            for (int i = 0; i < 3; i++)
            {
                if (Math.Abs(ds[i]) < 1e-9f) { if (os[i] < mins[i] || os[i] > maxs[i]) return -1; continue; }
                float a = (mins[i] - os[i]) / ds[i], b = (maxs[i] - os[i]) / ds[i];
                near = Math.Max(near, Math.Min(a, b));
                far = Math.Min(far, Math.Max(a, b));
            }
            return near <= far && near >= 0 ? near : -1;
        }
    }

    public struct WheelFrictionCurve
    {
        public float extremumSlip { get; set; }
        public float extremumValue { get; set; }
        public float asymptoteSlip { get; set; }
        public float asymptoteValue { get; set; }
        public float stiffness { get; set; }
        public override string ToString() => "{stiffness=" + stiffness.ToString("0.###", System.Globalization.CultureInfo.InvariantCulture) + "}";
    }

    public class WheelCollider : Component
    {
        public float rpm, motorTorque, brakeTorque, steerAngle, radius = 0.3f;
        public WheelFrictionCurve forwardFriction, sidewaysFriction;
    }
}
