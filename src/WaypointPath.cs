using System.Collections.Generic;
using UnityEngine;

namespace Assets.Source.Modules {
  public class WaypointPath : MonoBehaviour {
    // the waypoints in driving order
    public List<Transform> path = new List<Transform>();
  }
}
