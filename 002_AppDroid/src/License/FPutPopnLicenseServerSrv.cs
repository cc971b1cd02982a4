namespace App.Droid.License
{
    /// <summary>
    /// Answers of the POPN licence check as LicenseManager.CheckPopnLicense returns them: -1 when
    /// the POPN is invalid or unknown, 1 when it is bound to another device, OK when it is bound to
    /// this one.
    /// </summary>
    public static class FPutPopnLicenseServerSrv
    {
        public static class ReturnedValue
        {
            public const int OK = 0;
        }
    }
}
