/*
 * Plain data holders for synchronization. SyncStatus pairs a required action with a SyncProcess,
 * which records a sequence number out of a total in one direction. SyncDataDigest holds a time
 * stamp, a set of types and a count. AuthenticationInfo carries device and app identifiers with a
 * result.
 */
using System;
using System.Collections.Generic;
using Brimeto.Ems.DataStore;

namespace Brimeto.Ems.Base.Interfaces
{
    public class SyncStatus
    {
        public SyncRequire Action { get; set; }

        public SyncProcess Progress { get; set; }
    }

    public class AuthenticationInfo
    {
        public AuthenticationInfo(string deviceId, string appId)
        {
            // Result stays false until set.
            Result = false;
            DeviceId = deviceId;
            AppId = appId;
        }

        public bool Result { get; set; }

        public string DeviceId { get; set; }

        public string AppId { get; set; }
    }

    public class SyncDataDigest
    {
        public DateTime TimeStamp { get; set; }

        public IEnumerable<Type> Types { get; set; }

        public int Count { get; set; }
    }

    public class SyncProcess
    {
        public SyncProcess(int sequence, int total, SyncProcessDirection
            syncProcessDirection)
        {
            Sequence = sequence;
            Total = total;
            SyncProcessDirection = syncProcessDirection;
        }

        public int Sequence { get; set; }

        public int Total { get; set; }

        public SyncProcessDirection SyncProcessDirection { get; set; }
    }
}
