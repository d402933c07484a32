/*
 * Keeps the last woken manager in a static field along with the waypoint path; ChangeLayer sets
 * one named layer on an object and all below it.
 */
using UnityEngine;

namespace Assets.Source.Modules.Core {
  public class RacingManager : MonoBehaviour {
    public static RacingManager instance;

    public WaypointPath path;

    public void Awake() {
      instance = this;
    }

    public void ChangeLayer(Transform _object, string _layerName) {
      foreach (Transform _item in _object.GetComponentsInChildren<Transform>()) {
        _item.gameObject.layer = LayerMask.NameToLayer(_layerName);
      }
    }
  }
}
