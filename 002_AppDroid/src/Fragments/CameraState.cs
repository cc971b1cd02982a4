/*
 * Numbered states, 0 to 4, of a camera capture sequence.
 */
namespace App.Droid.Fragments
{
    public enum CameraState
    {
        STATE_PREVIEW = 0,
        STATE_WAITING_LOCK = 1,
        STATE_WAITING_PRECAPTURE = 2,
        STATE_WAITING_NON_PRECAPTURE = 3,
        STATE_PICTURE_TAKEN = 4,
    }
}
