/*
 * KnownStationSetup aliases KnownPoint (0), KnownPointBacksightAzimuth aliases KnownAzimuth (1),
 * and Resection is 2.
 */
namespace App.Services.Utils {
    public enum StationSetupType {
        KnownPoint,
        KnownAzimuth,
        Resection,
        KnownStationSetup = KnownPoint,
        KnownPointBacksightAzimuth = KnownAzimuth
    }
}
