using System;
using Brimeto.Ssi.Core.Portable;
using Brimeto.Ssi.DriverCommon.Interfaces.Android;
using Brimeto.Ssi.DriverCommon.Interfaces.Scanner.Android;
using Brimeto.Ssi.DriverCommon.Interfaces.TotalStation.Android;
using Brimeto.Ssi.DriverCommon.Interfaces.Vision.Android;
using Brimeto.Ssi.Interfaces.Portable;
using Brimeto.Ssi.Interfaces.Scanner.Portable;
using Brimeto.Ssi.Interfaces.TotalStation.Portable;
using Brimeto.Ssi.Interfaces.Vision.Portable;

namespace Brimeto.Ssi.Driver.CSharpDrivers.XSeries
{
    class DriverMetadata : IDriverInformation
    {
        public Guid UniqueId
        {
            // A new Guid is parsed from the same literal on each read, so every read returns an
            // equal value.
            get { return new Guid("CCB8D6D3-841D-43D7-AC07-6E68E6353DEA"); }
        }

        public string DisplayName
        {
            get { return "Brimeto X-Series Driver"; }    
        }

        public string Version
        { get { return "2020.1.116.21137"; } }

        public string Copyright
        {
            get { return "Copyright (c) 2020, Brimeto Inc."; }
        }

        public string LicenseName
        {
            get { return "BrimetoXSeries"; }
        }
    }
}
