using Brimeto.Ems.Cross;
namespace Brimeto.Ems.Bsi.Sensors
{
    /// <summary>
    /// Selects which driver StartDriver loads. The byte values follow declaration order.
    /// </summary>
    [Code(Developers.Peter)]
    public enum DriverCategory : byte
    {
        TpsdkDeveloper,
        TpsdkSP80,
        TpsdkRSeries, //Tp rs2,tp rs5
        TpsdkNikonTotalStation,
        // Driver kinds the app layer selects.
        DataBase,
        Development,
        GnssBluetooth,
        GnssInternal,
        McpRG,
        McpRS,
        SP80,
        TEMS,
        TpsInternal
    }
}
