/*
 * Original is 0, and Adjust and DxfAdjust are aliases of Adjusted (1).
 */
namespace App.Services.Utils {
    public enum DxfOrientation {
        Original,
        Adjusted,
        Adjust = Adjusted,
        DxfAdjust = Adjusted
    }
}
