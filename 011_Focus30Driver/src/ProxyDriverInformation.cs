using System;
using Brimeto.Ssi;

namespace Focus30Driver
{
    internal class ProxyDriverInformation : IDriverInformation
    {
        public Guid UniqueId
        {
            get
            {
                // Each read parses a new Guid from the same literal, so every call returns an
                // equal identifier.
                return new Guid("129F642D-0A53-410B-9208-502B0483C99A");
            }
        }

        public string DisplayName
        {
            get
            {
                return "Brimeto Focus 30 Proxy Driver";
            }
        }

        public string Version
        {
            get
            {
                return BuildInfo.FileVersion;
            }
        }

        public string Copyright
        {
            get
            {
                return BuildInfo.Copyright;
            }
        }

        public string LicenseName
        {
            get
            {
                return "GarviRoFOCUS30";
            }
        }
    }

}
