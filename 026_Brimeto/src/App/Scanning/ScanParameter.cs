/*
 * Wraps a native scan parameter proxy. Enum values are translated through the PointFormatKey and
 * ResolutionTypeKey tables, and frames through FrameBridge. Resolution and Frame are fetched once
 * and cached; on that first read, the driver's value, or its default when it has none, is written
 * back so the proxy and the cache agree. Creating resolutions, frames and estimates asks the
 * driver each time and wraps the native result, and ToResolution picks the wrapper class from the
 * native resolution type. Scan managers are never offered, and saving always reports false.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Brimeto.Ssi.DriverCommon;
using Brimeto.Ssi.DriverCommon.Interfaces.Scanner;
using Brimeto.Ssi.DriverProxy.Common.Bridge;
using Brimeto.Ssi.DriverProxy.Common.Wrapper;
using Brimeto.Ssi.DriverProxy.Scanner.Wrapper;
using Brimeto.Ssi.Interfaces.Scanner;
using Brimeto.Ssi.Interfaces.Scanner.Points;
using Brimeto.Ssi.Interfaces.Utilities;
using Brimeto.Ssi.Interfaces.Utilities.Frame;
using Brimeto.Ssi.Interfaces.Utilities.Types;
using Brimeto.Ssi.Interfaces.Utilities.Time;
using FrameBridge = Brimeto.Ssi.DriverProxy.Common.Bridge.Utilities.Frame.Frame;

namespace App.Scanning
{
    /// <summary>
    /// The settings of a scan, held by the native driver's scan parameter: resolution, frame and point
    /// format are read from and written to it, and the driver estimates the scan from it.
    /// </summary>
    internal class ScanParameter : IScanParameter, IProxyObjectHolder<IScanParameterProxy>
    {
        /// <summary>The point formats and the native ones.</summary>
        internal class PointFormatKey : MappingTable<PointFormatKey, PointFormatType, PointFormatTypeProxy>
        {
            protected override void Fill()
            {
                // Only these three formats have entries; a native format outside them has no entry
                // in this table.
                Add(PointFormatType.CartesianCoordinates, PointFormatTypeProxy.PointFormat_CartesianCoordinates);
                Add(PointFormatType.CartesianCoordinatesAndLuminance, PointFormatTypeProxy.PointFormat_CartesianCoordinatesAndLuminance);
                Add(PointFormatType.CartesianCoordinatesLuminanceRGB, PointFormatTypeProxy.PointFormat_CartesianCoordinatesLuminanceRGB);
            }
        }

        /// <summary>The resolution types and the native ones.</summary>
        internal class ResolutionTypeKey : MappingTable<ResolutionTypeKey, ResolutionType, ResolutionTypeProxy>
        {
            protected override void Fill()
            {
                // All seven types map both ways; ListAllScanResolutionTypes and
                // CreateScanResolution go through this table, while ToResolution switches on the
                // native values directly.
                Add(ResolutionType.Angular, ResolutionTypeProxy.ResolutionType_Angular);
                Add(ResolutionType.Spatial, ResolutionTypeProxy.ResolutionType_Spatial);
                Add(ResolutionType.PresetAngles, ResolutionTypeProxy.ResolutionType_PresetAngles);
                Add(ResolutionType.PresetSpatials, ResolutionTypeProxy.ResolutionType_PresetSpatials);
                Add(ResolutionType.TimeBased, ResolutionTypeProxy.ResolutionType_TimeBased);
                Add(ResolutionType.Speed, ResolutionTypeProxy.ResolutionType_Speed);
                Add(ResolutionType.PresetSpeed, ResolutionTypeProxy.ResolutionType_PresetSpeed);
            }
        }

        /// <summary>The time-based resolution, whose constructor is open to derived classes only.</summary>
        private sealed class ScanTimeBasedResolution : TimeBasedResolution
        {
            /// <summary>
            /// ToResolution builds this for a native ResolutionType_TimeBased; it adds nothing
            /// beyond passing the proxy to TimeBasedResolution.
            /// </summary>
            public ScanTimeBasedResolution(IScanResolutionProxy proxyObject) : base(proxyObject)
            {
            }
        }

        /// <summary>
        /// Null means not fetched yet; the getters fill these from the driver on the first read,
        /// and the setters overwrite them.
        /// </summary>
        private IScanResolution resolution;
        private IFrame frame;

        /// <summary>
        /// Only stores the proxy; nothing is asked of the driver until a property or method is
        /// used.
        /// </summary>
        public ScanParameter(IScanParameterProxy proxyObject)
        {
            ProxyObject = proxyObject;
        }

        public IScanParameterProxy ProxyObject { get; private set; }

        /// <summary>The driver's resolution, else its default, which is then set.</summary>
        public IScanResolution Resolution
        {
            get
            {
                if (resolution == null)
                {
                    // The driver's current resolution wins, and its default is used only when
                    // getResolution returns null; if both are null, resolution stays null and the
                    // next read asks the driver again.
                    var proxy = ProxyObject.getResolution() ?? ProxyObject.getDefaultResolution();
                    resolution = ToResolution(proxy);
                    // Writing back the value just read makes the driver hold the same resolution
                    // that is now cached, which matters when the default was taken.
                    ProxyObject.setResolution(proxy);
                }
                return resolution;
            }
            set
            {
                // Only resolutions carrying a native proxy are accepted; any other value, or null,
                // throws before the cache or the driver changes.
                var holder = value as IProxyObjectHolder<IScanResolutionProxy>;
                if (holder == null)
                    throw new ArgumentException("Unknown IScanResolution subclass");
                resolution = value;
                ProxyObject.setResolution(holder.ProxyObject);
            }
        }

        /// <summary>The driver's frame, else its default, which is then set.</summary>
        public IFrame Frame
        {
            get
            {
                if (frame == null)
                {
                    // Follows the same order as Resolution: the current frame, else the default,
                    // mapped by FrameBridge.MapFrame and then written back with setFrame.
                    var proxy = ProxyObject.getFrame() ?? ProxyObject.getDefaultFrame();
                    frame = FrameBridge.MapFrame(proxy);
                    ProxyObject.setFrame(proxy);
                }
                return frame;
            }
            set
            {
                // A frame without a native proxy, or null, throws before anything changes.
                var holder = value as IProxyObjectHolder<IFrameProxy>;
                if (holder == null)
                    throw new ArgumentException("Unknown IFrame subclass");
                frame = value;
                ProxyObject.setFrame(holder.ProxyObject);
            }
        }

        public PointFormatType PointFormatType
        {
            // Not cached: each read asks the driver and maps the native value back through
            // PointFormatKey, and each write goes straight to the driver.
            get { return PointFormatKey.Map.MapValueToKey(ProxyObject.getPointFormatType()); }
            set { ProxyObject.setPointFormatType(PointFormatKey.Map.MapKeyToValue(value)); }
        }

        /// <summary>The native scan parameter offers no storage managers: none is set or made.</summary>
        public IScanManagement Manager { get; set; }

        public IEnumerable<ScanManageType> ListSupportedScanManageTypes()
        {
            return Enumerable.Empty<ScanManageType>();
        }

        public IScanManagement CreateScanManager(ScanManageType manageType)
        {
            // Throws whatever manageType is, in line with the empty list above.
            throw new ArgumentException("Unsupported scan manage type.", "manageType");
        }

        public IEnumerable<ResolutionType> ListAllScanResolutionTypes()
        {
            // ToList does the mapping at call time instead of on each enumeration of the result.
            return ProxyObject.listAllScanResolutionTypes().Select(type => ResolutionTypeKey.Map.MapValueToKey(type)).ToList();
        }

        public IScanResolution CreateScanResolution(ResolutionType resolutionType)
        {
            // Maps the type to its native value, has the driver create the resolution and wraps
            // it; the result is not cached, so Resolution changes only when it is assigned.
            return ToResolution(ProxyObject.createScanResolution(ResolutionTypeKey.Map.MapKeyToValue(resolutionType)));
        }

        public IEnumerable<FrameType> ListAllFrameTypes()
        {
            return ProxyObject.listAllFrameTypes().Select(type => FrameBridge.FrameTypeMap.Map.MapValueToKey(type)).ToList();
        }

        public IFrame CreateScanFrame(FrameType scanFrameType)
        {
            // Frames are handled the same way: the new frame is mapped by FrameBridge but not held
            // in the frame cache until Frame is assigned.
            return FrameBridge.MapFrame(ProxyObject.createScanFrame(FrameBridge.FrameTypeMap.Map.MapKeyToValue(scanFrameType)));
        }

        public IEnumerable<PointFormatType> ListAllPointFormatTypes()
        {
            return ProxyObject.listAllPointFormatTypes().Select(type => PointFormatKey.Map.MapValueToKey(type)).ToList();
        }

        public IAsyncResult BeginEstimateScan(AsyncCallback callback, object state)
        {
            // Passes EstimateScan to AsyncHelper; EndEstimateScan takes the returned IAsyncResult
            // and yields the IScanEstimate.
            return AsyncHelper.BeginMethod(EstimateScan, callback, state);
        }

        public IScanEstimate EndEstimateScan(IAsyncResult asyncResult)
        {
            return AsyncHelper.EndMethod<IScanEstimate>(asyncResult);
        }

        public IScanEstimate EstimateScan()
        {
            // A null native estimate comes back as null through ToEstimate.
            return ToEstimate(ProxyObject.estimateScan());
        }

        /// <summary>The native scan parameter keeps no settings of its own to save.</summary>
        public bool SaveParameter()
        {
            // Always false; nothing is sent to the driver.
            return false;
        }

        /// <summary>The driver's estimate; its times are in seconds.</summary>
        internal static IScanEstimate ToEstimate(IScanEstimateProxy estimate)
        {
            if (estimate == null)
                return null;
            var time = estimate.getTimeEstimate();
            // A missing time estimate gives a default TimeEstimate; otherwise each native value is
            // taken as seconds, so 90 elapsed becomes 00:01:30.
            var timeEstimate = time == null ? new TimeEstimate()
                : new TimeEstimate(TimeSpan.FromSeconds(time.getTimeElapsed()), TimeSpan.FromSeconds(time.getTimeRemaining()), TimeSpan.FromSeconds(time.getPredictedDuration()));
            // The three point counts pass through unchanged, in the order scanned, remaining,
            // predicted.
            return new ScanEstimate(timeEstimate, estimate.getPointsNumberScanned(), estimate.getPointsNumberRemaining(), estimate.getPointsNumberPredicted());
        }

        /// <summary>The resolution class for the native resolution's type.</summary>
        private static IScanResolution ToResolution(IScanResolutionProxy proxy)
        {
            if (proxy == null)
                return null;
            switch (proxy.getResolutionType())
            {
                case ResolutionTypeProxy.ResolutionType_Angular:
                    return new ScanResolutionAngular(proxy);
                case ResolutionTypeProxy.ResolutionType_Spatial:
                    return new SpatialResolution(proxy);
                case ResolutionTypeProxy.ResolutionType_TimeBased:
                    return new ScanTimeBasedResolution(proxy);
                case ResolutionTypeProxy.ResolutionType_Speed:
                    return new SpeedResolution(proxy);
                case ResolutionTypeProxy.ResolutionType_PresetSpeed:
                    return new ScanResolutionPreset(proxy);
                default:
                    // PresetAngles, PresetSpatials and any native type without a case above get
                    // the generic ScanResolutionAdapter.
                    return new ScanResolutionAdapter(proxy);
            }
        }
    }
}
