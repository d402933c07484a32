// The scene the engine would load: the project's objects, built and joined as in the editor.
using System.Collections.Generic;
using UnityEngine;
using Assets.Source.Modules;
using Assets.Source.Modules.AssetsHandling;
using Assets.Source.Modules.Car;
using Assets.Source.Modules.Core;
using Assets.Source.Modules.Player;

/// <summary>
/// Builds and wires every object the drive and the tests use; start() and frame() then run the
/// lifecycle methods in a fixed order.
/// </summary>
public class Scene {
  public InputManager inputManager = new GameObject("InputManager").AddComponent<InputManager>();
  public RacingManager racingManager = new GameObject("RacingManager").AddComponent<RacingManager>();
  /// <summary>
  /// Kept as a field and registered in Resources by the constructor, so a test can add upgrade
  /// records to it before calling start().
  /// </summary>
  public CarsDataAssets carsDataAsset = new CarsDataAssets {
    playerCarTorque = 300,
    playerCarBreakTorque = 400,
    carDataUpgrades = { new CarDataUpgrade { car = CarData.CAR.RACER, armorUpgrade = 2, topSpeedUpgrade = 1, accelUpgrade = 2, brakingUpgrade = 1, isUnlocked = true } }
  };
  public GameObject carObject = new GameObject("Player");
  public Rigidbody rigidbody;
  public CarController car;
  public CarWheel[] wheels;
  public GameObject weapons = new GameObject("Weapons");
  public CarMapPointer pointer;
  public CarRearCamera rearCamera;

  /// <summary>
  /// Each waypoint becomes a child of the path object and is appended to its list in argument
  /// order, so the first argument is waypoint 0.
  /// </summary>
  public Scene(params Vector3[] _waypoints) {
    racingManager.path = new GameObject("WaypointPath").AddComponent<WaypointPath>();
    foreach (var _point in _waypoints) {
      var _waypoint = new GameObject("Waypoint").transform;
      _waypoint.position = _point;
      _waypoint.SetParent(racingManager.path.transform);
      racingManager.path.path.Add(_waypoint);
    }
    // Resources.assets is static, so each new Scene replaces the previous scene's entries under
    // these three paths.
    Resources.assets["DataObjects/PersistentData"] = new PersistentDataAssets();
    Resources.assets["DataObjects/GlobalGUIAsset"] = new GlobalGUIAssets();
    Resources.assets["DataObjects/CarsDataAsset"] = carsDataAsset;

    rigidbody = carObject.AddComponent<Rigidbody>();
    carObject.AddComponent<PlayerController>();
    car = carObject.AddComponent<CarController>();
    car.carData = new CarData {
      defaultSpecifications = new CarDefaultSpecs(),
      car = CarData.CAR.RACER,
      handling = 0.8f,
      centerOfMass = new Vector3(0, -0.3f, 0),
      path = new List<Transform>(),
      torqueCurve = new AnimationCurve(new Keyframe(0, 1), new Keyframe(1, 0.5f)),
      steerAngleStiffnessCurve = new AnimationCurve(new Keyframe(0, 0), new Keyframe(1, 0.6f)),
      dragForceCurve = new AnimationCurve(new Keyframe(0, 0.5f), new Keyframe(1, 1)),
      downForceCurve = new AnimationCurve(new Keyframe(0, 0), new Keyframe(1, 1)),
      accelerationCurve = new AnimationCurve(new Keyframe(0, 50), new Keyframe(1, 0))
    };
    // Front axle steers; rear axle drives and handbrakes.
    car.carAxiles = new List<CarAxile> {
      new CarAxile { leftWheel = addWheel(-0.8f, 1.2f), rightWheel = addWheel(0.8f, 1.2f), isSteering = true },
      new CarAxile { leftWheel = addWheel(-0.8f, -1.2f), rightWheel = addWheel(0.8f, -1.2f), isDriving = true, isHandbraking = true }
    };
    // Collects the four CarWheels, one under each collider; the axles must be built first.
    wheels = carObject.transform.GetComponentsInChildren<CarWheel>();
    weapons.tag = "WeaponsSystem";
    weapons.transform.SetParent(carObject.transform);
    pointer = carObject.AddComponent<CarMapPointer>();
    pointer.pointerObject = new GameObject("Pointer");

    var _rearCameraObject = new GameObject("RearCamera");
    _rearCameraObject.AddComponent<Camera>().pixelRect = new Rect(0, 0, 400, 200);
    rearCamera = _rearCameraObject.AddComponent<CarRearCamera>();
    rearCamera.offset = new Vector2(0, 400);
  }

  /// <summary>
  /// Places a WheelCollider at (x, 0.2, z) under the car with a child CarWheel object, which stays
  /// at the origin until something moves it.
  /// </summary>
  WheelCollider addWheel(float _x, float _z) {
    var _collider = new GameObject("WheelCollider").AddComponent<WheelCollider>();
    _collider.transform.position = new Vector3(_x, 0.2f, _z);
    _collider.transform.SetParent(carObject.transform);
    new GameObject("Wheel").AddComponent<CarWheel>().transform.SetParent(_collider.transform);
    return _collider;
  }

  // Awake on every object, then Start
  public void start() {
    // The two managers wake first so their static fields are set before the car's Awake and Start
    // run.
    inputManager.Awake();
    racingManager.Awake();
    car.Awake();
    foreach (var _wheel in wheels) _wheel.Awake();
    pointer.Awake();
    car.Start();
    pointer.Start();
    rearCamera.Start();
  }

  // one physics step: FixedUpdate, then the engine moves the car and all below it by its velocity, then Update
  public void frame() {
    // The wheels' FixedUpdate runs after the car's, so they see the steer and torque set in this
    // same step.
    car.FixedUpdate();
    foreach (var _wheel in wheels) _wheel.FixedUpdate();
    // Every transform is moved one by one, since a parent's move carries no child: with velocity
    // (0, 0, 5) and deltaTime 0.1 each gains 0.5 on z.
    foreach (var _item in carObject.transform.GetComponentsInChildren<Transform>()) _item.position = _item.position + rigidbody.velocity * Time.deltaTime;
    car.Update();
    pointer.Update();
  }
}
