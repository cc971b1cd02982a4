/*
 * Converts the public WhiteBalanceType values into the instrument's WhiteBalanceMode values, one
 * to one over five entries. CameraDefault uses it when sending a white balance parameter to the
 * instrument.
 */
using Brimeto.Ssi.DriverCommon;
using Brimeto.Ssi.Interfaces;
using Brimeto.Ssi.Interfaces.Vision.Image;
using WhiteBalanceMode = Brimeto.Ssi.Driver.CSharpDrivers.XSeries.Data.WhiteBalanceMode;

namespace Brimeto.Ssi.Driver.CSharpDrivers.XSeries.Implementation
{
    internal class WhiteBalanceMap : MappingTable<WhiteBalanceMap, WhiteBalanceType, WhiteBalanceMode>
    {
        protected override void Fill()
        {
            // Automatic maps to mode_1, the same mode CameraDefault falls back to when no white
            // balance parameter is supplied.
            Add(WhiteBalanceType.Automatic, WhiteBalanceMode.mode_1);
            Add(WhiteBalanceType.CustomTemperature, WhiteBalanceMode.mode_2);
            Add(WhiteBalanceType.Daylight, WhiteBalanceMode.mode_3);
            Add(WhiteBalanceType.FluorescentLamp, WhiteBalanceMode.mode_4);
            Add(WhiteBalanceType.IncandescentLamp, WhiteBalanceMode.mode_5);
        }
    }
}
