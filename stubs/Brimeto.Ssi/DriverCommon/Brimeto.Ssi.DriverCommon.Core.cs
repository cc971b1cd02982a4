// Stand-in for the instrument maker's SDK, namespace Brimeto.Ssi.DriverCommon.Core: the drivers
// import it, but use none of its types.
namespace Brimeto.Ssi.DriverCommon.Core
{
}
