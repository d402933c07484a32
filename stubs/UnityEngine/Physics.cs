// Stands in for the Unity engine: physics values the host sets and reads, on flat ground at height 0 (no simulation).
namespace UnityEngine {
  public struct RaycastHit { public Vector3 point; }
  public struct WheelHit { public Vector3 point; }
  public struct JointSpring { public float spring, damper, targetPosition; }
  public struct WheelFrictionCurve { public float extremumSlip, extremumValue, asymptoteSlip, asymptoteValue, stiffness; }

  public static class Physics {
    public static bool Raycast(Vector3 _origin, Vector3 _direction, out RaycastHit _hit, float _maxDistance) {
      _hit = new RaycastHit();
      var _length = _direction.magnitude;
      if (_origin.y < 0 || _length == 0 || _direction.y >= 0) return false;
      var _distance = _origin.y * _length / -_direction.y;
      if (_distance > _maxDistance) return false;
      _hit.point = _origin + _direction * (_distance / _length);
      return true;
    }
  }

  public class Rigidbody : Component {
    public Vector3 velocity, angularVelocity, centerOfMass;
    public float drag;
    // the forces added since the host last cleared it
    public Vector3 force;
    public void AddForce(Vector3 _force) { force = force + _force; }
    /// <summary>
    /// Ignores the position, so no torque comes of it, unlike Unity.
    /// </summary>
    public void AddForceAtPosition(Vector3 _force, Vector3 _position) { force = force + _force; }
  }

  public class WheelCollider : Component {
    public float mass, radius, wheelDampingRate, suspensionDistance, forceAppPointDistance;
    public JointSpring suspensionSpring;
    public WheelFrictionCurve forwardFriction, sidewaysFriction;
    public float steerAngle, motorTorque, brakeTorque;
    // set by the host
    public float rpm;

    public bool GetGroundHit(out WheelHit _hit) {
      var _grounded = Physics.Raycast(transform.position, -transform.up, out RaycastHit _ray, suspensionDistance + radius);
      _hit = new WheelHit { point = _ray.point };
      return _grounded;
    }

    public void GetWorldPose(out Vector3 _position, out Quaternion _rotation) {
      _position = GetGroundHit(out WheelHit _hit)
        ? _hit.point + transform.up * radius
        : transform.position - transform.up * suspensionDistance;
      _rotation = transform.rotation * Quaternion.Euler(0, steerAngle, 0);
    }
  }
}
