/*
 * Exposes a connected sensor's tilt readings through the SsiTiltBase API by forwarding each call
 * to an ISsiTiltProxy and converting proxy types into interface types. Each query and streaming
 * call first requires the sensor to be Connected and throws NotConnectedException otherwise. Tilt
 * states are translated by the nested TiltStateMapping table through MapValueToKey, which GetTilt,
 * ListSupportedTiltStates and both listener classes use. Event subscriptions are handed to
 * ListenerBridgeContainer instances built with the proxy's add and remove listener methods, and
 * the nested listener classes turn proxy callbacks into converted event args placed on their
 * EventInvokeQueue.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using Brimeto.Ssi.Connection;
using Brimeto.Ssi.Interfaces.Tilt;

namespace TotalStationTargets
{
  internal class TiltSensor : Brimeto.Ssi.DriverCommon.Interfaces.Tilt.SsiTiltBase
  {
    /// <summary>
    /// base sensor
    /// </summary>
    private readonly InterfaceProvidingSensor sensor;
    /// <summary>
    /// The tilt wrapper
    /// </summary>
    private readonly Brimeto.Ssi.DriverProxy.TotalStation.Wrapper.ISsiTiltProxy tiltProxy;
    /// <summary>
    /// All currently registered TiltChanged listereners.
    /// </summary>
    private readonly Brimeto.Ssi.DriverProxy.Common.Bridge.ListenerBridgeContainer<Brimeto.Ssi.Interfaces.Tilt.TiltChangedEventArgs, TiltSensor.TiltChangedListener> tiltChangedListeners;
    /// <summary>
    /// All currently registered TiltStateChanged listeners.
    /// </summary>
    private readonly Brimeto.Ssi.DriverProxy.Common.Bridge.ListenerBridgeContainer<Brimeto.Ssi.Interfaces.Tilt.TiltStateChangedEventArgs, TiltSensor.TiltStateChangedListener> tiltStateChangedListeners;

    /// <summary>
    /// The connection check comes first, so on a disconnected sensor neither the tilt proxy nor the
    /// listener containers are created. Each container receives the sensor plus the proxy's add and
    /// remove listener methods as delegates, leaving registration with the proxy to the container.
    /// </summary>
    public TiltSensor(InterfaceProvidingSensor proxySensor, Brimeto.Ssi.DriverProxy.Common.Wrapper.ISsiInterfaceProxy interfaceProxy)
    {
      this.sensor = proxySensor;
      if (((Brimeto.Ssi.DriverCommon.SensorBase) this.sensor).ConnectionState != ConnectionState.Connected)
        throw new Brimeto.Ssi.NotConnectedException();
      this.tiltProxy = Brimeto.Ssi.DriverProxy.TotalStation.Wrapper.ISsiTiltProxy.getSsiTilt(interfaceProxy);
      this.tiltChangedListeners = new Brimeto.Ssi.DriverProxy.Common.Bridge.ListenerBridgeContainer<Brimeto.Ssi.Interfaces.Tilt.TiltChangedEventArgs, TiltSensor.TiltChangedListener>((Brimeto.Ssi.DriverCommon.SensorBase) this.sensor, new System.Action<TiltSensor.TiltChangedListener>(this.tiltProxy.addTiltChangedListener), new System.Action<TiltSensor.TiltChangedListener>(this.tiltProxy.removeTiltChangedListener));
      this.tiltStateChangedListeners = new Brimeto.Ssi.DriverProxy.Common.Bridge.ListenerBridgeContainer<Brimeto.Ssi.Interfaces.Tilt.TiltStateChangedEventArgs, TiltSensor.TiltStateChangedListener>((Brimeto.Ssi.DriverCommon.SensorBase) this.sensor, new System.Action<TiltSensor.TiltStateChangedListener>(this.tiltProxy.addTiltStateChangedListener), new System.Action<TiltSensor.TiltStateChangedListener>(this.tiltProxy.removeTiltStateChangedListener));
    }

    /// <summary>
    /// Subscribing and unsubscribing go straight to the container with no connection check here;
    /// how duplicates or unknown handlers are treated is up to the container.
    /// </summary>
    public override event System.EventHandler<Brimeto.Ssi.Interfaces.Tilt.TiltChangedEventArgs> TiltChanged
    {
      add
      {
        this.tiltChangedListeners.Add(value);
      }
      remove
      {
        this.tiltChangedListeners.Remove(value);
      }
    }

    /// <summary>
    /// Uses a separate container from TiltChanged, so subscriptions to the two events are tracked
    /// and registered with the proxy independently.
    /// </summary>
    public override event System.EventHandler<Brimeto.Ssi.Interfaces.Tilt.TiltStateChangedEventArgs> TiltStateChanged
    {
      add
      {
        this.tiltStateChangedListeners.Add(value);
      }
      remove
      {
        this.tiltStateChangedListeners.Remove(value);
      }
    }

    /// <summary>
    /// Gets the supported <see cref="T:Brimeto.Ssi.Interfaces.Tilt.TiltState" />.
    /// </summary>
    public override IEnumerable<Brimeto.Ssi.Interfaces.Tilt.TiltState> ListSupportedTiltStates()
    {
      if (((Brimeto.Ssi.DriverCommon.SensorBase) this.sensor).ConnectionState != ConnectionState.Connected)
        throw new Brimeto.Ssi.NotConnectedException();
      Brimeto.Ssi.DriverProxy.TotalStation.Wrapper.TiltStateVector vector = this.tiltProxy.listSupportedTiltStates();
      // The conversion delegate is created on the first call and stored in the static
      // TiltStateSelectorCache.selector field; later calls find it non-null and reuse it instead
      // of allocating a new Func.
      Func<Brimeto.Ssi.DriverProxy.TotalStation.Wrapper.TiltStateProxy, Brimeto.Ssi.Interfaces.Tilt.TiltState> selector = TiltSensor.TiltStateSelectorCache.selector;
      if (selector == null)
      {
        selector = new System.Func<Brimeto.Ssi.DriverProxy.TotalStation.Wrapper.TiltStateProxy, Brimeto.Ssi.Interfaces.Tilt.TiltState>(TiltSensor.TiltStateSelectorCache.Instance.ToTiltState);
        TiltSensor.TiltStateSelectorCache.selector = selector;
      }
      // Select is lazy: each TiltStateProxy is mapped to a TiltState only when the caller
      // enumerates the result, so mapping and anything it throws happen then, after the connection
      // check has already passed.
      return Enumerable.Select<Brimeto.Ssi.DriverProxy.TotalStation.Wrapper.TiltStateProxy, Brimeto.Ssi.Interfaces.Tilt.TiltState>((IEnumerable<Brimeto.Ssi.DriverProxy.TotalStation.Wrapper.TiltStateProxy>) vector, selector);
    }

    /// <summary>
    /// Returns the tilt measured by the sensor
    /// </summary>
    public override LevelTilt GetTilt()
    {
      if (((Brimeto.Ssi.DriverCommon.SensorBase) this.sensor).ConnectionState != ConnectionState.Connected)
        throw new Brimeto.Ssi.NotConnectedException();
      Brimeto.Ssi.DriverProxy.TotalStation.Wrapper.LevelTiltProxy tiltTilt = this.tiltProxy.getTilt();
      // Trunnion and sighting values are passed through unchanged; only the tilt state is
      // converted from the proxy enum to the interface enum.
      return new LevelTilt(TiltStateMapping.Map.MapValueToKey(tiltTilt.getTiltState()), tiltTilt.getTrunnion(), tiltTilt.getSighting());
    }

    /// <summary>
    /// Starts streaming of the tilt values until the stop command is called
    /// </summary>
    public override void StartStreamingTiltValues()
    {
      // This check sits outside the try block, so a disconnected sensor throws without touching
      // StreamingState.
      if (((Brimeto.Ssi.DriverCommon.SensorBase) this.sensor).ConnectionState != ConnectionState.Connected)
        throw new Brimeto.Ssi.NotConnectedException();
      try
      {
        // Starting is set before the proxy call so the transition is visible while it runs;
        // Started is set only once the proxy returns.
        this.StreamingState = Brimeto.Ssi.Interfaces.StreamingState.Starting;
        this.tiltProxy.startStreamingTiltValues();
        this.StreamingState = Brimeto.Ssi.Interfaces.StreamingState.Started;
      }
      catch (System.Exception)
      {
        // On any exception from the proxy, StreamingState becomes Stopped whatever it was before
        // the call, then the original exception is rethrown; a failed start never stays at
        // Starting.
        this.StreamingState = Brimeto.Ssi.Interfaces.StreamingState.Stopped;
        throw;
      }
    }

    /// <summary>
    /// Stops the streaming of tilt values started with startStreamingTiltValues()
    /// </summary>
    public override void StopStreamingTiltValues()
    {
      if (((Brimeto.Ssi.DriverCommon.SensorBase) this.sensor).ConnectionState != ConnectionState.Connected)
        throw new Brimeto.Ssi.NotConnectedException();
      try
      {
        this.StreamingState = Brimeto.Ssi.Interfaces.StreamingState.Stopping;
        this.tiltProxy.stopStreamingTiltValues();
        this.StreamingState = Brimeto.Ssi.Interfaces.StreamingState.Stopped;
      }
      catch (System.Exception)
      {
        // Mirror of the start case: if stopping fails, StreamingState goes back to Started (for
        // example Stopping becomes Started) and the exception is rethrown, so a failed stop never
        // stays at Stopping.
        this.StreamingState = Brimeto.Ssi.Interfaces.StreamingState.Started;
        throw;
      }
    }

    /// <summary>
    /// Static mapping table from <see cref="T:Brimeto.Ssi.Interfaces.Tilt.TiltState" /> to
    /// <see cref="T:Brimeto.Ssi.DriverProxy.TotalStation.Wrapper.TiltStateProxy" /> and vice versa.
    /// </summary>
    private class TiltStateMapping : Brimeto.Ssi.DriverCommon.MappingTable<TiltSensor.TiltStateMapping, Brimeto.Ssi.Interfaces.Tilt.TiltState, Brimeto.Ssi.DriverProxy.TotalStation.Wrapper.TiltStateProxy>
    {
    }

    /// <summary>
    /// The listener envelope for TiltChangedListener
    /// </summary>
    private class TiltChangedListener : Brimeto.Ssi.DriverProxy.TotalStation.Wrapper.ITiltChangedListenerProxy, Brimeto.Ssi.DriverProxy.Common.Bridge.IListenerBridge<Brimeto.Ssi.Interfaces.Tilt.TiltChangedEventArgs>
    {
      /// <summary>
      /// Gets or sess the connected sensor
      /// </summary>
      private Brimeto.Ssi.DriverCommon.SensorBase sensor;

      /// <summary>
      /// tiltChanged does not read this value; it is held only so it can be assigned and read
      /// through the property.
      /// </summary>
      public Brimeto.Ssi.DriverCommon.SensorBase Sensor
      {
        get
        {
          return this.sensor;
        }
        set
        {
          this.sensor = value;
        }
      }

      /// <summary>
      /// Gets or sets the EventInvoqueQueue
      /// </summary>
      private Brimeto.Ssi.DriverProxy.Common.Bridge.IEventInvokeQueue<Brimeto.Ssi.Interfaces.Tilt.TiltChangedEventArgs> eventInvokeQueue;

      /// <summary>
      /// Assigned from outside this class; while it is null, incoming tilt callbacks are dropped by
      /// tiltChanged.
      /// </summary>
      public Brimeto.Ssi.DriverProxy.Common.Bridge.IEventInvokeQueue<Brimeto.Ssi.Interfaces.Tilt.TiltChangedEventArgs> EventInvokeQueue
      {
        get
        {
          return this.eventInvokeQueue;
        }
        set
        {
          this.eventInvokeQueue = value;
        }
      }

      /// <summary>
      /// Gets or sets the EventHandler
      /// </summary>
      private System.EventHandler<Brimeto.Ssi.Interfaces.Tilt.TiltChangedEventArgs> eventHandler;

      /// <summary>
      /// tiltChanged never calls this handler directly; events reach subscribers only through the
      /// invoke queue.
      /// </summary>
      public System.EventHandler<Brimeto.Ssi.Interfaces.Tilt.TiltChangedEventArgs> EventHandler
      {
        get
        {
          return this.eventHandler;
        }
        set
        {
          this.eventHandler = value;
        }
      }

      /// <summary>
      /// Called when the tilt changed event is fired
      /// </summary>
      public override void tiltChanged(Brimeto.Ssi.DriverProxy.TotalStation.Wrapper.TiltChangedEventProxy tiltChangedEvent)
      {
        // The tilt is read from the event before the queue is checked, so it is read even when the
        // callback is then dropped.
        Brimeto.Ssi.DriverProxy.TotalStation.Wrapper.LevelTiltProxy tilt = tiltChangedEvent.getTilt();
        // Copying the property to a local means the null check and the Enqueue call use the same
        // queue reference even if EventInvokeQueue is reassigned in between.
        Brimeto.Ssi.DriverProxy.Common.Bridge.IEventInvokeQueue<Brimeto.Ssi.Interfaces.Tilt.TiltChangedEventArgs> invokeQueue = this.EventInvokeQueue;
        if (invokeQueue == null)
          return;
        // Builds the LevelTilt the same way GetTilt does, so streamed values and polled values
        // carry identical state mapping.
        invokeQueue.Enqueue(new TiltChangedEventArgs(new LevelTilt(TiltStateMapping.Map.MapValueToKey(tilt.getTiltState()), tilt.getTrunnion(), tilt.getSighting())));
      }
    }

    /// <summary>
    /// The listener envelope for TiltStateChangedListener
    /// </summary>
    private class TiltStateChangedListener : Brimeto.Ssi.DriverProxy.TotalStation.Wrapper.ITiltStateChangedListenerProxy, Brimeto.Ssi.DriverProxy.Common.Bridge.IListenerBridge<Brimeto.Ssi.Interfaces.Tilt.TiltStateChangedEventArgs>
    {
      /// <summary>
      /// Gets or sets the EventInvoqueQueue
      /// </summary>
      private Brimeto.Ssi.DriverProxy.Common.Bridge.IEventInvokeQueue<Brimeto.Ssi.Interfaces.Tilt.TiltStateChangedEventArgs> eventInvokeQueue;

      public Brimeto.Ssi.DriverProxy.Common.Bridge.IEventInvokeQueue<Brimeto.Ssi.Interfaces.Tilt.TiltStateChangedEventArgs> EventInvokeQueue
      {
        get
        {
          return this.eventInvokeQueue;
        }
        set
        {
          this.eventInvokeQueue = value;
        }
      }

      /// <summary>
      /// Gets or sets the EventHandler
      /// </summary>
      private System.EventHandler<Brimeto.Ssi.Interfaces.Tilt.TiltStateChangedEventArgs> eventHandler;

      public System.EventHandler<Brimeto.Ssi.Interfaces.Tilt.TiltStateChangedEventArgs> EventHandler
      {
        get
        {
          return this.eventHandler;
        }
        set
        {
          this.eventHandler = value;
        }
      }

      /// <summary>
      /// Called when tilt state changed event is fired
      /// </summary>
      public override void tiltStateChanged(Brimeto.Ssi.DriverProxy.TotalStation.Wrapper.TiltStateChangedEventProxy tiltStateChangedEvent)
      {
        // Same pattern as tiltChanged: a null queue drops the callback, and the local copy keeps
        // the check and Enqueue on one reference.
        Brimeto.Ssi.DriverProxy.Common.Bridge.IEventInvokeQueue<Brimeto.Ssi.Interfaces.Tilt.TiltStateChangedEventArgs> invokeQueue = this.EventInvokeQueue;
        if (invokeQueue == null)
          return;
        // Only the state is carried; it is converted through the shared mapping table before being
        // wrapped in the event args.
        invokeQueue.Enqueue(new TiltStateChangedEventArgs(TiltStateMapping.Map.MapValueToKey(tiltStateChangedEvent.getTiltState())));
      }
    }

    [Serializable]
    private sealed class TiltStateSelectorCache
    {
      /// <summary>
      /// The single instance whose ToTiltState method backs the cached selector delegate.
      /// </summary>
      public static readonly TiltSensor.TiltStateSelectorCache Instance = new TiltSensor.TiltStateSelectorCache();
      /// <summary>
      /// Null until ListSupportedTiltStates first runs and stores the delegate here; shared by all
      /// TiltSensor instances.
      /// </summary>
      public static Func<Brimeto.Ssi.DriverProxy.TotalStation.Wrapper.TiltStateProxy, Brimeto.Ssi.Interfaces.Tilt.TiltState> selector;

      public TiltStateSelectorCache()
      {
      }

      /// <summary>
      /// Forwards to the mapping table so the selector delegate converts exactly as GetTilt and the
      /// listeners do.
      /// </summary>
      internal Brimeto.Ssi.Interfaces.Tilt.TiltState ToTiltState(Brimeto.Ssi.DriverProxy.TotalStation.Wrapper.TiltStateProxy proxy)
      {
        return TiltStateMapping.Map.MapValueToKey(proxy);
      }
    }
  }
}
