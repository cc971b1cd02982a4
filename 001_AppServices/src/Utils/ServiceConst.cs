/*
 * Holds shared integer limits and text constants; DefaultCrs and BroadcastRtcm each end in an
 * underscore.
 */
namespace App.Services.Utils {
    public static class ServiceConst {
        /// <summary>
        /// One hundred million.
        /// </summary>
        public const int MaxGeoObj = 100000000;
        public const int GeoObjOneTime = 200;
        public const string NoDatumNoProjection = "No datum no projection";
        public const string GridScale1_0 = "Grid scale 1.0";
        public const string DefaultCrs = "DefaultCrs_";
        public const string BroadcastRtcm = "Broadcast RTCM_";
    }
}
