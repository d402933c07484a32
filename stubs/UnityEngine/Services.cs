// Stands in for the Unity engine: time, screen, input, resources, logging, gizmos, camera, curves and layers, each set by the host.
using System;
using System.Collections.Generic;

namespace UnityEngine {
  /// <summary>
  /// A settable field here, so the host picks the step; in Unity it is read-only and set by the
  /// engine.
  /// </summary>
  public static class Time { public static float deltaTime = 0.02f; }

  public static class Screen { public static int width = 1920, height = 1080; }

  public static class Input {
    public static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
    public static readonly HashSet<string> buttonsDown = new HashSet<string>();
    public static float GetAxis(string _name) => axes.TryGetValue(_name, out var _value) ? _value : 0;
    public static bool GetButton(string _name) => buttonsDown.Contains(_name);
  }

  public static class Resources {
    public static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();
    public static Object Load(string _path) => assets.TryGetValue(_path, out var _asset) ? _asset : null;
  }

  public static class Debug {
    public static void Log(object _message) => Console.WriteLine(_message);
  }

  // prints what it would draw
  public static class Gizmos {
    public static Color color;
    public static void DrawLine(Vector3 _from, Vector3 _to) => Console.WriteLine("Gizmos line {0} -> {1} {2}", _from, _to, color);
    public static void DrawWireSphere(Vector3 _center, float _radius) => Console.WriteLine("Gizmos sphere {0} r {1} {2}", _center, _radius, color);
  }

  public class Camera : Behaviour {
    public Rect pixelRect;
    public int pixelWidth => (int)pixelRect.width;
    public int pixelHeight => (int)pixelRect.height;
  }

  public struct Keyframe {
    public float time, value;
    public Keyframe(float _time, float _value) { time = _time; value = _value; }
  }

  // linear between keys, held at the end keys
  [Serializable]
  public class AnimationCurve {
    readonly Keyframe[] keys;
    public AnimationCurve(params Keyframe[] _keys) { keys = _keys; }

    public float Evaluate(float _time) {
      if (keys.Length == 0) return 0;
      if (_time <= keys[0].time) return keys[0].value;
      for (int i = 1; i < keys.Length; i++) {
        if (_time <= keys[i].time) {
          var _t = (_time - keys[i - 1].time) / (keys[i].time - keys[i - 1].time);
          return keys[i - 1].value + (keys[i].value - keys[i - 1].value) * _t;
        }
      }
      return keys[keys.Length - 1].value;
    }
  }

  public class WaitForSeconds {
    /// <summary>
    /// Keeps no duration; Unity's makes a coroutine wait that many seconds.
    /// </summary>
    public WaitForSeconds(float _seconds) {}
  }

  public static class LayerMask {
    public static int NameToLayer(string _name) => _name == "Default" ? 0 : _name == "IgnoreCollision" ? 8 : -1;
  }
}
