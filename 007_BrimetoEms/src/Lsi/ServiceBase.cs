/*
 * Base for services. Each instance is stamped at construction with a fresh Uid from Uuid.NewUuid
 * and a UTC StartTime. Tag is a free slot for caller data, and subclasses may replace Uid.
 */
using System;
using Brimeto.Ems.Cross;

namespace Brimeto.Ems.Lsi
{
    [Code(Developers.Peter)]
    public abstract class ServiceBase:DisposableObject, IService
    {

        #region Implementation of ITrackable

        public object Tag { get; set; }

        #endregion



        #region Implementation of Service

        public string Uid { get;  protected set; }

        public DateTime StartTime { get; private set; }

        #endregion

        public ServiceBase()
        {
            Uid = Uuid.NewUuid();
            StartTime = DateTime.UtcNow;

        }
    }
}
