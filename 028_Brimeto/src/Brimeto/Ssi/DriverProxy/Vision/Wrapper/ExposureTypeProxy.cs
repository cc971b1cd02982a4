/**
 * Automatically generated file. DO NOT MODIFY
 */
namespace Brimeto.Ssi.DriverProxy.Vision.Wrapper
{

    public enum ExposureTypeProxy
    {
        /// <summary>
        /// Implicit values start at 0, so ET_Automatic is 0.
        /// </summary>
        ET_Automatic,
        ET_Manual,
    };
}
