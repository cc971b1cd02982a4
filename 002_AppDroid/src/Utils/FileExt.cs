/*
 * Holds writable wildcard patterns of the form *.ext; tender_2020 shares the *.txt pattern with
 * txt, so the two cannot be told apart by pattern.
 */
namespace App.Droid.Utils
{
    public class FileExt
    {
        public static string txt = "*.txt";
        public static string csv = "*.csv";
        public static string dat = "*.dat";
        public static string dxf = "*.dxf";
        public static string scs = "*.scs";
        public static string jxl = "*.jxl";
        public static string rxl = "*.rxl";
        public static string tender_2020 = "*.txt";
    }
}
