using Brimeto.Ssi.DriverCommon;

namespace Brimeto.Ssi.Driver.MockBase
{
    /// <summary>Base class for mock drivers with a built-in driver status management to ease use</summary>
    public abstract class MockDriverBase : DriverBase
    {
        /// <summary>Initializes a new instance of <see cref="MockDriverBase"/>.</summary>
        /// <param name="license">License instance that has to be passed during construction</param>
        protected MockDriverBase(IApplicationLicense license) : base(license){}
    }
}
