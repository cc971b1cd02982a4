using System;

namespace Brimeto.Ssi.Driver.CSharpDrivers.XSeries.Data
{
    /// <summary>
    /// Enum for task info.
    /// </summary>
    internal enum TaskType
    {
        /// <summary>
        /// Emum for unknown
        /// </summary>
        unknown,

        /// <summary>
        /// Emum for scan
        /// </summary>
        scan,

        /// <summary>
        /// Emum for image
        /// </summary>
        image,

        /// <summary>
        /// Emum for autotest
        /// </summary>
        autotest,

        /// <summary>
        /// Emum for single measurement
        /// </summary>
        singleMeasurement,

        /// <summary>
        /// Emum for storage Action
        /// </summary>
        storageAction,

        /// <summary>
        /// Emum for leveling
        /// </summary>
        leveling,

        /// <summary>
        /// Emum for field calibration
        /// </summary>
        fieldCalibration,

        /// <summary>
        /// Emum for preview
        /// </summary>
        preview,

        /// <summary>
        /// Emum for diagnostic
        /// </summary>
        diagnostic,

        /// <summary>
        /// Emum for calibration report
        /// </summary>
        calibrationReport
    }
}
