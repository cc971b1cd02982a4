/*
 * Keeps its own copy of a set of observations and lets callers ask by type whether one is present
 * and fetch it.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Brimeto.Ssi.Interfaces.TotalStation.Observations;

namespace Brimeto.Ssi.DriverCommon.Interfaces.TotalStation.Observations
{
  public class ObservationContainer : IObservationContainer
  {
    readonly List<IObservation> observations;

    public ObservationContainer(IEnumerable<IObservation> observations)
    {
      // Copying means later changes to the caller's sequence do not reach this container.
      this.observations = new List<IObservation>(observations);
    }

    #region IObservationContainer Members

    public T GetObservation<T>() where T : IObservation
    {
      // Gives the first match in list order, or default(T) when none matches.
      foreach (IObservation observation in observations)
      {
        if (observation is T)
        {
          return (T)observation;
        }
      }

      return default(T);
    }
    
    public bool HasObservation<T>() where T : IObservation
    {
      return observations.OfType<T>().Any();
    }

    #endregion

    public int Count
    {
      get { return observations.Count; }
    }
  }
}
