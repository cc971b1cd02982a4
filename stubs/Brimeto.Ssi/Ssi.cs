// Stand-in for the instrument maker's SDK core, namespace Brimeto.Ssi: the driver description,
// sensor and interface-type contracts, spherical angles and the SDK's exception family. Written
// from the callers in this repository.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Brimeto.Ssi.Connection;

namespace Brimeto.Ssi
{
    /// <summary>Describes a driver assembly to the driver manager.</summary>
    public interface IDriverInformation
    {
        Guid UniqueId { get; }
        string DisplayName { get; }
        string Version { get; }
        string Copyright { get; }
        string LicenseName { get; }
    }

    /// <summary>The licence a driver was granted by the application.</summary>
    public interface IApplicationLicense
    {
        /// <summary>Whether the licence grants the advanced total-station features, such as scanning.</summary>
        bool IsTotalStationAdvancedAllowed();
    }

    /// <summary>
    /// An instrument reached through a driver; its features are interfaces. The Begin/End forms
    /// run the connect and disconnect methods as operations.
    /// </summary>
    public interface ISensor
    {
        event EventHandler<ConnectionStateChangedEventArgs> ConnectionStateChanged;

        /// <summary>The settings of the last connect.</summary>
        ConnectionSettings ConnectionSettings { get; }

        IConnectionParameter CreateConnectionParameter(ConnectionParameterType connectionParameterType);

        IEnumerable<DisconnectMode> ListSupportedDisconnectModes();

        void Connect(ConnectionSettings connectionSettings);

        void CancelConnect();

        void Disconnect();

        /// <summary>Disconnects in one of the modes ListSupportedDisconnectModes gives.</summary>
        void Disconnect(DisconnectMode disconnectMode);

        bool IsSupported(InterfaceType interfaceType);

        TInterface GetInterface<TInterface>() where TInterface : ISsiInterface;

        /// <summary>Connects again with the settings of the last connect.</summary>
        IAsyncResult BeginConnect(AsyncCallback callback, object state)
        {
            var settings = ConnectionSettings;
            if (settings == null)
                throw new InvalidOperationException("The sensor has no connection settings to connect with.");
            return SensorOperation.Begin(() => Connect(settings), callback, state);
        }

        void EndConnect(IAsyncResult asyncResult)
        {
            SensorOperation.End(asyncResult);
        }

        IAsyncResult BeginCancelConnect(AsyncCallback callback, object state)
        {
            return SensorOperation.Begin(CancelConnect, callback, state);
        }

        void EndCancelConnect(IAsyncResult asyncResult)
        {
            SensorOperation.End(asyncResult);
        }

        IAsyncResult BeginDisconnect(AsyncCallback callback, object state)
        {
            return SensorOperation.Begin(Disconnect, callback, state);
        }

        void EndDisconnect(IAsyncResult asyncResult)
        {
            SensorOperation.End(asyncResult);
        }
    }

    /// <summary>Runs a sensor's method on the thread pool as a Begin/End operation.</summary>
    internal static class SensorOperation
    {
        public static IAsyncResult Begin(Action method, AsyncCallback callback, object state)
        {
            var task = Task.Factory.StartNew(_ => method(), state);
            if (callback != null)
                task.ContinueWith(t => callback(t), TaskContinuationOptions.ExecuteSynchronously);
            return task;
        }

        /// <summary>Waits for the operation and rethrows the exception of the method.</summary>
        public static void End(IAsyncResult asyncResult)
        {
            ((Task)asyncResult).GetAwaiter().GetResult();
        }
    }

    /// <summary>A feature interface of a sensor.</summary>
    public interface ISsiInterface
    {
        InterfaceType InterfaceType { get; }
    }

    /// <summary>
    /// Marks the class of a driver assembly that creates its sensors, and names the type that
    /// describes the driver.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false)]
    public sealed class SensorDriverAttribute : Attribute
    {
        public SensorDriverAttribute(Type driverInformationType)
        {
            DriverInformationType = driverInformationType;
        }

        public Type DriverInformationType { get; private set; }
    }

    /// <summary>A kind known by its name; the SDK's type-safe enumerations derive from it.</summary>
    public abstract class NamedType
    {
        private readonly string name;

        protected NamedType(string name)
        {
            this.name = name;
        }

        public override string ToString()
        {
            return name;
        }
    }

    /// <summary>Names a feature interface; the subclasses list the features as static fields.</summary>
    public class InterfaceType : NamedType
    {
        protected InterfaceType(string name) : base(name)
        {
        }

        /// <summary>
        /// The instrument error corrections (ISsiCorrectionValues); untyped here because that
        /// interface is declared in the TotalStation interfaces, which build on this assembly.
        /// </summary>
        public static readonly InterfaceType CorrectionValues = new InterfaceType("CorrectionValues");

        // The features receivers and total stations share.
        public static readonly InterfaceType<Interfaces.SensorProperties.ISsiSensorProperties> SensorProperties = new InterfaceType<Interfaces.SensorProperties.ISsiSensorProperties>("SensorProperties");
        public static readonly InterfaceType<Interfaces.Power.ISsiPower> Power = new InterfaceType<Interfaces.Power.ISsiPower>("Power");
        public static readonly InterfaceType<Interfaces.Joystick.ISsiJoystick> Joystick = new InterfaceType<Interfaces.Joystick.ISsiJoystick>("Joystick");
        public static readonly InterfaceType<Interfaces.Servo.ISsiServo> Servo = new InterfaceType<Interfaces.Servo.ISsiServo>("Servo");
        public static readonly InterfaceType<Interfaces.Tilt.ISsiTilt> Tilt = new InterfaceType<Interfaces.Tilt.ISsiTilt>("Tilt");
        public static readonly InterfaceType<Interfaces.Tilt.ISsiTiltCompensator> TiltCompensator = new InterfaceType<Interfaces.Tilt.ISsiTiltCompensator>("TiltCompensator");
        public static readonly InterfaceType<Interfaces.Tilt.ISsiTemperature> Temperature = new InterfaceType<Interfaces.Tilt.ISsiTemperature>("Temperature");
        public static readonly InterfaceType<Interfaces.Tilt.ISsiPressure> Pressure = new InterfaceType<Interfaces.Tilt.ISsiPressure>("Pressure");
        public static readonly InterfaceType<Interfaces.Tilt.ISsiPpmCorrectionParameter> PpmCorrectionParameter = new InterfaceType<Interfaces.Tilt.ISsiPpmCorrectionParameter>("PpmCorrectionParameter");
        public static readonly InterfaceType<Interfaces.Subscriptions.ISsiSubscriptions> Subscriptions = new InterfaceType<Interfaces.Subscriptions.ISsiSubscriptions>("Subscriptions");
        public static readonly InterfaceType<Interfaces.Files.ISsiInstrumentFiles> InstrumentFiles = new InterfaceType<Interfaces.Files.ISsiInstrumentFiles>("InstrumentFiles");
        public static readonly InterfaceType<Interfaces.WifiConfiguration.ISsiWifiConfiguration> WifiConfiguration = new InterfaceType<Interfaces.WifiConfiguration.ISsiWifiConfiguration>("WifiConfiguration");
        public static readonly InterfaceType<Interfaces.Diagnostics.ISsiDiagnostics> Diagnostics = new InterfaceType<Interfaces.Diagnostics.ISsiDiagnostics>("Diagnostics");
    }

    /// <summary>Names the feature interface <typeparamref name="TInterface"/>.</summary>
    public class InterfaceType<TInterface> : InterfaceType
    {
        public InterfaceType(string name) : base(name)
        {
        }
    }

    /// <summary>A horizontal and a vertical angle, in radians.</summary>
    public class SphericalAngles : IComparable<SphericalAngles>
    {
        public SphericalAngles(double horizontalAngle, double verticalAngle)
        {
            HorizontalAngle = horizontalAngle;
            VerticalAngle = verticalAngle;
        }

        public double HorizontalAngle { get; private set; }

        public double VerticalAngle { get; private set; }

        /// <summary>True when an angle was not read (NaN).</summary>
        public bool IsEmpty
        {
            get { return double.IsNaN(HorizontalAngle) || double.IsNaN(VerticalAngle); }
        }

        /// <summary>The angles turned by the given horizontal and vertical amounts.</summary>
        public static SphericalAngles Add(SphericalAngles angles, double horizontalAngle, double verticalAngle)
        {
            return new SphericalAngles(angles.HorizontalAngle + horizontalAngle, angles.VerticalAngle + verticalAngle);
        }

        /// <summary>Orders by the horizontal angle, then by the vertical angle.</summary>
        public int CompareTo(SphericalAngles other)
        {
            if (other == null)
                return 1;
            int result = HorizontalAngle.CompareTo(other.HorizontalAngle);
            return result != 0 ? result : VerticalAngle.CompareTo(other.VerticalAngle);
        }

        public override string ToString()
        {
            return string.Format("Hz {0}, V {1}", HorizontalAngle, VerticalAngle);
        }
    }

    /// <summary>Base of the SDK's errors; carries the instrument's error code.</summary>
    public class SsiException : Exception
    {
        public SsiException()
        {
        }

        public SsiException(string message) : base(message)
        {
        }

        public SsiException(string message, Exception innerException) : base(message, innerException)
        {
        }

        public SsiException(string message, int errorCode) : this(message, errorCode, null)
        {
        }

        public SsiException(string message, int errorCode, Exception innerException) : base(message, innerException)
        {
            ErrorCode = errorCode;
        }

        public int ErrorCode { get; private set; }
    }

    public class SensorException : SsiException
    {
        public SensorException() { }
        public SensorException(string message) : base(message) { }
        public SensorException(string message, Exception innerException) : base(message, innerException) { }
    }

    public class NotConnectedException : SsiException
    {
        public NotConnectedException() : base("The sensor is not connected.") { }
        public NotConnectedException(string message) : base(message) { }
        public NotConnectedException(string message, Exception innerException) : base(message, innerException) { }
    }

    public class NotSupportedModeException : SsiException
    {
        public NotSupportedModeException() { }
        public NotSupportedModeException(string message) : base(message) { }
        public NotSupportedModeException(string message, Exception innerException) : base(message, innerException) { }
    }

    public class OperationCanceledException : SsiException
    {
        public OperationCanceledException() { }
        public OperationCanceledException(string message) : base(message) { }
        public OperationCanceledException(string message, Exception innerException) : base(message, innerException) { }
    }

    public class OperationNotSupportedException : SsiException
    {
        public OperationNotSupportedException() { }
        public OperationNotSupportedException(string message) : base(message) { }
        public OperationNotSupportedException(string message, Exception innerException) : base(message, innerException) { }
    }

    public class OperationTimeoutException : SsiException
    {
        public OperationTimeoutException() { }
        public OperationTimeoutException(string message) : base(message) { }
        public OperationTimeoutException(string message, Exception innerException) : base(message, innerException) { }
    }

    public class SensorBusyException : SsiException
    {
        public SensorBusyException() : base("The sensor is busy.") { }
        public SensorBusyException(string message) : base(message) { }
        public SensorBusyException(string message, Exception innerException) : base(message, innerException) { }
    }
}

namespace Brimeto.Ssi.Logging
{
    /// <summary>Whether a data log session is recording.</summary>
    public enum LogState
    {
        Active
    }
}
