// Stands in for the Unity engine: game objects, components and transforms, for lookup only (no scene, no rendering).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
  public class Object {
    public virtual string name { get; set; }

    /// <summary>
    /// Copies only name, position and rotation; Unity also clones components and children.
    /// </summary>
    public static GameObject Instantiate(GameObject _original, Vector3 _position, Quaternion _rotation) {
      var _copy = new GameObject(_original.name);
      _copy.transform.position = _position;
      _copy.transform.rotation = _rotation;
      return _copy;
    }
  }

  public class ScriptableObject : Object {}

  public class GameObject : Object {
    static readonly List<GameObject> all = new List<GameObject>();
    readonly List<Component> components = new List<Component>();
    public Transform transform { get; }
    public string tag = "Untagged";
    public int layer;
    public bool activeSelf { get; private set; } = true;

    public GameObject(string _name) {
      name = _name;
      transform = AddComponent<Transform>();
      all.Add(this);
    }

    // the newest object of that name
    public static GameObject Find(string _name) => all.LastOrDefault(_item => _item.name == _name);

    /// <summary>
    /// Only sets this flag; in Unity deactivation also reaches the children and calls OnDisable.
    /// </summary>
    public void SetActive(bool _value) { activeSelf = _value; }

    public T AddComponent<T>() where T : Component, new() {
      var _component = new T { gameObject = this };
      components.Add(_component);
      return _component;
    }

    public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
  }

  public class Component : Object {
    public GameObject gameObject { get; internal set; }
    public Transform transform => gameObject.transform;
    public override string name { get => gameObject.name; set => gameObject.name = value; }
    public string tag { get => gameObject.tag; set => gameObject.tag = value; }
    public T GetComponent<T>() => gameObject.GetComponent<T>();

    // this object's and all below it
    public T[] GetComponentsInChildren<T>() {
      // Takes one component per object at most, where Unity returns all, and counts inactive
      // objects, which Unity skips by default.
      var _found = new List<T>(gameObject.GetComponent<T>() is T _own ? new[] { _own } : new T[0]);
      for (int i = 0; i < transform.childCount; i++) {
        _found.AddRange(transform.GetChild(i).GetComponentsInChildren<T>());
      }
      return _found.ToArray();
    }
  }

  public class Behaviour : Component {}

  public class MonoBehaviour : Behaviour {
    // runs the coroutine through at once: waits are not timed
    public void StartCoroutine(IEnumerator _routine) {
      while (_routine.MoveNext()) {}
    }
  }

  // a moved parent moves no child
  public class Transform : Component {
    readonly List<Transform> children = new List<Transform>();
    public Vector3 position;
    public Quaternion rotation = Quaternion.identity;
    public Vector3 localScale = new Vector3(1, 1, 1);
    public Transform parent { get; private set; }
    public int childCount => children.Count;
    public Transform GetChild(int _index) => children[_index];
    public Vector3 up => rotation * Vector3.up;
    public Vector3 forward => rotation * Vector3.forward;

    public void SetParent(Transform _parent) {
      parent?.children.Remove(this);
      parent = _parent;
      _parent?.children.Add(this);
    }

    Quaternion parentRotation => parent == null ? Quaternion.identity : parent.rotation;

    public Vector3 localEulerAngles {
      get => (Quaternion.Inverse(parentRotation) * rotation).eulerAngles;
      set => rotation = parentRotation * Quaternion.Euler(value);
    }

    public void Rotate(float _x, float _y, float _z) {
      rotation = rotation * Quaternion.Euler(_x, _y, _z);
    }

    /// <summary>
    /// Ignores scale, which Unity's InverseTransformPoint also undoes.
    /// </summary>
    public Vector3 InverseTransformPoint(Vector3 _point) => InverseTransformDirection(_point - position);
    public Vector3 InverseTransformPoint(float _x, float _y, float _z) => InverseTransformPoint(new Vector3(_x, _y, _z));
    public Vector3 InverseTransformDirection(Vector3 _direction) => Quaternion.Inverse(rotation) * _direction;
  }
}
