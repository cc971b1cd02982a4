/* Generated Source File. Do not modify */
using System.Collections;
using System.Collections.Generic;
using System.IO;

using Brimeto.Types.CalrivoType.ConvertTypes;
using Brimeto.Types.CalrivoType.Tsip;

namespace Brimeto.Types
{
    internal interface ICollectableBase
    {
        /// <summary>
        /// Parent has the interface's own type and can be set, so instances link upward into
        /// chains.
        /// </summary>
        ICollectableBase Parent { get; set; }
        object TheObject { get; }
        string PascalName { get; }

        /// <summary>
        /// The stack is passed by ref and filled by the implementer; the ResolveOptions flags
        /// choose which name parts apply.
        /// </summary>
        int GetNameStack(ref Stack<string> stack, ResolveOptions opts);

        void ChildModified();
    }

    /// <summary>
    /// None is 0, so an unset MetaTypeOption reads as None.
    /// </summary>
    internal enum MetaTypeOption
    {
        None,
        Request,
        Response,
        Event
    }

    /// <summary>
    /// The many aliases share three values only: every success name equals Complete (1) and every
    /// error name equals Failed (3), while Unknown is 0 and Partial is 2.
    /// </summary>
    internal enum ParsedStatus
    {
        Unknown,
        Complete,
        Partial,
        Failed,
        /// <summary>
        /// Other names the value types set the outcome under; ParsedOk reads Complete.
        /// </summary>
        Parsed = Complete,
        ParsedAll = Complete,
        ParsedOk = Complete,
        ParsedSuccessfully = Complete,
        Pass = Complete,
        Success = Complete,
        Error = Failed,
        Fail = Failed,
        FormatError = Failed,
        ParseError = Failed,
        ParseFailed = Failed,
        ParseFailure = Failed,
        ParsedError = Failed,
        ParsedFailed = Failed,
        ParsingError = Failed
    }

    internal interface ICalrivoTypeSerialize
    {
        /// <summary>
        /// Parsed gives the full status, while ParsedOk exposes a separate bool.
        /// </summary>
        ParsedStatus Parsed { get; }
        bool ParsedOk { get; }

        void ParseBinaryStream(
            System.IO.BinaryReader reader, 
            int count);

        void ToBinaryStream(System.IO.BinaryWriter writer);
    }

    internal interface ICalrivoTypeParseString
    {
        void ParseString(string value);
    }

    /// <summary>
    /// None is the only member, with value 0.
    /// </summary>
    internal enum PrepareOptions
    {
        None
    }
}
