/*
 * Maps the panorama exposure mode to the instrument's auto-exposure flag: AutomaticActive gives
 * true and Manual gives false, as CameraDefault uses when applying settings.
 */
using Brimeto.Ssi.DriverCommon;
using Brimeto.Ssi.Interfaces;
using Brimeto.Ssi.Interfaces.Vision.Panorama;

namespace Brimeto.Ssi.Driver.CSharpDrivers.XSeries.Implementation
{
    internal class AutoExposureMap : MappingTable<AutoExposureMap, PanoramaExposureMode, bool>
    {
        protected override void Fill()
        {
            Add(PanoramaExposureMode.AutomaticActive, true);
            Add(PanoramaExposureMode.Manual, false);
        }
    }
}
