/*
 * Wraps a position manager and turns each GNSS reading it reports into a PointPoco raised as
 * PositionChanged. The constructor subscribes to the manager and registers a height filter and
 * then a transformation filter with it. SetHeightCorrection and SetSpatialReference adjust those
 * shared filter instances and the stored coordinate system. Switching the source raises
 * PositionSourceChanged only when the source actually changes, and ReleaseManagedResources removes
 * the subscription.
 */
using System;
using System.Composition;
using App.Services.Interface;
using App.Services.Poco;
using App.Services.Utils;
using Brimeto.Ems.Cross;
using Brimeto.Ems.Definition;
using Brimeto.Ems.Bsi.Sensors;
using Brimeto.Ems.Lsi;
using Brimeto.Ems.Cross.Types;

namespace App.Services.Services
{
    [Export(typeof(IPositioningService))]
    [Shared]
    public class PositioningService : ServiceBase, IPositioningService
    {
        #region Private Fields

        /// <summary>
        /// Both are injected and never reassigned, so filters and the subscription stay tied to
        /// this one manager.
        /// </summary>
        private readonly IPositionManager positionManager;
        private readonly IGnssInstrumentManager instrumentManager;

        // coordinate system
        private ICrs crs;

        // filter
        private Brimeto.Ems.Lsl.PositionHeightFilter heightFilter
            = new Brimeto.Ems.Lsl.PositionHeightFilter();

        /// <summary>
        /// Starts with Srid 0, the same value SetSpatialReference assigns when the reference is not
        /// a grid.
        /// </summary>
        private Brimeto.Ems.Lsl.PositionTranformationFilter tranformationFilter
            = new Brimeto.Ems.Lsl.PositionTranformationFilter(0);

        #endregion

        // INTERFACE - IService
        #region Constructor & Detor

        [ImportingConstructor]
        public PositioningService(
            IPositionManager positionManager,
            IGnssInstrumentManager instrumentManager)
        {
            this.positionManager = positionManager;
            this.instrumentManager = instrumentManager;

            // From here on, every reading the manager reports passes through
            // positionManager_PositionChanged until ReleaseManagedResources unsubscribes.
            this.positionManager.PositionChanged += this.positionManager_PositionChanged;
            this.positionManager.AddFilter(heightFilter);
            this.positionManager.AddFilter(tranformationFilter);
        }

        /// <summary>
        /// Exceptions while unsubscribing are logged rather than rethrown, so release does not
        /// fail.
        /// </summary>
        protected override void ReleaseManagedResources()
        {
            try
            {
                if (this.positionManager != null)
                {
                    this.positionManager.PositionChanged -= this.positionManager_PositionChanged;
                }
            }
            catch (Exception ex)
            {
                Brimeto.Ems.Cross.Log.Logger<PositioningService>(this).Error(ex.ToString());
            }
        }
        #endregion

        // INTERFACE - IPositioningService
        #region Public Methods
        public void UseHandheldAsPositionSource()
        {
            // Comparing first means a repeated call neither switches nor raises the event.
            if (PositionProviderType.Handheld != this.positionManager.Source)
            {
                this.positionManager.SwitchTo(PositionProviderType.Handheld);
                if (this.PositionSourceChanged != null)
                {
                    this.PositionSourceChanged(this, new PositionSourceArgs(PositionProviderType.Handheld));
                }
            }
        }

        public void UseInstrumentAsPositionSource()
        {
            if (PositionProviderType.Instrument != this.positionManager.Source)
            {
                this.positionManager.SwitchTo(PositionProviderType.Instrument);
                if (this.PositionSourceChanged != null)
                {
                    this.PositionSourceChanged(this, new PositionSourceArgs(PositionProviderType.Instrument));
                }
            }
        }

        /// <summary>
        /// Reports None instead of throwing when no manager is present.
        /// </summary>
        public PositionProviderType Source
        {
            get
            {
                if (this.positionManager != null)
                {
                    return this.positionManager.Source;
                }
                return PositionProviderType.None;
            }
        }

        public event EventHandler<PointPoco> PositionChanged;
        public event EventHandler<PositionSourceArgs> PositionSourceChanged;


        /// <summary>
        /// Changes DeltaH on the filter registered with the manager, so it applies to readings from
        /// then on.
        /// </summary>
        public void SetHeightCorrection(double offset)
        {
            this.heightFilter.DeltaH = offset;
        }

        public double GetHeightCorrection()
        {
            return this.heightFilter.DeltaH;
        }

        /// <summary>
        /// A null crs clears the stored system but leaves the filter Srid at its previous value.
        /// Otherwise isGrid picks crs.Id or 0, while ReadToPoco uses crs for RTX transforms either
        /// way.
        /// </summary>
        public void SetSpatialReference(ICrs crs, bool isGrid)
        {
            if (crs == null)
            {
                this.crs = null;
                return;
            }

            this.crs = crs;
            this.tranformationFilter.Srid = isGrid ? crs.Id : 0;
        }

        /// <summary>
        /// Unlike Source, there is no null check on the manager here.
        /// </summary>
        public string SolutionType
        {
            get
            {
                return this.positionManager.SolutionType;
            }
        }
        #endregion

        // RECV_EVT
        #region Event Handler
        private void positionManager_PositionChanged(object sender, EventArgs<IGnssPositionReading> e)
        {
            // The null-conditional call skips argument evaluation, so ReadToPoco only runs when
            // someone is subscribed.
            PositionChanged?.Invoke(this, ReadToPoco(e.Value));
        }
        #endregion

        // HELPER - PRIVATE
        #region Utilities
        private PointPoco ReadToPoco(IGnssPositionReading reading)
        {
            // CorrectionAge is AgeOfCorrection divided by 1000.0; for example, 2500 becomes 2.5.
            var data = new PointPoco
            {
                Flags = FeatureFlag.SPS,
                HPrecision = reading.HPrecision,
                VPrecision = reading.VPrecision,
                PDOP = reading.PDOP,
                HDOP = reading.HDOP,
                VDOP = reading.VDOP,
                RMS = reading.RMS,
                SolutionType = reading.SolutionType,
                CorrectionAge = reading.AgeOfCorrection / 1000.0,
                CoordinateType = Brimeto.Ems.Definition.CoordinateType.LLH
            };

            // For raw RTX frames the untouched values go into the RTX fields. Latitude, Longitude
            // and Height are only filled when crs can transform RTX; otherwise they keep the
            // PointPoco defaults.
            if (Brimeto.Ems.Misc.MiscMethods.IsRawRtx(reading.ReferenceSystemReferenceFrame))
            {
                data.LatitudeRTX = reading.Latitude;
                data.LongitudeRTX = reading.Longitude;
                data.HeightRTX = reading.Height;

                if (this.crs != null && this.crs.CanTransformRtx)
                {
                    // Passed by ref to Transform as the source epoch; a default height is replaced
                    // with 0 before transforming.
                    double srcRefFrame = reading.ReferenceSystemEpoch;
                    double epoch = 0;
                    double[] destLatLonAlt = new double[3];

                    this.crs.Transform(
                        Brimeto.Ems.Misc.MiscMethods.GetCoordinateTypeByReferenceFrame(reading.ReferenceSystemReferenceFrame),
                        ref srcRefFrame,
                        reading.Latitude,
                        reading.Longitude,
                        reading.Height.IsDefaultValue() ? 0 : reading.Height,
                        Brimeto.Ems.Lsi.CoordinateTypes.ReferenceGlobalLLH,
                        ref epoch,
                        out destLatLonAlt[0],
                        out destLatLonAlt[1],
                        out destLatLonAlt[2]);

                    data.Latitude = destLatLonAlt[0];
                    data.Longitude = destLatLonAlt[1];
                    data.Height = destLatLonAlt[2];

                }
            }
            else
            {
                data.Latitude = reading.Latitude;
                data.Longitude = reading.Longitude;
                data.Height = reading.Height;
            }

            // Copied after any transform, so for RTX readings these hold the transformed values,
            // not the raw ones.
            data.LatitudeOriginal = data.Latitude;
            data.LongitudeOriginal = data.Longitude;
            data.HeightOriginal = data.Height;

            data.East = reading.East;
            data.North = reading.North;
            data.Elevation = reading.Elevation;
            data.ReferenceSystemEpoch = reading.ReferenceSystemEpoch;
            data.ReferenceSystemReferenceFrame = reading.ReferenceSystemReferenceFrame;
            data.RtxPositionType = reading.RtxPositionType;
            data.NumberOfSatellites = reading.NumOfSatsInUse;
            data.NumberOfPositionsUsed = reading.NumOfEpochs;
            data.UnitVariance = reading.UnitVariance;
            data.VCVxx = reading.VCVxx;
            data.VCVxy = reading.VCVxy;
            data.VCVxz = reading.VCVxz;
            data.VCVyy = reading.VCVyy;
            data.VCVyz = reading.VCVyz;
            data.VCVzz = reading.VCVzz;
            // UpdateTime and TimeStampStart both come from the reading start time.
            data.UpdateTime = reading.TimeStampStart;
            data.TimeStampStart = reading.TimeStampStart;
            data.TimeStampEnd = reading.TimeStampEnd;
            // Every converted reading is marked Success; no field is checked first.
            data.Status = ReturnCode.Success;
            return data;
        }
        #endregion

        /// <summary>
        /// Reads and writes go straight to the manager; the service keeps no copy.
        /// </summary>
        public ReportFrequency PositionReportFrequency
        {
            set
            {
                positionManager.ReportFrequency = value;
            }
            get
            {
                return positionManager.ReportFrequency;
            }
        }
    }
}
