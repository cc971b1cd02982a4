/**
 * Automatically generated file. DO NOT MODIFY
 */
namespace Brimeto.Ssi.DriverProxy.Vision.Wrapper
{

    public enum CaptureTypeProxy
    {
        /// <summary>
        /// Has the single value 0, which CaptureTypeMap maps to CaptureType.Image.
        /// </summary>
        CT_Image,
    }
}
