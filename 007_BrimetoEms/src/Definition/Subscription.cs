/*
 * Immutable subscription record. All four values are set once in the constructor and are
 * read-only, and nothing checks that start precedes end.
 */
using System;

namespace Brimeto.Ems.Definition
{
  public class Subscription
  {
    public Subscription(DateTime start, DateTime end, string subscriptionType, string option)
    {
      Start = start;
      End = end;
      SubscriptionType = subscriptionType;
      Option = option;
    }

    public DateTime Start { get; }
    public DateTime End { get; }
    public string SubscriptionType { get; }
    public string Option { get; }
  }
}
