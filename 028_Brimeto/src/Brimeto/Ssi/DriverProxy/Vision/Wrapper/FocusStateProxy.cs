/**
 * Automatically generated file. DO NOT MODIFY
 */
namespace Brimeto.Ssi.DriverProxy.Vision.Wrapper
{

    /// <summary>
    /// Definition of camera focus state
    /// </summary>
    public enum FocusStateProxy
    {
        /// <summary>
        /// Implicit values start at 0, so FS_Idle is 0.
        /// </summary>
        FS_Idle,
        FS_Focusing,
    };
}
