using System;


namespace Brimeto.Ssi.Driver.CSharpDrivers.XSeries.Data
{
    /// <summary>
    /// Enum for MotionType
    /// </summary>
    enum MotionType {
        /// <summary>
        /// Enum for tasks with unkown Motiontype
        /// </summary>
        unknown = 0,

        /// <summary>
        /// Enum for tasks with Motiontype speed
        /// </summary>
        speed = 1,
        
        /// <summary>
        /// Enum for tasks with Motiontype delta
        /// </summary>
        delta = 2
    };

}
