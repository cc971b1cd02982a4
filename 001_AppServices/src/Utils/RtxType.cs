/*
 * Two values in declaration order: Satellite is 0 and IP is 1.
 */
namespace App.Services.Utils {
    public enum RtxType {
        Satellite,
        IP
    }
}
