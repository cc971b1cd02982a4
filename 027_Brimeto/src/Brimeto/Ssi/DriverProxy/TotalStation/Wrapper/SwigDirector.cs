/*
 * Adds the same private helper to six listener proxy classes, each a partial class, so they can
 * ask whether a subclass declares a given method. Each helper hands
 * SwigDirector.DerivedClassHasMethod the current object, its own proxy type, and the method's name
 * and parameter types, and returns that answer unchanged.
 */
namespace Brimeto.Ssi.DriverProxy.TotalStation.Wrapper {

using System;
using Brimeto.Ssi.DriverProxy.Scanner.Wrapper;

public partial class IDataListenerProxy {
  private bool SwigDerivedClassHasMethod(string methodName, Type[] methodTypes) {
    // The typeof argument must name the enclosing class; a copied helper pointing at another proxy
    // type would check against the wrong base.
    return SwigDirector.DerivedClassHasMethod(this, typeof(IDataListenerProxy), methodName, methodTypes);
  }
}

public partial class ISearchObservationsListenerProxy {
  private bool SwigDerivedClassHasMethod(string methodName, Type[] methodTypes) {
    // Same check, with ISearchObservationsListenerProxy as the base type.
    return SwigDirector.DerivedClassHasMethod(this, typeof(ISearchObservationsListenerProxy), methodName, methodTypes);
  }
}

public partial class ITiltChangedListenerProxy {
  private bool SwigDerivedClassHasMethod(string methodName, Type[] methodTypes) {
    return SwigDirector.DerivedClassHasMethod(this, typeof(ITiltChangedListenerProxy), methodName, methodTypes);
  }
}

public partial class ITrackingStateChangedListenerProxy {
  private bool SwigDerivedClassHasMethod(string methodName, Type[] methodTypes) {
    return SwigDirector.DerivedClassHasMethod(this, typeof(ITrackingStateChangedListenerProxy), methodName, methodTypes);
  }
}

public partial class ITiltStateChangedListenerProxy {
  private bool SwigDerivedClassHasMethod(string methodName, Type[] methodTypes) {
    return SwigDirector.DerivedClassHasMethod(this, typeof(ITiltStateChangedListenerProxy), methodName, methodTypes);
  }
}

public partial class ITargetChangedListenerProxy {
  private bool SwigDerivedClassHasMethod(string methodName, Type[] methodTypes) {
    // The last copy; a new listener proxy needs its own helper with its own type here.
    return SwigDirector.DerivedClassHasMethod(this, typeof(ITargetChangedListenerProxy), methodName, methodTypes);
  }
}

}
