/*
 * Contract for antenna settings per instrument series: reading and storing an AntennaPoco, looking
 * one up by id asynchronously, and exposing an OnAntennaSettingsChanged event. Height offsets and
 * slope-height checks can be computed from a type and method pair, from an AntennaPoco, or from
 * explicit hOffset and vOffset values.
 */
using App.Services.Poco;
using System;
using System.Threading.Tasks;
using Brimeto.Ems.Lsi;

namespace App.Services.Interface
{
    public interface IAntennaService : IService
    {
        AntennaPoco GetAntenna(App.Services.Utils.InstrumentSeries serie);

        bool SetAntenna(AntennaPoco antennaPoco);

        event Action<Antenna> OnAntennaSettingsChanged;

        void NotifyAntennaHeightUnitChanged(App.Services.Utils.InstrumentSeries serie);

        Task<AntennaPoco> FindAntennaInfoById(int id);

        double GetAntennaHeightOffset(int type, string method, double antennaHeight);

        double GetAntennaHeightOffset(AntennaPoco antennaPoco);

        double GetAntennaHeightOffset(double hOffset, double vOffset, double antennaHeight);

        double GetHOffsetWithMethod(int type, string method);

        double GetVOffsetWithMethod(int type, string method);

        bool IsSlopeHeight(int type, string method);

        bool IsSlopeHeight(double hOffset);
    }
}
