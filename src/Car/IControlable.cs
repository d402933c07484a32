/*
 * An interface with no members, so it asks nothing of a type.
 */
namespace Assets.Source.Modules.Car {
  public interface IControlable {
  }
}
