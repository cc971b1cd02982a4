/*
 * Five correction-value kinds, numbered 0 to 4, which native calls send and receive as plain ints.
 */
namespace Brimeto.Ssi.DriverProxy.TotalStation.Wrapper {
public enum CorrectionValueTypeProxy {
  IT_OpticalCollimation = 0x00000000,
  IT_TrunnionAxisError = 0x00000001,
  IT_TrackerCollimation = 0x00000002,
  IT_GreenHighPowerLaserCollimationError = 0x00000003,
  IT_TiltOffset = 0x00000004
}

}
