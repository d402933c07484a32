/*
 * Records one car's upgrade levels and unlock flag in a serializable form; each getter returns its
 * field as stored.
 */
using System;

namespace Assets.Source.Modules.AssetsHandling {
  [Serializable]
  public class CarDataUpgrade {
    /// <summary>
    /// Names the car this record belongs to.
    /// </summary>
    public Car.CarData.CAR car;
    public int armorUpgrade;
    public int topSpeedUpgrade;
    public int accelUpgrade;
    public int brakingUpgrade;
    public bool isUnlocked;

    public int getCarArmorUpgrade() {
      return armorUpgrade;
    }

    public int getCarTopSpeedUpgrade() {
      return topSpeedUpgrade;
    }

    public int getCarAccelUpgrade() {
      return accelUpgrade;
    }

    public int getCarBrakingUpgrade() {
      return brakingUpgrade;
    }

    public bool getIsUnlocked() {
      return isUnlocked;
    }
  }
}
