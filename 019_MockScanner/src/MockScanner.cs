/*
 * Defines a simulated scanner driver, the identity data it reports, and the scan parameters it
 * exposes. MockDriver builds each sensor together with its own MockSimulator. ScanParameter holds
 * the current frame, resolution, point format and scan manager. Its setters accept only values
 * whose type appears in its own List... methods. Its Create... factories check against those same
 * lists before choosing a concrete frame or resolution class. Scan estimates are handed to
 * PointScanner using whatever Frame and Resolution are set at the time of the call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Brimeto.Ssi;
using Brimeto.Ssi.Driver.MockBase;
using Brimeto.Ssi.Driver.MockBase.Features;
using Brimeto.Ssi.DriverCommon;
using Brimeto.Ssi.DriverCommon.Interfaces.Scanner;
using Brimeto.Ssi.DriverCommon.Interfaces.Utilities.Frame;
using Brimeto.Ssi.Interfaces.Scanner;
using Brimeto.Ssi.Interfaces.Scanner.Points;
using Brimeto.Ssi.Interfaces.Utilities.Frame;
using Brimeto.Ssi.Interfaces.Utilities.Types;

namespace MockScanner
{
    /// <summary>
    /// Fixed identity values for the driver. Each getter returns a literal, so UniqueId yields an
    /// equal Guid value on every call.
    /// </summary>
    internal class MockDriverInformation : IDriverInformation
    {
        public Guid UniqueId
        {
            get { return new Guid("9D5B5BD5-0CF6-44d1-AC40-9652BD4BA485"); }
        }

        public string DisplayName
        {
            get { return "Examplesoft Mock Scanner" ; }
        }

        public string Version
        {
            get { return "2020.1.116.21137" ; }
        }

        public string Copyright
        {
            get { return "Copyright (c) 2020, Examplesoft Inc."; }
        }

        public string LicenseName
        {
            get { return "BrimetoMockScanner"; }
        }

    }


    

    /// <summary>
    /// The attribute links this driver type to MockDriverInformation. CreateDriverInformation also
    /// returns a new instance of that class.
    /// </summary>
    [SensorDriverAttribute(typeof(MockDriverInformation))]
    internal class MockDriver : MockDriverBase
    {
        private MockDriver(IApplicationLicense license) : base(license)
        {
        }

        protected override IDriverInformation CreateDriverInformation()
        {
            return new MockDriverInformation();
        }

        protected override ISensor CreateSensorInternal()
        {
            // Each call builds a new sensor with a fresh MockSimulator, so sensors created by
            // separate calls never share simulator state.
            return new MockSensor(this, new MockSimulator());
        }
    }

    internal class MockSimulator : MockSimulatorBase
    {
        public MockSimulator()
        {
        }
    }

    /// <summary>
    /// Scan settings for one MockSensorBase. Every validated setter and factory checks against the
    /// List... methods below, so those lists decide which types are accepted.
    /// </summary>
    internal class ScanParameter : IScanParameter
    {
        private readonly MockSensorBase _sensor;
        private IScanResolution _scanResolution;
        private IFrame _scanFrame;
        private PointFormatType _pointFormatType;
        private IScanManagement _scanManagement;

        public ScanParameter(MockSensorBase sensor)
        {
            _sensor = sensor;
            // The defaults come from the factory methods, so Frame and Resolution are non-null
            // from construction. Manager stays null until it is assigned.
            _scanFrame = CreateScanFrame(FrameType.Undefined);
            _scanResolution = CreateScanResolution(ResolutionType.Angular);
        }

        #region IScanParameter

        public IScanResolution Resolution
        {
            get
            {
                return _scanResolution;
            }
            set
            {
                if (value == null)
                {
                    throw new ArgumentNullException(nameof(Resolution));
                }
                // Since ListAllScanResolutionTypes holds only Angular, a resolution of any other
                // type is rejected here, even if it is non-null.
                if (!ListAllScanResolutionTypes().Contains(value.ResolutionType))
                {
                    throw new ArgumentException("Given scan resolution is not recognized. Use create scan resolution to build an instance of this object properly.");
                }
                _scanResolution = value;
            }
        }
        public IFrame Frame
        {
            get
            {
                return _scanFrame;
            }
            set
            {
                if (value == null)
                {
                    throw new ArgumentNullException(nameof(Frame));
                }
                if (!ListAllFrameTypes().Contains(value.FrameType))
                {
                    throw new ArgumentException("Given scan frame is not recognized. Use Create scan frame to build an instance of this object properly.");
                }
                _scanFrame = value;
            }
        }

        public PointFormatType PointFormatType
        {
            get
            {
                return _pointFormatType;
            }
            set
            {
                // Unlike Frame and Resolution, there is no null case here because the value is an
                // enum. Only TotalStation and TerrestrialLaserScanner pass this check.
                if (!ListAllPointFormatTypes().Contains(value))
                {
                    throw new ArgumentException("Unknown point format type found");
                }
                _pointFormatType = value;
            }
        }

        public IScanManagement Manager
        {
            get
            {
                return _scanManagement;
            }
            // No validation is done here, so any value, null included, is stored as given.
            set
            {
                _scanManagement = value;
            }
        }

        /// <summary>
        /// This list gates both the Resolution setter and CreateScanResolution, so it alone decides
        /// which resolution types can reach the switch.
        /// </summary>
        public IEnumerable<ResolutionType> ListAllScanResolutionTypes()
        {
            return new[]
            {
                ResolutionType.Angular
            };
        }

        public IScanManagement CreateScanManager(ScanManageType manageType)
        {
            throw new NotImplementedException();
        }

        public IEnumerable<ScanManageType> ListSupportedScanManageTypes()
        {
            return new List<ScanManageType>();
        }

        public IScanResolution CreateScanResolution(ResolutionType resolutionType)
        {
            // The list check runs before the switch. A type must appear in
            // ListAllScanResolutionTypes to be built, whatever cases the switch contains.
            if (!ListAllScanResolutionTypes().Contains(resolutionType))
            {
                throw new ArgumentException("Unknown resolution type found.");
            }

            switch (resolutionType)
            {
                case ResolutionType.Angular:
                    return new AngularResolution();
                case ResolutionType.Spatial:
                    return new SpatialResolution();
                case ResolutionType.TimeBased:
                    // The minimum is 1 second, the maximum is TimeSpan.MaxValue, and the starting
                    // TimeLimit is 30 seconds.
                    return new TimeBasedResolution(new TimeSpan(0,0,1), TimeSpan.MaxValue, new TimeSpan(0,0,30));
                default:
                    throw new ArgumentException("Invalid Resolution Type.", "Scan resolution type");
            }
        }

        /// <summary>
        /// All three frame types listed here have matching cases in CreateScanFrame, and the Frame
        /// setter accepts exactly these types.
        /// </summary>
        public IEnumerable<FrameType> ListAllFrameTypes()
        {
            return new[]
            {
                FrameType.Undefined,
                FrameType.Rectangular,
                FrameType.Polygonal
            };
        }

        public IFrame CreateScanFrame(FrameType scanFrameType)
        {
            if (!ListAllFrameTypes().Contains(scanFrameType))
            {
                throw new ArgumentException("Frame type not supported.");
            }

            switch (scanFrameType)
            {
                // Undefined maps to DefaultScanFrame, which is also the frame the constructor
                // installs.
                case FrameType.Undefined:
                    return new DefaultScanFrame();
                case FrameType.Rectangular:
                    return new RectangularScanFrame();
                case FrameType.Polygonal:
                    return new PolygonalScanFrame();
                default:
                    throw new ArgumentOutOfRangeException("Scan frame type.");
            }
        }

        public IEnumerable<PointFormatType> ListAllPointFormatTypes()
        {
            return new[]
            {
                PointFormatType.TotalStation,
                PointFormatType.TerrestrialLaserScanner
            };
        }

        /// <summary>
        /// The asynchronous pair wraps EstimateScan through AsyncHelper. EndEstimateScan must
        /// receive the IAsyncResult that BeginEstimateScan returned.
        /// </summary>
        public IAsyncResult BeginEstimateScan(AsyncCallback callback, object state)
        {
            return AsyncHelper.BeginMethod(EstimateScan, callback, state);
        }

        public IScanEstimate EndEstimateScan(IAsyncResult asyncResult)
        {
            return AsyncHelper.EndMethod<IScanEstimate>(asyncResult);
        }

        public IScanEstimate EstimateScan()
        {
            // The estimate reads Frame and Resolution when it runs, so changes made before the
            // call are reflected in its result.
            return PointScanner.CreateScanEstimate(Frame, Resolution);
        }

        /// <summary>
        /// Always returns false, which reports that the parameters were not saved.
        /// </summary>
        public bool SaveParameter()
        {
            return false;
        }

        #endregion IScanParameter

        internal class PolygonalScanFrame : FramePolygonal
        {
            public PolygonalScanFrame(): base(0, Math.PI)
            {

            }
        }

        internal class RectangularScanFrame : FrameRectangular
        {
            public RectangularScanFrame(): base(0, Math.PI)
            {
                // Both corner angle pairs are π/6 ≈ 0.5236 rad, which is 30°, so the default
                // window spans 0 to 30° in each angle.
                SetOppositeCorners(new HaVaAngles(0, 0), new HaVaAngles(Math.PI / 6, Math.PI / 6));
            }

            public override FrameType FrameType { get { return FrameType.Rectangular;  } }
        }

        /// <summary>
        /// Uses the same corners as RectangularScanFrame but does not override FrameType, so that
        /// value comes from FrameRectangular.
        /// </summary>
        internal class DefaultScanFrame : FrameRectangular
        {
            public DefaultScanFrame(): base(0, Math.PI)
            {
                SetOppositeCorners(new HaVaAngles(0, 0), new HaVaAngles(Math.PI / 6, Math.PI / 6));
                
            }
        }

        internal class AngularResolution : ResolutionAngular
        {
            public AngularResolution(): base(new SphericalAngles(0.0001, 0.0001), new SphericalAngles(0.025, 0.025))
            {
                // The interval is 0.001 rad in both components, which lies between the
                // constructor's 0.0001 and 0.025 pairs.
                IntervalInRadian = new SphericalAngles(0.001, 0.001);
            }
        }

        internal class SpatialResolution : ResolutionSpatial
        {
            public SpatialResolution(): base(0.001, Double.MaxValue)
            {
                IntervalInMeter = 1.0;
            }
        }

        internal class TimeBasedResolution : ResolutionTimeBased
        {
            public TimeBasedResolution(TimeSpan timeLimitMin, TimeSpan timeLimitMax, TimeSpan defaultValue): base(timeLimitMin, timeLimitMax)
            {
                // TimeLimit starts at the supplied default, which is 30 seconds when created by
                // CreateScanResolution.
                TimeLimit = defaultValue;
            }
        }


    }


}
