/*
 * Spawns a copy of pointerObject at the car for a map view and keeps it above the car every frame.
 * Start creates the instance with a −90° x tilt, the car's yaw and scale 5. Update then places it
 * pointerHeight units above the car and turns it to face the car's forward direction. With no
 * pointerObject assigned, Awake logs it and both later steps do nothing.
 */
using UnityEngine;

namespace Assets.Source.Modules.Car {
  [RequireComponent(typeof(IControlable))]
  public class CarMapPointer : MonoBehaviour {
    public GameObject pointerObject;
    private GameObject pointerObjInstance;
    public float pointerHeight = 10f;

    public void Awake() {
      init();
    }

    public void Start() {
      createPointer();
    }

    public void Update() {
      followCar();
    }

    void init() {
      if (pointerObject == null) {
        Debug.Log("PointerObject is not assigned");
        return;
      }
    }

    void createPointer() {
      if (pointerObject == null) return;
      this.pointerObjInstance = Instantiate(pointerObject, this.transform.position, this.transform.rotation);
      this.pointerObjInstance.transform.rotation = Quaternion.Euler(new Vector3(-90, this.transform.rotation.eulerAngles.y, 0));
      this.pointerObjInstance.transform.localScale = new Vector3(5, 5, 5);
      this.pointerObjInstance.name = string.Format("{0} mapPointer", gameObject.name);
    }

    void followCar() {
      if (pointerObjInstance == null) return;
      var _posVector = new Vector3(this.transform.position.x, this.transform.position.y + pointerHeight, this.transform.position.z);
      var _rotation = Quaternion.LookRotation(this.transform.forward, Vector3.up);

      this.pointerObjInstance.transform.position = _posVector;
      this.pointerObjInstance.transform.rotation = _rotation;
    }
  }
}
