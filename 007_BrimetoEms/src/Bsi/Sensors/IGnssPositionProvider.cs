/*
 * Disposable sensor of IGnssPositionReading values that also tells which provider supplies
 * positions and its status, with an event carrying the new status when it changes.
 */
using System;
using Brimeto.Ems.Cross;
using Brimeto.Ems.Cross.Handler;
using Brimeto.Ems.Definition;
namespace Brimeto.Ems.Bsi.Sensors
{
    [Code(Developers.Peter | Developers.Joshua, "2015-01-20 remove property PositionChangeThreshold and method Send, Alex Morgan")]
    public interface IGnssPositionProvider : IDisposable, ISensor<IGnssPositionReading>
    {
        PositionProviderType Provider { get; }
        PositionProviderStatus Status { get; }
        event ProtectedEventHandler<PositionProviderStatus> OnPositionStatusChanged;
    }
}
