using Brimeto.Sally.CameraS;
using Brimeto.Types;

namespace CameraDriver
{
    internal partial class CameraController
    {
        /// <summary>
        /// Sets brightness, sharpness and white balance of a camera. A capture sets its own values
        /// this way and then puts back the ones the video had.
        /// </summary>
        private void ChangeVideoSettings(CameraId cameraId, TS16 brightness, TU16 sharpness, WhiteBalanceType2 whiteBalance)
        {
            ChangeVideoBrightness(cameraId, brightness);
            ChangeVideoSharpness(cameraId, sharpness);
            ChangeVideoWhiteBalance(cameraId, whiteBalance);
        }
    }
}
