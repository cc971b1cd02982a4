/*
 * Lists the connection types and disconnect modes an instrument supports. Code in the same
 * assembly fills the internal lists, and consumers read them through read-only views of the same
 * instances.
 */
using System.Collections.Generic;
using Brimeto.Ems.Cross;
using Brimeto.Ems.Bsi.Platform;

namespace Brimeto.Ems.Definition
{
  /// <summary>
  /// Instrument capabilities provided to Survey Process through ManagedComponent
  /// </summary>
  [Code(Developers.Jianlin)]
  public class InstrumentCapability 
  {
    /// <summary>
    /// Both lists start empty, so neither property returns null.
    /// </summary>
    public InstrumentCapability()
    {
      supportedConnectionTypes = new List<string>();
      supportedDisconnectModes = new List<string>();
    }

    internal List<string> supportedConnectionTypes;

    /// <summary>
    /// Support connection types
    /// </summary>
    public IReadOnlyList<string> SupportedConnectionTypes
    {
      get
      {
        return supportedConnectionTypes;
      }
    }

    internal List<string> supportedDisconnectModes;

    /// <summary>
    /// Returns the live list, not a copy, so later additions show through it.
    /// </summary>
    public IReadOnlyList<string> SupportedDisconnectModes
    {
      get
      {
        return supportedDisconnectModes;
      }
    }
  }
}
