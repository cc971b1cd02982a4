/**
 * Automatically generated file. DO NOT MODIFY
 */
namespace Brimeto.Ssi.DriverProxy.Vision.Wrapper
{
    
    /// <summary>
    /// Definition of camera zoom type
    /// </summary>
    public enum ZoomTypeProxy
    {
        /// <summary>
        /// Implicit values start at 0, so ZT_Incremental is 0.
        /// </summary>
        ZT_Incremental,
        ZT_Variable,
    };
}
