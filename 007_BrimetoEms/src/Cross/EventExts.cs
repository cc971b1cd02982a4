namespace Brimeto.Ems.Cross {
  using System;
  using System.Reflection;

  /// <summary>
  /// Event Extensions
  /// </summary>
  [Code(Developers.Peter)]
  public static class EventExts {

    /// <summary>
    /// Remove all registered handlers to an event passed in as a string.
    /// </summary>
    /// <param name="obj">An internal/external reference to Object</param>
    /// <param name="eventName">Name of the event to find and empty its handlers</param>
    public static void ClearEvent(this object obj, string eventName) {
      Delegate handler = null;
      // This works only for field-like events, where the backing field and the event share a name.
      var field = obj.GetType().GetField(eventName, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
      var ev = obj.GetType().GetEvent(eventName);
      Requires.ValidState(field != null && ev != null, "Could not found the event");

      handler = field?.GetValue(obj) as Delegate;
      // A null field value means no handlers are attached, so there is nothing to remove.
      if (handler == null) return;

      // Each entry in the invocation list is removed one at a time through the event's remove
      // accessor.
      foreach (var d in handler.GetInvocationList()) ev?.RemoveEventHandler(obj, d);
    }
  }
}
