using Brimeto.Ems.Cross;

namespace Brimeto.Ems.Base.Interfaces
{
    /// <summary>
    /// Steps a navigation towards a destination from each new position.
    /// </summary>
    [Code(Developers.Peter)]
    public interface INaviCalculator
    {
        double[] CurrPosition { get; }
        INaviProgressInfo Step(double x, double y, double z);
    }
}
