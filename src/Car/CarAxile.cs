/*
 * Pairs two wheel colliders with flags saying whether the axle steers, drives or handbrakes.
 */
using System;
using UnityEngine;

namespace Assets.Source.Modules.Car {
  [Serializable]
  public class CarAxile {
    public WheelCollider leftWheel;
    public WheelCollider rightWheel;
    public bool isSteering;
    public bool isDriving;
    public bool isHandbraking;
  }
}
