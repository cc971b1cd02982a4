/*
 * Converts the integer overlap value of a panorama overlap capture parameter into the instrument's
 * NumberOfMosaicImages setting, which CameraDefault looks up when writing the first mosaic
 * overlap.
 */
using Brimeto.Ssi.DriverCommon;
using Brimeto.Ssi.Interfaces;
using Brimeto.Ssi.Interfaces.Vision.Image;
using NumberOfMosaicImages = Brimeto.Ssi.Driver.CSharpDrivers.XSeries.Data.NumberOfMosaicImages;

namespace Brimeto.Ssi.Driver.CSharpDrivers.XSeries.Implementation
{
    internal class OverlapMap : MappingTable<OverlapMap, int, NumberOfMosaicImages>
    {
        protected override void Fill()
        {
            // Key 0 maps to the same value CameraDefault falls back to when no overlap parameter
            // is given.
            Add(0, NumberOfMosaicImages._6Pos_15Pics);
            Add(1, NumberOfMosaicImages._8_Pos_20Pics);
            Add(2, NumberOfMosaicImages._12_Pos_30Pics);
        }
    }
}
