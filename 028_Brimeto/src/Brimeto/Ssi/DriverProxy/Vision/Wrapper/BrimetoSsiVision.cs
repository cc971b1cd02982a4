/*
 * Declares an empty public class with no members or behaviour.
 */
namespace Brimeto.Ssi.DriverProxy.Vision.Wrapper {
public class BrimetoSsiVision {
}

}
