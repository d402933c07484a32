using UnityEngine;

namespace Assets.Source.Modules.Car {
  public class CarRearCamera : MonoBehaviour {
    public Camera cam;
    public Vector2 offset;

    public void Start() {
      this.cam = GetComponent<Camera>();
      var screenOffset = new Vector2(Screen.width, Screen.height);
      var x_Rect = cam.pixelWidth / 2;
      var x_Origin = (int)((screenOffset.x / 2) - x_Rect);
      var y_Rect = cam.pixelHeight / 2;
      var y_Origin = (int)((screenOffset.y / 2) - y_Rect);
      this.cam.pixelRect = new Rect(x_Origin + offset.x, y_Origin + offset.y, cam.pixelWidth, cam.pixelHeight);
    }
  }
}
