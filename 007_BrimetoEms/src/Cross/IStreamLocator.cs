/*
 * Abstracts file access by path: it gives the current and app folders, opens text or binary
 * writers for a path, and lists folder or file names matching a search pattern.
 */
namespace Brimeto.Ems.Cross
{
    using System.Collections.Generic;
    using System.IO;

    [Code(Developers.Peter)]
    public interface IStreamLocator
    {
        string CurrentPath { get; }
        string AppFolder { get; }
        StreamWriter StreamWriterFor(string path);
        BinaryWriter BinaryWriterFor(string path);
        
        IEnumerable<string> GetFolderNames(string folder, string searchPattern);
        IEnumerable<string> GetFileNames(string folder, string searchPattern);
    }
}
