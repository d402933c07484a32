/*
 * A component that only carries a new player model.
 */
using UnityEngine;

namespace Assets.Source.Modules.Player {
  public class PlayerController : MonoBehaviour {
    public PlayerModel model = new PlayerModel();
  }
}
