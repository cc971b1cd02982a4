/*
 * Relays the Android orientation sensor's readings as Changed events. PlatformStart registers one
 * shared Listener at the given delay, but only when none is held and the sensor exists.
 * PlatformStop unregisters the listener and drops it, and IsMonitoring shows whether one is held.
 * Each reading's first value, the azimuth, becomes a CompassData sent with a null sender.
 */
namespace Brimeto.Ems.Bsl.Sensors
{
    using System;
    using Android.App;
    using Android.Content;
    using Android.Hardware;
    using Android.Runtime;

    /// <summary>
    /// The phone's compass: the orientation sensor's azimuth, reported as the heading to magnetic north.
    /// </summary>
    public static class Compass2
    {
        private static Listener listener;

        public static event EventHandler<CompassChangedEventArgs> Changed;

        public static bool IsMonitoring => listener != null;

        public static bool IsSupported => Sensors?.GetDefaultSensor(SensorType.Orientation) != null;

        private static SensorManager Sensors => Application.Context?.GetSystemService(Context.SensorService) as SensorManager;

        public static void PlatformStart(SensorDelay delay, bool applyLowPassFilter)
        {
            var sensor = Sensors?.GetDefaultSensor(SensorType.Orientation);
            // A second start while listening does nothing, and so does a start on a device without
            // the sensor, so the listener is never registered twice.
            if (listener != null || sensor == null) return;
            listener = new Listener();
            Sensors.RegisterListener(listener, sensor, delay);
        }

        public static void PlatformStop()
        {
            if (listener == null) return;
            Sensors?.UnregisterListener(listener);
            listener = null;
        }

        private class Listener : Java.Lang.Object, ISensorEventListener
        {
            public void OnAccuracyChanged(Sensor sensor, [GeneratedEnum] SensorStatus accuracy) { }

            /// <summary>
            /// Changed is static, so every subscriber hears the one listener. With no subscribers,
            /// the reading is dropped.
            /// </summary>
            public void OnSensorChanged(SensorEvent e) =>
                Changed?.Invoke(null, new CompassChangedEventArgs(new CompassData(e.Values[0])));
        }
    }

    public class CompassChangedEventArgs : EventArgs
    {
        public CompassChangedEventArgs(CompassData reading) { Reading = reading; }

        public CompassData Reading { get; }
    }
}
