/*
 * Data classes for equipment and setup records. DataEnvironment holds one list per record kind,
 * while DataEnvironmentApplied holds a single record for six of the seven kinds, with no
 * counterpart for BaseAntennaRecords. The records link to devices and to each other through plain
 * strings such as serial numbers and record names. No list or nested object is created here, so
 * each starts null until assigned.
 */
using System;
using System.Collections.Generic;
using Brimeto.Ems.Definition;

namespace App.Services.Utils
{
    /// <summary>
    /// Base resouce files
    /// </summary>
    public class DataEnvironment
    {
        /// <summary>
        /// Like every list here, this starts null because nothing creates it, so calling Add before
        /// a list is assigned throws NullReferenceException.
        /// </summary>
        public List<ReferenceStation> ReferenceStations { get; set; }

        public List<ReceiverRecord> ReceiverRecords { get; set; }

        public List<AntennaRecord> AntennaRecords { get; set; }

        /// <summary>
        /// Uses the same AntennaRecord type as AntennaRecords, so the two are told apart only by
        /// which property holds them.
        /// </summary>
        public List<AntennaRecord> BaseAntennaRecords { get; set; }

        public List<TotalStationRecord> TotalStationRecords { get; set; }

        public List<StationRecord> StationRecords { get; set; }

        public List<TargetRecord> TargetRecords { get; set; }
    }

    /// <summary>
    /// records in use
    /// </summary>
    public class DataEnvironmentApplied
    {
        /// <summary>
        /// Independent references that start null; nothing here requires an applied record to be in
        /// a DataEnvironment list.
        /// </summary>
        public ReferenceStation ReferenceStationRecord { get; set; }

        public ReceiverRecord ReceiverRecord { get; set; }

        public AntennaRecord AntennaRecord { get; set; }

        public TotalStationRecord TotalStationRecord { get; set; }

        public StationRecord StationRecord { get; set; }

        public TargetRecord TargetRecord { get; set; }
    }

    /// <summary>
    /// Index and TimeStamp start at 0 and DateTime.MinValue until set, as in every record class
    /// below.
    /// </summary>
    public class ReceiverRecord
    {
        public int Index { get; set; }

        public string Name { get; set; }

        public string ReceiverType { get; set; }

        public string ReceiverSerialNumber { get; set; }

        public string ReceiverFirmwareVersion { get; set; }

        public DateTime TimeStamp { get; set; }
    }

    /// <summary>
    /// Tied to a receiver only through the ReceiverSerialNumber string. Its MeasurementType is a
    /// string, unlike the enum-typed property of that name on Backsight.
    /// </summary>
    public class AntennaRecord
    {
        public int Index { get; set; }

        public string ReceiverSerialNumber { get; set; }

        public string AntennaType { get; set; }

        public string AntennaSerialNumber { get; set; }

        public string AntennaNumber { get; set; }

        public string AntennaMeasurementMethod { get; set; }

        public string AntennaMethod { get; set; }

        public double AntennaTapeAdjustment { get; set; }

        public double AntennaHorizontalOffset { get; set; }

        public double AntennaVerticalOffset { get; set; }

        public double MeasureHeight { get; set; }

        public string MeasurementType { get; set; }

        public double ReducedHeight { get; set; }

        public DateTime TimeStamp { get; set; }
    }

    /// <summary>
    /// AnglesOnlyRate, TurnToZero, AverageMeasurements and EDMppm are ints, the precisions are
    /// doubles, and modes such as Servo are free strings with no fixed value set here.
    /// </summary>
    public class TotalStationRecord
    {
        public int Index { get; set; }

        public string Name { get; set; }

        public string SerialNumber { get; set; }

        public string Type { get; set; }

        public string Model { get; set; }

        public double RefractiveIndex { get; set; }

        public double CarrierWavelength { get; set; }

        public string EDMMeasurementMode { get; set; }

        public string SetHorizontalCircleMode { get; set; }

        public string Servo { get; set; }

        public int AnglesOnlyRate { get; set; }

        public int TurnToZero { get; set; }

        public int AverageMeasurements { get; set; }

        public double HorizontalAnglePrecision { get; set; }

        public double VerticalAnglePrecision { get; set; }

        public double EDMPrecision { get; set; }

        public int EDMppm { get; set; }

        public string InstrumentPrecisionsSource { get; set; }

        public double CenteringError { get; set; }

        public DateTime TimeStamp { get; set; }
    }

    /// <summary>
    /// Refers to its instrument by TotalStationSerialNumber and to its target by TargetRecordName,
    /// both plain strings rather than object references.
    /// </summary>
    public class StationRecord
    {
        public int Index { get; set; }

        public int BackBearingIndex { get; set; }

        public string TotalStationSerialNumber { get; set; }

        public string StationName { get; set; }

        public string StationCode { get; set; }

        public double TheodoliteHeight { get; set; }

        public double Pressure { get; set; }

        public double Temperature { get; set; }

        public double PPM { get; set; }

        public bool ApplyEarthCurvatureCorrection { get; set; }

        public bool ApplyRefractionCorrection { get; set; }

        public double RefractionCoefficient { get; set; }

        public string PressureInputMethod { get; set; }

        public bool ApplyPPMToRawDistances { get; set; }

        public int NumberOfBacksightMeasurements { get; set; }

        public int NumberOfBacksightPoints { get; set; }

        public double ScaleFactor { get; set; }

        public string ScaleType { get; set; }

        public double ScaleFactorStandardError { get; set; }

        public string StationType { get; set; }

        /// <summary>
        /// These single-backsight fields sit beside StationRecordResectionPoints, whose items
        /// repeat the same names and circle, distance and target fields per point; this class does
        /// not keep the two in step.
        /// </summary>
        public string BacksightName { get; set; }

        public string BacksightCode { get; set; }

        public string Method { get; set; }

        public string SurveyMethod { get; set; }

        public double Azimuth { get; set; }

        public string AzimuthType { get; set; }

        public double Face1HorizontalCircle { get; set; }

        public DateTime TimeStamp { get; set; }

        public StationSetupType StationSetupType { get; set; }

        public string TargetRecordName { get; set; }

        public double HorizontalCircle { get; set; }

        public double VerticalCircle { get; set; }

        public double SlopDistance { get; set; }

        public FaceType FaceType { get; set; }

        /// <summary>
        /// Starts null, so readers must handle null as well as an empty list.
        /// </summary>
        public List<StationRecordResectionPoint> StationRecordResectionPoints { get; set; }
    }

    public class StationRecordResectionPoint
    {
        public string BacksightName { get; set; }

        public string BacksightCode { get; set; }

        public string SurveyMethod { get; set; }

        public double HorizontalCircle { get; set; }

        public double VerticalCircle { get; set; }

        public double SlopDistance { get; set; }

        public string TargetRecordName { get; set; }
    }

    /// <summary>
    /// TargetHeight is stored on its own; RawTargetHeight starts null, and nothing here computes
    /// one from the other.
    /// </summary>
    public class TargetRecord
    {
        public int Index { get; set; }

        public string TotalStationSerialNumber { get; set; }

        public string PrismType { get; set; }

        public double PrismConstant { get; set; }

        public double TargetHeight { get; set; }

        public RawTargetHeight RawTargetHeight { get; set; }

        public DateTime TimeStamp { get; set; }
    }

    /// <summary>
    /// Mirrors the height fields of AntennaRecord, a measured height plus horizontal and vertical
    /// offsets, with the method kept as a string.
    /// </summary>
    public class RawTargetHeight
    {
        public string MeasurementMethod { get; set; }

        public double MeasuredHeight { get; set; }

        public double HorizontalOffset { get; set; }

        public double VerticalOffset { get; set; }
    }
}
