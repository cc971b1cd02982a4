// Stand-in for more of Mono.Android's Java and Android namespaces: Java.Text number formats (from .NET cultures),
// Java.Util.Zip over System.IO.Compression, Java.IO.BufferedInputStream (Java's read contract), Android.Provider
// settings and Android.Preferences.
using System;
using System.IO.Compression;
using Android.Content;

namespace Java.Text
{
    public class DecimalFormatSymbols : Java.Lang.Object
    {
        internal DecimalFormatSymbols(System.Globalization.NumberFormatInfo nf) { DecimalSeparator = nf.NumberDecimalSeparator[0]; GroupingSeparator = nf.NumberGroupSeparator.Length > 0 ? nf.NumberGroupSeparator[0] : ','; MinusSign = nf.NegativeSign[0]; }
        public char DecimalSeparator { get; set; }
        public char GroupingSeparator { get; set; }
        public char MinusSign { get; set; }
    }

    public abstract class NumberFormat : Java.Lang.Object
    {
        /// <summary>The locale's number format: a DecimalFormat built from the .NET culture of the same name.</summary>
        public static NumberFormat GetInstance(Java.Util.Locale locale) => new DecimalFormat(Culture(locale));
        public static NumberFormat Instance => GetInstance(Java.Util.Locale.Default);
        internal static System.Globalization.CultureInfo Culture(Java.Util.Locale locale)
        {
            try { return System.Globalization.CultureInfo.GetCultureInfo(locale.ToString().Replace('_', '-')); }
            catch (System.Globalization.CultureNotFoundException) { return System.Globalization.CultureInfo.InvariantCulture; }
        }
    }

    public class DecimalFormat : NumberFormat
    {
        readonly System.Globalization.CultureInfo culture;
        internal DecimalFormat(System.Globalization.CultureInfo c) { culture = c; DecimalFormatSymbols = new DecimalFormatSymbols(c.NumberFormat); }
        public DecimalFormat() : this(System.Globalization.CultureInfo.CurrentCulture) { }
        public DecimalFormatSymbols DecimalFormatSymbols { get; set; }
    }
}

namespace Java.Util.Zip
{
    public class ZipEntry : Java.Lang.Object
    {
        public ZipEntry(string name) { Name = name; }
        public string Name { get; }
    }

    /// <summary>Writes a zip archive to a stream: PutNextEntry starts an entry, Write adds to it, Close finishes.</summary>
    public class ZipOutputStream : Java.Lang.Object
    {
        readonly ZipArchive archive;
        System.IO.Stream current;
        public ZipOutputStream(System.IO.Stream output) { archive = new ZipArchive(output, ZipArchiveMode.Create); }
        public void PutNextEntry(ZipEntry e) { CloseEntry(); current = archive.CreateEntry(e.Name).Open(); }
        public void Write(byte[] buffer, int offset, int count) => (current ?? throw new Java.Util.Zip.ZipException("no current ZIP entry")).Write(buffer, offset, count);
        public void Write(byte[] buffer) => Write(buffer, 0, buffer.Length);
        public void CloseEntry() { current?.Dispose(); current = null; }
        public void Finish() => CloseEntry();
        public void Close() { CloseEntry(); archive.Dispose(); }
        public void Flush() => current?.Flush();
    }

    public class ZipException : Java.IO.IOException { public ZipException(string message) : base(message) { } }
}

namespace Java.IO
{
    /// <summary>Java's buffered input: Read returns -1 at the end of the stream.</summary>
    public class BufferedInputStream : Java.Lang.Object
    {
        readonly System.IO.BufferedStream stream;
        public BufferedInputStream(System.IO.Stream input) : this(input, 8192) { }
        public BufferedInputStream(System.IO.Stream input, int size) { stream = new System.IO.BufferedStream(input, size); }
        public int Read(byte[] buffer, int offset, int count) { int n = stream.Read(buffer, offset, count); return n == 0 && count > 0 ? -1 : n; }
        public int Read() => stream.ReadByte();
        public void Close() => stream.Dispose();
    }
}

namespace Android.Provider
{
    public static class Settings
    {
        public static class Secure
        {
            public const string AndroidId = "android_id";
            /// <summary>The device's settings: ANDROID_ID is a 16-hex-digit value kept under the stand-in's root; other names are unset.</summary>
            public static string GetString(ContentResolver resolver, string name)
            {
                if (name != AndroidId) return null;
                var file = System.IO.Path.Combine(Android.App.AndroidHost.Folder("system").Path, "android_id");
                if (!System.IO.File.Exists(file)) System.IO.File.WriteAllText(file, Convert.ToHexString(System.Security.Cryptography.RandomNumberGenerator.GetBytes(8)).ToLowerInvariant());
                return System.IO.File.ReadAllText(file).Trim();
            }
        }
    }

    public static class ContactsContract { }
}

// Namespaces the code imports without using a type from them.
namespace Android.Preferences { internal static class NamespaceMarker { } }
namespace Android.Graphics.Drawables.Shapes { internal static class NamespaceMarker { } }
