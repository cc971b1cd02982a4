/* Generated source file. Do not modify */


using Brimeto.Types.CalrivoType.Fi;
using Brimeto.Types.CalrivoType.Tsip;
using Brimeto.Types.CalrivoType.Traits;


namespace Brimeto.Types
{
    /// <summary>
    /// Func_Id is the one-byte function or event code for this message.
    /// </summary>
    internal interface ICalrivoTypeFIMessage
    {
        CalrivoFIMessageType MessageType { get; }
        byte Func_Id { get; }
    }
}
