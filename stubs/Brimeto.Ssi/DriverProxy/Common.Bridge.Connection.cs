// Stand-in for the instrument maker's common driver-proxy library: the native communicator interface
// (namespace Brimeto.Ssi.DriverProxy.Wrapper, a SWIG director whose native side calls back into
// managed code) and the bridge that offers an application's communicator to a native driver through it
// (namespace Brimeto.Ssi.DriverProxy.Common.Bridge.Connection). The native library is not available:
// its calls are declarations. Written from the callers in this repository (the vision bridge's UDP link).
using System;
using System.Runtime.InteropServices;
using Brimeto.Ssi.Connection;
using Brimeto.Ssi.DriverProxy.Common.Wrapper;
using Brimeto.Ssi.DriverProxy.Wrapper;

namespace Brimeto.Ssi.DriverProxy.Wrapper
{
    /// <summary>
    /// A link the native driver uses: it calls connect, cancelConnect, disconnect and pushMessage,
    /// which a managed subclass implements; received bytes and state changes go back to it.
    /// </summary>
    public class ICommunicatorProxy : CommonProxy
    {
        private delegate bool BoolCallback();
        private delegate void MessageCallback(IntPtr message, int length);

        // Kept as fields so the native side's function pointers stay valid.
        private readonly BoolCallback connectCallback;
        private readonly BoolCallback cancelConnectCallback;
        private readonly BoolCallback disconnectCallback;
        private readonly MessageCallback pushMessageCallback;

        public ICommunicatorProxy(IntPtr cPtr, bool cMemoryOwn) : base(cPtr, cMemoryOwn) { }

        protected ICommunicatorProxy() : base(CommunicatorInterop.new_ICommunicatorProxy(), true)
        {
            connectCallback = connect;
            cancelConnectCallback = cancelConnect;
            disconnectCallback = disconnect;
            pushMessageCallback = (message, length) =>
            {
                var bytes = new byte[length];
                Marshal.Copy(message, bytes, 0, length);
                pushMessage(bytes);
            };
            CommunicatorInterop.ICommunicatorProxy_director_connect(Ptr(this), connectCallback, cancelConnectCallback, disconnectCallback, pushMessageCallback);
        }

        public static HandleRef getCPtr(ICommunicatorProxy obj) { return Ptr(obj); }

        public virtual bool connect() { return false; }

        public virtual bool cancelConnect() { return false; }

        public virtual bool disconnect() { return false; }

        public virtual void pushMessage(byte[] message) { }

        /// <summary>Hands bytes the link received to the native driver.</summary>
        protected void messageReceived(byte[] message, int length)
        {
            CommunicatorInterop.ICommunicatorProxy_messageReceived(Ptr(this), message, length);
        }

        /// <summary>Tells the native driver the link's new state.</summary>
        protected void connectionStateChanged(ConnectionState state)
        {
            CommunicatorInterop.ICommunicatorProxy_connectionStateChanged(Ptr(this), (int)state);
        }

        private static class CommunicatorInterop
        {
            private const string Library = "Brimeto.Ssi.CSWrapped.Common";

            [DllImport(Library)]
            public static extern IntPtr new_ICommunicatorProxy();

            [DllImport(Library)]
            public static extern void ICommunicatorProxy_director_connect(HandleRef jarg1, BoolCallback connect, BoolCallback cancelConnect, BoolCallback disconnect, MessageCallback pushMessage);

            [DllImport(Library)]
            public static extern void ICommunicatorProxy_messageReceived(HandleRef jarg1, byte[] jarg2, int jarg3);

            [DllImport(Library)]
            public static extern void ICommunicatorProxy_connectionStateChanged(HandleRef jarg1, int jarg2);
        }
    }
}

namespace Brimeto.Ssi.DriverProxy.Common.Bridge.Connection
{
    /// <summary>
    /// Offers an application's communicator to a native driver: the driver's calls go to the
    /// communicator, and what it receives, and its state changes, go to the driver.
    /// </summary>
    public class CommunicatorProxy : ICommunicatorProxy
    {
        private readonly ICommunicator communicator;

        public CommunicatorProxy(ICommunicator communicator)
        {
            this.communicator = communicator;
            communicator.MessageReceived += (sender, e) => messageReceived(e.Message, e.Length);
            communicator.ConnectionStateChanged += (sender, e) => connectionStateChanged(e.ConnectionState);
        }

        public override bool connect() { return communicator.Connect(); }

        public override bool cancelConnect() { return communicator.CancelConnect(); }

        public override bool disconnect() { return communicator.Disconnect(); }

        public override void pushMessage(byte[] message) { communicator.PushMessage(message); }
    }
}
