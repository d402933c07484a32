/*
 * Reads input anew on every call: the Horizontal and Vertical axes, and whether Jump is held.
 */
using UnityEngine;

namespace Assets.Source.Modules.Base {
  public class BaseInput {
    public float getHorizontal() {
      return Input.GetAxis("Horizontal");
    }

    public float getVertical() {
      return Input.GetAxis("Vertical");
    }

    public bool getHandbrake() {
      return Input.GetButton("Jump");
    }
  }
}
