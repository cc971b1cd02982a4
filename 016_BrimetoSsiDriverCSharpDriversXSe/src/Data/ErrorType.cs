namespace Brimeto.Ssi.Driver.CSharpDrivers.XSeries.Data
{
    /// <summary>
    /// Enum for error scenarios 
    /// </summary>
    internal enum ErrorType
    {
        /// <summary>
        /// Emum for errors with no error
        /// </summary>
        NoError,

        /// <summary>
        /// Emum for errors with unknown errors.
        /// </summary>
        UnknownError,

        /// <summary>
        /// Emum for errors with leveling error
        /// </summary>
        LevelingError,

        /// <summary>
        /// Emum for errors with field calibration error
        /// </summary>
        FieldCalibrationError,

        /// <summary>
        /// Emum for errors with scaning error
        /// </summary>
        ScanningError,

        /// <summary>
        /// Emum for errors with no distance return
        /// </summary>
        NoDistance,

        /// <summary>
        /// Emum for errors with mozaic error
        /// </summary>
        MozaicError,

        /// <summary>
        /// Emum for errors with mozaic dark enviroment error
        /// </summary>
        MozaicDarkEnvironmentError,

        /// <summary>
        /// Emum for errors with sd card missing error
        /// </summary>
        SDCardMissing,

        /// <summary>
        /// Emum for errors with sd card not supported error
        /// </summary>
        SDCardNotSupported,

        /// <summary>
        /// Emum for errors with sd card read only error
        /// </summary>
        SDCardReadOnly,

        /// <summary>
        /// Emum for errors with sd card full error
        /// </summary>
        SDCardFull,

        /// <summary>
        /// Emum for errors with file error
        /// </summary>
        FileError,

        /// <summary>
        /// Emum for errors with instrument moved during scan error
        /// </summary>
        InstrumentMovedDuringScan,

        /// <summary>
        /// Emum for errors with instrument moved during image capture 
        /// </summary>
        InstrumentMovedDuringImage,

        /// <summary>
        /// Emum for errors with low batter level error
        /// </summary>
        BatteryLow,

        /// <summary>
        /// Emum for errors with internal communication error
        /// </summary>
        InternalCommunicationError,

        /// <summary>
        /// Emum for errors with instrument initialisation error
        /// </summary>
        InstrumentInitializationError,
    }

}
