// Stand-in for the instrument maker's SDK, namespace Brimeto.Ssi.DriverCommon.Interfaces: the bases of
// the atmosphere features (temperature, pressure, ppm correction parameters) a driver implements.
// Written from the callers in this repository.
using System;
using Brimeto.Ssi.Interfaces.Tilt;

namespace Brimeto.Ssi.DriverCommon.Interfaces
{
    public abstract class SsiTemperatureBase : ISsiTemperature
    {
        public InterfaceType InterfaceType
        {
            get { return InterfaceType.Temperature; }
        }

        public abstract double GetTemperature();

        public IAsyncResult BeginGetTemperature(AsyncCallback callback, object state)
        {
            return AsyncHelper.BeginMethod(GetTemperature, callback, state);
        }

        public double EndGetTemperature(IAsyncResult asyncResult)
        {
            return AsyncHelper.EndMethod<double>(asyncResult);
        }
    }

    public abstract class SsiPressureBase : ISsiPressure
    {
        public InterfaceType InterfaceType
        {
            get { return InterfaceType.Pressure; }
        }

        public abstract double GetPressure();

        public IAsyncResult BeginGetPressure(AsyncCallback callback, object state)
        {
            return AsyncHelper.BeginMethod(GetPressure, callback, state);
        }

        public double EndGetPressure(IAsyncResult asyncResult)
        {
            return AsyncHelper.EndMethod<double>(asyncResult);
        }
    }

    public abstract class SsiPpmCorrectionParameterBase : ISsiPpmCorrectionParameter
    {
        public InterfaceType InterfaceType
        {
            get { return InterfaceType.PpmCorrectionParameter; }
        }

        public abstract double CarrierWaveLength { get; }

        public abstract double RefractiveIndex { get; }
    }
}
