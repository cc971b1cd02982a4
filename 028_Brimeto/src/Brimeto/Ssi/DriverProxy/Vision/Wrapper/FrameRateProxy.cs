/**
 * Automatically generated file. DO NOT MODIFY
 */
namespace Brimeto.Ssi.DriverProxy.Vision.Wrapper
{

    /// <summary>
    /// Definition of Frame rate
    /// </summary>
    public enum FrameRateProxy
    {
        /// <summary>
        /// Each value equals its frames per second, so 0 is not a defined member.
        /// </summary>
        FR_Fps05 = 5,
        FR_Fps10 = 10,
        FR_Fps15 = 15,
        FR_Fps20 = 20,
        FR_Fps25 = 25,
    };
}
