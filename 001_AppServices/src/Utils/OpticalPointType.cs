/*
 * Values follow declaration order: Station 0, Backsight 1, Foresight 2.
 */
namespace App.Services.Utils {
    public enum OpticalPointType {
        Station,
        Backsight,
        Foresight
    }
}
