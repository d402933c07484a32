/*
 * Evaluates an animation curve at a given time.
 */
using UnityEngine;

namespace Assets.Source.Modules.Utility {
  public static class HelperMethods {
    public static float getCurveValue(AnimationCurve _curve, float _time) {
      return _curve.Evaluate(_time);
    }
  }
}
