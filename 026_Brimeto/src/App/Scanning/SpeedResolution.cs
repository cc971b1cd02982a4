/*
 * Presents a driver scan resolution proxy as a speed resolution. Frequency and vertical speed,
 * with their limits, pass straight through to the speed sub-proxy. Unlike the spatial and
 * time-based wrappers, this class copies nothing into the base class, so the constructor only
 * stores the proxy.
 */
using Brimeto.Ssi.DriverProxy.Common.Bridge;
using Brimeto.Ssi.DriverProxy.Scanner.Wrapper;

namespace App.Scanning
{
    /// <summary>
    /// The implementation of the ResolutionSpeed.
    /// </summary>
    internal class SpeedResolution : Brimeto.Ssi.DriverCommon.Interfaces.Scanner.ResolutionSpeed
                                 , Brimeto.Ssi.DriverProxy.Common.Bridge.IProxyObjectHolder<Brimeto.Ssi.DriverProxy.Scanner.Wrapper.IScanResolutionProxy>
    {
        #region Implments IProxyObjectHolder interface

        private readonly Brimeto.Ssi.DriverProxy.Scanner.Wrapper.IScanResolutionProxy _proxyObject;

        /// <summary>
        /// Constructs an intance of the ResolutionSpeed.
        /// </summary>
        public SpeedResolution(Brimeto.Ssi.DriverProxy.Scanner.Wrapper.IScanResolutionProxy proxyObject)
        {
            _proxyObject = proxyObject;
        }

        public Brimeto.Ssi.DriverProxy.Scanner.Wrapper.IScanResolutionProxy ProxyObject { get { return _proxyObject; } }
        /// <summary>
        /// Left empty because every overridden property reads or writes the proxy directly, so
        /// there is no local copy to refresh.
        /// </summary>
        public void UpdateFromProxy() {}
        #endregion

        #region Implements IEntitieSpeed

        public override double Frequency
        {
            get { return _ResolutionSpeedProxy.getFrequency(); }
            // The value goes to the proxy as given; no check against FrequencyMin or FrequencyMax
            // is made here.
            set { _ResolutionSpeedProxy.setFrequency(value); }
        }

        public override double FrequencyMax
        {
            get { return _ResolutionSpeedProxy.getFrequencyMax(); }
        }

        public override double FrequencyMin
        {
            get { return _ResolutionSpeedProxy.getFrequencyMin(); }
        }

        public override double VerticalSpeed
        {
            get { return _ResolutionSpeedProxy.getVerticalSpeed(); }
            // As with Frequency, the value is passed on without any check against VerticalSpeedMin
            // or VerticalSpeedMax.
            set { _ResolutionSpeedProxy.setVerticalSpeed(value); }
        }

        public override double VerticalSpeedMax
        {
            get { return _ResolutionSpeedProxy.getVerticalSpeedMax(); }
        }

        public override double VerticalSpeedMin
        {
            get { return _ResolutionSpeedProxy.getVerticalSpeedMin(); }
        }
        #endregion

        #region Private members

        private Brimeto.Ssi.DriverProxy.Scanner.Wrapper.IResolutionSpeedProxy _ResolutionSpeedProxy
        {
            // Fetched from ProxyObject on each access, so every getter and setter makes its own
            // call to obtain the speed sub-proxy.
            get { return Brimeto.Ssi.DriverProxy.Scanner.Wrapper.IScanResolutionProxy.getResolutionSpeed(ProxyObject); }
        }

        #endregion Private members
    }
}
