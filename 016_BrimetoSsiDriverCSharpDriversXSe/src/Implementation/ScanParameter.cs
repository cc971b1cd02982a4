/*
 * Holds the settings for one scan: resolution, frame, point format and scan manager. It starts
 * from a preset resolution, the full frame and the Xyz009 format. Estimating and saving are handed
 * to the scanner interface, and after a save the local values are replaced by a fresh parameter
 * set read back from the scanner. Each Create method accepts a single kind and throws for anything
 * else, and each List method returns a fixed short list. The nested preset resolution asks the
 * scanner for a scan mode whenever its preset or sub-level changes, and takes the point spacing
 * from that mode.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Brimeto.Ssi.DriverCommon;
using Brimeto.Ssi.DriverCommon.Interfaces.Scanner;
using Brimeto.Ssi.DriverCommon.Interfaces.Utilities.Frame;
using Brimeto.Ssi.Driver.CSharpDrivers.XSeries.Data;
using Brimeto.Ssi.Interfaces.Scanner;
using Brimeto.Ssi.Interfaces.Scanner.Points;
using Brimeto.Ssi.Interfaces.Utilities;
using Brimeto.Ssi.Interfaces.Utilities.Frame;
using Brimeto.Ssi.Interfaces.Utilities.Types;

namespace Brimeto.Ssi.Driver.CSharpDrivers.XSeries.Implementation
{
    internal class ScanParameter : IScanParameter
    {
        private readonly SsiScanner _scannerInterface;
        private IFrame _frame;

        public ScanParameter(SsiScanner scannerInterface)
        {
            _scannerInterface = scannerInterface;
            Resolution = CreateScanResolution(ResolutionType.Preset);
            Frame = CreateScanFrame(FrameType.FullFrame);
            PointFormatType = PointFormatType.Xyz009;
        }

        public IScanResolution Resolution { get; set; }

        public IFrame Frame
        {
            get { return _frame; }
            set
            {
                // Only frame types listed by ListAllFrameTypes are accepted, and that list holds
                // only FullFrame, so frames are expected to come from CreateScanFrame.
                if (value == null) throw new ArgumentNullException(nameof(value));

                if (!ListAllFrameTypes().Contains(value.FrameType))
                    throw new ArgumentException(
                        "Given scan frame is not recognized. Use CreateScanFrame to build an instance of this object properly.");

                _frame = value;
            }
        }

        public PointFormatType PointFormatType { get; set; }

        public IScanManagement Manager { get; set; }

        public IFrame CreateScanFrame(FrameType scanFrameType)
        {
            switch (scanFrameType)
            {
                case FrameType.FullFrame:
                    // Builds a FrameFull with 0.0 and Math.PI. Any other frame type throws
                    // ArgumentOutOfRangeException.
                    return new FrameFull(0.0, Math.PI);
                default:
                    throw new ArgumentOutOfRangeException(nameof(scanFrameType), scanFrameType, null);
            }
        }

        public IEnumerable<ScanManageType> ListSupportedScanManageTypes()
        {
            yield return ScanManageType.DownloadFile;
        }

        public IScanResolution CreateScanResolution(ResolutionType resolutionType)
        {
            switch (resolutionType)
            {
                case ResolutionType.Preset:
                    return new PredefinedScanResolution(_scannerInterface);
                default:
                    throw new NotSupportedException(resolutionType.ToString());
            }
        }

        /// <summary>
        /// Runs EstimateScan through AsyncHelper, and EndEstimateScan returns its result.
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
            return _scannerInterface.EstimateScan(this);
        }

        public bool SaveParameter()
        {
            // The save runs first. The fresh parameter set read afterwards then replaces all four
            // local values.
            var result = _scannerInterface.SaveParameter(this);
            var scanParameter = _scannerInterface.CreateScanParameter();

            //We might have renewed the scan parameter, so we update the local scan parameter
            Manager = scanParameter.Manager;
            // Assigned through the validating setter, so a returned frame of an unlisted type
            // throws here after the save has already happened.
            Frame = scanParameter.Frame;
            PointFormatType = scanParameter.PointFormatType;
            Resolution = scanParameter.Resolution;


            return result;
        }

        public IEnumerable<FrameType> ListAllFrameTypes()
        {
            yield return FrameType.FullFrame;
        }

        public IEnumerable<PointFormatType> ListAllPointFormatTypes()
        {
            yield return PointFormatType.Undefined;
            yield return PointFormatType.Xyz009;
        }

        public IEnumerable<ResolutionType> ListAllScanResolutionTypes()
        {
            yield return ResolutionType.Preset;
        }

        public IScanManagement CreateScanManager(ScanManageType manageType)
        {
            switch (manageType)
            {
                case ScanManageType.DownloadFile:
                    // Each call returns a new storage manager with an empty folder name. Other
                    // manage types throw NotSupportedException.
                    return new ManagementInternalStorage();
                default:
                    throw new NotSupportedException();
            }
        }


        /// <summary>
        /// A preset resolution whose spacing is not set directly but is looked up from the scanner
        /// for the chosen preset and sub-level.
        /// </summary>
        private class PredefinedScanResolution : ResolutionSpatial, IResolutionPreset
        {
            private readonly SsiScanner _scannerInterface;

            public PredefinedScanResolution(SsiScanner scannerInterface)
                : base(0.0, double.MaxValue)
            {
                _scannerInterface = scannerInterface;
            }

            public ResolutionType ResolutionType => ResolutionType.Preset;

            /// <summary>
            /// Evaluated lazily, so the scanner is asked about super-fine support each time the
            /// list is enumerated. Superfine appears only when it is supported.
            /// </summary>
            public IEnumerable<PresetType> ListSupportedPresetTypes
            {
                get
                {
                    yield return PresetType.Standard;
                    yield return PresetType.Fine;
                    if (_scannerInterface.SupportSuperFine())
                        yield return PresetType.Superfine;
                }
            }

            /// <summary>
            /// The initial preset Standard and sub-level 1 are stored without a scan mode lookup.
            /// IntervalInMeter changes only when one of the setters below runs.
            /// </summary>
            private PresetType _presetType = PresetType.Standard;

            public PresetType PresetType
            {
                get { return _presetType; }
                set
                {
                    // The lookup combines the new preset with the current sub-level. The spacing
                    // is updated before the preset is stored, so if the lookup throws, neither
                    // value changes.
                    ScanModesInfo mode = _scannerInterface.GetScanMode(value, _subLevel);
                    IntervalInMeter = mode.Spacing;
                    _presetType = value;
                }
            }

            public IEnumerable<int> ListSupportedSubLevel
            {
                get
                {
                    yield return 1;
                    yield return 2;
                    yield return 3;
                }
            }

            private int _subLevel = 1;

            public int SubLevel
            {
                get { return _subLevel; }
                set
                {
                    // Works like the PresetType setter but uses the current preset and the new
                    // sub-level, again updating the spacing before storing the value.
                    ScanModesInfo mode = _scannerInterface.GetScanMode(_presetType, value);
                    IntervalInMeter = mode.Spacing;
                    _subLevel = value;
                }
            }

            public bool Equals(IScanResolution other)
            {
                // A null other yields a null ResolutionType, which differs from Preset, so the
                // result is false.
                if (other?.ResolutionType != ResolutionType)
                    return false;

                if (!(other is IResolutionPreset) || ((IResolutionPreset) other).PresetType != PresetType)
                    return false;

                // Once the type and preset match, the rest of the comparison is left to
                // ResolutionSpatial.
                return base.Equals(other);
            }
        }
    }
}
