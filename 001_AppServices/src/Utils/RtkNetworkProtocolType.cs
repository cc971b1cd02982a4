/*
 * NTRIP aliases Ntrip (0), and TCP aliases DirectIP (1).
 */
namespace App.Services.Utils {
    public enum RtkNetworkProtocolType {
        Ntrip,
        DirectIP,
        NTRIP = Ntrip,
        TCP = DirectIP
    }
}
