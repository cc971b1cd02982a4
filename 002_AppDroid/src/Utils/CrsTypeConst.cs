/*
 * Holds one writable static string, "None", for a coordinate system type.
 */
namespace App.Droid.Utils
{
    public class CrsTypeConst
    {
        public static string none = "None";
    }
}
