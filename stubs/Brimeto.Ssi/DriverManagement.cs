// Stand-in for the instrument maker's SDK, namespace Brimeto.Ssi.DriverManagement: the driver
// manager that finds the drivers in the assemblies the application registers, has their licences
// granted and creates them. Written from the callers in this repository. Licences are asked of the
// licence service (Brimeto.Licensing), whose stand-in grants none. The instrument drivers the
// application loads by name are not on this machine: SSI_DRIVER_STANDINS ("name=assembly;...") names
// the assembly that answers for each (see DriverManager's static constructor).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Android.Content;
using Brimeto.Licensing;
using Brimeto.Licensing.V1;

namespace Brimeto.Ssi.DriverManagement
{
    /// <summary>How the driver manager obtains the licences of the drivers.</summary>
    public enum LicensingMode
    {
        /// <summary>Drivers load without a licence.</summary>
        None,

        /// <summary>Each driver's licence is asked of the licence service on the device.</summary>
        AdminPc
    }

    /// <summary>The application (independent software vendor) the drivers are used by.</summary>
    public class IsvDetails
    {
        /// <summary>The identity of an application under development.</summary>
        public static readonly IsvDetails Developer = new IsvDetails("Developer", string.Empty);

        public IsvDetails(string name, string id)
        {
            Name = name;
            Id = id;
        }

        public string Name { get; private set; }

        public string Id { get; private set; }
    }

    /// <summary>A loaded driver: it creates the sensors of its instrument.</summary>
    public interface IDriver
    {
        ISensor CreateSensor();

        /// <summary>Releases a sensor this driver created.</summary>
        void RemoveSensor(ISensor sensor);
    }

    public class NewDriverEventArgs : EventArgs
    {
        public NewDriverEventArgs(IDriver driver)
        {
            Driver = driver;
        }

        public IDriver Driver { get; private set; }
    }

    /// <summary>A driver's licence was refused; the driver was not loaded.</summary>
    public class LicenseExceptionEventArgs : EventArgs
    {
        public LicenseExceptionEventArgs(IDriverInformation driverInformation, Exception exception)
        {
            DriverInformation = driverInformation;
            Exception = exception;
        }

        public IDriverInformation DriverInformation { get; private set; }

        public Exception Exception { get; private set; }
    }

    public class LicensingException : SsiException
    {
        public LicensingException(string message) : base(message) { }
    }

    /// <summary>
    /// Finds the drivers of the registered assemblies: the classes marked [SensorDriver] that
    /// implement IDriver. For each it reads the licence name from the driver description the
    /// attribute names, has the licence granted as the licensing mode says, creates the driver with
    /// a constructor taking the IApplicationLicense and raises NewDriver; a refused licence raises
    /// LicenseException instead. Both events also hand their earlier results to a handler added
    /// later, since the application subscribes after registering.
    /// </summary>
    public class DriverManager
    {
        private readonly object sync = new object();
        private readonly List<NewDriverEventArgs> drivers = new List<NewDriverEventArgs>();
        private readonly List<LicenseExceptionEventArgs> refusals = new List<LicenseExceptionEventArgs>();
        private readonly LicensingMode licensingMode;
        private readonly IsvDetails isvDetails;
        private readonly Context context;
        private EventHandler<NewDriverEventArgs> newDriver;
        private EventHandler<LicenseExceptionEventArgs> licenseException;

        /// <summary>
        /// A driver assembly the application loads by name and this machine lacks is answered by the
        /// stand-in assembly SSI_DRIVER_STANDINS names for it ("name=assembly;name=assembly").
        /// </summary>
        static DriverManager()
        {
            AppDomain.CurrentDomain.AssemblyResolve += (sender, args) =>
            {
                var standIn = (Environment.GetEnvironmentVariable("SSI_DRIVER_STANDINS") ?? string.Empty).Split(';')
                    .Select(p => p.Split('=')).FirstOrDefault(p => p.Length == 2 && p[0].Trim() == new AssemblyName(args.Name).Name);
                return standIn == null ? null : Assembly.Load(standIn[1].Trim());
            };
        }

        public DriverManager(LicensingMode licensingMode, IsvDetails isvDetails, Context context)
        {
            if (isvDetails == null)
                throw new ArgumentNullException(nameof(isvDetails));
            if (context == null)
                throw new ArgumentNullException(nameof(context));
            this.licensingMode = licensingMode;
            this.isvDetails = isvDetails;
            this.context = context;
        }

        public event EventHandler<NewDriverEventArgs> NewDriver
        {
            add { Subscribe(ref newDriver, value, drivers); }
            remove { lock (sync) newDriver -= value; }
        }

        public event EventHandler<LicenseExceptionEventArgs> LicenseException
        {
            add { Subscribe(ref licenseException, value, refusals); }
            remove { lock (sync) licenseException -= value; }
        }

        /// <summary>Loads the drivers of the assembly; an assembly without drivers is refused.</summary>
        public void RegisterDriverAssembly(Assembly assembly)
        {
            if (assembly == null)
                throw new ArgumentNullException(nameof(assembly));
            var driverTypes = assembly.GetTypes()
                .Where(t => t.IsClass && !t.IsAbstract && typeof(IDriver).IsAssignableFrom(t)
                            && t.GetCustomAttribute<SensorDriverAttribute>() != null)
                .ToList();
            if (driverTypes.Count == 0)
                throw new ArgumentException("The assembly " + assembly.GetName().Name + " holds no sensor driver.", nameof(assembly));
            foreach (var driverType in driverTypes)
                Load(driverType);
        }

        private void Load(Type driverType)
        {
            var informationType = driverType.GetCustomAttribute<SensorDriverAttribute>().DriverInformationType;
            var information = (IDriverInformation)Activator.CreateInstance(informationType, true);
            IApplicationLicense license;
            try
            {
                license = GrantLicense(information);
            }
            catch (LicensingException e)
            {
                Raise(ref licenseException, new LicenseExceptionEventArgs(information, e), refusals);
                return;
            }
            var constructor = driverType.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic,
                null, new[] { typeof(IApplicationLicense) }, null);
            if (constructor == null)
                throw new SsiException("The driver " + driverType.FullName + " has no constructor taking the application licence.");
            IDriver driver;
            try
            {
                driver = (IDriver)constructor.Invoke(new object[] { license });
            }
            catch (TargetInvocationException e)
            {
                throw new SsiException("The driver " + information.DisplayName + " failed to load: " + e.InnerException.Message, e.InnerException);
            }
            Raise(ref newDriver, new NewDriverEventArgs(driver), drivers);
        }

        /// <summary>
        /// Without licensing the driver gets an unlicensed grant; otherwise the licence service must
        /// report its default licence available and holding the driver's licence name.
        /// </summary>
        private IApplicationLicense GrantLicense(IDriverInformation information)
        {
            if (licensingMode == LicensingMode.None)
                return new ApplicationLicense(information.LicenseName, isvDetails);
            var license = LicensingFactory.CreateV1Licensing(context).DefaultLicense;
            if (license.Status != Status.Available)
                throw new LicensingException(string.Format("The license service refused the licence {0} for {1}: {2}.",
                    information.LicenseName, isvDetails.Name, license.Status));
            if (license.License == null || !license.License.Contains(information.LicenseName))
                throw new LicensingException(string.Format("The license service holds no licence {0} for {1}.",
                    information.LicenseName, isvDetails.Name));
            return new ApplicationLicense(information.LicenseName, isvDetails);
        }

        private void Subscribe<TArgs>(ref EventHandler<TArgs> handlers, EventHandler<TArgs> handler, List<TArgs> earlier)
        {
            TArgs[] past;
            lock (sync)
            {
                handlers += handler;
                past = earlier.ToArray();
            }
            foreach (var args in past)
                handler(this, args);
        }

        private void Raise<TArgs>(ref EventHandler<TArgs> handlers, TArgs args, List<TArgs> results)
        {
            EventHandler<TArgs> current;
            lock (sync)
            {
                results.Add(args);
                current = handlers;
            }
            current?.Invoke(this, args);
        }

        /// <summary>The licence a driver was created with.</summary>
        private sealed class ApplicationLicense : IApplicationLicense
        {
            public ApplicationLicense(string licenseName, IsvDetails isvDetails)
            {
                LicenseName = licenseName;
                IsvDetails = isvDetails;
            }

            public string LicenseName { get; private set; }

            public IsvDetails IsvDetails { get; private set; }

            /// <summary>No licence this manager grants covers the advanced total-station features.</summary>
            public bool IsTotalStationAdvancedAllowed()
            {
                return false;
            }
        }
    }
}

namespace Brimeto.Ssi.DriverManagement.Android
{
    // A part of 008's GNSS controller imports this namespace but uses none of its types.
    internal static class NamespaceMarker
    {
    }
}
