/* Generated File. Do not modify. */
using System.IO;

using Brimeto.Types;
using Brimeto.Types.Devices;
using Brimeto.Types.Taskprocessing;
using Brimeto.Types.CalrivoType;
using Brimeto.Types.CalrivoType.ConvertTypes;
using Brimeto.Types.CalrivoType.Fi;
using Brimeto.Types.CalrivoType.Tsip;


namespace Brimeto.Core.FileTransfer
{
    internal enum FunctionId : byte
    {
        /// <summary>
        /// The numbers 2–7 and 11 carry no function here.
        /// </summary>
        CopyFile = 1 ,
        WriteFile = 9 ,
        ReadFile = 10 ,
        MoveFile = 12 ,
        DeleteFile = 13 ,
        CreateFolder = 14 ,
        MoveFolder = 15 ,
        DeleteFolder = 16 ,
        ListFolders = 17 ,
        ListFiles = 18 ,
        /// <summary>
        /// CopyFolder (8) is listed after ListFiles but comes just below WriteFile (9) in value;
        /// the order of the listing does not affect the values.
        /// </summary>
        CopyFolder = 8 ,
        ValidateFile = 19 ,
        FileSize = 20 ,
    }
}
