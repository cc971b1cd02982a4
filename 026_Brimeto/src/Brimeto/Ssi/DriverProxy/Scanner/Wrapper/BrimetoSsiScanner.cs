/*
 * Declares an empty scanner class whose constructor does nothing.
 */
namespace Brimeto.Ssi.DriverProxy.Scanner.Wrapper {
public class BrimetoSsiScanner {
  public BrimetoSsiScanner() {
  }
}
}
