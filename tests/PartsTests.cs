/*
 * Tests for the car's parts: how upgrade levels map to values, the minimap pointer, the rear
 * camera's screen rectangle, wheel mesh motion and saving and loading upgrade records in binary
 * files. Most tests use the shared scene, start it, set transforms or fields, call a part's Unity
 * callback directly, then check the resulting transform, rectangle or value.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;
using Assets.Source.Modules.AssetsHandling;
using Assets.Source.Modules.Car;
using Assets.Source.Modules.DataHandling;

public class PartsTests {
  /// <summary>
  /// xUnit builds a new test-class instance for each test, so every test gets its own scene.
  /// </summary>
  readonly Scene scene = new Scene(new Vector3(0, 0, 10));

  [Fact]
  public void upgradeLevelsToValuesAndBack() {
    scene.start();
    var _data = scene.car.carData;
    _data.setCurrentArmorUpgrade(3);
    _data.setCurrentTopSpeedUpgrade(2);
    _data.setCurrentAccelUpgrade(3);
    _data.setCurrentBrakingUpgrade(3);
    // Current levels feed the getters that return values. For example, armor level 3 gives 250 and
    // braking level 3 gives 1.15.
    Assert.Equal((250, 29, 0.65f, 1.15f), (_data.getCurrentArmorUpgradeVal(), _data.getCurrentTopSpeedUpgradeVal(), _data.getCurrentAccelUpgradeVal(), _data.getCurrentBrakingUpgradeVal()));
    Assert.Equal((3, 2, 3, 3), (_data.getCurrentArmorUpgrade(), _data.getCurrentTopSpeedUpgrade(), _data.getCurrentAccelUpgrade(), _data.getCurrentBrakingUpgrade()));

    _data.defaultSpecifications = new CarDefaultSpecs { carDefaultArmorUpgrade = 1, carDefaultTopSpeedUpgrade = 2, carDefaultAccelerationUpgrade = 3, carDefaultBrakingUpgrade = 4 };
    Assert.Equal((1, 2, 3, 4), (_data.getDefaultArmorUpgrade(), _data.getDefaultTopSpeedUpgrade(), _data.getDefaultAccelUpgrade(), _data.getDefaultBrakingUpgrade()));
    // The default getters read their levels from the replaced specs. Top speed 2 and accel 3 give
    // the same 29 and 0.65 as the current levels above, while braking 4 gives 1.2.
    Assert.Equal((150, 29, 0.65f, 1.2f), (_data.getDefaultArmorUpgradeVal(), _data.getDefaultTopSpeedUpgradeVal(), _data.getDefaultAccelUpgradeVal(), _data.getDefaultBrakingUpgradeVal()));
  }

  [Fact]
  public void mapPointerFollowsTheCarFacingItsHeading() {
    scene.start();
    scene.carObject.transform.position = new Vector3(3, 0, 4);
    scene.carObject.transform.rotation = Quaternion.Euler(0, 90, 0);
    // Update is called directly so the pointer follows the car, placed at the car's x and z with y
    // 10 and scaled to 5.
    scene.pointer.Update();
    var _pointer = GameObject.Find("Player mapPointer").transform;
    Assert.Equal((new Vector3(3, 10, 4), new Vector3(5, 5, 5)), (_pointer.position, _pointer.localScale));
    // A 90° yaw on the car must also turn the pointer, so the angle between the two forward
    // vectors should be about 0 (2 decimals).
    Assert.Equal(0, Vector3.Angle(scene.carObject.transform.forward, _pointer.forward), 2);
  }

  [Fact]
  public void mapPointerLogsMissingPointerObject() {
    scene.pointer.pointerObject = null;
    // The log helper's text should include the warning that Awake logs when the pointer is unset.
    Assert.Contains("PointerObject is not assigned", CarControllerTests.log(scene.pointer.Awake));
  }

  [Fact]
  public void rearCameraCentredAndMovedByOffset() {
    scene.rearCamera.offset = new Vector2(10, 20);
    scene.rearCamera.Start();
    var _rect = scene.rearCamera.cam.pixelRect;
    // The offset shifts the rectangle's origin by exactly (10, 20). The 400x200 size stays the
    // same.
    Assert.Equal((760 + 10f, 440 + 20f, 400f, 200f), (_rect.x, _rect.y, _rect.width, _rect.height));
  }

  [Theory]
  [InlineData(0.2f, 0.123f)]
  [InlineData(0.5f, 0.4f)]
  public void wheelMeshSpunTurnedAndOnGroundOrHanging(float _colliderHeight, float _wheelHeight) {
    var _collider = scene.car.carAxiles[0].leftWheel;
    scene.car.setDefaultValues();
    scene.start();
    _collider.transform.position = new Vector3(1, _colliderHeight, 2);
    _collider.rpm = 60;
    _collider.steerAngle = 20;
    Time.deltaTime = 0.02f;
    var _wheel = scene.wheels[0];
    _wheel.FixedUpdate();
    Assert.Equal(_wheelHeight, _wheel.transform.position.y, 4);
    // Spin per step is 60 rpm = 360°/s, times 0.02 s = 7.2° about local x.
    Assert.Equal(7.2f, _wheel.transform.localEulerAngles.x, 3);
    Assert.Equal(20, _wheel.transform.localEulerAngles.y, 3);
  }

  [Fact]
  public void saveCreatesOrAppendsAndLoadReadsBack() {
    var _file = Path.GetTempFileName();
    DataSerializer.WriteToBinaryFile(_file, new CarDataUpgrade { car = CarData.CAR.VAN, armorUpgrade = 1 });
    DataSerializer.WriteToBinaryFile(_file, new CarDataUpgrade { car = CarData.CAR.JEEP, armorUpgrade = 2 });
    var _length = new FileInfo(_file).Length;
    // Without the append flag, the second write replaces the first, so JEEP is read back.
    Assert.Equal((CarData.CAR.JEEP, 2), read(_file));

    DataSerializer.WriteToBinaryFile(_file, new CarDataUpgrade { car = CarData.CAR.PICKUP }, true);
    Assert.True(new FileInfo(_file).Length > _length);
    // Appending makes the file longer, but reading still returns the first stored record.
    Assert.Equal((CarData.CAR.JEEP, 2), read(_file));
    File.Delete(_file);
    Assert.Throws<FileNotFoundException>(() => read(_file));
  }

  static (CarData.CAR, int) read(string _file) {
    var _record = DataSerializer.ReadFromBinaryFile<CarDataUpgrade>(_file);
    return (_record.car, _record.armorUpgrade);
  }
}
