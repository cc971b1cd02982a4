// Stand-in for Mono.Android's Java.* bindings (Java.Lang, Java.IO, Java.Util, Java.Interop): plain .NET types
// that behave like the Java classes the code calls.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Runtime;

namespace Java.Lang
{
    public class Object : IDisposable, Android.Runtime.IJavaObject
    {
        public Object() { }
        public Object(IntPtr handle, JniHandleOwnership transfer) { Handle = handle; }
        public IntPtr Handle { get; protected set; }
        public virtual void Dispose() { Dispose(true); }
        /// <summary>
        /// Disposing does nothing in this stub, unlike Mono.Android, where disposing a
        /// Java.Lang.Object releases the JNI reference its Handle holds.
        /// </summary>
        protected virtual void Dispose(bool disposing) { }
        public Class Class => new Class(GetType());
        /// <summary>The managed peer of a Java handle: none exist on this host, so a zero handle gives null.</summary>
        public static T GetObject<T>(IntPtr handle, JniHandleOwnership transfer) where T : class, IJavaObject => null;
        public static implicit operator Object(string s) => s == null ? null : new String(s);
        public static implicit operator Object(int v) => new Integer(v);
        public static implicit operator Object(bool v) => new Boolean(v);
        public static implicit operator Object(double v) => new Double(v);
        public static implicit operator Object(long v) => new Long(v);
        // As Xamarin's operators (Convert.ToInt32 and its kin), a null object converts to 0.
        public static explicit operator int(Object o) => o is Integer i ? i.Value : o is Long l ? (int)l.Value : o == null ? 0 : throw new InvalidCastException();
        public static explicit operator long(Object o) => o is Long l ? l.Value : o is Integer i ? i.Value : o == null ? 0 : throw new InvalidCastException();
        public static explicit operator bool(Object o) => o is Boolean b ? b.Value : throw new InvalidCastException();
        public static explicit operator double(Object o) => o is Double d ? d.Value : throw new InvalidCastException();
        public static explicit operator string(Object o) => o?.ToString();
        /// <summary>A .NET value held by a Java object (as the bridge does for adapter items).</summary>
        public static Object FromValue(object v) => v switch { null => null, Object o => o, string s => new String(s), int i => new Integer(i), long l => new Long(l), bool b => new Boolean(b), double d => new Double(d), _ => new Wrapper(v) };
        internal sealed class Wrapper : Object { public readonly object Value; public Wrapper(object v) { Value = v; } public override string ToString() => Value?.ToString(); public override bool Equals(object o) => o is Wrapper w && Equals(w.Value, Value); public override int GetHashCode() => Value?.GetHashCode() ?? 0; }
    }

    public interface IRunnable : IJavaObject, IDisposable { void Run(); }

    public class Class : Object
    {
        public Type Type { get; }
        public Class(Type t) { Type = t; }
        public string Name => Type.FullName;
        public ClassLoader ClassLoader => new ClassLoader();
        public string SimpleName => Type.Name;
        /// <summary>A method of the .NET type with that name (any case); NoSuchMethodException when there is none.</summary>
        public Reflect.Method GetMethod(string name, params Class[] parameterTypes)
        {
            // Unlike Java's getMethod, this stub ignores parameterTypes, matches the name in any
            // case, and also accepts non-public and static methods. GetDeclaredMethod uses the
            // same lookup, while Java's version looks only at methods declared on that class.
            if (Type.GetMethods(System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Static)
                .All(m => !string.Equals(m.Name, name, StringComparison.OrdinalIgnoreCase))) throw new Reflect.NoSuchMethodException(name);
            return new Reflect.Method(Type, name);
        }
        public Reflect.Method GetDeclaredMethod(string name, params Class[] parameterTypes) => GetMethod(name, parameterTypes);
    }

    public class ClassLoader : Object { }

    public sealed class String : Object, ICharSequence
    {
        readonly string value;
        public char CharAt(int index) => value[index];
        public int Length() => value.Length;
        public ICharSequence SubSequenceFormatted(int start, int end) => new String(value.Substring(start, end - start));
        public String(string s) { value = s; }
        public override string ToString() => value;
        public override bool Equals(object o) => o is String s && s.value == value;
        public override int GetHashCode() => value.GetHashCode();
    }

    public sealed class Boolean : Object
    {
        public bool Value { get; }
        public Boolean(bool v) { Value = v; }
        public static readonly Boolean True = new Boolean(true);
        public static readonly Boolean False = new Boolean(false);
        public static readonly Class Type = new Class(typeof(bool));
        public override string ToString() => Value ? "true" : "false";
    }

    public sealed class Integer : Object
    {
        public int Value { get; }
        public Integer(int v) { Value = v; }
        public override string ToString() => Value.ToString();
    }

    public sealed class Long : Object
    {
        public long Value { get; }
        public Long(long v) { Value = v; }
        public override string ToString() => Value.ToString();
    }

    public sealed class Double : Object
    {
        public double Value { get; }
        public Double(double v) { Value = v; }
        public override string ToString() => Value.ToString(System.Globalization.CultureInfo.InvariantCulture);
    }

    public class Throwable : System.Exception
    {
        public Throwable() { }
        public Throwable(string message) : base(message) { }
        public Throwable(string message, System.Exception inner) : base(message, inner) { }
    }

    public class Exception : Throwable
    {
        public Exception() { }
        public Exception(string message) : base(message) { }
        public Exception(string message, System.Exception inner) : base(message, inner) { }
    }

    public class RuntimeException : Exception
    {
        public RuntimeException() { }
        public RuntimeException(string message) : base(message) { }
    }

    public class IllegalArgumentException : RuntimeException
    {
        public IllegalArgumentException() { }
        public IllegalArgumentException(string message) : base(message) { }
    }

    public class IndexOutOfBoundsException : RuntimeException
    {
        public IndexOutOfBoundsException(string message) : base(message) { }
    }

    public class IllegalStateException : RuntimeException
    {
        public IllegalStateException() { }
        public IllegalStateException(string message) : base(message) { }
    }

    public class SecurityException : RuntimeException
    {
        public SecurityException() { }
        public SecurityException(string message) : base(message) { }
    }

    public class ReflectiveOperationException : Exception { public ReflectiveOperationException(string message) : base(message) { } }

    /// <summary>Java's Runtime: processes are not started on this host; Exec reports that.</summary>
    public class Runtime : Object
    {
        static readonly Runtime runtime = new Runtime();
        public static Runtime GetRuntime() => runtime;
        public Process Exec(string command) => throw new Java.IO.IOException("Cannot run program \"" + command + "\": no shell on this host");
        public Process Exec(string[] command) => Exec(string.Join(" ", command));
        public long TotalMemory() => GC.GetTotalMemory(false);
        /// <summary>
        /// Java's freeMemory is the unused part of the currently allocated heap (totalMemory minus
        /// used). This stub instead subtracts the managed bytes in use from the GC's available
        /// memory.
        /// </summary>
        public long FreeMemory() => Math.Max(0, MaxMemory() - GC.GetTotalMemory(false));
        public long MaxMemory() => GC.GetGCMemoryInfo().TotalAvailableMemoryBytes;
        public int AvailableProcessors() => Environment.ProcessorCount;
        public void Gc() => GC.Collect();
        /// <summary>Loads lib{name}.so (or the platform's form of the name) from the app folder or the system paths; UnsatisfiedLinkError when absent.
        /// A library that a loaded managed stand-in replaces ([assembly: AssemblyMetadata("NativeLibraryStandIn", name)]) counts as loaded.</summary>
        public void LoadLibrary(string libname)
        {
            foreach (var name in new[] { System.IO.Path.Combine(AppContext.BaseDirectory, "lib" + libname + ".so"), "lib" + libname + ".so", libname })
                if (System.Runtime.InteropServices.NativeLibrary.TryLoad(name, out _)) return;
            foreach (var assembly in AppDomain.CurrentDomain.GetAssemblies())
                foreach (var data in assembly.GetCustomAttributes(typeof(System.Reflection.AssemblyMetadataAttribute), false))
                    if (((System.Reflection.AssemblyMetadataAttribute)data).Key == "NativeLibraryStandIn" && ((System.Reflection.AssemblyMetadataAttribute)data).Value == libname) return;
            throw new UnsatisfiedLinkError("dlopen failed: library \"lib" + libname + ".so\" not found");
        }
    }

    public class UnsatisfiedLinkError : Throwable { public UnsatisfiedLinkError(string message) : base(message) { } }

    public abstract class Process : Object
    {
        public abstract System.IO.Stream InputStream { get; }
        public abstract System.IO.Stream OutputStream { get; }
        public abstract void Destroy();
    }

    public static class JavaSystem
    {
        /// <summary>The system properties of this machine that Java names (os.arch, os.name, os.version, line.separator, user.dir).</summary>
        public static string GetProperty(string key) => key switch
        {
            "os.arch" => System.Runtime.InteropServices.RuntimeInformation.OSArchitecture.ToString().ToLowerInvariant(),
            "os.name" => System.Runtime.InteropServices.RuntimeInformation.IsOSPlatform(System.Runtime.InteropServices.OSPlatform.Windows) ? "Windows" : "Linux",
            "os.version" => Environment.OSVersion.Version.ToString(),
            "line.separator" => Environment.NewLine,
            "user.dir" => Environment.CurrentDirectory,
            _ => null
        };
    }
}

namespace Java.Lang.Reflect
{
    /// <summary>A method found by name on a .NET type, invoked by reflection.</summary>
    public class Method : Java.Lang.Object
    {
        readonly Type type; readonly string name;
        public Method(Type type, string name) { this.type = type; this.name = name; }
        public Java.Lang.Object Invoke(Java.Lang.Object receiver, params Java.Lang.Object[] args)
        {
            var m = type.GetMethods(System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Static)
                .FirstOrDefault(x => string.Equals(x.Name, name, StringComparison.OrdinalIgnoreCase));
            if (m == null) throw new NoSuchMethodException(name);
            // Exceptions come out as .NET TargetInvocationException, not Java's
            // InvocationTargetException. Results other than a Java.Lang.Object, bool or string,
            // such as an int, come back as null, where Java boxes every primitive result.
            var r = m.Invoke(receiver, args);
            return r as Java.Lang.Object ?? (r is bool b ? new Java.Lang.Boolean(b) : r is string s ? new Java.Lang.String(s) : null);
        }
    }

    public class NoSuchMethodException : Java.Lang.ReflectiveOperationException
    {
        public NoSuchMethodException(string name) : base(name) { }
    }
}

namespace Java.IO
{
    public class IOException : Java.Lang.Exception
    {
        public IOException() { }
        public IOException(string message) : base(message) { }
        public IOException(string message, System.Exception inner) : base(message, inner) { }
    }

    public class FileNotFoundException : IOException
    {
        public FileNotFoundException() { }
        public FileNotFoundException(string message) : base(message) { }
    }

    /// <summary>java.io.File over a path of this machine.</summary>
    public class File : Java.Lang.Object
    {
        public File(string path) { Path = path; }
        public File(string parent, string child) { Path = System.IO.Path.Combine(parent, child); }
        public File(File parent, string child) : this(parent.Path, child) { }
        public string Path { get; }
        public string AbsolutePath => System.IO.Path.GetFullPath(Path);
        public string Name => System.IO.Path.GetFileName(Path.TrimEnd('/', '\\'));
        public string Parent => System.IO.Path.GetDirectoryName(AbsolutePath);
        public bool Exists() => System.IO.File.Exists(Path) || System.IO.Directory.Exists(Path);
        public bool IsDirectory => System.IO.Directory.Exists(Path);
        public bool IsFile => System.IO.File.Exists(Path);
        public long Length() => IsFile ? new System.IO.FileInfo(Path).Length : 0;
        public bool Delete()
        {
            if (IsFile) { System.IO.File.Delete(Path); return true; }
            if (IsDirectory && System.IO.Directory.GetFileSystemEntries(Path).Length == 0) { System.IO.Directory.Delete(Path); return true; }
            return false;
        }
        public File[] ListFiles() => IsDirectory ? Array.ConvertAll(System.IO.Directory.GetFileSystemEntries(Path), p => new File(p)) : null;
        public string[] List() => IsDirectory ? Array.ConvertAll(System.IO.Directory.GetFileSystemEntries(Path), System.IO.Path.GetFileName) : null;
        public override string ToString() => Path;
    }

    public class FileOutputStream : System.IO.FileStream
    {
        public FileOutputStream(string path) : base(path, System.IO.FileMode.Create) { }
        public FileOutputStream(string path, bool append) : base(path, append ? System.IO.FileMode.Append : System.IO.FileMode.Create) { }
        public FileOutputStream(File file) : this(file.Path) { }
        public FileOutputStream(File file, bool append) : this(file.Path, append) { }
        /// <summary>
        /// Java writes through the already-open descriptor without truncating. This stub reopens
        /// the file by path with FileMode.Create, so any existing content is truncated.
        /// </summary>
        public FileOutputStream(FileDescriptor fd) : this(fd.Path, false) { }
        public void Write(byte[] buffer) => Write(buffer, 0, buffer.Length);
        public void Close() => Dispose();
    }

    public sealed class FileDescriptor : Java.Lang.Object
    {
        internal FileDescriptor(string path) { Path = path; }
        internal string Path { get; }
        public bool Valid() => Path != null;
    }
}

namespace Java.Util
{
    public class UUID : Java.Lang.Object
    {
        readonly Guid guid;
        UUID(Guid g) { guid = g; }
        public static UUID FromString(string s) => new UUID(Guid.Parse(s));
        public override string ToString() => guid.ToString();
        public override bool Equals(object o) => o is UUID u && u.guid == guid;
        public override int GetHashCode() => guid.GetHashCode();
    }

    public class Locale : Java.Lang.Object
    {
        readonly System.Globalization.CultureInfo culture;
        public Locale(string language) : this(new System.Globalization.CultureInfo(language)) { }
        public Locale(string language, string country) : this(new System.Globalization.CultureInfo(language + "-" + country)) { }
        Locale(System.Globalization.CultureInfo c) { culture = c; }
        static Locale current;
        public static Locale Default { get => current ?? new Locale(System.Globalization.CultureInfo.CurrentCulture); set => current = value; }
        public static void SetDefault(Locale l) => current = l;
        public static readonly Locale English = new Locale("en");
        public static readonly Locale Us = new Locale("en", "US");
        public static readonly Locale Chinese = new Locale("zh");
        public static readonly Locale SimplifiedChinese = new Locale("zh", "CN");
        public static readonly Locale China = SimplifiedChinese;
        public static readonly Locale Prc = SimplifiedChinese;
        public static readonly Locale TraditionalChinese = new Locale("zh", "TW");
        public static readonly Locale Taiwan = TraditionalChinese;
        public string Language => culture.TwoLetterISOLanguageName;
        public string Country => culture.Name.Contains('-') ? culture.Name.Substring(culture.Name.IndexOf('-') + 1) : "";
        /// <summary>
        /// Java's getDisplayLanguage gives only the language, such as "English". This stub returns
        /// the culture's DisplayName, which can add the region, as in "English (United States)".
        /// </summary>
        public string DisplayLanguage => culture.DisplayName;
        public override string ToString() => culture.Name.Replace('-', '_');
    }
}

namespace Java.Interop
{
    /// <summary>Marks a static field exported to Java (here only a marker).</summary>
    [AttributeUsage(AttributeTargets.Method | AttributeTargets.Field | AttributeTargets.Property)]
    public class ExportFieldAttribute : Attribute
    {
        public ExportFieldAttribute(string name) { Name = name; }
        public string Name { get; }
    }
}
