/**
 * Automatically generated file. DO NOT MODIFY
 */
namespace Brimeto.Ssi.DriverProxy.Vision.Wrapper
{
    
    public enum FlipTypeProxy
    {
        /// <summary>
        /// Implicit values start at 0, so FT_NotFlipped is 0.
        /// </summary>
        FT_NotFlipped,
        FT_HorizontalAndVertical,
    };
}
