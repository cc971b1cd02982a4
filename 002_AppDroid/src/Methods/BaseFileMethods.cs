using System.IO;
using Android.Content;

namespace App.Droid.Methods
{
    public static class BaseFileMethods
    {
        public static bool IsDirectory(FileSystemInfo info)
        {
            return (info.Attributes & FileAttributes.Directory) == FileAttributes.Directory;
        }

        /// <summary>
        /// The folder a path names: the path itself when it is a folder, else the folder holding
        /// it.
        /// </summary>
        public static string GetDirectoty(string path)
        {
            return Directory.Exists(path) ? path : Path.GetDirectoryName(path);
        }

        /// <summary>
        /// Asks the system to show the file with an app for the given MIME type.
        /// </summary>
        public static void OpenFile(Context context, string path, string mimeType)
        {
            var intent = new Intent(Intent.ActionView);
            intent.SetDataAndType(Android.Net.Uri.FromFile(new Java.IO.File(path)), mimeType);
            intent.SetFlags(ActivityFlags.NewTask);
            context.StartActivity(intent);
        }

        /// <summary>
        /// Asks the system to show the folder in a file manager.
        /// </summary>
        public static void OpenFolder(Context context, string path)
        {
            OpenFile(context, path, "resource/folder");
        }
    }
}
