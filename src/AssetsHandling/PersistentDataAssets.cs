/*
 * An asset type with no members of its own.
 */
using UnityEngine;

namespace Assets.Source.Modules.AssetsHandling {
  public class PersistentDataAssets : ScriptableObject {
  }
}
