/**
 * Automatically generated file. DO NOT MODIFY
 */
namespace Brimeto.Ssi.DriverProxy.Vision.Wrapper
{

    public enum EncodingProxy
    {
        /// <summary>
        /// Implicit values start at 0, so E_None is 0.
        /// </summary>
        E_None,
        E_H264,
    };
}
