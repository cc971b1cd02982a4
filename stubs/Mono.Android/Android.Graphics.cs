// Stand-in for Mono.Android's Android.Graphics (+ .Drawables): colors are real values; Canvas, Paint, Bitmap and
// drawables keep their settings and draw nothing.
using System;
using System.Collections.Generic;

namespace Android.Graphics
{
    public struct Color
    {
        readonly int argb;
        public Color(int argb) { this.argb = argb; }
        public Color(byte r, byte g, byte b) : this(r, g, b, (byte)255) { }
        public Color(byte r, byte g, byte b, byte a) { argb = (a << 24) | (r << 16) | (g << 8) | b; }
        public Color(int r, int g, int b) : this((byte)r, (byte)g, (byte)b) { }
        public Color(int r, int g, int b, int a) : this((byte)r, (byte)g, (byte)b, (byte)a) { }
        public byte A => (byte)(argb >> 24);
        public byte R => (byte)(argb >> 16);
        public byte G => (byte)(argb >> 8);
        public byte B => (byte)argb;
        public int ToArgb() => argb;
        public static implicit operator int(Color c) => c.argb;
        public static bool operator ==(Color a, Color b) => a.argb == b.argb;
        public static bool operator !=(Color a, Color b) => a.argb != b.argb;
        public override bool Equals(object o) => o is Color c && c.argb == argb;
        public override int GetHashCode() => argb;
        public override string ToString() => "#" + argb.ToString("X8");

        public static Color Argb(int a, int r, int g, int b) => new Color(r, g, b, a);
        public static Color Rgb(int r, int g, int b) => new Color(r, g, b);
        /// <summary>Parses #RGB, #ARGB, #RRGGBB, #AARRGGBB and the named colors Android knows.</summary>
        public static Color ParseColor(string s)
        {
            s = s.Trim();
            if (s.StartsWith("#"))
            {
                var h = s.Substring(1);
                if (h.Length == 3 || h.Length == 4) h = string.Concat(Array.ConvertAll(h.ToCharArray(), c => new string(c, 2)));
                uint v = Convert.ToUInt32(h, 16);
                if (h.Length == 6) v |= 0xff000000;
                else if (h.Length != 8) throw new ArgumentException("Unknown color " + s);
                return new Color(unchecked((int)v));
            }
            return s.ToLowerInvariant() switch
            {
                "black" => Black, "white" => White, "red" => Red, "green" => Green, "blue" => Blue, "yellow" => Yellow,
                "gray" or "grey" => Gray, "cyan" => Cyan, "magenta" => Magenta, "transparent" => Transparent,
                _ => throw new ArgumentException("Unknown color " + s)
            };
        }
        public static Color Black => new Color(unchecked((int)0xff000000));
        public static Color White => new Color(unchecked((int)0xffffffff));
        public static Color Red => new Color(unchecked((int)0xffff0000));
        public static Color Green => new Color(unchecked((int)0xff00ff00));
        public static Color Blue => new Color(unchecked((int)0xff0000ff));
        public static Color Yellow => new Color(unchecked((int)0xffffff00));
        public static Color Cyan => new Color(unchecked((int)0xff00ffff));
        public static Color Magenta => new Color(unchecked((int)0xffff00ff));
        public static Color Gray => new Color(unchecked((int)0xff888888));
        public static Color Orange => new Color(unchecked((int)0xffffa500));
        public static Color Lime => new Color(unchecked((int)0xff00ff00));
        public static Color DarkGreen => new Color(unchecked((int)0xff006400));
        public static Color Purple => new Color(unchecked((int)0xff800080));
        public static Color Brown => new Color(unchecked((int)0xffa52a2a));
        public static Color Transparent => new Color(0);
    }

    public enum Format { Unknown = 0, Transparent = -2, Opaque = -1 }

    [Flags] public enum PaintFlags { AntiAlias = 1, UnderlineText = 8 }

    public class Paint : Java.Lang.Object
    {
        public enum Style { Fill = 0, Stroke = 1, FillAndStroke = 2 }
        public enum Align { Left = 0, Center = 1, Right = 2 }
        public enum Cap { Round = 1, Square = 2 }
        public enum Join { Round = 1 }
        public Paint() { }
        public Paint(PaintFlags flags) { Flags = flags; }
        /// <summary>
        /// Only the color, stroke width, text size and flags are copied. Unlike Android's
        /// Paint(Paint), this stub leaves the style, text alignment, typeface, path effect and the
        /// AntiAlias and UnderlineText properties at their defaults.
        /// </summary>
        public Paint(Paint other) { Color = other.Color; StrokeWidth = other.StrokeWidth; TextSize = other.TextSize; Flags = other.Flags; }
        public PaintFlags Flags { get; set; }
        public Color Color { get; set; } = Color.Black;
        public int Alpha { get => Color.A; set => Color = new Color(Color.R, Color.G, Color.B, (byte)value); }
        public float StrokeWidth { get; set; }
        public float TextSize { get; set; } = 12f;
        /// <summary>
        /// This is a separate field from Flags in this stub, so setting one does not change the
        /// other. In Android both read and write the same anti-alias flag bit.
        /// </summary>
        public bool AntiAlias { get; set; }
        public bool UnderlineText { get; set; }
        public Typeface Typeface { get; private set; }
        public PathEffect PathEffect { get; private set; }
        Style style;
        public void SetStyle(Style s) => style = s;
        public Align TextAlign { get; set; }
        public Typeface SetTypeface(Typeface t) { Typeface = t; return t; }
        public PathEffect SetPathEffect(PathEffect e) { PathEffect = e; return e; }
        /// <summary>Text width estimated as 0.55 em per character (no font is measured here).</summary>
        public float MeasureText(string text) => (text?.Length ?? 0) * TextSize * 0.55f;
        public class FontMetrics : Java.Lang.Object { public float Ascent; public float Descent; public float Top; public float Bottom; public float Leading; }
    }

    public class PathEffect : Java.Lang.Object { }
    public class DashPathEffect : PathEffect { public DashPathEffect(float[] intervals, float phase) { Intervals = intervals; Phase = phase; } public float[] Intervals { get; } public float Phase { get; } }

    public enum TypefaceStyle { Normal = 0, Bold = 1, Italic = 2, BoldItalic = 3 }

    public class Typeface : Java.Lang.Object
    {
        Typeface(string family, TypefaceStyle style) { Family = family; Style = style; }
        public string Family { get; }
        public TypefaceStyle Style { get; }
        public static Typeface Default { get; } = new Typeface("sans-serif", TypefaceStyle.Normal);
        public static Typeface Create(string familyName, TypefaceStyle style) => new Typeface(familyName, style);
        public static Typeface Create(Typeface family, TypefaceStyle style) => new Typeface(family?.Family ?? "sans-serif", style);
        public static Typeface CreateFromFile(string path) => new Typeface(path, TypefaceStyle.Normal);
    }

    public class Point : Java.Lang.Object { public int X; public int Y; public Point() { } public Point(int x, int y) { X = x; Y = y; } }

    public class Rect : Java.Lang.Object
    {
        public int Left, Top, Right, Bottom;
        public Rect() { }
        public Rect(int l, int t, int r, int b) { Set(l, t, r, b); }
        public void Set(int l, int t, int r, int b) { Left = l; Top = t; Right = r; Bottom = b; }
        public int Width() => Right - Left;
        public int Height() => Bottom - Top;
        public bool Contains(int x, int y) => x >= Left && x < Right && y >= Top && y < Bottom;
    }

    public class Path : Java.Lang.Object
    {
        public void MoveTo(float x, float y) { }
        public void LineTo(float x, float y) { }
        public void Close() { }
        public void Reset() { }
        /// <summary>
        /// This stub always reports an empty path, even after MoveTo or LineTo, because no geometry
        /// is stored. An Android Path stops being empty once a line is added.
        /// </summary>
        public bool IsEmpty => true;
        public enum Direction { }
    }

    public class Matrix : Java.Lang.Object
    {
        public void Reset() { }
    }

    public class Canvas : Java.Lang.Object
    {
        public Canvas() { }
        public Canvas(Bitmap bitmap) { Width = bitmap.Width; Height = bitmap.Height; }
        public int Width { get; }
        public int Height { get; }
        public void DrawLine(float x0, float y0, float x1, float y1, Paint paint) { }
        public void DrawPoint(float x, float y, Paint paint) { }
        public void DrawCircle(float cx, float cy, float radius, Paint paint) { }
        public void DrawArc(float left, float top, float right, float bottom, float startAngle, float sweepAngle, bool useCenter, Paint paint) { }
        public void DrawPath(Path path, Paint paint) { }
        public void DrawText(string text, float x, float y, Paint paint) { }
        public void DrawText(char[] text, int index, int count, float x, float y, Paint paint) { }
        int saves;
        public int Save() => ++saves;
        /// <summary>
        /// An extra Restore with no matching Save is silently ignored here. Android throws
        /// IllegalStateException when restore is called more times than save.
        /// </summary>
        public void Restore() { if (saves > 0) saves--; }
        public void Translate(float dx, float dy) { }
        public void Rotate(float degrees) { }
        public void Rotate(float degrees, float px, float py) { }
        public void Scale(float sx, float sy) { }
        public void Concat(Matrix m) { }
    }

    /// <summary>A bitmap of a given size; pixels are kept (0 = transparent) but not drawn into by Canvas.</summary>
    public class Bitmap : Java.Lang.Object
    {
        readonly int[] pixels;
        /// <summary>
        /// Negative sizes become zero-size pixel arrays instead of failing. Android's createBitmap
        /// throws IllegalArgumentException when the width or height is not positive.
        /// </summary>
        Bitmap(int w, int h, Config config) { Width = w; Height = h; GetConfig = config; pixels = new int[Math.Max(0, w) * Math.Max(0, h)]; }
        public int Width { get; }
        public int Height { get; }
        public Config GetConfig { get; }
        public bool IsRecycled { get; private set; }
        public static Bitmap CreateBitmap(int w, int h, Config config) => new Bitmap(w, h, config);
        public static Bitmap CreateBitmap(Bitmap src) => new Bitmap(src.Width, src.Height, src.GetConfig);
        /// <summary>
        /// The source's pixels, x and y are ignored, as are the matrix and filter in the overload
        /// below. The result is a blank bitmap of the requested size, not the cropped or
        /// transformed copy Android returns.
        /// </summary>
        public static Bitmap CreateBitmap(Bitmap src, int x, int y, int w, int h) => new Bitmap(w, h, src.GetConfig);
        public static Bitmap CreateBitmap(Bitmap src, int x, int y, int w, int h, Matrix m, bool filter) => new Bitmap(w, h, src.GetConfig);
        public void Recycle() => IsRecycled = true;
        /// <summary>No encoder is present: nothing is written and false is returned, as Android does when compression fails.</summary>
        public Bitmap Copy(Config config, bool mutable) => new Bitmap(Width, Height, config);
        public sealed class Config : Java.Lang.Object
        {
            Config(string n) { name = n; } readonly string name;
            public static readonly Config Argb8888 = new Config("ARGB_8888");
            public override string ToString() => name;
        }
    }

    /// <summary>No image decoder is present: decoding reads the size of PNG files only and returns a blank bitmap of that size.</summary>
    public static class BitmapFactory
    {
        public class Options : Java.Lang.Object
        {
            public bool InJustDecodeBounds { get; set; }
            public int InSampleSize { get; set; } = 1;
            public int OutWidth { get; set; }
            public int OutHeight { get; set; }
        }
        public static Bitmap DecodeFile(string path) => DecodeFile(path, null);
        public static Bitmap DecodeFile(string path, Options opts) => System.IO.File.Exists(path) ? DecodeByteArray(System.IO.File.ReadAllBytes(path), 0, (int)new System.IO.FileInfo(path).Length, opts) : null;
        /// <summary>A drawable resource: the PNG drawable/NAME.png in the resource folder, when present.</summary>
        public static Bitmap DecodeResource(Android.Content.Res.Resources res, int id, Options opts)
        {
            var name = res.NameOf(id, "Drawable");
            var folder = Android.App.AndroidHost.ResourceFolder;
            return name == null || folder == null ? null : DecodeFile(System.IO.Path.Combine(folder, "drawable", name + ".png"), opts);
        }
        public static Bitmap DecodeStream(System.IO.Stream s) => DecodeStream(s, null, null);
        public static Bitmap DecodeStream(System.IO.Stream s, Rect outPadding, Options opts) { var ms = new System.IO.MemoryStream(); s.CopyTo(ms); var b = ms.ToArray(); return DecodeByteArray(b, 0, b.Length, opts); }
        public static Bitmap DecodeByteArray(byte[] data, int offset, int length, Options opts)
        {
            if (length < 24 || data[offset + 1] != (byte)'P' || data[offset + 2] != (byte)'N' || data[offset + 3] != (byte)'G') return null;
            int w = (data[offset + 16] << 24) | (data[offset + 17] << 16) | (data[offset + 18] << 8) | data[offset + 19];
            int h = (data[offset + 20] << 24) | (data[offset + 21] << 16) | (data[offset + 22] << 8) | data[offset + 23];
            // Any sample size is used as a plain divisor. For example, 3 turns 300x300 into
            // 100x100, whereas Android rounds InSampleSize down to a power of two and would use 2.
            int s = Math.Max(1, opts?.InSampleSize ?? 1);
            if (opts != null) { opts.OutWidth = w / s; opts.OutHeight = h / s; if (opts.InJustDecodeBounds) return null; }
            return Bitmap.CreateBitmap(w / s, h / s, Bitmap.Config.Argb8888);
        }
    }
}

namespace Android.Graphics.Drawables
{
    /// <summary>A drawable stands for an image (a resource id or a color); it is never drawn.</summary>
    public class Drawable : Java.Lang.Object
    {
        public int ResourceId { get; set; }
        public Rect Bounds { get; } = new Rect();
        public int Alpha { get; set; } = 255;
    }
    public class ColorDrawable : Drawable { public ColorDrawable() { } public ColorDrawable(Color color) { Color = color; } public Color Color { get; set; } }
    public class BitmapDrawable : Drawable
    {
        public BitmapDrawable() { }
        public BitmapDrawable(Bitmap bitmap) { Bitmap = bitmap; }
        public BitmapDrawable(Android.Content.Res.Resources res, Bitmap bitmap) { Bitmap = bitmap; }
        public Bitmap Bitmap { get; }
    }
    public class AnimationDrawable : Drawable { public void Start() { } public void Stop() { } public bool IsRunning => false; }
}
