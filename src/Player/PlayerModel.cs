/*
 * Holds a maximum armour value, private yet serialized for the inspector, read and written through
 * its getter and setter.
 */
using System;
using UnityEngine;

namespace Assets.Source.Modules.Player {
  [Serializable]
  public class PlayerModel {
    [SerializeField]
    private int maxArmor;

    public int getMaxArmor() {
      return maxArmor;
    }

    public void setMaxArmor(int _val) {
      maxArmor = _val;
    }
  }
}
