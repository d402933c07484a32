/*
 * Base behaviour adding a rigidbody field hidden from the inspector.
 */
using UnityEngine;

namespace Assets.Source.Modules.Utility {
  public class ExtendedMonoBehaviour : MonoBehaviour {
    [HideInInspector]
    public Rigidbody rb;
  }
}
