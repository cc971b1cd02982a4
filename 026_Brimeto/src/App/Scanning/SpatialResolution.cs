/*
 * Presents a driver scan resolution proxy as a spatial resolution, defined by a point interval in
 * meters with minimum and maximum limits from the spatial sub-proxy. The interval getter reads the
 * proxy live. The base class also keeps its own copy, which UpdateFromProxy seeds at construction
 * and every set refreshes.
 */
using Brimeto.Ssi.DriverProxy.Common.Bridge;
using Brimeto.Ssi.DriverProxy.Scanner.Wrapper;

namespace App.Scanning
{
    /// <summary>
    /// The implementation of the ResolutionSpatial.
    /// </summary>
    internal class SpatialResolution : Brimeto.Ssi.DriverCommon.Interfaces.Scanner.ResolutionSpatial
                                 , Brimeto.Ssi.DriverProxy.Common.Bridge.IProxyObjectHolder<Brimeto.Ssi.DriverProxy.Scanner.Wrapper.IScanResolutionProxy>
    {
        #region Implments IProxyObjectHolder interface

        private readonly Brimeto.Ssi.DriverProxy.Scanner.Wrapper.IScanResolutionProxy _proxyObject;

        /// <summary>
        /// Constructs an intance of the ResolutionSpatial.
        /// </summary>
        protected internal SpatialResolution(Brimeto.Ssi.DriverProxy.Scanner.Wrapper.IScanResolutionProxy proxyObject)
        {
            _proxyObject = proxyObject;
            // Copies the proxy's current interval into the base class, so its stored value matches
            // the driver from the start; callers can run UpdateFromProxy again after the proxy
            // changes.
            UpdateFromProxy();
        }

        public IScanResolutionProxy ProxyObject { get { return _proxyObject; } }
        public void UpdateFromProxy()
        {
            base.IntervalInMeter = _ResolutionSpatialProxy.getIntervalInMeter();
        }
        #endregion

        #region Overrides of ResolutionSpatial

        public override double IntervalInMeter
        {
            get { return _ResolutionSpatialProxy.getIntervalInMeter(); }
            set
            {
                // The base copy is written first and the proxy second, so that after a completed
                // set both hold the same value.
                base.IntervalInMeter = value;
                _ResolutionSpatialProxy.setIntervalInMeter(value);
            }
        }

        public override double ResolutionMax
        {
            get { return _ResolutionSpatialProxy.getResolutionMax(); }
        }

        public override double ResolutionMin
        {
            get { return _ResolutionSpatialProxy.getResolutionMin(); }
        }

        #endregion Overrides of ResolutionBase

        #region Private members

        private Brimeto.Ssi.DriverProxy.Scanner.Wrapper.IResolutionSpatialProxy _ResolutionSpatialProxy
        {
            // Fetched from ProxyObject on each access, so every getter and setter makes its own
            // call to obtain the spatial sub-proxy.
            get { return Brimeto.Ssi.DriverProxy.Scanner.Wrapper.IScanResolutionProxy.getResolutionSpatial(ProxyObject); }
        }

        #endregion Private members
    }
}
