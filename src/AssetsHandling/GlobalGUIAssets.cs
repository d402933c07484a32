/*
 * An asset type that adds nothing to ScriptableObject.
 */
using UnityEngine;

namespace Assets.Source.Modules.AssetsHandling {
  public class GlobalGUIAssets : ScriptableObject {
  }
}
