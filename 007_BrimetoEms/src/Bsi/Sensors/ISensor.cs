namespace Brimeto.Ems.Bsi.Sensors
{
    using Cross;
    using Cross.Handler;
    using Definition;

    /// <summary>
    /// A sensor that produces readings of type T, which is limited to ISensorReading
    /// implementations.
    /// </summary>
    [Cross.Code(Developers.Peter)]
    public interface ISensor<T> where T : ISensorReading
    {
        /// <summary>
        /// Start to monitor this sensor
        /// </summary>
        bool Start();

        /// <summary>
        /// Stop to monitor this sensor
        /// </summary>
        void Stop();

        /// <summary>
        /// Report position periodically  
        /// </summary>
        int ReportInterval { get; set; }

        /// <summary>
        /// The most recent reading; OnPositionChanged delivers new readings as they arrive.
        /// </summary>
        T LatestValue { get; }

        /// <summary>
        /// Return if we already start.
        /// </summary>
        bool IsPositionOn { get; }

        /// <summary>
        /// Return the sensor type.
        /// </summary>
        SensorType SensorType { get; }

        /// <summary>
        /// To define an argument in it, e.g., ISensor<PositionReading> OnPositionChanged.
        /// To define a return value, e.g., Func<GnssReading, PositionReading> OnPositionChanged.
        /// </summary>
        event ProtectedEventHandler<T> OnPositionChanged;
    }
}
