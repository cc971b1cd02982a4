using System;

namespace Brimeto.Ssi.Driver.CSharpDrivers.XSeries
{
    class XSeriesCapabilities
    {
        /// <summary>
        /// Must be set before any flag is read, since IsSupported calls CompareTo on it.
        /// </summary>
        public Version InstrumentVersion;

        public bool IsHdrSupported { get { return IsSupported(new Version(2, 0, 0, 0)); } }

        public bool IsProjectStructureSupported { get { return IsSupported(new Version(2, 0, 0, 0)); } }

        public bool IsPanoramaThumbnailsSupported { get { return IsSupported(new Version(2, 0, 0, 0)); } }

        public bool IsDeleteSupported { get { return IsSupported(new Version(2, 0, 0, 0)); } }

        public bool IsRenameSupported { get { return IsSupported(new Version(2, 0, 0, 0)); } }

        public bool IsDiagnosticSupported { get { return IsSupported(new Version(2, 0, 0, 0)); } }

        public bool IsUpdateRecommended { get { return !IsSupported(new Version(2, 0, 0, 0)); } }

        private bool IsSupported(Version minimumVersion)
        {
            return InstrumentVersion.CompareTo(minimumVersion) >= 0;
        }
    }
}
