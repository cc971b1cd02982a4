using System.Collections.Generic;
using Brimeto.ContractsProxy.Bridge;
using Brimeto.Ssi.DriverProxy.Common.Bridge;
using Brimeto.Ssi.DriverProxy.Vision.Wrapper;
using Brimeto.Ssi.Interfaces.Vision.CaptureParameter;
using Brimeto.Ssi.Interfaces.Vision.Image;

namespace CaptureParameters
{
    /// <summary>
    /// Adapts a native capture-parameter proxy to the app-facing image resolution interface,
    /// translating values in both directions.
    /// </summary>
    internal class ImageResolutionCaptureParameter : ICaptureParameterImageResolution, IProxyObjectHolder<ICaptureParameterProxy>
    {
        /// <summary>
        ///     Constructor
        /// </summary>
        /// <param name="proxy">Proxy object to represent.</param>
        public ImageResolutionCaptureParameter(ICaptureParameterProxy proxy)
        {
            ProxyObject = proxy;
        }

        #region [ICaptureParameterImageResolution Members]

        ///<summary>
        ///Gets the image capture parameter type.
        ///</summary>
        public CaptureParameterType Type
        {
            get { return CaptureParameterType.ImageResolutionProperty; }
        }

        ///<summary>
        ///List the supported image resolution.
        ///</summary>
        ///<returns>Collection of supported image resolution.</returns>
        public IEnumerable<Resolution> ListSupportedResolutions()
        {
            // The proxy's sequence is enumerated lazily, so nothing is fetched or translated until
            // the caller iterates, and each new iteration queries the driver again.
            using (var cv = ProxyObject.getCaptureParameterImageResolution().listSupportedResolutions().GetEnumerator())
            {
                // Every native code is translated through the same table used for writing, so a
                // code with no entry in ResolutionMap cannot be reported with an app-facing value.
                while (cv.MoveNext())
                    yield return MappingTable<ResolutionMap, Resolution, ResolutionProxy>.Map.MapValueToKey(cv.Current);
            }
        }

        /// <summary>
        ///     Check the image resolution is supported or not.
        /// </summary>
        /// <returns>true if supported, false otherwise.</returns>
        public bool IsSupported(Resolution imageResolution)
        {
            // The app value is translated to its native code before the driver is asked, so only
            // resolutions listed in ResolutionMap can be checked.
            return ProxyObject.getCaptureParameterImageResolution().isSupported(MappingTable<ResolutionMap, Resolution, ResolutionProxy>.Map.MapKeyToValue(imageResolution));
        }

        ///<summary>
        ///Gets and sets the image capture parameter resolution.
        ///</summary>
        public Resolution Resolution
        {
            // Nothing is cached: each read goes to the driver and translates its current native
            // code back to an app value.
            get { return MappingTable<ResolutionMap, Resolution, ResolutionProxy>.Map.MapValueToKey(ProxyObject.getCaptureParameterImageResolution().getResolution()); }
            set { ProxyObject.getCaptureParameterImageResolution().setResolution(MappingTable<ResolutionMap, Resolution, ResolutionProxy>.Map.MapKeyToValue(value)); }
        }

        #endregion

        #region [IProxyObjectHolder<ICaptureParameterProxy>]

        public ICaptureParameterProxy ProxyObject { get; }

        /// <summary>
        /// The wrapper has pulled property changes from the proxy and does not need to call SetProperty.
        /// </summary>
        public void UpdateFromProxy()
        {
        }

        #endregion

        #region [MappingTable]

        /// <summary>
        /// Each app resolution pairs with exactly one native code; adding a resolution means adding
        /// its pair here, or it cannot be listed, checked, read or set.
        /// </summary>
        private class ResolutionMap : MappingTable<ResolutionMap, Resolution, ResolutionProxy>
        {
            protected override void Fill()
            {
                Add(Resolution.FiveMP2592x1944, ResolutionProxy.R_FiveMP);
                Add(Resolution.QQVGA160x120, ResolutionProxy.R_QQVGA160x120);
                Add(Resolution.VGA640x480, ResolutionProxy.R_VGA);
                Add(Resolution.WVGA4TH376x240, ResolutionProxy.R_WVGA4TH376x240);
                Add(Resolution.XGA4TH512x384, ResolutionProxy.R_XGA4TH);
                Add(Resolution.WVGA752x480, ResolutionProxy.R_WVGA752x480);
                Add(Resolution.XGA16TH256x192, ResolutionProxy.R_XGA16TH);
                Add(Resolution.QVGA320x240, ResolutionProxy.R_QVGA320x240);
                Add(Resolution.QXGA2048x1536, ResolutionProxy.R_QXGA);
                Add(Resolution.XGA1024x768, ResolutionProxy.R_XGA);
                Add(Resolution.WVGA16TH184x120, ResolutionProxy.R_WVGA16TH184x120);
            }
        }

        #endregion
    }
}
