/*
 * Checks the car controller on a new Scene per test, as xUnit builds the class anew each time,
 * driving it through the static Input tables and direct FixedUpdate and Update calls with a
 * one-second step. Parallel runs are off because Input, Time, Resources and the managers' statics
 * are shared.
 */
using System;
using System.IO;
using System.Collections.Generic;
using UnityEngine;
using Xunit;
using Assets.Source.Modules;
using Assets.Source.Modules.AssetsHandling;
using Assets.Source.Modules.Car;
using Assets.Source.Modules.Core;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class CarControllerTests {
  /// <summary>
  /// An L-shaped route: waypoint 0 at (0, 0, 10), 1 at (10, 0, 10), 2 at (10, 0, 0).
  /// </summary>
  static readonly Vector3[] waypoints = { new Vector3(0, 0, 10), new Vector3(10, 0, 10), new Vector3(10, 0, 0) };
  readonly Scene scene = new Scene(waypoints);
  CarData data => scene.car.carData;
  WheelCollider front => scene.car.carAxiles[0].leftWheel;
  WheelCollider rear => scene.car.carAxiles[1].leftWheel;

  public CarControllerTests() {
    Input.axes.Clear();
    Input.buttonsDown.Clear();
    Time.deltaTime = 1;
  }

  /// <summary>
  /// Captures all console output of the action, Debug.Log and Gizmos included; Console.Out is
  /// restored even if it throws.
  /// </summary>
  public static string log(Action _action) {
    var _out = Console.Out;
    var _writer = new StringWriter();
    Console.SetOut(_writer);
    try { _action(); } finally { Console.SetOut(_out); }
    return _writer.ToString();
  }

  /// <summary>
  /// Forward speed is m/s along z, straight ahead while the car is unrotated.
  /// </summary>
  void drive(float _vertical, float _horizontal, float _forwardSpeed) {
    scene.car.setControl(true);
    Input.axes["Vertical"] = _vertical;
    Input.axes["Horizontal"] = _horizontal;
    scene.rigidbody.velocity = new Vector3(0, 0, _forwardSpeed);
    scene.car.FixedUpdate();
  }

  [Fact]
  public void startUpTakesPathAssetValuesUpgradesAndCentreOfMass() {
    scene.start();
    Assert.Same(scene.racingManager.path.path, data.path);
    Assert.Equal((300f, 400f), (data.motorTorque, data.brakeTorque));
    Assert.Equal((27, 0.6f, 1.05f, 200, true), (data.drivingSpeedMax, data.acceleration, data.braking, data.getCurrentArmorUpgradeVal(), data.isUnlocked));
    Assert.Equal(data.centerOfMass, scene.rigidbody.centerOfMass);
  }

  [Fact]
  public void startUpKeepsOwnPathAndSkipsPathUnderDebug() {
    var _own = new GameObject("Own").AddComponent<WaypointPath>();
    data.waypointPath = _own;
    scene.start();
    Assert.Same(_own.path, data.path);

    var _debug = new Scene(waypoints);
    _debug.car.carData.isDebug = true;
    _debug.start();
    Assert.Empty(_debug.car.carData.path);
  }

  [Fact]
  public void startUpLogsMissingPath() {
    scene.racingManager.path = null;
    Assert.Contains("WaypointPath variable is not assigned", log(scene.start));
    Assert.Empty(data.path);
  }

  [Fact]
  public void startUpAppliesOnlyMatchingUpgradeRecordAndRaisesOnlyLowValues() {
    scene.carsDataAsset.carDataUpgrades.Add(new CarDataUpgrade { car = CarData.CAR.VAN, topSpeedUpgrade = 5 });
    scene.start();
    // The VAN record's topSpeedUpgrade 5 is expected to leave the RACER's 27 alone.
    Assert.Equal(27, data.drivingSpeedMax);

    var _jeep = new Scene(waypoints);
    _jeep.car.carData.car = CarData.CAR.JEEP;
    _jeep.car.carData.defaultSpecifications.carDefaultTopSpeedUpgrade = 1;
    _jeep.car.carData.drivingSpeedMax = 10;
    _jeep.car.carData.acceleration = 0.9f;
    _jeep.start();
    // No JEEP record exists, yet 10 is expected to rise to 27 while the higher 0.9 stays.
    Assert.Equal((27, 0.9f, 1f, 100), (_jeep.car.carData.drivingSpeedMax, _jeep.car.carData.acceleration, _jeep.car.carData.braking, _jeep.car.carData.getCurrentArmorUpgradeVal()));
  }

  [Fact]
  public void startBindsInputWhenInputManagerWakesAfterTheCar() {
    // Waking InputManager after the car expects the car to bind input in Start; nonzero torque
    // shows Vertical 1 was read.
    InputManager.inputInstance = null;
    scene.car.Awake();
    scene.inputManager.Awake();
    scene.car.Start();
    drive(1, 0, 0);
    Assert.NotEqual(0, rear.motorTorque);
  }

  [Fact]
  public void drivingSteersPushesDragsAndPosesWheels() {
    scene.start();
    front.radius = 0.15f;
    front.suspensionDistance = 0.1f;
    drive(1, 1, 5);
    // Full right expects 25 × handling 0.8 = 20 degrees on the steering axle, and rear torque 300
    // + 50 × 0.6 = 330, where 50 is accelerationCurve at time 0 and 0.6 the start-up acceleration.
    Assert.Equal((25 * 0.8f, 0f), (front.steerAngle, front.motorTorque));
    Assert.Equal((300 + 50 * 0.6f, 0f), (rear.motorTorque, rear.steerAngle));
    Assert.Equal(18, scene.car.getCurrentSpeed(), 3);
    Assert.Equal(0.5f * 0.11f, scene.rigidbody.drag, 5);
    // At y 0.2 the front wheel's ray, 0.1 + 0.15 long, reaches the ground, so its pose puts the
    // mesh at y = radius 0.15.
    Assert.Equal(front.transform.position.x, front.transform.GetChild(0).position.x);
    Assert.Equal(front.radius, front.transform.GetChild(0).position.y, 5);
    Assert.True(scene.rigidbody.force.y < 0);
  }

  [Fact]
  public void drivingCutsTorqueAtTopSpeed() {
    scene.start();
    drive(1, 0, 1);
    // 28 / 3.6 m/s is 28 km/h, above the top speed of 27, so no torque is expected.
    drive(1, 0, 28 / 3.6f);
    Assert.Equal(0, rear.motorTorque);
  }

  [Theory]
  [InlineData(true, (1 - 0.6f) * 25 * 0.8f)]
  [InlineData(false, 25 * 0.8f)]
  public void drivingSteersAdaptiveOrFixed(bool _adaptive, float _angle) {
    scene.start();
    data.adaptiveSteering = _adaptive;
    data.mappedSpeedValue = 1;
    drive(0, 1, 0);
    Assert.Equal(_angle, front.steerAngle, 4);
  }

  [Fact]
  public void handbrakeOnlyOnHandbrakingAxles() {
    scene.start();
    Input.buttonsDown.Add("Jump");
    drive(0, 0, 0);
    // Only the rear axle handbrakes: 400 × braking 1.05 = 420 there, 0 at the front.
    Assert.Equal((0f, 400 * 1.05f), (front.brakeTorque, rear.brakeTorque));
    Input.buttonsDown.Clear();
    drive(0, 0, 0);
    Assert.Equal(0, rear.brakeTorque);
  }

  [Theory]
  [InlineData(-1, 0, true)]
  [InlineData(-1, 5, false)]
  [InlineData(1, 0, false)]
  public void reversingOnlyWhenBrakingWhileNotMovingForward(float _vertical, float _speed, bool _reversing) {
    scene.start();
    drive(_vertical, 0, _speed);
    Assert.Equal(_reversing, scene.car.isReversing());
  }

  [Fact]
  public void lapTrackingAdvancesAndWrapsWaypoints() {
    scene.start();
    // Half a unit short of waypoint 0 is expected to count as reached; reaching the last, index 2,
    // wraps to 0.
    scene.carObject.transform.position = new Vector3(0, 0, 9.5f);
    scene.car.Update();
    Assert.Equal(1, scene.car.getCurrentWaypoint());
    data.currentWaypoint = 2;
    scene.carObject.transform.position = waypoints[2];
    scene.car.Update();
    Assert.Equal(0, scene.car.getCurrentWaypoint());
  }

  [Fact]
  public void wrongWayRespawnsAtPreviousWaypoint() {
    scene.start();
    data.currentWaypoint = 1;
    scene.carObject.transform.position = new Vector3(0, 0, 5);
    // Yaw −90 faces (−1, 0, 0), away from waypoint 1; three Updates leave the car in place, the
    // fourth puts it back on waypoint 0 with speed and counter zeroed.
    scene.carObject.transform.rotation = Quaternion.Euler(0, -90, 0);
    scene.rigidbody.velocity = new Vector3(-3, 0, 0);
    for (int i = 0; i < 3; i++) scene.car.Update();
    Assert.Equal(new Vector3(0, 0, 5), scene.carObject.transform.position);
    scene.car.Update();
    Assert.Equal(waypoints[0], scene.carObject.transform.position);
    Assert.Equal((Vector3.zero, 0f), (scene.rigidbody.velocity, data.resetCounter));
  }

  [Fact]
  public void wrongWayTimerResetsWhenFacingTheRightWay() {
    scene.start();
    // Yaw 180 faces −z, away from waypoint 0; turning back before the next Update expects the
    // counter cleared.
    scene.carObject.transform.rotation = Quaternion.Euler(0, 180, 0);
    scene.car.Update();
    scene.carObject.transform.rotation = Quaternion.identity;
    scene.car.Update();
    Assert.Equal(0, data.resetCounter);
  }

  [Fact]
  public void respawnFromFirstWaypointGoesToTheLast() {
    scene.start();
    scene.car.respawn();
    Assert.Equal(waypoints[2], scene.carObject.transform.position);
  }

  [Fact]
  public void defaultSetupSetsCarDataAndEveryWheel() {
    data.motorTorque = 1;
    scene.car.setDefaultValues();
    Assert.Equal((300f, 25), (data.motorTorque, data.drivingSpeedMax));
    foreach (var _axile in scene.car.carAxiles) {
      foreach (var _wheel in new[] { _axile.leftWheel, _axile.rightWheel }) {
        Assert.Equal((100f, 0.123f, 0.1f, 35000f, 2000f), (_wheel.mass, _wheel.radius, _wheel.suspensionDistance, _wheel.suspensionSpring.spring, _wheel.suspensionSpring.damper));
        Assert.Equal((0.8f, 1.75f, 0.25f, 2.2f), (_wheel.forwardFriction.extremumSlip, _wheel.forwardFriction.stiffness, _wheel.sidewaysFriction.extremumSlip, _wheel.sidewaysFriction.stiffness));
      }
    }
  }

  [Fact]
  public void defaultSetupWithoutAxlesChangesNothing() {
    scene.car.carAxiles = new List<CarAxile>();
    data.motorTorque = 1;
    Assert.Contains("Car axiles are missing.", log(scene.car.setDefaultValues));
    Assert.Equal(1, data.motorTorque);
  }

  [Fact]
  public void controlAndRaceEnd() {
    scene.start();
    drive(1, 0, 2);
    // Control off: Vertical −1 is expected to leave the rear torque at the 330 of the first step,
    // and 2 m/s reads as 7.2 km/h.
    scene.car.setControl(false);
    Input.axes["Vertical"] = -1;
    scene.car.FixedUpdate();
    Assert.Equal(330, rear.motorTorque);
    Assert.Equal((7.2f, 27, scene.carObject), (scene.car.getCurrentSpeed(), scene.car.getMaxSpeed(), scene.car.getRacerCar()));

    scene.car.setControl(true);
    // Every wheel is expected at brake 100 and torque 0, and the weapons object inactive.
    scene.car.disableCar();
    Assert.False(scene.car.isControlable);
    Assert.All(scene.car.carAxiles, _axile => Assert.Equal((100f, 100f, 0f, 0f), (_axile.leftWheel.brakeTorque, _axile.rightWheel.brakeTorque, _axile.leftWheel.motorTorque, _axile.rightWheel.motorTorque)));
    Assert.False(scene.weapons.activeSelf);
  }

  [Fact]
  public void gizmosDrawLineToNextWaypointAndSphereRoundEach() {
    scene.start();
    // One line to waypoint 0 plus one sphere of radius 1 per waypoint: four lines, the last round
    // waypoint 2.
    var _lines = log(scene.car.OnDrawGizmos).Trim().Split('\n');
    Assert.Equal(1 + waypoints.Length, _lines.Length);
    Assert.Contains("-> " + waypoints[0], _lines[0]);
    Assert.Contains(waypoints[2] + " r 1", _lines[3]);
  }
}
