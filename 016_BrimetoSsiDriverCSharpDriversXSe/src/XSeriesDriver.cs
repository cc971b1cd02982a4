using Brimeto.Ssi.Core.Portable;
using Brimeto.Ssi.DriverCommon;


namespace Brimeto.Ssi.Driver.CSharpDrivers.XSeries
{
    /// <summary>
    /// Main Driver class.
    /// </summary>
    [SensorDriver(typeof (DriverMetadata))]
    public class XSeriesDriver : DriverBase
    {
        /// <summary>
        /// Private constructor.
        /// </summary> 
        private XSeriesDriver(IApplicationLicense license)
            : base(license)
        {            
        }

        /// <summary>
        /// Gets base driver information.
        /// </summary>
        /// <returns>DriverMetadata</returns>
        protected override IDriverInformation CreateDriverInformation()
        {
            // A new metadata object is created on each call, but its values are constant.
            return new DriverMetadata();
        }

        
        /// <summary>
        /// Creates the scanner driver implementation. 
        /// </summary>
        /// <returns>ISensor</returns>
        protected override ISensor CreateSensorInternal()
        {
            // The sensor receives this driver, so it is created per call and tied to this driver
            // instance.
            return new XSeriesSensorImpl(this);            
        }
    }
}
