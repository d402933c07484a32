/*
 * Logs through Debug.Log with a prefix: customLog("Car", "Start", "x") prints "Car.Start: x".
 */
using UnityEngine;

namespace Assets.Source.Modules.Utility {
  public static class CustomDebug {
    public static void customLog(string _className, string _methodName, string _message) {
      Debug.Log(string.Format("{0}.{1}: {2}", _className, _methodName, _message));
    }
  }
}
