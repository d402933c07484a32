/*
 * Serializable settings and state for one car, shared with CarController: inspector tuning,
 * runtime values the controller writes each frame, waypoint progress, and the conversion between
 * upgrade levels and stat values. Each stat equals a MIN_ constant plus level times a step from
 * defaultSpecifications, and the level getters reverse that. init with the controller must run
 * before the armour methods or setDefaultUpgrades, which go through the PlayerController model it
 * finds. initRaceElements fills path before waypoint logic reads it.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

namespace Assets.Source.Modules.Car {
  [Serializable]
  public class CarData {
    /// <summary>
    /// Seconds the car has faced away from its waypoint; cleared when it turns back or respawns.
    /// </summary>
    [HideInInspector]
    public float resetCounter = 0;
    /// <summary>
    /// Driving speed remapped to curve time, written each Update by the controller and read when
    /// sampling the curves.
    /// </summary>
    [HideInInspector]
    public float mappedSpeedValue = 0;
    [HideInInspector]
    public bool reversing = false;
    [HideInInspector]
    public float reviveTimer = 0;

    // data assets
    [HideInInspector]
    public Modules.AssetsHandling.PersistentDataAssets persistentDataAsset = null;
    /// <summary>
    /// Set by CarController from Resources; syncInitialCarDataWithAsset and
    /// syncProgressUpgradesFromAsset dereference it.
    /// </summary>
    [HideInInspector]
    public Modules.AssetsHandling.CarsDataAssets carsDataAsset = null;
    [HideInInspector]
    public Modules.AssetsHandling.GlobalGUIAssets globalGuiAssets = null;

    private CarController controller = null;
    /// <summary>
    /// Fetched only for human cars; the armour and default-upgrade methods need it.
    /// </summary>
    private Player.PlayerController playerController;

    [SerializeField]
    public CarDefaultSpecs defaultSpecifications;

    /// <summary>
    /// Matched against each upgrade entry in the cars data asset to pick this car's saved levels.
    /// </summary>
    [Header("CAR TYPE")]
    public CAR car;

    [Header("CONTROL")]
    public bool controllable = false;

    [Header("ACCESS")]
    public bool isUnlocked = true;
    public bool isHuman = true;

    /// <summary>
    /// drivingSpeedMax is the top-speed cap in km/h; upgrade setters overwrite it as 25 + level ×
    /// ptsu_step, and the Range only limits the inspector.
    /// </summary>
    [Header("MAIN PARAMETERS")]
    [Range(25, 35)]
    public int drivingSpeedMax; // in kmph
    [Range(0.5f, 1)]
    public float acceleration;
    [Range(0.5f, 1)]
    public float braking;
    [Range(0.6f, 1)]
    public float handling;
    public bool isDebug = false;

    [Header("VEHICLE PARAMETERS")]
    public float motorTorque;
    public float steeringAngle = 25;
    public float brakeTorque;
    public float dragForce = 0.11f;
    public float antiRollValueFront = 10000;
    public float antiRollValueRear = 5000;

    public float downForce = 50;

    public AnimationCurve torqueCurve;
    public AnimationCurve steerAngleStiffnessCurve;
    public AnimationCurve dragForceCurve;
    public AnimationCurve downForceCurve;
    public AnimationCurve accelerationCurve;

    [Header("WHEELS PARAMETERS")]
    public float mass = 100;
    public float radius = 0.123f;
    public float dampingRate = 1;
    public float suspensionDistance = 0.1f;
    public float forceAppPointDistance = 0.25f;
    public float spring = 35000;
    public float damper = 2000;
    public float targetPosition = 0.5f;
    [Header("FORWARD SLIP")]
    public float forwardExtremumSlip = 0.8f;
    public float forwardExtremumValue = 1;
    public float forwardAsymptoteSlip = 1.25f;
    public float forwardAsymptoteValue = 1.25f;
    public float forwardStiffness = 1.75f;
    [Header("SIDE SLIP")]
    public float sideExtremumSlip = 0.25f;
    public float sideExtremumValue = 1.25f;
    public float sideAsymptoteSlip = 0.125f;
    public float sideAsymptoteValue = 1.2f;
    public float sideStiffness = 2.2f;

    [Header("MODES")]
    public bool adaptiveSteering = true;

    [Space(10)]
    [Header("Waypoints")]
    public WaypointPath waypointPath;

    [Header("STABILITY")]
    public Vector3 centerOfMass;

    /// <summary>
    /// Current speed in km/h, written by the controller on every physics step.
    /// </summary>
    [Header("DASHBOARD")]
    public float drivingSpeed = 0;

    [Header("RESET PLAYER")]
    public float resetWrongDirTime = 4f;

    /// <summary>
    /// Horizontal radius around a waypoint within which it counts as reached.
    /// </summary>
    public float minPointDistance = 1f;

    /// <summary>
    /// Index into path of the next waypoint; wraps to 0 after the last.
    /// </summary>
    public int currentWaypoint;

    /// <summary>
    /// Filled from waypointPath.path by initRaceElements.
    /// </summary>
    public List<Transform> path;
    /**
    * Player related constants
    */
    public const float SPEED_CORRECTOR = 6f;
    public const float CURVE_TIME_MIN = 0f;
    public const float CURVE_TIME_MAX = 1f;

    /**
    * Player default specifications constants
    */
    public const int MIN_ARMOR = 100;
    public const int MIN_TOP_SPEED = 25;
    public const float MIN_ACCEL = 0.5f;
    public const float MIN_BRAKING = 1f;

    /**
    * Constraints
    */
    public const float DRIVING_SPEED_MIN = 0f;
    /// <summary>
    /// Divides speed in the downforce formula.
    /// </summary>
    public const int DOWNFORCE_DENOMINATOR = 2;

    /**
    * helper enum
    */
    public enum CAR {
      RACER,
      VAN,
      JEEP,
      PICKUP
    }

    /// <summary>
    /// Returns early in debug mode, leaving path as set in the inspector. Without its own
    /// waypointPath it takes RacingManager's; if that is also null, it logs and leaves path
    /// unchanged.
    /// </summary>
    public void initRaceElements() {
      if (isDebug) {
        return;
      }

      if (waypointPath == null) {
        if (Core.RacingManager.instance.path == null) {
          Debug.Log("WaypointPath variable is not assigned in the RacingManager");
          return;
        }
        waypointPath = Core.RacingManager.instance.path;
      }
      this.path = waypointPath.path;
    }

    public void init(CarController _ctrl) {
      this.controller = _ctrl;
      if (isHuman) {
        // A missing PlayerController is only logged; the armour and default-upgrade methods then
        // have no model to use.
        if (_ctrl.GetComponent<Player.PlayerController>() == null) {
          Debug.Log("no player controller found on Player game object");
        }
        this.playerController = _ctrl.GetComponent<Player.PlayerController>();
      }
    }

    #region Default specifications methods
    public void syncInitialCarDataWithAsset() {
      this.motorTorque = carsDataAsset.playerCarTorque;
      this.brakeTorque = carsDataAsset.playerCarBreakTorque;
    }

    /// <summary>
    /// Scans every upgrade entry; each one whose car matches overwrites armour, top speed,
    /// acceleration, braking and unlock state, so among duplicates the last one wins.
    /// </summary>
    public void syncProgressUpgradesFromAsset() {
      for (int i = 0; i < carsDataAsset.carDataUpgrades.Count; i++ ) {
        if ( carsDataAsset.carDataUpgrades[i].car == this.car ) {
          var _armorUpgradeVal = carsDataAsset.carDataUpgrades[i].getCarArmorUpgrade();
          var _topSpeedUpgradeVal = carsDataAsset.carDataUpgrades[i].getCarTopSpeedUpgrade();
          var _accelUpgradeVal = carsDataAsset.carDataUpgrades[i].getCarAccelUpgrade();
          var _brakingUpgradeVal = carsDataAsset.carDataUpgrades[i].getCarBrakingUpgrade();
          var _isUnlocked = carsDataAsset.carDataUpgrades[i].getIsUnlocked();

          setCurrentArmorUpgrade(_armorUpgradeVal);
          setCurrentTopSpeedUpgrade(_topSpeedUpgradeVal);
          setCurrentAccelUpgrade(_accelUpgradeVal);
          setCurrentBrakingUpgrade(_brakingUpgradeVal);
          setUnlockedState(_isUnlocked);
        }
      }
    }

    /// <summary>
    /// Raises each stat to its default level when below it and never lowers one; e.g. default
    /// top-speed level 3 with step 2 lifts 25 to 31 but leaves 33 alone.
    /// </summary>
    public void setDefaultUpgrades() {
      if ( this.drivingSpeedMax < getDefaultTopSpeedUpgradeVal() ) {
        this.drivingSpeedMax = getDefaultTopSpeedUpgradeVal();
      }
      if ( this.acceleration < getDefaultAccelUpgradeVal() ) {
        this.acceleration = getDefaultAccelUpgradeVal();
      }
      if ( this.braking <  getDefaultBrakingUpgradeVal() ) {
        this.braking = getDefaultBrakingUpgradeVal();
      }
      if ( playerController.model.getMaxArmor() <  getDefaultArmorUpgradeVal() ) {
        playerController.model.setMaxArmor(getDefaultArmorUpgradeVal());
      }
    }
    #endregion

    #region Get/Set methods

    public bool getUnlockState() {
      return isUnlocked;
    }

    public void setUnlockedState(bool _val) {
      isUnlocked = _val;
    }

    /// <summary>
    /// Integer division floors: max armour 260 with step 50 gives (260 − 100) / 50 = 3.
    /// </summary>
    public int getCurrentArmorUpgrade() {
      var currentArmorVal = playerController.model.getMaxArmor();
      var balance = currentArmorVal - MIN_ARMOR;
      return balance / defaultSpecifications.paru_step;
    }

    public int getCurrentArmorUpgradeVal() {
      return playerController.model.getMaxArmor();
    }

    public void setCurrentArmorUpgrade(int _val) {
      var armorUpgrade = _val * defaultSpecifications.paru_step;

      playerController.model.setMaxArmor(MIN_ARMOR + armorUpgrade);
    }

    /// <summary>
    /// Integer division: 29 km/h with step 2 gives (29 − 25) / 2 = 2.
    /// </summary>
    public int getCurrentTopSpeedUpgrade() {
      var balance = drivingSpeedMax - MIN_TOP_SPEED;
      return balance / defaultSpecifications.ptsu_step;
    }

    public int getCurrentTopSpeedUpgradeVal() {
      return drivingSpeedMax;
    }

    public void setCurrentTopSpeedUpgrade(int _val) {
      var speedUpgrade = _val * defaultSpecifications.ptsu_step;

      drivingSpeedMax = MIN_TOP_SPEED + speedUpgrade;
    }

    /// <summary>
    /// Rounded rather than floored, so float error is absorbed: 0.7 gives (0.7 − 0.5) / 0.05 ≈ 4.
    /// </summary>
    public int getCurrentAccelUpgrade() {
      var balance = acceleration - MIN_ACCEL;
      return Mathf.RoundToInt(balance / defaultSpecifications.pau_step);
    }

    public float getCurrentAccelUpgradeVal() {
      return acceleration;
    }

    /// <summary>
    /// Level 4 gives 0.5 + 4 × 0.05 = 0.7.
    /// </summary>
    public void setCurrentAccelUpgrade(float _val) {
      var accelUpgrade = _val * defaultSpecifications.pau_step;

      acceleration = MIN_ACCEL + accelUpgrade;
    }

    public int getCurrentBrakingUpgrade() {
      var balance = braking - MIN_BRAKING;
      return Mathf.RoundToInt(balance / defaultSpecifications.pbu_step);
    }

    public float getCurrentBrakingUpgradeVal() {
      return braking;
    }

    /// <summary>
    /// Braking starts at 1, so level 2 gives 1.1.
    /// </summary>
    public void setCurrentBrakingUpgrade(float _val) {
      var brakingUpgrade = _val * defaultSpecifications.pbu_step;

      braking = MIN_BRAKING + brakingUpgrade;
    }

    public int getDefaultArmorUpgrade() {
      return defaultSpecifications.carDefaultArmorUpgrade;
    }

    /// <summary>
    /// Armour at the default level: level 2 with step 50 gives 200.
    /// </summary>
    public int getDefaultArmorUpgradeVal() {
      return (MIN_ARMOR + (defaultSpecifications.carDefaultArmorUpgrade * defaultSpecifications.paru_step));
    }

    public int getDefaultTopSpeedUpgrade() {
      return defaultSpecifications.carDefaultTopSpeedUpgrade;
    }

    public int getDefaultTopSpeedUpgradeVal() {
      return (MIN_TOP_SPEED + (defaultSpecifications.carDefaultTopSpeedUpgrade * defaultSpecifications.ptsu_step));
    }

    public int getDefaultAccelUpgrade() {
      return defaultSpecifications.carDefaultAccelerationUpgrade;
    }

    public float getDefaultAccelUpgradeVal() {
      return (MIN_ACCEL + (defaultSpecifications.carDefaultAccelerationUpgrade * defaultSpecifications.pau_step));
    }

    public int getDefaultBrakingUpgrade() {
      return defaultSpecifications.carDefaultBrakingUpgrade;
    }

    public float getDefaultBrakingUpgradeVal() {
      return (MIN_BRAKING + (defaultSpecifications.carDefaultBrakingUpgrade * defaultSpecifications.pbu_step));
    }
    #endregion

    /// <summary>
    /// Set default values to CarData model values
    /// </summary>
    public void setDefaultValues() {
      // Top speed, acceleration and braking go to their level-0 values; handling, torques,
      // steering, drag, anti-roll and downforce get fixed baselines.
      drivingSpeedMax = MIN_TOP_SPEED;
      acceleration = MIN_ACCEL;
      handling = 0.5f;
      braking = MIN_BRAKING;
      motorTorque = 300;
      brakeTorque = 300;
      steeringAngle = 32f;
      dragForce = 0.09f;
      adaptiveSteering = true;
      antiRollValueFront = 10000;
      antiRollValueRear = 5000;
      downForce = 50;
    }
  }
}
