/*
 * Holds a writable camera frame size of 720 by 1088 in static fields.
 */
namespace App.Droid.Utils
{
    public class TrotterConst
    {
        public static int CameraWidth = 720;

        public static int CameraHeight = 1088;
    }
}
