/*
 * Station, STATION and StationPerspective alias FromStation (0), and BIRDSEYE aliases FromPrism
 * (1).
 */
namespace App.Services.Utils {
    public enum OpticalStakeoutPerspective {
        FromStation,
        FromPrism,
        Station = FromStation,
        STATION = FromStation,
        StationPerspective = FromStation,
        BIRDSEYE = FromPrism
    }
}
