// Stand-in for the instrument maker's SDK, namespace Brimeto.Ssi.Interfaces.Gnss.Rtk: the RTK feature
// kinds. Written from the callers in this repository.
namespace Brimeto.Ssi.Interfaces.Gnss.Rtk
{
    public enum RtkFeatureType
    {
        XFill,
        PPP,
        UserIdentification
    }
}
