/*
 * Centres the camera's pixel rectangle on screen once at Start, then shifts it by offset; e.g. a
 * 400-pixel-wide viewport on a 1920 screen starts at x 760.
 */
using UnityEngine;

namespace Assets.Source.Modules.Car {
  public class CarRearCamera : MonoBehaviour {
    public Camera cam;
    public Vector2 offset;

    public void Start() {
      this.cam = GetComponent<Camera>();
      var screenSize = new Vector2(Screen.width, Screen.height);
      var halfWidth = cam.pixelWidth / 2;
      var x_Origin = (int)((screenSize.x / 2) - halfWidth);
      var halfHeight = cam.pixelHeight / 2;
      var y_Origin = (int)((screenSize.y / 2) - halfHeight);
      this.cam.pixelRect = new Rect(x_Origin + offset.x, y_Origin + offset.y, cam.pixelWidth, cam.pixelHeight);
    }
  }
}
