// Stands in for the Unity engine: inspector attributes, kept as plain markers.
using System;

namespace UnityEngine {
  public class SerializeFieldAttribute : Attribute {}
  public class HideInInspectorAttribute : Attribute {}
  public class HeaderAttribute : Attribute { public HeaderAttribute(string _header) {} }
  public class RangeAttribute : Attribute { public RangeAttribute(float _min, float _max) {} }
  public class SpaceAttribute : Attribute { public SpaceAttribute(float _height) {} }
  public class RequireComponentAttribute : Attribute { public RequireComponentAttribute(Type _type) {} }
}
