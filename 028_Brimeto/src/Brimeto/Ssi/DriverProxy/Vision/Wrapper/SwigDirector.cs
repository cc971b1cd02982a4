namespace Brimeto.Ssi.DriverProxy.Vision.Wrapper {

using System;
using System.Reflection;

/// <summary>
/// Tells whether a listener proxy's runtime type overrides one of its callbacks, so that only
/// overridden callbacks are routed from native code back to managed code.
/// </summary>
internal static class SwigDirector {
  internal static bool DerivedClassHasMethod(object obj, Type proxyType, string methodName, Type[] methodTypes) {
    MethodInfo methodInfo = obj.GetType().GetMethod(methodName, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, methodTypes, null);
    return methodInfo != null && methodInfo.DeclaringType.IsSubclassOf(proxyType);
  }
}

public partial class IPanoramaStateListenerProxy {
  private bool SwigDerivedClassHasMethod(string methodName, Type[] methodTypes) {
    return SwigDirector.DerivedClassHasMethod(this, typeof(IPanoramaStateListenerProxy), methodName, methodTypes);
  }
}

public partial class IPanoramaStatusListenerProxy {
  private bool SwigDerivedClassHasMethod(string methodName, Type[] methodTypes) {
    return SwigDirector.DerivedClassHasMethod(this, typeof(IPanoramaStatusListenerProxy), methodName, methodTypes);
  }
}

}
