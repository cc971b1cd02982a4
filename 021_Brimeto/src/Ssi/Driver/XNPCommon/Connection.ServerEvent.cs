using Brimeto.Core.Supervisor;
using Brimeto.Xnp.Wrapper;

namespace Brimeto.Ssi.Driver.XNPCommon
{
  internal partial class Connection
  {
    /// <summary>
    /// Server event of the supervisor, passed on to this connection's ServerEvent handlers.
    /// </summary>
    private void XnpServerEvent(object sender, Server_Event serverEvent)
    {
      XnpServerEventHandler handler = this.serverEvent;
      if (handler != null)
        handler(this, serverEvent);
    }
  }
}
