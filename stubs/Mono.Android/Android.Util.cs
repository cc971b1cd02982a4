// Stand-in for Mono.Android's Android.Util and Android.Text: logging to the console's error stream, display
// metrics of a phone-sized screen, text helpers and the text-change event arguments.
using System;
using System.Collections.Generic;
using Android.Runtime;

namespace Android.Util
{
    public interface IAttributeSet : IJavaObject { int AttributeCount { get; } string GetAttributeValue(string ns, string name); }

    public enum ComplexUnitType { Px = 0, Pt = 3, In = 4 }

    public class DisplayMetrics : Java.Lang.Object
    {
        public float Density { get; set; } = 2.625f;
        public int WidthPixels { get; set; } = 1080;
        public int HeightPixels { get; set; } = 1920;
        public float Xdpi { get; set; } = 420f;
        public float Ydpi { get; set; } = 420f;
    }


    /// <summary>Android's log, written to standard error as "level/tag: message".</summary>
    public static class Log
    {
        /// <summary>
        /// Every level always returns 0, whereas Android's Log methods return the number of bytes
        /// written.
        /// </summary>
        static int Write(string level, string tag, string msg) { Console.Error.WriteLine(level + "/" + tag + ": " + msg); return 0; }
        public static int Debug(string tag, string msg) => Write("D", tag, msg);
        public static int Info(string tag, string msg) => Write("I", tag, msg);
        public static int Warn(string tag, string msg) => Write("W", tag, msg);
        public static int Error(string tag, string msg) => Write("E", tag, msg);
        public static int Error(string tag, string msg, Java.Lang.Throwable tr) => Write("E", tag, msg + "\n" + tr);
        public static int Debug(string tag, string format, params object[] args) => Write("D", tag, string.Format(format, args));
        public static int Info(string tag, string format, params object[] args) => Write("I", tag, string.Format(format, args));
        public static int Warn(string tag, string format, params object[] args) => Write("W", tag, string.Format(format, args));
        public static int Error(string tag, string format, params object[] args) => Write("E", tag, string.Format(format, args));
    }

    public static class Base64
    {
        /// <summary>
        /// The flags are ignored, so URL-safe input (with '-' and '_') throws a FormatException
        /// here, where Android's Base64 decodes it under UrlSafe.
        /// </summary>
        public static byte[] Decode(string s, Base64Flags flags) => Convert.FromBase64String(s);
        /// <summary>
        /// The flags are ignored: the result never has line breaks and is never URL-safe, whereas
        /// Android's Default wraps lines and UrlSafe swaps the alphabet's two symbol characters.
        /// </summary>
        public static string EncodeToString(byte[] b, Base64Flags flags) => Convert.ToBase64String(b);
    }
    [Flags] public enum Base64Flags { Default = 0, NoWrap = 2, UrlSafe = 8 }
}

namespace Android.Text
{
    [Flags]
    public enum InputTypes
    {
        Null = 0, ClassText = 1, ClassNumber = 2, NumberVariationPassword = 16, TextVariationPassword = 128,
        TextVariationVisiblePassword = 144
    }

    public interface IEditable : Java.Lang.ICharSequence
    {
        IEditable Append(string text);
        IEditable Insert(int where, string text);
        IEditable Delete(int st, int en);
        IEditable Replace(int st, int en, string text);
        void Clear();
    }

    public interface ISpanned : Java.Lang.ICharSequence { }

    public interface IInputFilter : IJavaObject { Java.Lang.ICharSequence FilterFormatted(Java.Lang.ICharSequence source, int start, int end, ISpanned dest, int dstart, int dend); }

    public class InputFilterLengthFilter : Java.Lang.Object, IInputFilter
    {
        public InputFilterLengthFilter(int max) { Max = max; }
        public int Max { get; }
        public Java.Lang.ICharSequence FilterFormatted(Java.Lang.ICharSequence source, int start, int end, ISpanned dest, int dstart, int dend)
        {
            int keep = Max - (dest.Length() - (dend - dstart));
            if (keep <= 0) return new Java.Lang.String("");
            if (keep >= end - start) return null;
            return new Java.Lang.String(source.ToString().Substring(start, keep));
        }
    }

    /// <summary>An editable text (a string with the edit operations).</summary>
    public class Editable : Java.Lang.Object, IEditable, ISpanned
    {
        string s;
        public Editable(string s) { this.s = s ?? ""; }
        public IEditable Append(string text) { s += text; return this; }
        public IEditable Insert(int where, string text) { s = s.Insert(where, text); return this; }
        public IEditable Delete(int st, int en) { s = s.Remove(st, en - st); return this; }
        public IEditable Replace(int st, int en, string text) { s = s.Remove(st, en - st).Insert(st, text); return this; }
        public void Clear() => s = "";
        public char CharAt(int index) => s[index];
        public int Length() => s.Length;
        public Java.Lang.ICharSequence SubSequenceFormatted(int start, int end) => new Java.Lang.String(s.Substring(start, end - start));
        public override string ToString() => s;
    }

    public interface ITextWatcher : IJavaObject
    {
        void AfterTextChanged(IEditable s);
        void BeforeTextChanged(Java.Lang.ICharSequence s, int start, int count, int after);
        void OnTextChanged(Java.Lang.ICharSequence s, int start, int before, int count);
    }

    public class TextChangedEventArgs : EventArgs
    {
        public TextChangedEventArgs(Java.Lang.ICharSequence text, int start, int beforeCount, int afterCount) { Text = text; Start = start; BeforeCount = beforeCount; AfterCount = afterCount; }
        public Java.Lang.ICharSequence Text { get; }
        public int Start { get; }
        public int BeforeCount { get; }
        public int AfterCount { get; }
    }

    public class AfterTextChangedEventArgs : EventArgs
    {
        public AfterTextChangedEventArgs(IEditable editable) { Editable = editable; }
        public IEditable Editable { get; }
    }
}

namespace Android.Text.Method
{
    public interface IMovementMethod : IJavaObject { }
    public interface IKeyListener : IJavaObject { }
    /// <summary>Accepts the given characters; the stand-in keeps the set (keys are not typed on this host).</summary>
    public class DigitsKeyListener : Java.Lang.Object, IKeyListener
    {
        DigitsKeyListener(string accepted) { Accepted = accepted; }
        public string Accepted { get; }
        public static DigitsKeyListener GetInstance(string accepted) => new DigitsKeyListener(accepted);
    }
    public class ScrollingMovementMethod : Java.Lang.Object, IMovementMethod { public static IMovementMethod Instance { get; } = new ScrollingMovementMethod(); }
}

namespace Java.Lang
{
    public interface ICharSequence : Android.Runtime.IJavaObject
    {
        char CharAt(int index);
        int Length();
        ICharSequence SubSequenceFormatted(int start, int end);
    }
}
