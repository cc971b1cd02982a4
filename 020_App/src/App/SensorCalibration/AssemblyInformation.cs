using System;
using Brimeto.Ssi.Driver.MockBase;
namespace App.SensorCalibration
{
    /// <summary>
    /// Assembly version attribute.
    /// </summary>
    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = false)]
    internal class AssemblyVersionAttribute : Attribute
    {
        private String version;
        /// <summary>
        /// Version attribute constructor.
        /// </summary>
        /// <param name="version">Sensor's version.</param>
        /// <exception cref="ArgumentNullException">If required arguments are null.</exception>
        public AssemblyVersionAttribute(String version)
        {
            // Null is rejected, but an empty string is accepted as a version.
            if (version == null) throw new ArgumentNullException("version");
            this.Version = version;
        }

        /// <summary>
        /// Gets or sets the sensor version.
        /// </summary>
        public String Version
        {
            get { return this.version; }
            // The private setter makes the version fixed once the constructor has run.
            private set { this.version = value; }
        }
    }

    /// <summary>
    /// Constant strings used by the simulator and by applications.
    /// Has to be internal because of the attributes constructors
    /// </summary>
    internal static class BuildInfo
    {
        /// <summary>
        /// Version of this sensor.
        /// </summary>
        internal const string Version = "2020.1.116.21137";

        /// <summary>
        /// File version of this sensor.
        /// </summary>
        internal const String FileVersion = "2020.1.116.21137";

        /// <summary>
        /// The company that provides this sensor simulator.
        /// </summary>
        internal const string Company = "Brimeto Inc.";

        /// <summary>
        /// The product name.
        /// </summary>
        internal const string Product = "Brimeto Precision SDK";

        /// <summary>
        /// The copyright information.
        /// </summary>
        internal const string Copyright = "Copyright (c) 2020, Brimeto Inc.";
    }
}
