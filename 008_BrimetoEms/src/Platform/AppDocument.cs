/*
 * Pairs a document's file metadata with the raw bytes to be saved.
 */
using System.IO;

namespace Brimeto.Ems.Platform
{
    public class AppDocument
    {
        public FileInfo FileInfo { get; set; }

        public byte[] Data { get; set; }
    }
}
