using System;
using System.Threading;
using System.Threading.Tasks;
using Brimeto.Ems.Base.Interfaces;
using Brimeto.Ems.Bsi.Sensors;
using Brimeto.Ems.Cross;
using Brimeto.Ems.Cross.Types;
using Brimeto.Ems.Definition;

namespace Brimeto.Ems.Lsi
{
	/// <summary>
	/// Position report rates. Each member's value equals its rate in hertz, so a cast to byte gives
	/// the rate, for example TenHz gives 10.
	/// </summary>
	[Code(Developers.Peter)]
	public enum ReportFrequency : byte
    {
        /// <summary>
        /// Only these rates can be named; any other byte value is outside the enum.
        /// </summary>
        OneHz = 1, TwoHz = 2, FiveHz = 5, TenHz = 10, TwentyHz = 20, FiftyHz = 50
    }
    /// <summary>
    /// Contract for position delivery from the current provider: single reads, measurements against
    /// criteria, navigation to a destination, and filters.
    /// </summary>
    [Code(Developers.Peter)]
    public interface IPositionManager : IDisposableEx, IManager
    {
        #region Properties
        /// <summary>
        /// Get solution type of current provider.
        /// </summary>
        string SolutionType { get; }

        /// <summary>
        /// Get or set report rate for current provider.
        /// </summary>
        ReportFrequency ReportFrequency { get; set; }

        /// <summary>
        /// Indicates what the position is coming from.
        /// </summary>
        PositionProviderType Source { get; }
        #endregion

        #region SwitchTo
        /// <summary>
        /// Switch to another instrument with current connection.
        /// </summary>
        /// <param name="source">New source to switch to.</param>
        /// <returns>return true if OK.</returns>
        bool SwitchTo(PositionProviderType source);
        #endregion

        #region GetLatestPosition
        /// <summary>
        /// Get current position.
        /// <para> *The position’s time tag must be valid.</para> 
        /// <para> *You need to poll it if you need periodic style data. Event is preferred way.</para> 
        /// </summary>
        IGnssPositionReading GetLatestPosition();

        /// <summary>
        /// Get the position reading that meet the argument of a measurement.
        /// </summary>
        /// <param name="criteria">Criteria for position measurement.</param>
        /// <returns>position defined by req</returns>
        /// <exception cref="System.OperationCanceledException">Thrown if task is cancelled by the caller.</exception>
        Task<IGnssPositionReading> GetPositionAsync(MeasureCriteria criteria);

        /// <summary>
        /// Get the position reading that meet the argument of a measurement.
        /// </summary>
        /// <param name="criteria">Criteria for position measurement.</param>
        /// <param name="ct">Cancellation token, which can be used to cancel the operation.
        /// If it is cancelled, the operation will throw out System.OperationCanceledException. </param>
        /// <returns>position defined by req</returns>
        /// <exception cref="System.OperationCanceledException">Thrown if task is cancelled by the caller.</exception>
        Task<IGnssPositionReading> GetPositionAsync(MeasureCriteria criteria, CancellationToken ct);
        #endregion

        #region FindPositionAsync
        /// <summary>
        /// Navigate to the destination.
        /// </summary>
        /// <param name="destination">
        /// Destination position, an array of double specially, position[0] represents latitude,defaulted value is 2; position[1] represents longitude,defaulted value is 4; 
        /// position[2] represents height,defaulted value is 2. The other values are insignificant.</param>
        /// <param name="ct">Cancellation token, which can be used to cancel the operation.
        /// If it is cancelled, the operation will throw out System.OperationCanceledException. </param>
        /// <param name="progress">Receives progress information for long running operation. It is optional.</param>
        /// <returns>Position of the destination.</returns>
        /// <exception cref="System.OperationCanceledException">Thrown if task is cancelled by the caller.</exception>
        Task<double[]> FindPositionAsync(double[] destination, CancellationToken ct, IProgress<INaviProgressInfo> progress);
        /// <summary>
        /// Navigate to the destination.
        /// </summary>
        /// <param name="destination">Destination position, an array of double specially, position[0] represents latitude,defaulted value is 2; 
        /// position[1] represents longitude,defaulted value is 4; position[2] represents height,defaulted value is 2. The other values are insignificant.</param>
        /// <param name="reachPredicate">Reach distance. Default is 2 meters.</param>
        /// <param name="progress">Receives progress information for long running operation. It is optional.</param>
        /// <returns>Position of the destination.</returns>
        /// <exception cref="System.OperationCanceledException">Thrown if task is cancelled by the caller.</exception>
        Task<double[]> FindPositionAsync(double[] destination, Func<INaviProgressInfo, bool> reachPredicate, IProgress<INaviProgressInfo> progress = null);
        /// <summary>
        /// Navigate to the destination.
        /// </summary>
        /// <param name="destination">Destination position, an array of double specially, position[0] represents latitude,defaulted value is 2; 
        /// position[1] represents longitude,defaulted value is 4; position[2] represents height,defaulted value is 2. The other values are insignificant.</param>
        /// <param name="ct">Cancellation token, which can be used to cancel the operation.
        /// If it is cancelled, the operation will throw out System.OperationCanceledException.</param>
        /// <param name="reachPredicate">Reach distance. Default is 2 meters.</param>
        /// <param name="progress">Receives progress information for long running operation. It is optional.</param>
        /// <returns>Position of the destination.</returns>
        /// <exception cref="System.OperationCanceledException">Thrown if task is cancelled by the caller.</exception>
        Task<double[]> FindPositionAsync(double[] destination, CancellationToken ct, Func<INaviProgressInfo, bool> reachPredicate, IProgress<INaviProgressInfo> progress = null);
        #endregion

        #region PositionChanged
        /// <summary>
        /// Position is changed.
        /// </summary>
        event EventHandler<EventArgs<IGnssPositionReading>> PositionChanged;
        #endregion

        #region Filter
        /// <summary>
        /// Set position filter
        /// </summary>
        /// <param name="filter">Filter</param>
        /// <returns>Return true if successded. Otherwise return false.</returns>
        bool AddFilter(PositionFilter filter);

        /// <summary>
        /// Remove position filter
        /// </summary>
        /// <param name="filter">Filter</param>
        void RemoveFilter(PositionFilter filter);
        #endregion
    }
}
