/*
 * Base is 0, so a default value reads as Base, not None.
 */
namespace App.Services.Poco {
    public enum BaseRoverMode {
        Base,
        Rover,
        None
    }
}
