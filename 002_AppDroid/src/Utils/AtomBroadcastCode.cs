/*
 * Holds one read-only broadcast code string, CloseSiteCalibration, shared through a static field.
 */
namespace App.Droid.Utils
{
    public class AtomBroadcastCode
    {
        public static readonly string CloseSiteCalibration = "CloseSiteCalibration";
    }
}
