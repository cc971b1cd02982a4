using System;
using Brimeto.Ssi;

namespace SSeriesProxyDriver
{
    /// <summary>
    /// Implementation of the IDriverInformation interface, used to mark the driver as a type that implements IDriver and
    /// also provide information about this driver.
    /// </summary>
    class DriverInformation : IDriverInformation
    {
        /// <summary>
        /// Unique identifier as a Guid, for this driver.
        /// </summary>
        public Guid UniqueId
        {
            // The Guid is parsed from a fixed literal on each read, so every instance and every
            // call reports the same identifier. Changing this text makes the host treat the driver
            // as a different one.
            get { return new Guid("C1A86636-BE87-4B8D-A634-422E71548B4B"); }
        }

        /// <summary>
        /// A short name for this driver intended for displaying to end users.
        /// </summary>
        public string DisplayName 
        { 
            get 
            { 
                return "Brimeto SSeries Proxy Driver"; 
            } 
        }

        /// <summary>
        /// The version of this driver.
        /// </summary>
        public string Version
        {
            get { return DriverMetadata.Version; }
        }

        /// <summary>
        /// The copyright information for this driver.
        /// </summary>
        public string Copyright
        {
            get { return DriverMetadata.Copyright; }
        }

        /// <summary>
        /// Can be used to specify a string that is globally unique that specifies the license that is required for using this driver.
        /// </summary>
        public string LicenseName
        {
            // This fixed string names the licence the host must hold for the driver; renaming it
            // changes which licence is required.
            get { return "BrimetoSSeries"; }
        }
    }
}
