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
        // Kinds without a driver: the instrument database only, and the optical developer driver.
        DataBase,
        Development,
        // The names the platform's drivers switch on (developer R-series, SP80, R-series, M3)...
        McpRG = TpsdkDeveloper,
        SP80 = TpsdkSP80,
        McpRS = TpsdkRSeries,
        TEMS = TpsdkNikonTotalStation,
        // ...and those the app picks by instrument series: Bluetooth receivers (SP, R4s) use the
        // SP80 driver, built-in receivers (R2, R8s, R10, R12, SPS) the R-series driver, Nikon
        // total stations the M3 driver.
        GnssBluetooth = TpsdkSP80,
        GnssInternal = TpsdkRSeries,
        TpsInternal = TpsdkNikonTotalStation
    }
}
