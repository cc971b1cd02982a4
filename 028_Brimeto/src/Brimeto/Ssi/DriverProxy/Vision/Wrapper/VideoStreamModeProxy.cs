/**
 * Automatically generated file. DO NOT MODIFY
 */
namespace Brimeto.Ssi.DriverProxy.Vision.Wrapper
{

    /// <summary>
    /// Definition of video mode used for video streaming
    /// </summary>
    public enum VideoStreamModeProxy
    {
        /// <summary>
        /// Implicit values start at 0, so VSM_UDP is 0.
        /// </summary>
        VSM_UDP,
        VSM_RTP,
    };
}
