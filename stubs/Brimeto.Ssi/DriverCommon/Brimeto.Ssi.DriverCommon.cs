// Stand-in for the instrument maker's SDK, namespace Brimeto.Ssi.DriverCommon: the driver and sensor
// base classes the drivers derive from, their logger and the helper that runs a feature's method as
// an asynchronous operation. Written from the callers in this repository.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using Brimeto.Ssi.Connection;
using Brimeto.Ssi.Interfaces;

namespace Brimeto.Ssi.DriverCommon
{
    /// <summary>Runs a feature's method as an operation with the Begin/End pattern.</summary>
    public static class AsyncHelper
    {
        public static IAsyncResult BeginMethod(Action method, AsyncCallback callback, object state)
        {
            return Start(_ => { method(); return (object)null; }, callback, state);
        }

        public static IAsyncResult BeginMethod<T>(Action<T> method, T argument, AsyncCallback callback, object state)
        {
            return Start(_ => { method(argument); return (object)null; }, callback, state);
        }

        public static IAsyncResult BeginMethod<T1, T2>(Action<T1, T2> method, T1 argument1, T2 argument2, AsyncCallback callback, object state)
        {
            return Start(_ => { method(argument1, argument2); return (object)null; }, callback, state);
        }

        public static IAsyncResult BeginMethod<TResult>(Func<TResult> method, AsyncCallback callback, object state)
        {
            return Start(_ => method(), callback, state);
        }

        public static IAsyncResult BeginMethod<T, TResult>(Func<T, TResult> method, T argument, AsyncCallback callback, object state)
        {
            return Start(_ => method(argument), callback, state);
        }

        /// <summary>Waits for the operation and rethrows the exception the method threw.</summary>
        public static void EndMethod(IAsyncResult asyncResult)
        {
            Wait<object>(asyncResult);
        }

        public static TResult EndMethod<TResult>(IAsyncResult asyncResult)
        {
            return Wait<TResult>(asyncResult);
        }

        private static IAsyncResult Start<TResult>(Func<object, TResult> work, AsyncCallback callback, object state)
        {
            var task = Task.Factory.StartNew(work, state, TaskCreationOptions.LongRunning);
            if (callback != null)
                task.ContinueWith(t => callback(t), TaskContinuationOptions.ExecuteSynchronously);
            return task;
        }

        private static TResult Wait<TResult>(IAsyncResult asyncResult)
        {
            if (asyncResult == null)
                throw new ArgumentNullException(nameof(asyncResult));
            var task = asyncResult as Task ?? throw new ArgumentException("Not an operation of AsyncHelper.", nameof(asyncResult));
            task.GetAwaiter().GetResult();
            var typed = task as Task<TResult>;
            return typed != null ? typed.Result : default(TResult);
        }
    }

    /// <summary>The log a driver writes to; drivers supply their own.</summary>
    public abstract class ILogger
    {
        /// <summary>The tag a log line carries: the calling method's name.</summary>
        public static string GetMethodName([CallerMemberName] string methodName = "")
        {
            return methodName;
        }

        public abstract void Error(string tag, string format, params object[] args);

        public abstract void Error(string tag, Exception exception, string format, params object[] args);

        public abstract void Info(string tag, string format, params object[] args);

        public abstract void Debug(string tag, string format, params object[] args);

        public abstract void Warn(string tag, string format, params object[] args);

        public abstract void Traffic(string protocol, byte[] data, int length, bool tx);

        public abstract bool Enabled();
    }

    /// <summary>
    /// Base of a driver: the class a driver assembly marks with [SensorDriver]. The driver manager
    /// creates it with the application's licence and asks it for its description and sensors.
    /// </summary>
    public abstract class DriverBase : Brimeto.Ssi.DriverManagement.IDriver
    {
        private IDriverInformation driverInformation;

        protected DriverBase(IApplicationLicense license)
        {
            License = license;
        }

        public IApplicationLicense License { get; private set; }

        public IDriverInformation DriverInformation
        {
            get { return driverInformation ?? (driverInformation = CreateDriverInformation()); }
        }

        /// <summary>The name the driver's licence is registered under.</summary>
        public string LicenseName
        {
            get { return DriverInformation.LicenseName; }
        }

        public ISensor CreateSensor()
        {
            var sensor = CreateSensorInternal();
            var sensorBase = sensor as SensorBase;
            if (sensorBase != null)
                sensorBase.Driver = this;
            return sensor;
        }

        public void RemoveSensor(ISensor sensor)
        {
            (sensor as IDisposable)?.Dispose();
        }

        protected abstract IDriverInformation CreateDriverInformation();

        protected abstract ISensor CreateSensorInternal();
    }

    /// <summary>
    /// Base of a sensor: its connection state, the interfaces it offers and its log. Drivers
    /// override the connection methods and list their interfaces.
    /// </summary>
    public abstract class SensorBase : ISensor, IDisposable
    {
        private ConnectionState connectionState = ConnectionState.Disconnected;

        public event EventHandler<ConnectionStateChangedEventArgs> ConnectionStateChanged;

        public event EventHandler<SensorErrorEventArgs> ErrorOccurred;

        public DriverBase Driver { get; set; }

        public ConnectionSettings ConnectionSettings { get; protected set; }

        /// <summary>
        /// Setting a new state raises ConnectionStateChanged; the same state raises nothing. A sensor
        /// starts disconnected.
        /// </summary>
        public ConnectionState ConnectionState
        {
            get { return connectionState; }
            protected set
            {
                if (value == connectionState)
                    return;
                connectionState = value;
                if (value == ConnectionState.Connected)
                    OnConnected();
                else if (value == ConnectionState.Disconnecting)
                    OnDisconnecting();
                ConnectionStateChanged?.Invoke(this, new ConnectionStateChangedEventArgs(this, value));
            }
        }

        /// <summary>Called when the sensor has connected, before ConnectionStateChanged is raised.</summary>
        protected virtual void OnConnected()
        {
        }

        /// <summary>Called when the sensor starts disconnecting, before ConnectionStateChanged is raised.</summary>
        protected virtual void OnDisconnecting()
        {
        }

        protected virtual ILogger Logger { get; set; }

        public abstract IEnumerable<ConnectionType> ListSupportedConnectionTypes();

        public abstract IEnumerable<ConnectionParameterType> ListSupportedConnectionParameterTypes(ConnectionType connectionType);

        public abstract IConnectionParameter CreateConnectionParameter(ConnectionParameterType connectionParameterType);

        public abstract IEnumerable<DisconnectMode> ListSupportedDisconnectModes();

        public abstract void Connect(ConnectionSettings connectionSettings);

        public abstract void CancelConnect();

        public abstract void Disconnect();

        public abstract void Disconnect(DisconnectMode disconnectMode);

        public abstract IEnumerable<InterfaceType> ListSupportedInterfaceTypes();

        /// <summary>The interfaces the licence covers; by default all the supported ones.</summary>
        public virtual IEnumerable<InterfaceType> ListLicensedInterfaceTypes()
        {
            return ListSupportedInterfaceTypes();
        }

        public virtual bool IsSupported(InterfaceType interfaceType)
        {
            return ListSupportedInterfaceTypes().Contains(interfaceType);
        }

        public bool IsSupported(DisconnectMode disconnectMode)
        {
            return ListSupportedDisconnectModes().Contains(disconnectMode);
        }

        public abstract TInterface GetInterface<TInterface>() where TInterface : ISsiInterface;

        /// <summary>The interface of the given type when it is offered under the given name, else the default.</summary>
        public TInterface GetInterface<TInterface>(InterfaceType interfaceType) where TInterface : ISsiInterface
        {
            var found = GetInterface<TInterface>();
            return found != null && found.InterfaceType.ToString() == interfaceType.ToString() ? found : default(TInterface);
        }

        protected void OnErrorOccurred(SensorErrorEventArgs e)
        {
            ErrorOccurred?.Invoke(this, e);
        }

        /// <summary>Writes the exception to the log, then throws it.</summary>
        public void LogAndThrowException(string tag, Exception exception, string format = "", params object[] args)
        {
            ErrorLog(tag, exception, format, args);
            throw exception;
        }

        public void ErrorLog(string tag, Exception exception, string format = "", params object[] args)
        {
            Logger?.Error(tag, exception, format, args);
        }

        public void InfoLog(string tag, string format, params object[] args)
        {
            Logger?.Info(tag, format, args);
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
        }
    }
}
