/*
 * Describes a camera sensor driver to the surrounding framework: its connection types, disconnect
 * modes, per-connection parameters and name, and how it creates its driver information and sensor.
 * The constructor loads three native libraries. A failed request is first offered to the base
 * class mapping; otherwise InternalMapToException builds an exception from the status and generic
 * error, and MapHardwareError gives hardware faults their own messages.
 */
using System;
using System.Collections.Generic;
using Brimeto.Core.XnpProtocol;
using Brimeto.Ssi;
using Brimeto.Ssi.Connection;
using Brimeto.Ssi.Driver.XNPCommon;
using Brimeto.Ssi.DriverCommon.Core.Android;
using Brimeto.Types;

namespace CameraDriver;

[SensorDriver(typeof(SxSeriesDriverInformation))]
internal partial class SxSeriesDriver : DriverBase
{
    /// <summary>
    /// The libraries are loaded at construction, before CreateSensorInternal can create a sensor.
    /// </summary>
    private SxSeriesDriver(IApplicationLicense license) : base(license)
    {
        NativeDependencyLoader.Instance.LoadLib("c++_shared");
        NativeDependencyLoader.Instance.LoadLib("XnpClient");
        NativeDependencyLoader.Instance.LoadLib("H264Decoder");
    }

    /// <summary>
    /// ListAllConnectionParameterTypes has a case for each type listed here. A type added here
    /// without a matching case there throws when its parameters are enumerated.
    /// </summary>
    public override IEnumerable<ConnectionType> ListAllConnectionTypes()
    {
        yield return ConnectionType.XnpTcpIpV4OverEthernet;
        yield return ConnectionType.XnpTcpIpV4OverWiFi;
        yield return ConnectionType.SerialConnectionOncePerBluetoothMethod2;
    }

    public override IEnumerable<DisconnectMode> ListAllDisconnectModes()
    {
        yield return DisconnectMode.Immediate;
        yield return DisconnectMode.PruneAndSave;
        yield return DisconnectMode.DisableAndClose;
    }

    public override string Name()
    {
        return "SXSeries";
    }

    /// <summary>
    /// Both TCP/IP types take the same three parameters, and the Bluetooth type uses BtMac and
    /// BluetoothPin instead of IpAddress. Because this is an iterator, an unknown type throws
    /// NotSupportedException when enumeration starts, not at the call.
    /// </summary>
    public override IEnumerable<ConnectionParameterType> ListAllConnectionParameterTypes(ConnectionType connectionType)
    {
        switch (connectionType)
        {
            case ConnectionType.XnpTcpIpV4OverEthernet:
                yield return ConnectionParameterType.EmbeddedSdkError;
                yield return ConnectionParameterType.XnpProtocolSdkError;
                yield return ConnectionParameterType.IpAddress;
                break;
            case ConnectionType.XnpTcpIpV4OverWiFi:
                yield return ConnectionParameterType.EmbeddedSdkError;
                yield return ConnectionParameterType.XnpProtocolSdkError;
                yield return ConnectionParameterType.IpAddress;
                break;
            case ConnectionType.SerialConnectionOncePerBluetoothMethod2:
                yield return ConnectionParameterType.EmbeddedSdkError;
                yield return ConnectionParameterType.XnpProtocolSdkError;
                yield return ConnectionParameterType.BtMac;
                yield return ConnectionParameterType.BluetoothPin;
                break;
            default:
                throw new NotSupportedException("Unsupported connection type.");
        }
    }

    protected override IDriverInformation CreateDriverInformation()
    {
        return new SxSeriesDriverInformation();
    }

    protected override ISensor CreateSensorInternal()
    {
        return new CameraSensor(this);
    }

    protected override SsiException InternalMapToException(RequestStatus status, GenericError genericError,
        List<string> rootCauses)
    {
        // A non-null result from the base class is returned as is; the status checks below run
        // only when it returns null.
        SsiException ex = base.InternalMapToException(status, genericError, rootCauses);
        if (ex != null)
        {
            return ex;
        }

        // A null error becomes a default GenericError so the ErrorString and ErrorCode reads below
        // don't dereference null.
        if (genericError == null)
        {
            genericError = new GenericError();
        }

        TStringA errorString = genericError.ErrorString;
        // An OK status still yields an exception, with the error string appended to a fixed
        // message.
        if (status == RequestStatus.OK)
        {
            return new SsiException("Unexpected Exception, RequestStatus = OK " + (string)errorString,
                (int)genericError.ErrorCode);
        }

        if (status == RequestStatus.HardwareError)
        {
            return MapHardwareError(genericError);
        }

        if (status == RequestStatus.LaserSafetyFailure)
        {
            return MapLaserSafetyFailure(genericError);
        }
        else
        {
            // Any other status becomes a plain SsiException with the error's string and code.
            return new SsiException((string)genericError.ErrorString, (int)genericError.ErrorCode);
        }
    }

    /// <summary>
    /// Only the low byte of ErrorCode selects the fault, so a code of 0x105 is read as 0x05. A
    /// matched fault gives a SensorException whose fixed sentence runs straight into the error
    /// string with no separator, and which carries no numeric code.
    /// </summary>
    private static SsiException MapHardwareError(GenericError genericError)
    {
        HardwareFaultCode hardwareFaultCode = (HardwareFaultCode)(byte)genericError.ErrorCode;
        TStringA errorString = genericError.ErrorString;
        switch (hardwareFaultCode)
        {
            case HardwareFaultCode.General:
                return new SensorException("General failure of a Hardware part." + (string)errorString);
            case HardwareFaultCode.Flash:
                return new SensorException("An error in flash, as an example the checksum is corrupt." + (string)errorString);
            case HardwareFaultCode.RAM:
                return new SensorException("An error in ram, as an example a RAM test failed." + (string)errorString);
            case HardwareFaultCode.I2C:
                return new SensorException("Failed reading I2C." + (string)errorString);
            case HardwareFaultCode.SMSB:
                return new SensorException("An error in Smsb." + (string)errorString);
            case HardwareFaultCode.LightIntensityLow:
                return new SensorException("Smsb Light Intensity Low." + (string)errorString);
            case HardwareFaultCode.FrameCapture:
                return new SensorException("Framecapture in cam driver failed." + (string)errorString);
            case HardwareFaultCode.FileSystem:
                return new SensorException("Problem with file-system." + (string)errorString);
            case HardwareFaultCode.OneWirePeripheral:
                return new SensorException("Missing one-wire board." + (string)errorString);
            // An unmatched byte falls back to an SsiException that keeps the full, untruncated
            // ErrorCode.
            default:
                return new SsiException("Hardware error " + (string)errorString, (int)genericError.ErrorCode);
        }
    }
}
