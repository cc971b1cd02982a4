using System;
using Brimeto.Ssi;

namespace App.MockGnssDriver
{
    /// <summary>
    /// Driver Identification Information
    /// </summary>
    class DriverInformation : IDriverInformation
    {
        /// <summary>
        /// Gets the unique id of this driver.
        /// </summary>
        /// <value>UniqueId</value>
        public Guid UniqueId { get { return new Guid("12326F74-615E-444f-B900-ACCBE3F4EF98"); } }

        /// <summary>
        /// Gets the name of this driver
        /// </summary>
        /// <value>The name.</value>
        public string DisplayName { get { return "Brimeto Mock Gnss"; } }

        /// <summary>
        /// Gets the version of this driver
        /// </summary>
        /// <value>The version.</value>
        public string Version { get { return "2020.1.116.21137"; } }

        /// <summary>
        /// Gets the Copyright information of this driver
        /// </summary>
        /// <value>The copyright.</value>
        public string Copyright { get { return "Copyright (c) 2020, Brimeto Inc."; } }

        /// <summary>
        /// Name of the license needed to activate this driver
        /// </summary>
        /// <value>Name of the license.</value>
        public string LicenseName { get { return "BrimetoMockGnss"; } }
    }
}
