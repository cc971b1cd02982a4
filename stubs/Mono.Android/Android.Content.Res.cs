// Stand-in for Mono.Android's Android.Content.Res: the app's resources. An id's name is found by reflection over
// the app's designer class (AndroidHost.ResourceClass), its value in the XML files of AndroidHost.ResourceFolder/values.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using Android.App;
using Android.Graphics;

namespace Android.Content.Res
{
    /// <summary>
    /// Serves the app's resources from its designer class and values XML: an id becomes its field
    /// name by reflection, cached per nested class, and that name is looked up among XML elements
    /// loaded once and keyed "kind/name".
    /// </summary>
    public enum Orientation { Undefined = 0, Portrait = 1, Landscape = 2, Square = 3 }

    public class Configuration : Java.Lang.Object
    {
        public Java.Util.Locale Locale { get; set; } = Java.Util.Locale.Default;
        public Orientation Orientation { get; set; } = Orientation.Portrait;
        public float FontScale { get; set; } = 1f;
        public void SetLocale(Java.Util.Locale locale) => Locale = locale;
        public ScreenLayout ScreenLayout { get; set; } = ScreenLayout.SizeNormal | ScreenLayout.LongNo;
        /// <summary>
        /// The setter keeps only the first locale of the list and the getter gives a one-locale
        /// list, unlike Android, which keeps the whole list.
        /// </summary>
        public Android.OS.LocaleList Locales { get => new Android.OS.LocaleList(Locale); set { if (value.Size() > 0) Locale = value.Get(0); } }
        public Configuration() { }
        public Configuration(Configuration o) { Locale = o.Locale; Orientation = o.Orientation; FontScale = o.FontScale; ScreenLayout = o.ScreenLayout; }
    }

    [Flags]
    public enum ScreenLayout { SizeNormal = 2, SizeMask = 15, LongNo = 16 }

    /// <summary>The styled attributes of a view: no layout XML is inflated, so every attribute is absent and reads give the default.</summary>
    public class TypedArray : Java.Lang.Object
    {
        readonly int length;
        internal TypedArray(int length) { this.length = length; }
        public int Length() => length;
        public bool HasValue(int index) => false;
        public string GetString(int index) => null;
        public Java.Lang.ICharSequence GetText(int index) => null;
        public int GetInt(int index, int defValue) => defValue;
        public int GetInteger(int index, int defValue) => defValue;
        public bool GetBoolean(int index, bool defValue) => defValue;
        public float GetFloat(int index, float defValue) => defValue;
        public Color GetColor(int index, Color defValue) => defValue;
        public int GetColor(int index, int defValue) => defValue;
        public void Recycle() { }
    }

    public class NotFoundException : Java.Lang.RuntimeException { public NotFoundException(string message) : base(message) { } }

    public class Resources : Java.Lang.Object
    {
        static Resources instance;
        internal static Resources Instance => instance ??= new Resources();
        internal static void Reset() => instance = null;
        /// <summary>
        /// This returns the app's own resources, unlike Android, where the system resources hold
        /// only the framework's.
        /// </summary>
        public static Resources System => Instance;

        readonly Dictionary<string, Dictionary<int, string>> names = new Dictionary<string, Dictionary<int, string>>();
        Dictionary<string, XElement> values;

        public Configuration Configuration { get; } = new Configuration();
        public Android.Util.DisplayMetrics DisplayMetrics { get; } = new Android.Util.DisplayMetrics();
        /// <summary>
        /// Only the locale is copied and the metrics are ignored, unlike Android, which applies the
        /// whole configuration and the metrics.
        /// </summary>
        public void UpdateConfiguration(Configuration config, Android.Util.DisplayMetrics metrics) { if (config != null) Configuration.Locale = config.Locale; }

        /// <summary>The name of an id in the designer class's nested class (String, Array, Color, ...).</summary>

        internal string NameOf(int id, string category) => FindName(id, category);

        string FindName(int id, string category)
        {
            var cls = AndroidHost.ResourceClass;
            if (cls == null) return null;
            foreach (var nested in cls.GetNestedTypes())
            {
                if (category != null && nested.Name != category) continue;
                if (!names.TryGetValue(nested.Name, out var map))
                {
                    map = new Dictionary<int, string>();
                    foreach (var f in nested.GetFields(BindingFlags.Public | BindingFlags.Static).Where(f => f.FieldType == typeof(int)))
                        map.TryAdd((int)f.GetValue(null), f.Name);
                    names[nested.Name] = map;
                }
                if (map.TryGetValue(id, out var name)) return name;
            }
            return null;
        }

        /// <summary>The id of a name in the designer class (0 when absent).</summary>
        public int GetIdentifier(string name, string defType, string defPackage)
        {
            // The package is ignored and the type matches case-insensitively; Android also accepts
            // a "type/name" or "package:type/name" name, which here gives 0.
            var nested = AndroidHost.ResourceClass?.GetNestedTypes().FirstOrDefault(t => string.Equals(t.Name, defType, StringComparison.OrdinalIgnoreCase));
            return nested?.GetField(name, BindingFlags.Public | BindingFlags.Static)?.GetValue(null) is int i ? i : 0;
        }

        XElement Value(string kind, string name)
        {
            if (values == null)
            {
                values = new Dictionary<string, XElement>();
                var dir = AndroidHost.ResourceFolder == null ? null : global::System.IO.Path.Combine(AndroidHost.ResourceFolder, "values");
                if (dir != null && global::System.IO.Directory.Exists(dir))
                    foreach (var file in global::System.IO.Directory.GetFiles(dir, "*.xml").OrderBy(f => f))
                        foreach (var e in XDocument.Load(file).Root.Elements())
                            values[e.Name.LocalName + "/" + (string)e.Attribute("name")] = e;
            }
            return values.TryGetValue(kind + "/" + name, out var v) ? v : null;
        }

        XElement Lookup(int id, string category, string kind)
        {
            var name = FindName(id, category) ?? throw new NotFoundException("Resource ID #0x" + id.ToString("x"));
            return Value(kind, name) ?? throw new NotFoundException(kind + " resource '" + name + "' (#0x" + id.ToString("x") + ") is not in " + AndroidHost.ResourceFolder);
        }

        string Text(string raw)
        {
            raw = raw.Trim();
            if (raw.StartsWith("@string/")) { var v = Value("string", raw.Substring(8)); return v == null ? raw : Text(v.Value); }
            if (raw.Length >= 2 && raw[0] == '"' && raw[raw.Length - 1] == '"') raw = raw.Substring(1, raw.Length - 2);
            return Regex.Replace(raw, @"\\(u[0-9a-fA-F]{4}|.)", m =>
            {
                var c = m.Groups[1].Value;
                return c[0] == 'n' && c.Length == 1 ? "\n" : c[0] == 't' && c.Length == 1 ? "\t" : c[0] == 'u' && c.Length == 5 ? ((char)Convert.ToInt32(c.Substring(1), 16)).ToString() : c;
            });
        }

        public string GetString(int id) => Text(Lookup(id, "String", "string").Value);

        /// <summary>Formats as Java's String.format does for %s, %d, %f and %n$ forms.</summary>
        public string GetString(int id, params Java.Lang.Object[] formatArgs) => JavaFormat(GetString(id), formatArgs.Select(a => (object)a?.ToString()).ToArray());

        internal static string JavaFormat(string format, object[] args)
        {
            int next = 0;
            return Regex.Replace(format, @"%(?:(\d+)\$)?(\.\d+)?([sdfx%n])", m =>
            {
                var conv = m.Groups[3].Value;
                if (conv == "%") return "%";
                if (conv == "n") return "\n";
                // The precision is matched but ignored and every argument is already text, so
                // "%.2f" prints the full ToString of the value, unlike Java.
                int i = m.Groups[1].Success ? int.Parse(m.Groups[1].Value) - 1 : next++;
                return i < args.Length ? Convert.ToString(args[i], global::System.Globalization.CultureInfo.CurrentCulture) : m.Value;
            });
        }

        public Java.Lang.ICharSequence GetText(int id) => new Java.Lang.String(GetString(id));

        public string[] GetStringArray(int id) => Lookup(id, "Array", "string-array").Elements("item").Select(e => Text(e.Value)).ToArray();


        public int GetInteger(int id) => int.Parse(Lookup(id, "Integer", "integer").Value.Trim());

        public bool GetBoolean(int id) => bool.Parse(Lookup(id, "Boolean", "bool").Value.Trim());

        public Color GetColor(int id) => Color.ParseColor(ColorText(id));
        public Color GetColor(int id, Theme theme) => GetColor(id);

        string ColorText(int id)
        {
            var raw = Lookup(id, "Color", "color").Value.Trim();
            while (raw.StartsWith("@color/")) raw = Value("color", raw.Substring(7))?.Value.Trim() ?? "#000000";
            return raw;
        }

        /// <summary>Dimensions in dp/sp are scaled by the display density; px is kept.</summary>
        public float GetDimension(int id)
        {
            var m = Regex.Match(Lookup(id, "Dimension", "dimen").Value.Trim(), @"^([-0-9.]+)\s*(dp|dip|sp|px|pt)?$");
            float v = float.Parse(m.Groups[1].Value, global::System.Globalization.CultureInfo.InvariantCulture);
            // sp is scaled by plain density, not font-scaled density, and pt by density too,
            // unlike Android, where pt is 1/72 inch.
            return m.Groups[2].Value == "px" ? v : v * DisplayMetrics.Density;
        }

        /// <summary>No image is decoded on this host: a drawable stands for the id.</summary>
        public Android.Graphics.Drawables.Drawable GetDrawable(int id) => new Android.Graphics.Drawables.Drawable { ResourceId = id };
        public Android.Graphics.Drawables.Drawable GetDrawable(int id, Theme theme) => GetDrawable(id);

        public global::System.IO.Stream OpenRawResource(int id)
        {
            var name = FindName(id, "Raw") ?? throw new NotFoundException("Resource ID #0x" + id.ToString("x"));
            var dir = global::System.IO.Path.Combine(AndroidHost.ResourceFolder ?? "", "raw");
            var file = global::System.IO.Directory.Exists(dir) ? global::System.IO.Directory.GetFiles(dir, name + ".*").FirstOrDefault() : null;
            return file == null ? throw new NotFoundException("raw/" + name) : global::System.IO.File.OpenRead(file);
        }

        public class Theme : Java.Lang.Object { }
    }
}
