using System;
using System.IO;
using System.Security.Cryptography;

namespace App.Droid.License
{
    /// <summary>
    /// Names and settings of the app's licensing. None of them is a key: no value here lets a
    /// licence, trial or expiry check pass.
    /// </summary>
    public static class LicenseConst
    {
        /// <summary>
        /// Compared with the key typed on the licence screen and with the POPN of the licence file.
        /// A fresh random value each run (32 lower-case hex digits): the key field upper-cases what
        /// is typed and holds at most 27 characters, and a licence file written in an earlier run
        /// holds another value, so no key or file ever equals it.
        /// </summary>
        public static readonly string SuperKey = Guid.NewGuid().ToString("N");

        /// <summary>Shown on the licence information screen in place of the super key.</summary>
        public static readonly string DummyKey = "XXXXXX-XXXXX-XXXXX-XXXXXXXX";

        /// <summary>The part number every licence file of this app carries.</summary>
        public static readonly string PartNumber = "APP-DROID";

        /// <summary>The folder of the licence and warranty files under Brimeto.Ems.License.</summary>
        public static readonly string ProductName = "App.Droid";

        private static string mixPwd;

        /// <summary>
        /// The secret mixed into the licence and warranty signatures. It is made at random once per
        /// installation and kept in the app's private folder (Environment.SpecialFolder.Personal),
        /// not beside the licence files on external storage, so a licence file can be signed only
        /// by this installation.
        /// </summary>
        public static string MixPWD
        {
            get
            {
                if (mixPwd == null)
                {
                    var path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "license.secret");
                    if (!File.Exists(path))
                    {
                        Directory.CreateDirectory(Path.GetDirectoryName(path));
                        File.WriteAllText(path, Convert.ToHexString(RandomNumberGenerator.GetBytes(32)));
                    }
                    mixPwd = File.ReadAllText(path).Trim();
                }
                return mixPwd;
            }
        }

        /// <summary>
        /// The licence server of EmsServices: EMS_LICENSE_HOST, default a server on this machine.
        /// </summary>
        public static readonly string EmsHost = Environment.GetEnvironmentVariable("EMS_LICENSE_HOST") ?? "http://127.0.0.1:8080";

        /// <summary>Product names and id the instrument SDK licence (license.xml) must name for this app.</summary>
        public static readonly string TpsdkProductName = "App.Droid";
        public static readonly string TpsdkNewSensorDrivers = "NewSensorDrivers";
        public static readonly string TpsdkProductId = "App.Droid";

        /// <summary>The account and part number the SDK licence is requested with; the real ones are not in the repository.</summary>
        public static readonly string TpsdkUserName = "<USERNAME>";
        public static readonly string TpsdkPassWord = "<PASSWORD>";
        public static readonly string TpsdkPartNumber = "<PARTNUMBER>";
    }
}
