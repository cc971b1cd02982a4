/*
 * Runs file operations on a device through an IXnpDeviceHandler: each method builds a request
 * object and sends it with SendRequest. When IsOk is false, it throws an Exception whose text
 * includes the request info. The listing methods append the returned names to a list the caller
 * supplies. Writing sends a stream in chunks of at most 60000 bytes and moves the device offset on
 * by the count the device reports accepted. Reading asks for 60000 bytes at a time until a shorter
 * reply arrives. Progress text goes to the log model, or to the console when none was given.
 */
using System;
using System.IO;
using System.Collections.Generic;
using Brimeto.Core.FileTransfer;
using Brimeto.Types;
using Brimeto.Xnp.Wrapper;
using Brimeto.Xnp.Common.Models;

namespace Brimeto.Xnp.Common.HelpClasses
{
    /// <summary>
    /// Helper class to handle file transfer operations XNP device
    /// </summary>
    internal class FileTransferDevice
    {
        /// <summary>
        /// XNP device handler.
        /// </summary>
        private readonly IXnpDeviceHandler _device;

        /// <summary>
        /// The log model.
        /// </summary>
        private readonly ILogModel _logModel;

        /// <summary>
        /// Both arguments may be null: ListFiles, ListFolders and WriteFileToDevice throw when the
        /// device handler is null, and a null log model sends messages to the console.
        /// </summary>
        public FileTransferDevice(IXnpDeviceHandler device, ILogModel logModel)
        {
            _device = device;
            _logModel = logModel;
        }

        /// <summary>
        /// display a message to the user.
        /// </summary>
        /// <param name="message">The message.</param>
        private void WriteMessageToDisplay(string message)
        {
            if (_logModel != null)
            {
                // Each message replaces LogString with a new LogMessage in LogFormat.None; earlier
                // messages are not kept here.
                _logModel.LogString = new LogMessage(message, LogFormat.None);
            }

            else
            {
                Console.WriteLine(message);
            }
        }

        /// <summary>
        /// Lists all the files in given folder
        /// </summary>
        /// <param name="fileArea">The file area to use</param>
        /// <param name="folder">The folder</param>
        /// <param name="fileList">The List of filenames</param>
        public void ListFiles(FileArea fileArea, string folder, List<string> fileList)
        {
            if (_device == null)
            {
                throw new Exception("No valid/registered device handler present for selected device.");
            }

            var request = new ListFiles_Request(fileArea, folder);
            ListFiles_Response response = null;
            IRequestInfo requestInfo = _device.SendRequest(request, out response);
            if (!requestInfo.IsOk)
            {
                throw new Exception("ListFiles: FileOpen_Request failed " + requestInfo);
            }

            // Names are appended after whatever fileList already holds, in response order; the
            // list is neither cleared nor deduplicated.
            var arr = response.Files;
            for (int i = 0; i < arr.Length; ++i)
            {
                fileList.Add(arr[i]);
            }
        }

        /// <summary>
        /// Lists the sub folders.
        /// </summary>
        /// <param name="fileArea">The file area to use</param>
        /// <param name="folderList">The List of filenames</param>
        public void ListFolders(FileArea fileArea, List<string> folderList)
        {
            if (_device == null)
            {
                throw new Exception("No valid/registered device handler present for selected device.");
            }

            var request = new ListFolders_Request(fileArea, string.Empty);
            ListFolders_Response response = null;
            IRequestInfo requestInfo = _device.SendRequest(request, out response);
            if (!requestInfo.IsOk)
            {
                throw new Exception("ListFolders: FileOpen_Request failed " + requestInfo);
            }

            // As in ListFiles, folder names are appended to folderList without clearing it first.
            var arr = response.Folders;
            for (int i = 0; i < arr.Length; ++i)
            {
                folderList.Add(arr[i]);
            }
        }

        /// <summary>
        /// Writes the file to device.
        /// </summary>
        /// <param name="fileArea">The file area</param>
        /// <param name="fileName">Name of the file.</param>
        /// <param name="fileReader">The file reader.</param>
        public void WriteFileToDevice(FileArea fileArea, string fileName, BinaryReader fileReader)
        {
            if (_device == null)
            {
                throw new Exception(
                    "No valid/registered device handler present for selected device.");
            }

            TU32 nrBytesWrittentTotal = 0;

            // The whole stream length is the amount to send; the loop subtracts only what the
            // device reports as accepted.
            long nrBytesToWrite = fileReader.BaseStream.Length;

            WriteMessageToDisplay("WriteFileToDevice: " + fileName + " size: " + nrBytesToWrite);
            int MaxPacketSize = 60000;
            // One buffer object serves every packet, but its Data is replaced by each ReadBytes
            // result, so a short final packet carries only the bytes actually read.
            TBlob buffer = new TBlob(new byte[MaxPacketSize]);
            while (nrBytesToWrite > 0)
            {
                // For a 150000-byte file the packets are 60000, 60000 and 30000 bytes when the
                // device accepts each in full.
                long nrBytesToWriteInPacket = nrBytesToWrite >= MaxPacketSize ? MaxPacketSize : nrBytesToWrite;
                buffer.Data = fileReader.ReadBytes((int) nrBytesToWriteInPacket);
                // nrBytesWrittentTotal is the offset in the device file, so each packet lands
                // right after the bytes accepted so far.
                var writeRequest = new WriteFile_Request((TU32) (int) nrBytesToWriteInPacket, buffer, fileArea,
                    fileName, nrBytesWrittentTotal);

                WriteFile_Response writeResponse = null;
                var responseInfo = _device.SendRequest(writeRequest, out writeResponse);
                if (responseInfo.IsOk)
                {
                    WriteMessageToDisplay("WriteFileToDevice: - FileWrite_Response: " + responseInfo +
                                          "Nr bytes written: " + writeResponse.Count);
                }
                else
                {
                    throw new Exception("WriteFileToDevice: FileWrite_Request failed " + responseInfo);
                }

                long nrBytesAccepted = (int) writeResponse.Count;
                nrBytesToWrite -= nrBytesAccepted;
                // Rewinds the reader over bytes the device did not accept so they are sent again:
                // if 50000 of a 60000-byte packet are accepted, the seek moves back 10000, and
                // both the remaining count and the offset advance by 50000 only.
                fileReader.BaseStream.Seek(nrBytesAccepted - nrBytesToWriteInPacket, SeekOrigin.Current);
                WriteMessageToDisplay("WriteFileToDevice: bytes left to process: " + nrBytesToWrite);
                nrBytesWrittentTotal = (TU32) ((int) nrBytesWrittentTotal + (int) writeResponse.Count);
            }
            // Disposing the BinaryReader also closes its underlying stream by default, so the
            // caller cannot use either after a completed write.
            fileReader.Dispose();
            WriteMessageToDisplay("WriteFileToDevice: total number of bytes written = " + nrBytesWrittentTotal + "\n");
        }

        /// <summary>
        /// Reads the file from device.
        /// </summary>
        /// <param name="fileArea">The file area</param>
        /// <param name="fileName">Name of the file.</param>
        /// <param name="fileWriter">The file writer.</param>
        public void ReadFileFromDevice(FileArea fileArea, string fileName, BinaryWriter fileWriter)
        {
            int nrBytesToRead = 60000;
            TU32 nrBytesReadTotal = new TU32(0);
            TU32 nrBytesRead = new TU32(0);
            do
            {
                // Each request asks for 60000 bytes starting at the running total, so successive
                // reads walk through the file without overlap.
                var readRequest = new ReadFile_Request((TU32)nrBytesToRead, fileArea, fileName, nrBytesReadTotal);
                ReadFile_Response readResponse = null;

                var responseInfo = _device.SendRequest(readRequest, out readResponse);
                if (!responseInfo.IsOk)
                {
                    throw new Exception("ReadFileFromDevice: FileRead_Request failed " + responseInfo);
                }

                WriteMessageToDisplay("ReadFileFromDevice: - FileRead_Response: " + responseInfo);
                // The returned buffer goes straight to fileWriter, which is left open for the
                // caller to close.
                fileWriter.Write(readResponse.Buffer.Data);
                nrBytesRead = readResponse.Count;
                // Only a reply of exactly 60000 bytes leads to another read: a 130000-byte file
                // takes reads of 60000, 60000 and 10000 bytes, and the short last one ends the
                // loop with a total of 130000.
                nrBytesReadTotal = (TU32) ((int) nrBytesReadTotal + (int) nrBytesRead);
            } while ((int) nrBytesRead == nrBytesToRead);

            WriteMessageToDisplay("ReadFileFromDevice: total number of bytes read = " + nrBytesReadTotal + "\n");
       }

        /// <summary>
        /// Deletes the file from device.
        /// </summary>
        /// <param name="fileArea">The file area</param>
        /// <param name="fileName">Name of the file.</param>
        public void DeleteFileFromDevice(FileArea fileArea, string fileName)
        {
            var deleteRequest = new DeleteFile_Request(fileArea, fileName);
            DeleteFile_Response deleteResponse = null;
            // A failed delete throws before the closing message, so that message appears only
            // after the device reported success.
            var responseInfo = _device.SendRequest(deleteRequest, out deleteResponse);
            if (responseInfo.IsOk)
            {
                WriteMessageToDisplay("DeleteFileFromDevice: - FileRead_Response: " + responseInfo);
            }
            else
            {
                throw new Exception("DeleteFileFromDevice: FileRead_Request failed " + responseInfo);
            }

            WriteMessageToDisplay("DeleteFileFromDevice: Deleted file " + fileArea + @"\" + fileName + "\n");
        }
    }
}
