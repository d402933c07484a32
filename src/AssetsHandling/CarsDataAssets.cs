/*
 * Asset holding the player car's motor and brake torque and a list of per-car upgrade records,
 * empty by default.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Source.Modules.AssetsHandling {
  public class CarsDataAssets : ScriptableObject {
    public float playerCarTorque;
    public float playerCarBreakTorque;
    public List<CarDataUpgrade> carDataUpgrades = new List<CarDataUpgrade>();
  }
}
