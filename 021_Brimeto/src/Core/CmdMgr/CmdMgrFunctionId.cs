/* Generated File. Do not modify. */
using System.IO;

using Brimeto.Types;
using Brimeto.Types.Devices;
using Brimeto.Types.Taskprocessing;
using Brimeto.Types.CalrivoType;
using Brimeto.Types.CalrivoType.ConvertTypes;
using Brimeto.Types.CalrivoType.Fi;
using Brimeto.Types.CalrivoType.Tsip;


namespace Brimeto.Core.CmdMgr
{
    /// <summary>
    /// Function and event ids each start at 1 in separate enums, so OpenCommand and IssueComplete
    /// share a number without conflict; CmdMgr is interface 251.
    /// </summary>
    internal enum FunctionId : byte
    {
        OpenCommand = 1 ,
        CloseCommand = 2 ,
        QueryCommand = 3 ,
    }
	
	internal enum EventId : byte
    {
        IssueComplete = 1 ,
        CommandCompleted = 2,
	}
}
