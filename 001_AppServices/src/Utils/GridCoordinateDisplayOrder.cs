/*
 * NEE is 0 and ENE is 1; NE, NorthEast and EN alias them.
 */
namespace App.Services.Utils {
    public enum GridCoordinateDisplayOrder {
        NEE,
        ENE,
        NE = NEE,
        NorthEast = NEE,
        EN = ENE
    }
}
