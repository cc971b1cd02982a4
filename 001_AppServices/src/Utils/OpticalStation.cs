/*
 * Describes an optical instrument setup: station point, atmospheric and refraction corrections,
 * instrument height, combined scale factor and one or more backsights. Constructors mark unknown
 * numbers with NaN.
 */
namespace App.Services.Utils
{
    using System;
    using System.Collections.Generic;
    using App.Services.Poco;

    public class OpticalStation
    {
        /// <summary>
        /// Every reference property is created here, so a new instance has no null members. It is
        /// flagged IsDefault with a scale factor of 1.
        /// </summary>
        public OpticalStation()
        {
            IsDefault = true;
            station = new PointPoco();
            StationCorrections = new StationCorrections();
            InstrumentHeight = double.NaN;
            CombineScaleFactor = 1;
            Backsight = new Backsight();
            BacksightAzimuth = Double.NaN;
            Backsights = new List<Backsight>();
        }

        public bool IsDefault { get; set; }

        //设站类型：盲设站、单后视设站、多后视设站
        public StationSetupType StationSetupType { get; set; }

        public StationCorrections StationCorrections { get; set; }

        public PointPoco station { get; set; }

        public double InstrumentHeight { get; set; }

        public double CombineScaleFactor { get; set; }

        public Backsight Backsight { get; set; }

        public double BacksightAzimuth { get; set; }

        public List<Backsight> Backsights { get; set; }
    }

    public class StationCorrections
    {
        /// <summary>
        /// Refraction and curvature start off. ReflectiveIndex and CarrierWaveLength stay 0, not
        /// NaN.
        /// </summary>
        public StationCorrections()
        {
            Temperature = Double.NaN;
            Pressure = Double.NaN;
            PPM = Double.NaN;
            UseRefraction = false;
            Refraction = Double.NaN;
            UseCurvature = false;
        }

        public double Temperature { get; set; }

        public double Pressure { get; set; }

        public double PPM { get; set; }

        public bool UseRefraction { get; set; }

        public double Refraction { get; set; }

        public bool UseCurvature { get; set; }

        public double ReflectiveIndex { get; set; }

        public double CarrierWaveLength { get; set; }
    }
}
