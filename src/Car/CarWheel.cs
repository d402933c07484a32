/*
 * Drives a wheel mesh from the WheelCollider on its parent on each physics step: it spins the mesh
 * by rpm, turns it to the steer angle and places it on the ground.
 */
using UnityEngine;

namespace Assets.Source.Modules.Car {
  public class CarWheel : MonoBehaviour {
    public WheelCollider wheelCollider;

    public void Awake() {
      initObjects();
    }

    public void FixedUpdate() {
      syncWheels();
    }

    void initObjects() {
      this.wheelCollider = transform.parent.GetComponent<WheelCollider>();
    }

    void syncWheels() {
      syncRotation();
      syncAngles();
      syncPositions();
    }

    void syncRotation() {
      // wheel rotation syncing
      transform.Rotate((wheelCollider.rpm / 60) * 360 * Time.deltaTime, 0, 0);
    }

    void syncAngles() {
      // wheel steering syncing
      transform.localEulerAngles = new Vector3(transform.localEulerAngles.x, wheelCollider.steerAngle - transform.localEulerAngles.z, transform.localEulerAngles.z);
    }

    void syncPositions() {
      RaycastHit _hit;
      Vector3 _wheelPos;

      // wheel bouncing syncing
      if (Physics.Raycast(wheelCollider.transform.position, -wheelCollider.transform.up, out _hit, wheelCollider.radius + wheelCollider.suspensionDistance)) {
        _wheelPos = _hit.point + wheelCollider.transform.up * wheelCollider.radius;
      } else {
        _wheelPos = wheelCollider.transform.position - wheelCollider.transform.up * wheelCollider.suspensionDistance;
      }

      transform.position = _wheelPos;
    }
  }
}
