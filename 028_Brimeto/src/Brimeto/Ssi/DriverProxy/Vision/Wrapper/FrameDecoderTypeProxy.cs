/**
 * Automatically generated file. DO NOT MODIFY
 */
namespace Brimeto.Ssi.DriverProxy.Vision.Wrapper
{

    public enum FrameDecoderTypeProxy
    {
        /// <summary>
        /// Implicit values start at 0, so FDT_UNKNOWN is 0.
        /// </summary>
        FDT_UNKNOWN,
        FDT_H264,
        FDT_JPEG,
    };
}
