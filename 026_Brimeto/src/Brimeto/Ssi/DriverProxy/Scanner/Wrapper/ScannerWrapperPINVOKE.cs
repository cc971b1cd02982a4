// The P/Invoke entry points of the instrument maker's native Brimeto.Ssi.CSWrapped.Scanner library, declared from the
// SWIG proxies that call them. The library itself is the device SDK and is not part of this build.
namespace Brimeto.Ssi.DriverProxy.Scanner.Wrapper {

using System;
using System.Runtime.InteropServices;

internal class ScannerWrapperPINVOKE {

  /// <summary>The scanner library's pending errors, kept with those of the scanner interop.</summary>
  public class SWIGPendingException : ScannerInterop.NativeExceptionState {
  }

  [DllImport("Brimeto.Ssi.CSWrapped.Scanner", EntryPoint="I3DPointVector_getitem")]
  public static extern IntPtr I3DPointVector_getitem(HandleRef jarg1, int jarg2);

  [DllImport("Brimeto.Ssi.CSWrapped.Scanner", EntryPoint="I3DPointVector_size")]
  public static extern uint I3DPointVector_size(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.Scanner", EntryPoint="delete_I3DPointVector")]
  public static extern void delete_I3DPointVector(HandleRef jarg1);

  [DllImport("Brimeto.Ssi.CSWrapped.Scanner", EntryPoint="new_I3DPointVector")]
  public static extern IntPtr new_I3DPointVector();
}
}
