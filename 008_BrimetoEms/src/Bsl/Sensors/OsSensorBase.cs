using System;
using Android.Runtime;
using Brimeto.Ems.Bsi.Sensors;
using Brimeto.Ems.Cross;
using Brimeto.Ems.Cross.Handler;
using Brimeto.Ems.Definition;

namespace Brimeto.Ems.Bsl.Sensors
{
    /// <summary>
    /// Base of the sensors the Android system itself serves (a Java peer, so it can be handed to
    /// the system as a listener): Start registers the listener once, Stop removes it, and the
    /// subclass hands each reading to PublishNewData.
    /// </summary>
    [Code(Developers.JonayS)]
    internal abstract class OsSensorBase<T> : Java.Lang.Object, ISensor<T> where T : ISensorReading
    {
        protected OsSensorBase(SensorType sensorType)
        {
            SensorType = sensorType;
        }

        protected OsSensorBase(IntPtr handle, JniHandleOwnership transfer) : base(handle, transfer)
        {
        }

        public SensorType SensorType { get; private set; }

        public int ReportInterval { get; set; }

        public T LatestValue { get; private set; }

        public bool IsPositionOn { get; private set; }

        public event ProtectedEventHandler<T> OnPositionChanged;

        public bool Start()
        {
            if (!IsPositionOn)
            {
                IsPositionOn = OnRegister();
            }
            return IsPositionOn;
        }

        public void Stop()
        {
            if (IsPositionOn)
            {
                OnUnregister();
                IsPositionOn = false;
            }
        }

        protected abstract bool OnRegister();

        protected abstract void OnUnregister();

        protected void PublishNewData(T reading)
        {
            LatestValue = reading;
            OnPositionChanged.Publish(reading);
        }
    }
}
