/*
 * Holds one satellite row: its type, name and enabled flag, with used, azimuth, elevation and
 * signal values kept as strings. OnEnableChanged is a public delegate that stays null until
 * assigned.
 */
using Brimeto.Ssi.Interfaces.Gnss.Satellites;

namespace App.Droid.Utils
{
    public class SatelliteTableData
    {
        public System.Action<int, bool> OnEnableChanged;
        public SatelliteType SatelliteType { get; set; }
        public string Name { get; set; }
        public bool Enabled { get; set; }
        public string Used { get; set; }
        public string Azimuth { get; set; }
        public string Elevation { get; set; }
        public string Snr1 { get; set; }
        public string Snr2 { get; set; }
        public string Snr2c { get; set; }
        public string Snr5 { get; set; }

    }
}
