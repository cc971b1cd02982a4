using System;
using System.IO;
using Brimeto.Types;
using Brimeto.Types.Devices;

namespace Brimeto.Core.XnpProtocol
{
	/// <summary>
	/// Reading side of the FI header: the fields in the order ToBinaryStream writes them.
	/// </summary>
	internal partial class FiHeader
	{
		public override void ParseBinaryStream(BinaryReader reader, int count)
		{
			try
			{
				Globals.UnPack(reader, out _mInterfaceId);
				_mMessageType = (FiMessageType)ReadEnum<FiMessageType>(reader);
				Globals.UnPack(reader, out _mMessageId);
				Globals.UnPack(reader, out _mTimeout);
				Globals.UnPack(reader, out _mCommandHandle);
				_mRequestStatus = (RequestStatus)ReadEnum<RequestStatus>(reader);
				Globals.UnPack(reader, out _mDataOffset);
				Parsed = ParsedStatus.Complete;
			}
			catch (Exception)
			{
				Parsed = ParsedStatus.Failed;
				throw;
			}
		}
	}
}
