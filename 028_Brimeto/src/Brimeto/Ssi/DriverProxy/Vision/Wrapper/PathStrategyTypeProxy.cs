/**
 * Automatically generated file. DO NOT MODIFY
 */
namespace Brimeto.Ssi.DriverProxy.Vision.Wrapper
{

    public enum PathStrategyTypeProxy
    {
        /// <summary>
        /// Implicit values start at 0, so PST_Speed is 0.
        /// </summary>
        PST_Speed,
        PST_Quality,
    };
}
