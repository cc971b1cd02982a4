namespace Brimeto.Ssi.DriverProxy.Scanner.Wrapper {

using System;
using System.Reflection;

/// <summary>
/// Tells whether a listener proxy's runtime type overrides one of its callbacks, so that only
/// overridden callbacks are routed from native code back to managed code.
/// </summary>
public static class SwigDirector {
  public static bool DerivedClassHasMethod(object obj, Type proxyType, string methodName, Type[] methodTypes) {
    MethodInfo methodInfo = obj.GetType().GetMethod(methodName, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, methodTypes, null);
    return methodInfo != null && methodInfo.DeclaringType.IsSubclassOf(proxyType);
  }
}

public partial class IScanStateListenerProxy {
  private bool SwigDerivedClassHasMethod(string methodName, Type[] methodTypes) {
    return SwigDirector.DerivedClassHasMethod(this, typeof(IScanStateListenerProxy), methodName, methodTypes);
  }
}

}
