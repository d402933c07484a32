/*
 * Moves a Rigidbody car through the WheelColliders of its axles, using a CarData instance as the
 * shared store for tuning, upgrades and per-frame state. Awake binds CarData and loads its data
 * assets from Resources. Start runs only for a human car: it resolves the race path, applies
 * default and saved upgrades, and later sets the centre of mass. Each Update maps driving speed
 * onto the 0–1 curve time that the acceleration, drag and steering curves read, advances the
 * waypoint index, and respawns a car that has faced the wrong way too long. FixedUpdate turns
 * input into steering, torque and brakes while the car is controllable.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Source.Modules.Car {
  [RequireComponent(typeof(Rigidbody))]
  public class CarController : Utility.ExtendedMonoBehaviour, IControlable {
    [SerializeField]
    public CarData carData;

    /// <summary>
    /// Set only for human cars, in Awake and again in Start if still null; FixedUpdate reads it
    /// whenever the car is human and controllable.
    /// </summary>
    private Base.BaseInput input;

    /// <summary>
    /// Each axle flags whether it steers, drives or handbrakes, and moveCar handles those roles
    /// independently for every axle.
    /// </summary>
    [Header("AXILES")]
    [SerializeField]
    public List<CarAxile> carAxiles;

    public void Awake() {
      // init must come first: it gives CarData the PlayerController that setDefaultUpgrades and
      // the armour methods use in Start.
      carData.init(this);
      initializeComponents();
      if (carData.isHuman == true) {
        this.input = Core.InputManager.inputInstance;
      }
    }

    public void Start() {
      if ( carData.isHuman == true ) {
        if ( input == null ) {
          this.input = Core.InputManager.inputInstance;
        }
        // set up RacingManager and persistentDataAsset related values
        carData.initRaceElements();
        // Order matters: defaults only raise stats that are below the default levels, then the
        // asset sync overwrites them with the saved upgrade levels for this car type.
        carData.setDefaultUpgrades();
        carData.syncInitialCarDataWithAsset();
        carData.syncProgressUpgradesFromAsset();

        StartCoroutine(setCarValues());
      }
    }

    public void Update() {
      if ( carData.isHuman == true ) {
        // Linear remap of 0..drivingSpeedMax onto curve time 0..1; e.g. 15 km/h with a 30 km/h cap
        // gives 0.5. Speeds above the cap give values above 1, which are not clamped here, and the
        // result feeds the following physics steps.
        carData.mappedSpeedValue = getSpeedTimeFactor(CarData.CURVE_TIME_MIN, CarData.CURVE_TIME_MAX, carData.drivingSpeed, CarData.DRIVING_SPEED_MIN, carData.drivingSpeedMax);
        debugStuff();
        trackPosition();
        checkWrongDirection();
      }
    }

    public void FixedUpdate() {
      // Both flags are needed; setControl, isControlable and disableCar change controllable.
      if ( carData.controllable && carData.isHuman) {
        moveCar(input.getHorizontal(),
              input.getVertical(),
              input.getHandbrake());
      }
    }

    public void OnDrawGizmos() {
      drawWaypointLine();
      drawCollisionVolumeForWaypoints();
    }

    /// <summary>
    /// Caches the Rigidbody in rb and loads the three data assets; because of the as casts, each
    /// stays null if the resource is missing or has another type.
    /// </summary>
    void initializeComponents() {
      this.rb = GetComponent<Rigidbody>();
      carData.persistentDataAsset = Resources.Load("DataObjects/PersistentData") as Modules.AssetsHandling.PersistentDataAssets;
      carData.carsDataAsset = Resources.Load("DataObjects/CarsDataAsset") as Modules.AssetsHandling.CarsDataAssets;
      carData.globalGuiAssets = Resources.Load("DataObjects/GlobalGUIAsset") as Modules.AssetsHandling.GlobalGUIAssets;
    }

    public void setControl(bool _val) {
      carData.controllable = _val;
    }

    /// <summary>
    /// Resets CarData to its baseline and copies the wheel, suspension and friction settings onto
    /// both colliders of every axle; with no axles it logs and changes nothing.
    /// </summary>
    public void setDefaultValues() {
      if (carAxiles.Count < 1) {
        Utility.CustomDebug.customLog("CarControllerInspector",
                    "setDefaultValues()",
                    "Car axiles are missing.");
        return;
      }
      carData.setDefaultValues();
      foreach (CarAxile _item in carAxiles) {
        // JointSpring and WheelFrictionCurve are structs, so the same locals are refilled and
        // assigned by value to each wheel; changing them after assignment does not affect a wheel
        // already set.
        JointSpring _spring = new JointSpring();
        WheelFrictionCurve _forwardCurve = new WheelFrictionCurve();
        WheelFrictionCurve _sidewaysCurve = new WheelFrictionCurve();

        // set default left wheel setup
        _item.leftWheel.mass = carData.mass;
        _item.leftWheel.radius = carData.radius;
        _item.leftWheel.wheelDampingRate = carData.dampingRate;
        _item.leftWheel.suspensionDistance = carData.suspensionDistance;
        _item.leftWheel.forceAppPointDistance = carData.forceAppPointDistance;
        _spring.spring = carData.spring;
        _spring.damper = carData.damper;
        _spring.targetPosition = carData.targetPosition;
        _item.leftWheel.suspensionSpring = _spring;
        _forwardCurve.extremumSlip = carData.forwardExtremumSlip;
        _forwardCurve.extremumValue = carData.forwardExtremumValue;
        _forwardCurve.asymptoteSlip = carData.forwardAsymptoteSlip;
        _forwardCurve.asymptoteValue = carData.forwardAsymptoteValue;
        _forwardCurve.stiffness = carData.forwardStiffness;
        _sidewaysCurve.extremumSlip = carData.sideExtremumSlip;
        _sidewaysCurve.extremumValue = carData.sideExtremumValue;
        _sidewaysCurve.asymptoteSlip = carData.sideAsymptoteSlip;
        _sidewaysCurve.asymptoteValue = carData.sideAsymptoteValue;
        _sidewaysCurve.stiffness = carData.sideStiffness;
        _item.leftWheel.forwardFriction = _forwardCurve;
        _item.leftWheel.sidewaysFriction = _sidewaysCurve;

        // set default right wheel setup
        _item.rightWheel.mass = carData.mass;
        _item.rightWheel.radius = carData.radius;
        _item.rightWheel.wheelDampingRate = carData.dampingRate;
        _item.rightWheel.suspensionDistance = carData.suspensionDistance;
        _item.rightWheel.forceAppPointDistance = carData.forceAppPointDistance;
        _spring.spring = carData.spring;
        _spring.damper = carData.damper;
        _spring.targetPosition = carData.targetPosition;
        _item.rightWheel.suspensionSpring = _spring;
        _forwardCurve.extremumSlip = carData.forwardExtremumSlip;
        _forwardCurve.extremumValue = carData.forwardExtremumValue;
        _forwardCurve.asymptoteSlip = carData.forwardAsymptoteSlip;
        _forwardCurve.asymptoteValue = carData.forwardAsymptoteValue;
        _forwardCurve.stiffness = carData.forwardStiffness;
        _sidewaysCurve.extremumSlip = carData.sideExtremumSlip;
        _sidewaysCurve.extremumValue = carData.sideExtremumValue;
        _sidewaysCurve.asymptoteSlip = carData.sideAsymptoteSlip;
        _sidewaysCurve.asymptoteValue = carData.sideAsymptoteValue;
        _sidewaysCurve.stiffness = carData.sideStiffness;
        _item.rightWheel.forwardFriction = _forwardCurve;
        _item.rightWheel.sidewaysFriction = _sidewaysCurve;
      }
      Utility.CustomDebug.customLog("CarControllerInspector",
                  "setDefaultValues()",
                  "CarData default values and wheel colliders are set.");
    }

    /// <summary>
    /// Sets rb.centerOfMass from CarData after waiting 0.5 s of scaled game time; with timeScale at
    /// 0 the wait never finishes.
    /// </summary>
    IEnumerator setCarValues() {
      yield return new WaitForSeconds(0.5f);

      this.rb.centerOfMass = carData.centerOfMass;
    }

    void debugStuff() {
    }

    /// <summary>
    /// Runs once per physics step. For each axle it sets steering, drive torque and brakes by role,
    /// then refreshes drivingSpeed in km/h, drag, the reversing flag and the wheel meshes; those
    /// four run once per axle, not once per call. Downforce is added once after the loop.
    /// </summary>
    void moveCar(
      float _horizontal,
      float _vertical,
      bool _handbrake) {
      foreach (CarAxile _item in carAxiles) {
        if ( _item.isSteering == true ) {
          // Non-adaptive: handling 0.8 × input 1 × 25° = 20°. Adaptive: the stiffness curve at the
          // mapped speed reduces the angle, e.g. a curve value of 0.4 gives 0.6 × 25° × 0.8 = 12°
          // at full lock.
          var steerAngle = ( carData.adaptiveSteering == true ) ? ( _horizontal * getAdaptedSteeringAngle() ) : ( carData.handling * _horizontal * carData.steeringAngle );
          _item.leftWheel.steerAngle = steerAngle;
          _item.rightWheel.steerAngle = steerAngle;
        }
        if ( _item.isDriving == true ) {
          if ( carData.drivingSpeed <= carData.drivingSpeedMax ) {
            // Throttle torque plus the curve-based acceleration term, so a non-zero acceleration
            // curve adds torque even with no vertical input.
            var torque = _vertical * carData.motorTorque + getAcceleration();
            _item.leftWheel.motorTorque = torque;
            _item.rightWheel.motorTorque = torque;
          }

          // At or above the cap both wheels lose drive torque; at exactly the cap the torque just
          // set above is cleared again.
          if ( carData.drivingSpeed >= carData.drivingSpeedMax) {
            _item.leftWheel.motorTorque = 0;
            _item.rightWheel.motorTorque = 0;
          }
          // Driving axles use the front anti-roll value and handbraking axles the rear one; an
          // axle with both roles gets both passes.
          antiRoll(_item.leftWheel, _item.rightWheel, carData.antiRollValueFront);
        }
        if ( _item.isHandbraking == true ) {
          // e.g. brakeTorque 300 × braking 1.1 = 330 while the handbrake is held, otherwise 0.
          var brakeTorque = _handbrake ? carData.brakeTorque * carData.braking : 0;
          _item.leftWheel.brakeTorque = brakeTorque;
          _item.rightWheel.brakeTorque = brakeTorque;
          antiRoll(_item.leftWheel, _item.rightWheel, carData.antiRollValueRear);
        }

        carData.drivingSpeed = getRealisticSpeed(this.rb);
        setDragForce(this.rb);
        checkIsReversing(_vertical);
        updateWheelObject(_item.leftWheel);
        updateWheelObject(_item.rightWheel);
      }
      setDownForce(this.rb);
    }

    /// <summary>
    /// Pushes along the car's local down, scaled by speed: downForce 50 at 20 m/s gives 50 × 20 / 2
    /// = 500.
    /// </summary>
    void setDownForce(Rigidbody _rBody) {
      _rBody.AddForce(-transform.up * carData.downForce *
                (_rBody.velocity.magnitude / CarData.DOWNFORCE_DENOMINATOR));
    }

    /// <summary>
    /// Travel is 0 with the spring fully compressed and 1 fully extended; an airborne wheel counts
    /// as 1 and gets no force. Example: left 0.3, right 0.7 and value 10000 give −4000, so the left
    /// hub is pushed up by 4000 and the right pushed down by 4000, resisting the lean.
    /// </summary>
    void antiRoll (
      WheelCollider _colliderLeft,
      WheelCollider _colliderRight,
      float _antiRollValue
    ) {
      WheelHit _hit;
      float _travelLeft = 1.0f;
      float _travelRight = 1.0f;

      var _groundedLeft = _colliderLeft.GetGroundHit(out _hit);
      // Distance from the hub down to the contact point, minus the radius, as a fraction of
      // suspensionDistance.
      if (_groundedLeft) _travelLeft = (-_colliderLeft.transform.InverseTransformPoint(_hit.point).y - _colliderLeft.radius) / _colliderLeft.suspensionDistance;

      var _groundedRight = _colliderRight.GetGroundHit(out _hit);
      if (_groundedRight) _travelRight = (-_colliderRight.transform.InverseTransformPoint(_hit.point).y - _colliderRight.radius) / _colliderRight.suspensionDistance;

      var _antiRollForce = (_travelLeft - _travelRight) * _antiRollValue;

      if (_groundedLeft) rb.AddForceAtPosition(_colliderLeft.transform.up * -_antiRollForce, _colliderLeft.transform.position);
      if (_groundedRight) rb.AddForceAtPosition(_colliderRight.transform.up * _antiRollForce, _colliderRight.transform.position);
    }

    /// <summary>
    /// Puts the first child of the collider's transform at the collider's world pose; a collider
    /// with no children is logged and skipped on every call.
    /// </summary>
    void updateWheelObject(WheelCollider _collider) {
      if (_collider.transform.childCount == 0) {
        Utility.CustomDebug.customLog(this.GetType().Name,
                    "updateWheelObject()",
                    "collider child count is 0");
        return;
      }
      Transform _wheelObject = _collider.transform.GetChild(0);
      Vector3 _position;
      Quaternion _rotation;
      _collider.GetWorldPose(out _position, out _rotation);
      _wheelObject.position = _position;
      _wheelObject.rotation = _rotation;
    }

    void setDragForce(Rigidbody _rBody) {
      // Drag is the drag curve at the mapped speed times dragForce; e.g. a curve value of 0.5 ×
      // 0.09 = 0.045.
      _rBody.drag = Utility.HelperMethods.getCurveValue(
        carData.dragForceCurve,
        carData.mappedSpeedValue) * carData.dragForce;
    }

    /// <summary>
    /// Curve value at the mapped speed times acceleration; moveCar adds it to throttle torque.
    /// </summary>
    float getAcceleration() {
      return Utility.HelperMethods.getCurveValue(
        carData.accelerationCurve,
        carData.mappedSpeedValue) * carData.acceleration;
    }

    float getTorque() {
      return Utility.HelperMethods.getCurveValue(carData.torqueCurve, carData.mappedSpeedValue);
    }

    /// <summary>
    /// Converts m/s to km/h: 10 m/s gives 36.
    /// </summary>
    float getRealisticSpeed(Rigidbody _rbody) {
      return 3.6f * _rbody.velocity.magnitude;
    }

    /// <summary>
    /// Teleports to the waypoint before the current one, or to the last path point when the current
    /// index is 0, and clears both velocities so the car starts at rest.
    /// </summary>
    public void respawn() {
      if ( carData.currentWaypoint != 0 ) {
        this.transform.position = carData.path[carData.currentWaypoint - 1].position;
        this.transform.rotation = carData.path[carData.currentWaypoint - 1].rotation;
      } else {
        this.transform.position = carData.path[(carData.waypointPath.path.Count - 1)].position;
        this.transform.rotation = carData.path[(carData.waypointPath.path.Count - 1)].rotation;
      }
      this.rb.velocity = Vector3.zero;
      this.rb.angularVelocity = Vector3.zero;
    }

    /// <summary>
    /// Skipped in debug mode. While the angle between the heading and the direction to the current
    /// waypoint exceeds 120°, seconds build up in resetCounter; after resetWrongDirTime (4 by
    /// default) the car respawns. Any frame facing within 120° clears the counter.
    /// </summary>
    void checkWrongDirection() {
      if (carData.isDebug)
        return;
      Vector3 nextWaypointPos = carData.path[carData.currentWaypoint].position;
      Vector3 direction = nextWaypointPos - transform.position;
      Vector3 carDirection = transform.forward;

      float angle = Vector3.Angle(direction, carDirection);
      var wrongDirection = angle > 120;

      if (wrongDirection == true) {
        carData.resetCounter += Time.deltaTime;
        if (carData.resetCounter >= carData.resetWrongDirTime) {
          respawn();
          carData.resetCounter = 0;
        }
      } else {
        carData.resetCounter = 0;
      }
    }

    /// <summary>
    /// Moves the car to the IgnoreCollision layer for time seconds, then back to Default;
    /// RacingManager.instance must exist for both calls.
    /// </summary>
    IEnumerator setIgnoreCollision(float time) {
      Core.RacingManager.instance.ChangeLayer(transform, "IgnoreCollision");
      yield return new WaitForSeconds(time);
      Core.RacingManager.instance.ChangeLayer(transform, "Default");
    }

    public float getCurrentSpeed() {
      return carData.drivingSpeed;
    }

    float getAdaptedSteeringAngle() {
      return ((1 - Utility.HelperMethods.getCurveValue(carData.steerAngleStiffnessCurve, carData.mappedSpeedValue)) * carData.steeringAngle) * carData.handling;
    }

    /// <summary>
    /// Linear remap: current speed at minSpeed gives minTime and at maxSpeed gives maxTime; equal
    /// min and max speeds divide by zero.
    /// </summary>
    float getSpeedTimeFactor(
      float _minTimeVal, float _maxTimeVal,
      float _currentSpeed, float _minSpeed, float _maxSpeed) {
      return (( _currentSpeed - _minSpeed ) / ( _maxSpeed - _minSpeed)) * ( _maxTimeVal - _minTimeVal ) + _minTimeVal;
    }

    public bool isReversing() {
      return carData.reversing;
    }

    /// <summary>
    /// Pressing back (negative vertical input) while local forward speed is at most 0.01 m/s marks
    /// the car as reversing; e.g. input −1 at rest sets it, and any zero or positive input clears
    /// it.
    /// </summary>
    void checkIsReversing(float _brakeInput) {
      Vector3 _localVelocity = transform.InverseTransformDirection(rb.velocity);
      _brakeInput = Mathf.Clamp01(-_brakeInput);
      if (_brakeInput > 0 && _localVelocity.z <= 0.01f) {
        carData.reversing = true;
      } else {
        carData.reversing = false;
      }
    }

    #region set/get methods
    public bool isControlable {
      get { return carData.controllable; }
      set { carData.controllable = value; }
    }
    #endregion

    /// <summary>
    /// Compares against the current waypoint at the car's own height, so only horizontal distance
    /// counts. Within minPointDistance the index advances, wrapping to 0 after the last point, and
    /// at most one waypoint is passed per frame.
    /// </summary>
    void trackPosition() {
      if (carData.isDebug)
        return;
      var vector = transform.InverseTransformPoint(
        carData.path[carData.currentWaypoint].position.x,
        transform.position.y,
        carData.path[carData.currentWaypoint].position.z);
      if (vector.magnitude <= carData.minPointDistance) carData.currentWaypoint++;
      if (carData.currentWaypoint >= carData.path.Count) carData.currentWaypoint = 0;
    }

    public int getCurrentWaypoint() {
      return carData.currentWaypoint;
    }

    public GameObject getRacerCar() {
      return this.gameObject;
    }

    void disableWeapons() {
      // GetComponentsInChildren with no arguments skips inactive objects and includes this
      // transform, so only active objects tagged WeaponsSystem are turned off.
      Transform[] _children = transform.GetComponentsInChildren<Transform>();
      foreach(Transform _item in _children) {
        if (_item.tag == "WeaponsSystem") {
          _item.gameObject.SetActive(false);
        }
      }
    }

    /// <summary>
    /// Ends player control, holds every wheel with brake torque 100 and no motor torque, then turns
    /// off weapons.
    /// </summary>
    public void disableCar() {
      isControlable = false;
      foreach (CarAxile _item in carAxiles) {
        _item.leftWheel.brakeTorque = 100f;
        _item.rightWheel.brakeTorque = 100f;
        _item.leftWheel.motorTorque = 0;
        _item.rightWheel.motorTorque = 0;
      }
      disableWeapons();
    }
    #region Debug
    /// <summary>
    /// Draw line to the next destination way point
    /// </summary>
    void drawWaypointLine() {
      // Guarded so the editor gizmo does not index an empty path.
      if ((carData.waypointPath != null) && (carData.path.Count > 0)) {
        var nextPos = carData.path[carData.currentWaypoint].position;
        Gizmos.color = Color.red;
        Gizmos.DrawLine(transform.position, nextPos);
      }
    }

    void drawCollisionVolumeForWaypoints() {
      // Draws each waypoint's arrival radius, the minPointDistance that trackPosition checks.
      foreach(Transform _item in carData.path) {
        Gizmos.color = new Color(0.75f, 0.10f, 0.10f, 1f);
        Gizmos.DrawWireSphere(_item.position, carData.minPointDistance);
      }
    }

    public void setMaxSpeed(int val) {}

    /// <summary>
    /// Returns drivingSpeedMax, the current top speed in km/h.
    /// </summary>
    public int getMaxSpeed() {
      return carData.getCurrentTopSpeedUpgradeVal();
    }
    #endregion
  }
}
