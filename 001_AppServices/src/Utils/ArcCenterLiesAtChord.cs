/*
 * Side of the chord where the arc center lies: Left 0, Right 1.
 */
namespace App.Services.Utils {
    public enum ArcCenterLiesAtChord {
        Left,
        Right
    }
}
