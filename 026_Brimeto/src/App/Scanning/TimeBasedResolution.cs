/*
 * Presents a driver scan resolution proxy as a time-based resolution, converting the proxy's
 * integer millisecond values to and from TimeSpan. The time limit and its bounds are read live
 * from the time-based sub-proxy. The base class copy is filled only when UpdateFromProxy is
 * called, and the constructor does not call it.
 */
using System;
using Brimeto.Ssi.DriverProxy.Common.Bridge;
using Brimeto.Ssi.DriverProxy.Scanner.Wrapper;

namespace App.Scanning
{
    /// <summary>
    /// The implementation of the ResolutionTimeBased.
    /// </summary>
    internal class TimeBasedResolution : Brimeto.Ssi.DriverCommon.Interfaces.Scanner.ResolutionTimeBased
                                 , Brimeto.Ssi.DriverProxy.Common.Bridge.IProxyObjectHolder<Brimeto.Ssi.DriverProxy.Scanner.Wrapper.IScanResolutionProxy>
    {
        #region Implments IProxyObjectHolder interface

        private readonly Brimeto.Ssi.DriverProxy.Scanner.Wrapper.IScanResolutionProxy _proxyObject;

        /// <summary>
        /// Constructs an intance of the ResolutionTimeBased.
        /// </summary>
        protected TimeBasedResolution(Brimeto.Ssi.DriverProxy.Scanner.Wrapper.IScanResolutionProxy proxyObject)
        {
            _proxyObject = proxyObject;
        }
        public Brimeto.Ssi.DriverProxy.Scanner.Wrapper.IScanResolutionProxy ProxyObject { get { return _proxyObject; } }
        public void UpdateFromProxy()
        {
            // Converts the proxy's millisecond count to a TimeSpan and stores it in the base
            // class; for example, 1500 becomes 1.5 seconds.
            base.TimeLimit = TimeSpan.FromMilliseconds(_ResolutionTimeBasedProxy.getTimeLimit());
        }
        #endregion

        #region Implements IEntitieTimeBased

        public override TimeSpan TimeLimit
        {
            get { return TimeSpan.FromMilliseconds(_ResolutionTimeBasedProxy.getTimeLimit()); }
            // The cast drops any fraction of a millisecond, so 2.7 ms is sent as 2; unlike the
            // spatial setter, this one does not update the base copy.
            set { _ResolutionTimeBasedProxy.setTimeLimit((int)value.TotalMilliseconds); }
        }

        public override TimeSpan TimeLimitMax
        {
            get { return TimeSpan.FromMilliseconds(_ResolutionTimeBasedProxy.getTimeLimitMax()); }
        }

        public override TimeSpan TimeLimitMin
        {
            get { return TimeSpan.FromMilliseconds(_ResolutionTimeBasedProxy.getTimeLimitMin()); }
        }
        #endregion

        #region Private members

        private Brimeto.Ssi.DriverProxy.Scanner.Wrapper.IResolutionTimeBasedProxy _ResolutionTimeBasedProxy
        {
            get { return Brimeto.Ssi.DriverProxy.Scanner.Wrapper.IScanResolutionProxy.getResolutionTimeBased(ProxyObject); }
        }

        #endregion Private members
    }
}
