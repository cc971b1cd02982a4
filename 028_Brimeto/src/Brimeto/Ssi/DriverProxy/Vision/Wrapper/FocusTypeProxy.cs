/**
 * Automatically generated file. DO NOT MODIFY
 */
namespace Brimeto.Ssi.DriverProxy.Vision.Wrapper
{

    /// <summary>
    /// Definition of camera focus type
    /// </summary>
    public enum FocusTypeProxy
    {
        /// <summary>
        /// Implicit values start at 0, so FT_Automatic is 0.
        /// </summary>
        FT_Automatic,
        FT_Distance,
    };
}
