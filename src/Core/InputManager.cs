/*
 * Awake replaces the shared static input reader with a new one.
 */
using UnityEngine;

namespace Assets.Source.Modules.Core {
  public class InputManager : MonoBehaviour {
    public static Base.BaseInput inputInstance;

    public void Awake() {
      inputInstance = new Base.BaseInput();
    }
  }
}
