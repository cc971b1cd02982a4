// Stand-in for the instrument maker's common driver-proxy bridge (namespace
// Brimeto.Ssi.DriverProxy.Common.Bridge): the plumbing by which the proxy drivers hand native
// listener callbacks on to the .NET events of their feature interfaces. Written from the callers
// in 026, 027 and 028; and the SDK's diagnostic utility (namespace Brimeto.Ssi.DiagnosticUtility),
// which reports the exceptions those events' handlers threw.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Brimeto.Ssi.DiagnosticUtility;
using Brimeto.Ssi.DriverCommon;

namespace Brimeto.Ssi.DriverProxy.Common.Bridge
{
    /// <summary>An adapter that stands for a native proxy object.</summary>
    public interface IProxyObjectHolder<T>
    {
        T ProxyObject { get; }
    }

    /// <summary>Takes the events a native callback produced and raises them off the callback thread.</summary>
    public interface IEventInvokeQueue<T>
    {
        SensorBase Sensor { get; }

        void Enqueue(T eventArgs);
    }

    /// <summary>A native listener proxy that turns its callbacks into events of type <typeparamref name="T"/>.</summary>
    public interface IListenerBridge<T>
    {
        IEventInvokeQueue<T> EventInvokeQueue { get; set; }

        EventHandler<T> EventHandler { get; set; }
    }

    /// <summary>
    /// Holds the subscribers of one event of a feature interface and the native listener that
    /// serves them: the listener is created and registered with the driver for the first
    /// subscriber and unregistered when the last one leaves.
    /// </summary>
    public class ListenerBridgeContainer<TEventArgs, TListener> where TListener : IListenerBridge<TEventArgs>, new()
    {
        private readonly object sync = new object();
        private readonly Action<TListener> addListener;
        private readonly Action<TListener> removeListener;
        private readonly InvokeQueue queue;
        private EventHandler<TEventArgs> handlers;
        private TListener listener;
        private bool registered;

        /// <summary>A container whose listener the caller hands to the driver itself.</summary>
        public ListenerBridgeContainer(SensorBase sensor) : this(sensor, null, null)
        {
        }

        public ListenerBridgeContainer(SensorBase sensor, Action<TListener> addListener, Action<TListener> removeListener)
        {
            this.addListener = addListener;
            this.removeListener = removeListener;
            queue = new InvokeQueue(this, sensor);
        }

        /// <summary>The listener of this container, created on first use.</summary>
        public TListener GetListener()
        {
            lock (sync)
            {
                if (listener == null)
                    listener = new TListener { EventInvokeQueue = queue, EventHandler = handlers };
                return listener;
            }
        }

        public void Add(EventHandler<TEventArgs> handler)
        {
            lock (sync)
            {
                handlers += handler;
                GetListener().EventHandler = handlers;
                if (!registered && handlers != null && addListener != null)
                {
                    addListener(listener);
                    registered = true;
                }
            }
        }

        public void Remove(EventHandler<TEventArgs> handler)
        {
            lock (sync)
            {
                handlers -= handler;
                if (listener == null)
                    return;
                listener.EventHandler = handlers;
                if (registered && handlers == null)
                {
                    removeListener?.Invoke(listener);
                    registered = false;
                }
            }
        }

        /// <summary>Raises the queued events one after the other, in the order they came.</summary>
        private sealed class InvokeQueue : IEventInvokeQueue<TEventArgs>
        {
            private readonly ListenerBridgeContainer<TEventArgs, TListener> container;
            private readonly ProcessingQueue<TEventArgs> pending = new ProcessingQueue<TEventArgs>();

            public InvokeQueue(ListenerBridgeContainer<TEventArgs, TListener> container, SensorBase sensor)
            {
                this.container = container;
                Sensor = sensor;
                pending.DoWork += (sender, args) => Raise(args.Work);
            }

            public SensorBase Sensor { get; private set; }

            public void Enqueue(TEventArgs eventArgs)
            {
                pending.QueueForWork(eventArgs);
            }

            private void Raise(TEventArgs eventArgs)
            {
                EventHandler<TEventArgs> handler = container.handlers;
                try
                {
                    handler?.Invoke(Sensor, eventArgs);
                }
                catch (Exception e)
                {
                    Sensor?.ErrorLog("EventHandler<" + typeof(TEventArgs).FullName + ">", e, "Triggering Event handler with " + typeof(TEventArgs).FullName);
                    EventHandlerExceptionNotifier.Instance.OnExceptionOccured(this, e);
                }
            }
        }
    }
}

namespace Brimeto.Ssi.DiagnosticUtility
{
    /// <summary>Reports the exceptions that event handlers of the proxy drivers threw.</summary>
    public sealed class EventHandlerExceptionNotifier
    {
        public static readonly EventHandlerExceptionNotifier Instance = new EventHandlerExceptionNotifier();

        public event EventHandler<Exception> ExceptionOccured;

        public void OnExceptionOccured(object sender, Exception exception)
        {
            ExceptionOccured?.Invoke(sender, exception);
        }
    }
}
