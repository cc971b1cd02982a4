/**
 * Automatically generated file. DO NOT MODIFY
 */
namespace Brimeto.Ssi.DriverProxy.Vision.Wrapper
{

    /// <summary>
    /// Definition of camera white balance type
    /// </summary>
    public enum WhiteBalanceTypeProxy
    {
        /// <summary>
        /// Implicit values start at 0; WBT_AutomaticSimple is 5, last, so adding members at the end
        /// keeps the earlier codes.
        /// </summary>
        WBT_Automatic,
        WBT_Daylight,
        WBT_LightBulb,
        WBT_Neon,
        WBT_Cloudy,
        WBT_AutomaticSimple,
    };
}
