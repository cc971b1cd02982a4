// Stand-in for the instrument maker's SDK, namespace Brimeto.Ssi.Interfaces.Gnss.Positioning: the
// parameters positioning is started with. Written from the callers in this repository.
using System.Collections.Generic;

namespace Brimeto.Ssi.Interfaces.Gnss.Positioning
{
    public interface IPositioningParameter
    {
        PositioningParameterType Type { get; }
    }

    public interface IPositioningParameterMotionState : IPositioningParameter
    {
        IEnumerable<MotionState> SupportedMotionStates { get; }

        MotionState MotionState { get; set; }
    }

    /// <summary>The parameters to start positioning with.</summary>
    public class PositioningSettings
    {
        public PositioningSettings(IEnumerable<IPositioningParameter> parameters)
        {
            Parameters = new List<IPositioningParameter>(parameters);
        }

        public IEnumerable<IPositioningParameter> Parameters { get; private set; }
    }
}
