/*
 * Starting upgrade levels (0–10) and the per-level steps that CarData adds to its MIN_ constants;
 * e.g. armour level 2 with paru_step 50 adds 100.
 */
using System;
using UnityEngine;

namespace Assets.Source.Modules.Car {
  [Serializable]
  public class CarDefaultSpecs {
    [Header("CAR PROGRESS UPGRADES")]
    [Range(0, 10)]
    public int carDefaultArmorUpgrade;

    [Range(0, 10)]
    public int carDefaultTopSpeedUpgrade;

    [Range(0, 10)]
    public int carDefaultAccelerationUpgrade;

    [Range(0, 10)]
    public int carDefaultBrakingUpgrade;

    public int paru_step = 50;
    public int ptsu_step = 2;
    public float pau_step = 0.05f;
    public float pbu_step = 0.05f;
  }
}
