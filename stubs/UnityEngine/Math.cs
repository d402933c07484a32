// Stands in for the Unity engine: the vector, rotation and colour values the project uses.
using System;

namespace UnityEngine {
  [Serializable]
  public struct Vector3 {
    public float x, y, z;
    public Vector3(float _x, float _y, float _z) { x = _x; y = _y; z = _z; }
    public static Vector3 zero => new Vector3(0, 0, 0);
    public static Vector3 up => new Vector3(0, 1, 0);
    public static Vector3 forward => new Vector3(0, 0, 1);
    public float magnitude => (float)Math.Sqrt(x * x + y * y + z * z);
    public static Vector3 operator +(Vector3 _a, Vector3 _b) => new Vector3(_a.x + _b.x, _a.y + _b.y, _a.z + _b.z);
    public static Vector3 operator -(Vector3 _a, Vector3 _b) => new Vector3(_a.x - _b.x, _a.y - _b.y, _a.z - _b.z);
    public static Vector3 operator -(Vector3 _a) => new Vector3(-_a.x, -_a.y, -_a.z);
    public static Vector3 operator *(Vector3 _a, float _d) => new Vector3(_a.x * _d, _a.y * _d, _a.z * _d);
    public static float Angle(Vector3 _from, Vector3 _to) {
      var _den = _from.magnitude * _to.magnitude;
      if (_den < 1e-15f) return 0;
      var _cos = Math.Clamp((_from.x * _to.x + _from.y * _to.y + _from.z * _to.z) / _den, -1f, 1f);
      return (float)(Math.Acos(_cos) * 180 / Math.PI);
    }
    public override string ToString() => string.Format("({0:F2}, {1:F2}, {2:F2})", x, y, z);
  }

  [Serializable]
  public struct Vector2 {
    public float x, y;
    public Vector2(float _x, float _y) { x = _x; y = _y; }
  }

  public struct Quaternion {
    public float x, y, z, w;
    public Quaternion(float _x, float _y, float _z, float _w) { x = _x; y = _y; z = _z; w = _w; }
    public static Quaternion identity => new Quaternion(0, 0, 0, 1);

    static Quaternion angleAxis(float _deg, float _ax, float _ay, float _az) {
      var _half = _deg * Math.PI / 360;
      var _s = (float)Math.Sin(_half);
      return new Quaternion(_ax * _s, _ay * _s, _az * _s, (float)Math.Cos(_half));
    }

    // Unity's order: around z first, then x, then y
    public static Quaternion Euler(float _x, float _y, float _z) =>
      angleAxis(_y, 0, 1, 0) * angleAxis(_x, 1, 0, 0) * angleAxis(_z, 0, 0, 1);
    public static Quaternion Euler(Vector3 _euler) => Euler(_euler.x, _euler.y, _euler.z);

    // for an up of Vector3.up
    public static Quaternion LookRotation(Vector3 _forward, Vector3 _up) {
      // The up argument is ignored; Unity uses it to set the roll.
      var _flat = (float)Math.Sqrt(_forward.x * _forward.x + _forward.z * _forward.z);
      return Euler((float)(-Math.Atan2(_forward.y, _flat) * 180 / Math.PI), (float)(Math.Atan2(_forward.x, _forward.z) * 180 / Math.PI), 0);
    }

    public static Quaternion Inverse(Quaternion _q) => new Quaternion(-_q.x, -_q.y, -_q.z, _q.w);

    public Vector3 eulerAngles {
      get {
        var _ex = Math.Asin(Math.Clamp(2 * (w * x - y * z), -1f, 1f));
        var _ey = Math.Atan2(2 * (x * z + w * y), 1 - 2 * (x * x + y * y));
        var _ez = Math.Atan2(2 * (x * y + w * z), 1 - 2 * (x * x + z * z));
        return new Vector3(degrees(_ex), degrees(_ey), degrees(_ez));
      }
    }

    static float degrees(double _rad) {
      var _deg = (float)(_rad * 180 / Math.PI) % 360;
      return _deg < 0 ? _deg + 360 : _deg;
    }

    public static Quaternion operator *(Quaternion _a, Quaternion _b) => new Quaternion(
      _a.w * _b.x + _a.x * _b.w + _a.y * _b.z - _a.z * _b.y,
      _a.w * _b.y - _a.x * _b.z + _a.y * _b.w + _a.z * _b.x,
      _a.w * _b.z + _a.x * _b.y - _a.y * _b.x + _a.z * _b.w,
      _a.w * _b.w - _a.x * _b.x - _a.y * _b.y - _a.z * _b.z);

    public static Vector3 operator *(Quaternion _q, Vector3 _v) {
      var _r = _q * new Quaternion(_v.x, _v.y, _v.z, 0) * Inverse(_q);
      return new Vector3(_r.x, _r.y, _r.z);
    }
  }

  public static class Mathf {
    public static float Clamp01(float _value) => Math.Clamp(_value, 0f, 1f);
    public static int RoundToInt(float _value) => (int)Math.Round(_value);
  }

  public struct Rect {
    public float x, y, width, height;
    public Rect(float _x, float _y, float _width, float _height) { x = _x; y = _y; width = _width; height = _height; }
  }

  public struct Color {
    public float r, g, b, a;
    public Color(float _r, float _g, float _b, float _a) { r = _r; g = _g; b = _b; a = _a; }
    public static Color red => new Color(1, 0, 0, 1);
    public override string ToString() => string.Format("RGBA({0:F2}, {1:F2}, {2:F2}, {3:F2})", r, g, b, a);
  }
}
