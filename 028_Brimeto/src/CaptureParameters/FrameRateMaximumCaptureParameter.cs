/*
 * Adapts a capture-parameter proxy to ICaptureParameterFrameRateMaximum, letting callers list the
 * supported frame rates, test a single rate, and read or set the maximum. Values cross between the
 * interface FrameRate enum and the proxy FrameRateProxy enum in both directions through the nested
 * FrameRateMap table. Nothing is cached: each member derives the typed proxy from ProxyObject
 * again and asks it directly, so every read reflects the proxy's current state.
 */
using System;
using System.Collections.Generic;
using Brimeto.Ssi.DriverProxy.Common.Bridge;
using Brimeto.Ssi.DriverProxy.Common.Wrapper;
using Brimeto.Ssi.DriverProxy.Vision.Wrapper;
using Brimeto.Ssi.Interfaces.Vision.CaptureParameter;
using Brimeto.Ssi.Interfaces.Vision.Video;
using Brimeto.ContractsProxy.Bridge;

namespace CaptureParameters
{
    class FrameRateMaximumCaptureParameter : ICaptureParameterFrameRateMaximum, IProxyObjectHolder<ICaptureParameterProxy>
    {
        #region Private classes

        /// <summary>
        /// Pairs each of five interface rates with a proxy rate; MapKeyToValue converts from
        /// interface to proxy and MapValueToKey converts back, so FrameRate.Fps5 maps to FR_Fps05
        /// and back again.
        /// </summary>
        private class FrameRateMap : MappingTable<FrameRateMap, FrameRate, FrameRateProxy>
        {
            protected override void Fill()
            {
                Add(FrameRate.Fps5, FrameRateProxy.FR_Fps05);
                Add(FrameRate.Fps10, FrameRateProxy.FR_Fps10);
                Add(FrameRate.Fps15, FrameRateProxy.FR_Fps15);
                Add(FrameRate.Fps20, FrameRateProxy.FR_Fps20);
                Add(FrameRate.Fps25, FrameRateProxy.FR_Fps25);
            }
        }
        #endregion

        #region Private members
        private ICaptureParameterProxy _proxy;
        #endregion

        #region Constructor
        public FrameRateMaximumCaptureParameter(ICaptureParameterProxy proxy)
        {
            ProxyObject = proxy;
        }
        #endregion

        // -------------------------------------------------------------
        #region ICaptureParameter members
        public CaptureParameterType Type
        {
            get
            {
                return CaptureParameterType.FrameRateMaximum;
            }
        }
        #endregion ICaptureParameter members

        #region ICaptureParameterFrameRateMaximum members
        /// <summary>
        /// Lazy iterator: the proxy is queried only when enumeration begins, and each item is
        /// translated through FrameRateMap as it is yielded.
        /// </summary>
        public IEnumerable<FrameRate> ListSupportedFrameRates()
        {
            FrameRateVector list = ProxyCaptureParameter.listSupportedFrameRates();

            FrameRateVector.FrameRateVectorEnumerator vectorEnumerator = list.GetEnumerator();

            // The finally block disposes the enumerator both after a full walk and when the caller
            // breaks off early.
            try
            {
                while (vectorEnumerator.MoveNext())
                {
                    FrameRateProxy item = vectorEnumerator.Current;

                    FrameRate currentItem = FrameRateMap.Map.MapValueToKey(item);
                    yield return currentItem;
                }
            }
            finally
            {   // Force dispose to the enumerator object
                if (vectorEnumerator != null)
                {
                    ((IDisposable)vectorEnumerator).Dispose();
                }
            }

            vectorEnumerator = null;
        }

        /// <summary>
        /// Translates the rate first and then leaves the decision to the proxy, instead of
        /// searching ListSupportedFrameRates locally.
        /// </summary>
        public Boolean IsSupported(FrameRate frameRate)
        {
            return ProxyCaptureParameter.isSupported(FrameRateMap.Map.MapKeyToValue(frameRate));
        }

        public FrameRate FrameRateMaximum
        {
            get
            {
                return FrameRateMap.Map.MapValueToKey(ProxyCaptureParameter.getFrameRateMaximum());
            }
            // The translated value goes straight to the proxy; no IsSupported check is made here.
            set
            {
                ProxyCaptureParameter.setFrameRateMaximum(FrameRateMap.Map.MapKeyToValue(value));
            }
        }
        #endregion ICaptureParameterFrameRateMaximum members

        // -------------------------------------------------------------
        #region Internal members

        public ICaptureParameterProxy ProxyObject
        {
            get
            {
                return _proxy;
            }

            // Private setter that only the constructor uses, so the proxy object does not change
            // for the lifetime of the instance.
            private set
            {
                _proxy = value;
            }
        }

        private ICaptureParameterFrameRateMaximumProxy ProxyCaptureParameter
        {
            get
            {
                // Recomputed from ProxyObject on every access.
                return ICaptureParameterProxy.getCaptureParameterFrameRateMaximum(ProxyObject);
            }
        }

        public void UpdateFromProxy()
        {
            // Nothing to do...
        }
        #endregion Internal members
    }
}
