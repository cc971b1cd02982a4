/*
 * Describes a coordinate reference system by system name and zone name. A flag decides whether the
 * names go into the normal pair or the RTCM-broadcast pair. The named constructors can resolve the
 * numeric Id through an ICoordSysService. The GetId overloads resolve it again on demand through a
 * service or an ICrsManager and store the result in Id.
 */
namespace App.Services.Poco
{
    using System;
    using Brimeto.Ems.Lsi;
    using App.Services.Interface;

    public class CoordSysPoco : NamePoco
    {
        public CoordSysPoco()
        {
        }

        /// <summary>
        /// When isBroadcastRtcm is true, only the broadcast pair is filled and SystemName and
        /// ZoneName stay null.
        /// </summary>
        public CoordSysPoco(string systemName, string zoneName, ICoordSysService coordSysService = null, bool isBroadcastRtcm = false)
        {
            IsBroadcastRtcm = isBroadcastRtcm;
            if (isBroadcastRtcm)
            {
                SystemNameBroadcastRtcm = systemName;
                ZoneNameBroadcastRtcm = zoneName;
            }
            else
            {
                SystemName = systemName;
                ZoneName = zoneName;
            }

            // The lookup reads SystemName and ZoneName; with no service given, Id is left as it
            // was.
            if (coordSysService != null)
            {
                Id = coordSysService.GetCrsIdByName(SystemName, ZoneName);
            }
        }

        /// <summary>
        /// Same as the constructor above, but it also stores updateTime.
        /// </summary>
        public CoordSysPoco(string systemName, string zoneName, DateTime updateTime, ICoordSysService coordSysService = null, bool isBroadcastRtcm = false)
        {
            IsBroadcastRtcm = isBroadcastRtcm;
            if (isBroadcastRtcm)
            {
                SystemNameBroadcastRtcm = systemName;
                ZoneNameBroadcastRtcm = zoneName;
            }
            else
            {
                SystemName = systemName;
                ZoneName = zoneName;
            }

            UpdateTime = updateTime;
            if (coordSysService != null)
            {
                Id = coordSysService.GetCrsIdByName(SystemName, ZoneName);
            }
        }

        public string SystemName { get; set; }

        public string ZoneName { get; set; }

        public string SystemNameBroadcastRtcm { get; set; }

        public string ZoneNameBroadcastRtcm { get; set; }

        public bool IsBroadcastRtcm { get; set; }

        /// <summary>
        /// Passing null skips the lookup and returns the Id set earlier by a constructor or a
        /// previous call.
        /// </summary>
        public int GetId(ICoordSysService coordSysService)
        {
            if (coordSysService != null)
            {
                Id = coordSysService.GetCrsIdByName(SystemName, ZoneName);
            }

            return Id;
        }

        public int GetId(ICrsManager crsManager)
        {
            if (crsManager != null)
            {
                Id = crsManager.GetCrsIdByName(SystemName, ZoneName);
            }

            return Id;
        }
    }
}
