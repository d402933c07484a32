// The engine's part for one short drive: builds the scene, calls the project's Awake, Start, FixedUpdate,
// Update and OnDrawGizmos, and plays a plain physics step between them.
using System;
using UnityEngine;

var _scene = new Scene(new Vector3(0, 0, 6), new Vector3(0, 0, 14), new Vector3(1.5f, 0, 26), new Vector3(0, 0, 40));
var _car = _scene.car;

// the inspector's button, pressed in the editor
_car.setDefaultValues();
_scene.start();
_car.setControl(true);
Console.WriteLine("top speed {0} km/h, motor torque {1}, brake torque {2}, rear camera at ({3}, {4})",
  _car.getMaxSpeed(), _car.carData.motorTorque, _car.carData.brakeTorque, _scene.rearCamera.cam.pixelRect.x, _scene.rearCamera.cam.pixelRect.y);

Time.deltaTime = 0.1f;
float _speed = 0;
var _front = _car.carAxiles[0].leftWheel;
var _rear = _car.carAxiles[1].leftWheel;
var _pointer = GameObject.Find("Player mapPointer").transform;
for (int _frame = 0; _frame < 70; _frame++) {
  Input.axes["Vertical"] = _frame < 40 ? 1 : -1;
  Input.axes["Horizontal"] = _frame >= 28 && _frame < 36 ? 0.5f : 0;
  if (_frame >= 60) Input.buttonsDown.Add("Jump");

  // physics of the last step: push by the rear wheels' torque, slow by the brakes and the drag, turn by the front wheels
  _speed = Math.Max(0, (_speed + (_rear.motorTorque - _rear.brakeTorque) * 0.01f * Time.deltaTime) * (1 - _scene.rigidbody.drag * Time.deltaTime));
  _scene.carObject.transform.Rotate(0, (float)(_speed * Math.Tan(_front.steerAngle * Math.PI / 180) / 2.4 * 180 / Math.PI) * Time.deltaTime, 0);
  _scene.rigidbody.velocity = _scene.carObject.transform.forward * _speed;
  foreach (var _axile in _car.carAxiles) _axile.leftWheel.rpm = _axile.rightWheel.rpm = _speed / (2 * (float)Math.PI * _rear.radius) * 60;

  _scene.frame();
  Console.WriteLine("frame {0,2}: speed {1,5:F1} km/h, steer {2,5:F1}, motor {3,6:F1}, brake {4,5:F1}, waypoint {5}, reversing {6}, pointer {7}",
    _frame, _car.getCurrentSpeed(), _front.steerAngle, _rear.motorTorque, _rear.brakeTorque, _car.getCurrentWaypoint(), _car.isReversing(), _pointer.position);
}

_car.OnDrawGizmos();
_car.disableCar();
Console.WriteLine("race over: controllable {0}, brakes {1}, weapons active {2}, car at {3}",
  _car.isControlable, string.Join(" ", _car.carAxiles.ConvertAll(_axile => _axile.leftWheel.brakeTorque + "/" + _axile.rightWheel.brakeTorque)),
  _scene.weapons.activeSelf, _car.getRacerCar().transform.position);
