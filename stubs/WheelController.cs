// Stand-in for the WheelController wheel component of an outside vehicle asset: it holds the values
// the car scripts set and read, and finds its ground with a raycast down over springLength + radius.
using UnityEngine;

public class WheelController : MonoBehaviour
{
    public class WheelHit
    {
        public Vector3 point;
        public Collider collider;
    }
    [System.Serializable] public class Friction { public float forceCoefficient = 1; }
    public enum FrictionPresets { TarmacDry }

    public float radius = 0.3f, tireRadius = 0.3f, springLength = 0.3f;
    public float rpm, motorTorque, brakeTorque, steerAngle;
    public Friction forwardFriction = new Friction(), sideFriction = new Friction();
    public FrictionPresets preset;

    public bool isGrounded => GetGroundHit(out _);

    public bool GetGroundHit(out WheelHit hit)
    {
        hit = null;
        if (!Physics.Raycast(transform.position, -transform.up, out RaycastHit r, springLength + radius)) return false;
        hit = new WheelHit { point = r.point, collider = r.collider };
        return true;
    }

    public void SelectFrictionPreset(Friction friction, FrictionPresets preset)
    {
        friction.forceCoefficient = 1;
        this.preset = preset;
    }
}
