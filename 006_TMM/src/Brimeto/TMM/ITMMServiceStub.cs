/*
 * Lets the license service be called across processes through Android Binder. A service subclasses
 * ITMMServiceStub and implements the eight abstract methods, and clients pass an IBinder to
 * AsInterface, which returns either the service object itself or a Proxy. Each Proxy method writes
 * the interface token and its arguments into a pooled Parcel and calls Transact with a numeric
 * code. OnTransact on the service side switches on that code, reads the arguments in the same
 * order, calls the implementation and writes a no-exception header and then the result. Both sides
 * depend on the descriptor, the codes and the field order in each parcel matching exactly.
 */
using System;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Brimeto.Ssi;

namespace Brimeto.TMM
{
    public abstract class ITMMServiceStub : Binder, IInterface, ITMMService
    {
        /// <summary>
        /// Interface token that each Proxy call writes and that EnforceInterface in OnTransact
        /// checks; the constructor also registers it for QueryLocalInterface. Client and service
        /// must use the same string, or each call other than the interface query fails.
        /// </summary>
        private const string descriptor = "Brimeto.TMM.ITMMService";

        /// <summary>
        /// Call codes shared by the OnTransact switch and the Proxy methods. They begin at 1, the
        /// first code Binder leaves for application calls, so a new method needs a new unique code
        /// on both sides.
        /// </summary>
        internal const int TransactionGetDeviceIdentifier = 1;

        internal const int TransactionGetLicenseGroup = 2;

        internal const int TransactionGetEncryptedLicense = 3;

        internal const int TransactionGetLastModified = 4;

        internal const int TransactionGetLicenseFeature = 5;

        internal const int TransactionGetUserName = 6;

        internal const int TransactionDownloadLicense = 7;

        internal const int TransactionIsAppKnown = 8;

        /// <summary>
        /// Implemented by the service; OnTransact calls these after reading the arguments from the
        /// incoming parcel, and their return values are what the remote caller receives.
        /// </summary>
        public abstract string GetDeviceIdentifier();

        public abstract LicenseGroupParcelable GetLicenseGroup(string appId, string tid);

        public abstract string GetEncryptedLicense(string appId, string tid);

        public abstract string GetLastModified(string appId, string tid);

        public abstract LicenseFeatureInfoParcelable GetLicenseFeature(string appId, string tid, string licenseInfoSource, string featureName);

        public abstract string GetUserName(string appId, string tid);

        public abstract bool DownloadLicense(string appId, string tid);

        public abstract bool IsAppKnown(string appId, string tid, string packageName, string fingerprint);

        /// <summary>
        /// Registers this object under the descriptor so that QueryLocalInterface on this binder
        /// returns it, which lets AsInterface skip the Proxy when caller and service share a
        /// process.
        /// </summary>
        public ITMMServiceStub()
        {
            AttachInterface(this, descriptor);
        }

        /// <summary>
        /// Null stays null, a binder from this process yields the implementation itself so calls
        /// skip marshalling, and any other binder is wrapped in a new Proxy.
        /// </summary>
        public static ITMMService AsInterface(IBinder obj)
        {
            if (obj == null)
            {
                return null;
            }

            // A binder from another process has no local interface, so this is null there and the
            // Proxy path is taken.
            var iin = obj.QueryLocalInterface(descriptor);
            if (iin != null && iin is ITMMService)
            {
                return (ITMMService)iin;
            }

            return new Proxy(obj);
        }

        /// <summary>
        /// The stub is its own Binder, so it returns itself; Proxy.AsBinder returns the remote
        /// binder instead.
        /// </summary>
        public IBinder AsBinder()
        {
            return this;
        }

        /// <summary>
        /// Runs on the service side for each incoming call. Each case reads arguments in the order
        /// its Proxy method wrote them, calls the abstract method, fills reply, and returns true to
        /// mark the code as handled.
        /// </summary>
        protected override bool OnTransact(int code, Parcel data, Parcel reply, [GeneratedEnum] int flags)
        {
            switch (code)
            {
                // Answers the interface query with the descriptor, without an interface check.
                case BinderConsts.InterfaceTransaction:
                    reply.WriteString(descriptor);
                    return true;

                case TransactionGetDeviceIdentifier:
                    // Throws if the caller's token differs from the descriptor, so a parcel built
                    // for another interface never reaches the implementation.
                    data.EnforceInterface(descriptor);
                    var result = this.GetDeviceIdentifier();
                    // The no-exception header must precede the result because Proxy.ReadException
                    // consumes it first; the string written after it may be null.
                    reply.WriteNoException();
                    reply.WriteString(result);
                    return true;

                case TransactionGetLicenseGroup:
                    data.EnforceInterface(descriptor);
                    string _arg0 = null;
                    // appId and then tid, matching the order Proxy.GetLicenseGroup writes them.
                    _arg0 = data.ReadString();
                    string _arg1 = null;
                    _arg1 = data.ReadString();
                    LicenseGroupParcelable response = this.GetLicenseGroup(_arg0, _arg1);
                    reply.WriteNoException();
                    // An int marker precedes the object so that the Proxy can tell null from a
                    // written group. For example, a null result writes only 0, while a real one
                    // writes 1 followed by its fields.
                    if (response != null)
                    {
                        reply.WriteInt(1);
                        // The flag is passed through; LicenseGroupParcelable.WriteToParcel writes
                        // the same fields whatever its value.
                        response.WriteToParcel(reply, ParcelableWriteFlags.ReturnValue);
                    }
                    else
                    {
                        reply.WriteInt(0);
                    }

                    data.WriteString(_arg0);
                    data.WriteString(_arg1);
                    return true;

                case TransactionGetEncryptedLicense:
                    data.EnforceInterface(descriptor);
                    string _arg0a = null;
                    _arg0a = data.ReadString();
                    string _arg1a = null;
                    _arg1a = data.ReadString();
                    var _result = this.GetEncryptedLicense(_arg0a, _arg1a);
                    reply.WriteNoException();
                    reply.WriteString(_result);
                    data.WriteString(_arg0a);
                    data.WriteString(_arg1a);
                    return true;

                case TransactionGetLastModified:
                    data.EnforceInterface(descriptor);
                    string _arg0b = null;
                    _arg0b = data.ReadString();
                    string _arg1b = null;
                    _arg1b = data.ReadString();
                    var _resultLastModified = this.GetLastModified(_arg0b, _arg1b);
                    reply.WriteNoException();
                    reply.WriteString(_resultLastModified);
                    data.WriteString(_arg0b);
                    data.WriteString(_arg1b);
                    return true;

                case TransactionGetLicenseFeature:
                    data.EnforceInterface(descriptor);
                    string _arg0c = null;
                    // Four strings in the order appId, tid, licenseInfoSource, featureName, as
                    // Proxy.GetLicenseFeature writes them.
                    _arg0c = data.ReadString();
                    string _arg1c = null;
                    _arg1c = data.ReadString();
                    string _arg12c = null;
                    _arg12c = data.ReadString();
                    string _arg13c = null;
                    _arg13c = data.ReadString();
                    LicenseFeatureInfoParcelable responsef = this.GetLicenseFeature(_arg0c, _arg1c, _arg12c, _arg13c);

                    reply.WriteNoException();

                    // Same null marker as the license group; a non-null result then writes Name
                    // and Data.
                    if (responsef != null)
                    {
                        reply.WriteInt(1);
                        responsef.WriteToParcel(reply, ParcelableWriteFlags.ReturnValue);
                    }
                    else
                    {
                        reply.WriteInt(0);
                    }

                    data.WriteString(_arg0c);
                    data.WriteString(_arg1c);
                    data.WriteString(_arg12c);
                    data.WriteString(_arg13c);
                    return true;

                case TransactionGetUserName:
                    data.EnforceInterface(descriptor);
                    string _arg0d = null;
                    _arg0d = data.ReadString();
                    string _arg1d = null;
                    _arg1d = data.ReadString();
                    string _resultLastModifiedc = this.GetUserName(_arg0d, _arg1d);
                    reply.WriteNoException();
                    reply.WriteString(_resultLastModifiedc);
                    data.WriteString(_arg0d);
                    data.WriteString(_arg1d);
                    return true;

                case TransactionDownloadLicense:
                    data.EnforceInterface(descriptor);

                    string _arg0di = null;
                    _arg0di = data.ReadString();
                    string _arg1di = null;
                    _arg1di = data.ReadString();

                    var _resultDownloadLicense = this.DownloadLicense(_arg0di, _arg1di);
                    reply.WriteNoException();
                    // Booleans travel as an int; Proxy.DownloadLicense treats any non-zero value
                    // as true.
                    reply.WriteInt((_resultDownloadLicense ? 1 : 0));
                    data.WriteString(_arg0di);
                    data.WriteString(_arg1di);
                    return true;

                case TransactionIsAppKnown:
                    data.EnforceInterface(descriptor);
                    string _arg0e = null;
                    // appId, tid, packageName and fingerprint, in the Proxy's write order.
                    _arg0e = data.ReadString();
                    string _arg1e = null;
                    _arg1e = data.ReadString();
                    string _arg2e = null;
                    _arg2e = data.ReadString();
                    string _arg3e = null;
                    _arg3e = data.ReadString();
                    var resultIsAppKnown = this.IsAppKnown(_arg0e, _arg1e, _arg2e, _arg3e);
                    reply.WriteNoException();
                    reply.WriteInt((resultIsAppKnown ? 1 : 0));
                    data.WriteString(_arg0e);
                    data.WriteString(_arg1e);
                    data.WriteString(_arg2e);
                    data.WriteString(_arg3e);
                    return true;
            }

            // Codes missing from the switch go to Binder's default handling.
            return base.OnTransact(code, data, reply, flags);
        }

        /// <summary>
        /// Client-side ITMMService that holds the remote binder and turns each method call into one
        /// synchronous Transact, created by AsInterface when no local implementation exists.
        /// </summary>
        public class Proxy : Java.Lang.Object, ITMMService
        {
            private IBinder remote;

            public Proxy(IBinder remote)
            {
                this.remote = remote;
            }

            public IBinder AsBinder()
            {
                return this.remote;
            }

            /// <summary>
            /// Returns the constant instead of asking the remote side.
            /// </summary>
            public string GetInterfaceDescriptor()
            {
                return descriptor;
            }

            /// <summary>
            /// Pattern shared by all Proxy methods: obtain two Parcels, write the token and
            /// arguments, call Transact with flags 0 so it blocks until reply is filled, call
            /// ReadException to rethrow any exception the service reported, and then read the
            /// result.
            /// </summary>
            public string GetDeviceIdentifier()
            {
                var data = Parcel.Obtain();
                var reply = Parcel.Obtain();
                string result = null;
                try
                {
                    data.WriteInterfaceToken(descriptor);
                    this.remote.Transact(TransactionGetDeviceIdentifier, data, reply, 0);
                    reply.ReadException();
                    result = reply.ReadString();
                }
                finally
                {
                    // Parcels come from a pool and are handed back here even when Transact or
                    // ReadException throws, so these calls belong in finally.
                    reply.Recycle();
                    data.Recycle();
                }

                return result;
            }

            public LicenseGroupParcelable GetLicenseGroup(string appId, string tid)
            {
                var data = Parcel.Obtain();
                var reply = Parcel.Obtain();

                LicenseGroupParcelable response = null;

                try
                {
                    data.WriteInterfaceToken(descriptor);
                    data.WriteString(appId);
                    data.WriteString(tid);

                    this.remote.Transact(TransactionGetLicenseGroup, data, reply, 0);
                    reply.ReadException();
                    // Reads the marker written by OnTransact. If it is non-zero, the creator's
                    // parcel constructor reads the fields in WriteToParcel order, so a field added
                    // on one side must be added on the other.
                    response = reply.ReadInt() != 0 ? (LicenseGroupParcelable)LicenseGroupParcelable.GetCreator().CreateFromParcel(reply) : null;
                }
                finally
                {
                    reply.Recycle();
                    data.Recycle();
                }

                return response;
            }

            public string GetEncryptedLicense(string appId, string tid)
            {
                var data = Parcel.Obtain();
                var reply = Parcel.Obtain();
                string result = null;
                try
                {
                    data.WriteInterfaceToken(descriptor);
                    data.WriteString(appId);
                    data.WriteString(tid);
                    this.remote.Transact(TransactionGetEncryptedLicense, data, reply, 0);
                    reply.ReadException();
                    result = reply.ReadString();
                }
                finally
                {
                    reply.Recycle();
                    data.Recycle();
                }

                return result;
            }

            public string GetLastModified(string appId, string tid)
            {
                var data = Parcel.Obtain();
                var reply = Parcel.Obtain();
                string result = null;
                try
                {
                    data.WriteInterfaceToken(descriptor);
                    data.WriteString(appId);
                    data.WriteString(tid);
                    this.remote.Transact(TransactionGetLastModified, data, reply, 0);
                    reply.ReadException();
                    result = reply.ReadString();
                }
                finally
                {
                    reply.Recycle();
                    data.Recycle();
                }

                return result;
            }

            public LicenseFeatureInfoParcelable GetLicenseFeature(string appId, string tid, string licenseInfoSource, string featureName)
            {
                var data = Parcel.Obtain();
                var reply = Parcel.Obtain();

                LicenseFeatureInfoParcelable response = null;

                try
                {
                    data.WriteInterfaceToken(descriptor);
                    data.WriteString(appId);
                    data.WriteString(tid);
                    data.WriteString(licenseInfoSource);
                    data.WriteString(featureName);

                    this.remote.Transact(TransactionGetLicenseFeature, data, reply, 0);
                    reply.ReadException();
                    // Same marker check; the creator reads Name and then Data.
                    response = reply.ReadInt() != 0 ? (LicenseFeatureInfoParcelable)LicenseFeatureInfoParcelable.GetCreator().CreateFromParcel(reply) : null;
                }
                finally
                {
                    reply.Recycle();
                    data.Recycle();
                }

                return response;
            }

            public string GetUserName(string appId, string tid)
            {
                var data = Parcel.Obtain();
                var reply = Parcel.Obtain();
                string result = null;
                try
                {
                    data.WriteInterfaceToken(descriptor);
                    data.WriteString(appId);
                    data.WriteString(tid);
                    this.remote.Transact(TransactionGetUserName, data, reply, 0);
                    reply.ReadException();
                    result = reply.ReadString();
                }
                finally
                {
                    reply.Recycle();
                    data.Recycle();
                }

                return result;
            }

            public bool DownloadLicense(string appId, string tid)
            {
                var data = Parcel.Obtain();
                var reply = Parcel.Obtain();
                bool result = false;
                try
                {
                    data.WriteInterfaceToken(descriptor);
                    data.WriteString(appId);
                    data.WriteString(tid);
                    this.remote.Transact(TransactionDownloadLicense, data, reply, 0);
                    reply.ReadException();
                    // Any non-zero int counts as true; OnTransact writes only 1 or 0.
                    result = reply.ReadInt() != 0;
                }
                finally
                {
                    reply.Recycle();
                    data.Recycle();
                }

                return result;
            }

            public bool IsAppKnown(string appId, string tid, string packageName, string fingerprint)
            {
                var data = Parcel.Obtain();
                var reply = Parcel.Obtain();
                bool result = false;
                try
                {
                    data.WriteInterfaceToken(descriptor);
                    data.WriteString(appId);
                    data.WriteString(tid);
                    data.WriteString(packageName);
                    data.WriteString(fingerprint);
                    this.remote.Transact(TransactionIsAppKnown, data, reply, 0);
                    reply.ReadException();
                    result = reply.ReadInt() != 0;
                }
                finally
                {
                    reply.Recycle();
                    data.Recycle();
                }

                return result;
            }
        }
    }
}
