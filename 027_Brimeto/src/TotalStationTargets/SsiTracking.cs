/*
 * Exposes tracking on a connected total station sensor by wrapping a native tracking proxy behind
 * the managed SsiTrackingBase API. Two mapping tables convert between managed
 * TrackingState/TrackingMode values and their native proxy objects, in both directions. The
 * constructor builds one listener bridge container per event from the proxy's add/remove methods,
 * and the event accessors simply forward subscriptions to those containers. Native callbacks
 * translate their payload and enqueue event args on the listener's invoke queue. Most operations
 * check the sensor's connection state first and throw NotConnectedException when it is not
 * Connected, but the TrackingState getter and the event accessors do not.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Runtime;
using Brimeto.Ssi;
using Brimeto.Ssi.Connection;
using Brimeto.Ssi.DriverCommon;
using Brimeto.Ssi.DriverCommon.Interfaces.TotalStation.Observations;
using Brimeto.Ssi.DriverProxy.Common.Bridge;
using Brimeto.Ssi.DriverProxy.Common.Wrapper;
using Brimeto.Ssi.DriverProxy.TotalStation.Wrapper;
using Brimeto.Ssi.Interfaces.TotalStation.Observations;
using Brimeto.Ssi.Interfaces.TotalStation.Targets;
using Observations = Brimeto.Ssi.Interfaces.TotalStation.Observations;

namespace TotalStationTargets
{
    class SsiTracking : SsiTrackingBase
    {
        /// <summary>
        /// Mapping of tracking state classes
        /// </summary>
        private class TrackingStateMap : MappingTable<TrackingStateMap, Observations.TrackingState, TrackingStateProxy>
        { }

        /// <summary>
        /// Mapping of tracking mode classes
        /// </summary>
        private class TrackingModeMap : MappingTable<TrackingModeMap, Observations.TrackingMode, TrackingModeProxy>
        { }

        /// <summary>
        /// Listener for tracking stage changes. As we have a list of listeners it seemed more appropriate
        /// to have a Hashtable of openBridges than just one bridge and then create listeners on the fly than continously creating and deleting
        /// them when the client wants to add/remove listeners.
        /// </summary>
        private class TrackingStateListener : ITrackingStateChangedListenerProxy,
            IListenerBridge<Observations.TrackingStateChangedEventArgs>
        {
            /// <summary>
            /// Set from outside this class; while it is null, every callback from the native side
            /// is dropped.
            /// </summary>
            public IEventInvokeQueue<Observations.TrackingStateChangedEventArgs> EventInvokeQueue { get; set; }
            public EventHandler<Observations.TrackingStateChangedEventArgs> EventHandler { get; set; }
            /// <summary>
            /// Converts the native state back to the managed enum with MapValueToKey, the reverse
            /// of the MapKeyToValue direction used when sending modes to the device.
            /// </summary>
            public override void trackingStateChanged(TrackingStateChangedEventProxy arg0)
            {
                // A state change that arrives before a queue is attached is discarded rather than
                // buffered.
                if (EventInvokeQueue == null)
                {
                    return;
                }

                EventInvokeQueue.Enqueue(new Observations.TrackingStateChangedEventArgs(TrackingStateMap.Map.MapValueToKey(arg0.getTrackingState())));
            }
        }

        /// <summary>
        /// Listener for tracking observations. As we have a list of listeners it seemed more appropriate
        /// to have a Hashtable of openBridges than just one bridge and then create listeners on the fly than continously creating and deleting
        /// them when the client wants to add/remove listeners.
        /// </summary>
        private class TrackingObservationsListener : ITrackingObservationsListenerProxy,
            IListenerBridge<Observations.TrackingObservationsEventArgs>
        {
            public IEventInvokeQueue<Observations.TrackingObservationsEventArgs> EventInvokeQueue { get; set; }
            public EventHandler<Observations.TrackingObservationsEventArgs> EventHandler { get; set; }

            /// <summary>
            /// Tries the throwing getter first, and on any exception falls back to the no-throw
            /// getter plus the native exception's flags, so subscribers receive either a clean
            /// observation or an observation paired with the reason it is invalid.
            /// </summary>
            public override void observationTracked(TrackingObservationsEventProxy arg0)
            {
                Observations.IObservationContainer observation = null;
                bool isValid;
                try
                {
                    observation = ObservationContainerConverter.createObservationContainer(arg0.getObservationContainer());
                    isValid = true;
                }
                catch (Exception)
                {
                    // Any exception type lands here, including a failure inside the converter
                    // itself, not only the device reporting a bad measurement.
                    isValid = false;
                }

                if (isValid)
                {
                    if (EventInvokeQueue == null)
                    {
                        return;
                    }

                    // A null exception argument marks the observation as valid for consumers of
                    // the event args.
                    EventInvokeQueue.Enqueue(new Observations.TrackingObservationsEventArgs(observation, null));
                }
                else
                {
                    // This conversion sits outside the try block, so an exception thrown here
                    // leaves the callback without enqueuing anything.
                    observation =
                        ObservationContainerConverter.createObservationContainer(
                            arg0.getObservationContainerNoThrow());

                    // The four flags copied from the native exception tell consumers whether tilt,
                    // target distance, target loss or multiple reflectors made the measurement
                    // invalid.
                    InvalidTrackingObservationsException exception =
                        new InvalidTrackingObservationsException(observation,
                            arg0.getException().isTiltOutOfRange(),
                            arg0.getException().isWrongTargetDistance(),
                            arg0.getException().isTargetLostOnMeasurement(),
                            arg0.getException().multipleReflectiveObjectsDetected());
                    if (EventInvokeQueue == null)
                    {
                        return;
                    }

                    EventInvokeQueue.Enqueue(new Observations.TrackingObservationsEventArgs(observation, exception));
                }
            }
        }

        /// <summary>
        /// Held to query ConnectionState before each native call.
        /// </summary>
        private readonly InterfaceProvidingSensor _proxySensor;
        /// <summary>
        /// Obtained from the interface proxy in the constructor, only after the connection check
        /// has passed.
        /// </summary>
        private readonly ISsiTrackingProxy _tracking;
        private readonly ListenerBridgeContainer<Observations.TrackingStateChangedEventArgs, TrackingStateListener>
            _openTrackingStateChangedListeners;
        private readonly ListenerBridgeContainer<Observations.TrackingObservationsEventArgs, TrackingObservationsListener>
            _openTrackingObservationsListeners;


        /// <summary>
        /// The connection check runs before getSsiTracking, so a disconnected sensor never has its
        /// tracking interface requested and no listener containers are created.
        /// </summary>
        public SsiTracking(InterfaceProvidingSensor proxySensor, ISsiInterfaceProxy interfaceProxy)
        {
            _proxySensor = proxySensor;

            if (_proxySensor.ConnectionState != ConnectionState.Connected)
            {
                throw new NotConnectedException();
            }

            _tracking = ISsiTrackingProxy.getSsiTracking(interfaceProxy);
            // The proxy's add/remove methods are passed as delegates so the container can register
            // and unregister native listeners as managed handlers come and go.
            _openTrackingObservationsListeners =
                new ListenerBridgeContainer<Observations.TrackingObservationsEventArgs, TrackingObservationsListener>(proxySensor,
                    _tracking.addTrackingObservationsListener, _tracking.removeTrackingObservationsListener);
            _openTrackingStateChangedListeners =
                new ListenerBridgeContainer<Observations.TrackingStateChangedEventArgs, TrackingStateListener>(proxySensor,
                    _tracking.addTrackingStateChangedListener, _tracking.removeTrackingStateChangedListener);
        }

        /// <summary>
        /// Adding or removing a handler performs no connection check of its own; registration
        /// behaviour is left to the container.
        /// </summary>
        public override event EventHandler<Observations.TrackingObservationsEventArgs> NewTrackingObservations
        {
            add
            {
                _openTrackingObservationsListeners.Add(value);
            }
            remove
            {
                _openTrackingObservationsListeners.Remove(value);
            }
        }

        public override event EventHandler<Observations.TrackingStateChangedEventArgs> TrackingStateChanged
        {
            add
            {
                _openTrackingStateChangedListeners.Add(value);
            }
            remove
            {
                _openTrackingStateChangedListeners.Remove(value);
            }
        }

        /// <summary>
        /// Reads the native state on every access without a connection check, then maps it to the
        /// managed enum.
        /// </summary>
        public override Observations.TrackingState TrackingState
        {
            get
            {
                return TrackingStateMap.Map.MapValueToKey(_tracking.getTrackingState());
            }
        }

        public override IEnumerable<Observations.TrackingMode> ListSupportedTrackingModes()
        {
            if (_proxySensor.ConnectionState != ConnectionState.Connected)
            {
                throw new NotConnectedException();
            }

            // Select is deferred, so each native mode is mapped only when the result is
            // enumerated; with two supported modes, iterating twice performs four MapValueToKey
            // calls.
            return ((IEnumerable<TrackingModeProxy>)_tracking.listSupportedTrackingModes()).Select(proxy => TrackingModeMap.Map.MapValueToKey(proxy));
        }

        public override bool IsTargetSupported(ITarget target)
        {
            if (_proxySensor.ConnectionState != ConnectionState.Connected)
            {
                throw new NotConnectedException();
            }

            // Only targets that hold a native ITargetProxy can be passed to the device; any other
            // ITarget implementation is rejected with an ArgumentException naming the target
            // parameter.
            var nativeTarget = target as IProxyObjectHolder<ITargetProxy>;
            if (nativeTarget == null)
            {
                throw new ArgumentException("Unknown Target subclass", "target");
            }

            return _tracking.isTargetSupported(nativeTarget.ProxyObject);
        }

        /// <summary>
        /// Same target check as the single-argument overload, with the requested speed additionally
        /// translated to its native mode before the query.
        /// </summary>
        public override bool IsTargetSupported(ITarget target, Observations.TrackingMode speed)
        {
            if (_proxySensor.ConnectionState != ConnectionState.Connected)
            {
                throw new NotConnectedException();
            }

            var nativeTarget = target as IProxyObjectHolder<ITargetProxy>;
            if (nativeTarget == null)
            {
                throw new ArgumentException("Unknown Target subclass", "target");
            }

            // The managed mode is converted with MapKeyToValue so the native side receives its own
            // proxy value.
            return _tracking.isTargetSupported(nativeTarget.ProxyObject,
                TrackingModeMap.Map.MapKeyToValue(speed));
        }

        public override void StartTracking()
        {
            if (_proxySensor.ConnectionState != ConnectionState.Connected)
            {
                throw new NotConnectedException();
            }

            // The parameterless overload passes no mode, leaving the choice to the native tracking
            // implementation.
            _tracking.startTracking();
        }

        public override void StartTracking(Observations.TrackingMode speed)
        {
            if (_proxySensor.ConnectionState != ConnectionState.Connected)
            {
                throw new NotConnectedException();
            }

            // The mode is mapped to its proxy value just as in IsTargetSupported, so a mode
            // accepted there is sent in the same form here.
            _tracking.startTracking(TrackingModeMap.Map.MapKeyToValue(speed));
        }

        public override void StopTracking()
        {
            if (_proxySensor.ConnectionState != ConnectionState.Connected)
            {
                throw new NotConnectedException();
            }

            // Stopping also requires a live connection; calling it after disconnect throws instead
            // of being ignored.
            _tracking.stopTracking();
        }
    }
}
