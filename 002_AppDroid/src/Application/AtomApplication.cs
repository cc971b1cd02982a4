/*
 * Logs any unhandled exception as fatal through the shared logger. OnCreate hooks both the
 * AppDomain event for managed exceptions and AndroidEnvironment.UnhandledExceptionRaiser for
 * exceptions surfacing on the Android side. Dispose unhooks both.
 */
using System;
using Android.App;
using Android.Runtime;

namespace App.Droid.Application
{
    [global::Android.App.ApplicationAttribute]
    public class AtomApplication : global::Android.App.Application
    {
        /// <summary>
        /// The handle and ownership constructor lets the Android runtime create this instance from
        /// the Java side, as Application subclasses require.
        /// </summary>
        public AtomApplication(IntPtr handle, JniHandleOwnership ownerShip) : base(handle, ownerShip) { }

        public override void OnCreate()
        {
            base.OnCreate();

            AppDomain.CurrentDomain.UnhandledException += CurrentDomain_UnhandledException;
            AndroidEnvironment.UnhandledExceptionRaiser += AndroidEnvironment_UnhandledExceptionRaiser;
        }

        private void CurrentDomain_UnhandledException(object sender, System.UnhandledExceptionEventArgs e) =>
            Brimeto.Ems.Cross.Log.Logger<AtomApplication>(this).Fatal(e.ExceptionObject.ToString());

        private void AndroidEnvironment_UnhandledExceptionRaiser(object sender, RaiseThrowableEventArgs e) =>
            Brimeto.Ems.Cross.Log.Logger<AtomApplication>(this).Fatal(e.Exception.ToString());

        protected override void Dispose(bool disposing)
        {
            AppDomain.CurrentDomain.UnhandledException -= CurrentDomain_UnhandledException;
            AndroidEnvironment.UnhandledExceptionRaiser -= AndroidEnvironment_UnhandledExceptionRaiser;
            base.Dispose(disposing);
        }
    }
}
