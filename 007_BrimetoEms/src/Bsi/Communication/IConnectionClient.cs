using System;
using System.IO;
using System.Threading.Tasks;
using Brimeto.Ems.Cross;

namespace Brimeto.Ems.Bsi.Communication
{
    /// <summary>
    /// A client link (TCP/IP or Bluetooth) whose Stream carries the data once connected.
    /// </summary>
    [Code(Developers.Peter)]
    public interface IConnectionClient : IDisposable
    {
        Stream Stream { get; }
        bool Connect();
        Task<bool> ConnectAsync();
        void Disconnect();
    }

    /// <summary>
    /// Creates and caches connection clients by kind and parameter pack, e.g.
    /// "PeerIp=192.0.2.1; PeerPort=7171;".
    /// </summary>
    [Code(Developers.Peter)]
    public interface IConnectionClientFactory : IDisposable
    {
        System.Collections.Generic.IReadOnlyList<IConnectionClient> GetAll();
        IConnectionClient GetOrCreate(ConnectionType connType, string parameter = "");
    }

    /// <summary>
    /// Kinds of link; Tcp is another name for TcpIp.
    /// </summary>
    [Code(Developers.Peter)]
    public enum ConnectionType : byte
    {
        TcpIp,
        Bluetooth,
        Tcp = TcpIp
    }

    /// <summary>
    /// A listening end of a link that hands out connected clients.
    /// </summary>
    [Code(Developers.Peter)]
    public interface IConnectionServer : IDisposable
    {
    }

    /// <summary>
    /// Creates and caches connection servers by kind and parameter pack.
    /// </summary>
    [Code(Developers.Peter)]
    public interface IConnectionServerFactory : IDisposable
    {
        System.Collections.Generic.IReadOnlyList<IConnectionServer> GetAll();
        IConnectionServer GetOrCreate(ConnectionType connType, string parameter = "");
    }
}
