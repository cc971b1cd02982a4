// Stand-in for shapelib's C# wrapper ShapeLib (P/Invoke to the native shapelib C library, which NuGet does
// not serve): the DBF attribute table part. Written from the dBASE III table format: a 32-byte header
// (version, date, record count, header and record length), 32-byte field descriptors ended by 0x0D, then
// fixed-width text records, each led by a deletion flag, and 0x1A at the end. Text is stored as UTF-8.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using Brimeto.Ems.Io.Shape;

public static partial class ShapeLib
{
    sealed class DbfField
    {
        public string Name;
        public char Type;
        public int Width, Decimals;
        public int Offset;
    }

    sealed class DbfFile
    {
        public string Path;
        public readonly List<DbfField> Fields = new List<DbfField>();
        public readonly List<byte[]> Records = new List<byte[]>();
        public int RecordLength = 1;
        public bool Dirty;
    }

    static readonly Encoding DbfText = Encoding.UTF8;

    public static IntPtr DBFCreate(string path)
    {
        var f = new DbfFile { Path = BaseName(path) + ".dbf", Dirty = true };
        try
        {
            WriteDbf(f);
        }
        catch (Exception e) when (e is IOException || e is UnauthorizedAccessException)
        {
            return IntPtr.Zero;
        }
        return ToHandle(f);
    }

    /// <summary>
    /// The access argument is ignored, so a handle opened for reading still writes its changes back
    /// on DBFClose. Shapelib opens the file read-only for "rb".
    /// </summary>
    public static IntPtr DBFOpen(string path, string access)
    {
        var f = new DbfFile { Path = BaseName(path) + ".dbf" };
        try
        {
            var b = File.ReadAllBytes(f.Path);
            if (b.Length < 32)
                return IntPtr.Zero;
            int count = BitConverter.ToInt32(b, 4), headerLength = BitConverter.ToUInt16(b, 8), recordLength = BitConverter.ToUInt16(b, 10);
            for (int at = 32; at + 32 <= headerLength && b[at] != 0x0D; at += 32)
            {
                int end = Array.IndexOf(b, (byte)0, at, 11);
                var field = new DbfField
                {
                    Name = Encoding.ASCII.GetString(b, at, (end < 0 ? at + 11 : end) - at),
                    Type = (char)b[at + 11],
                    Width = b[at + 16],
                    Decimals = b[at + 17],
                    Offset = f.RecordLength,
                };
                f.Fields.Add(field);
                f.RecordLength += field.Width;
            }
            if (f.RecordLength != recordLength)
                return IntPtr.Zero;
            for (int i = 0; i < count && headerLength + (i + 1) * recordLength <= b.Length; i++)
            {
                var rec = new byte[recordLength];
                Array.Copy(b, headerLength + i * recordLength, rec, 0, recordLength);
                f.Records.Add(rec);
            }
        }
        catch (Exception e) when (e is IOException || e is UnauthorizedAccessException)
        {
            return IntPtr.Zero;
        }
        return ToHandle(f);
    }

    public static void DBFClose(IntPtr hDBF)
    {
        var f = FromHandle<DbfFile>(hDBF);
        if (f == null)
            return;
        // Changes live only in memory until this point, unlike shapelib, which writes a changed
        // record back to the file as soon as another record is read or written.
        if (f.Dirty)
            WriteDbf(f);
        FreeHandle(hDBF);
    }

    static void WriteDbf(DbfFile f)
    {
        using (var w = new BinaryWriter(File.Create(f.Path)))
        {
            var now = DateTime.Now;
            w.Write((byte)3);
            w.Write((byte)(now.Year - 1900));
            w.Write((byte)now.Month);
            w.Write((byte)now.Day);
            w.Write(f.Records.Count);
            w.Write((ushort)(32 + 32 * f.Fields.Count + 1));
            w.Write((ushort)f.RecordLength);
            w.Write(new byte[20]);
            foreach (var field in f.Fields)
            {
                var name = new byte[11];
                Encoding.ASCII.GetBytes(field.Name, 0, field.Name.Length, name, 0);
                w.Write(name);
                w.Write((byte)field.Type);
                w.Write(new byte[4]);
                w.Write((byte)field.Width);
                w.Write((byte)field.Decimals);
                w.Write(new byte[14]);
            }
            w.Write((byte)0x0D);
            foreach (var r in f.Records)
                w.Write(r);
            w.Write((byte)0x1A);
        }
        f.Dirty = false;
    }

    public static int DBFGetRecordCount(IntPtr hDBF)
    {
        var f = FromHandle<DbfFile>(hDBF);
        return f == null ? 0 : f.Records.Count;
    }

    public static int DBFGetFieldCount(IntPtr hDBF)
    {
        var f = FromHandle<DbfFile>(hDBF);
        return f == null ? 0 : f.Fields.Count;
    }

    /// <summary>
    /// Adds a column to a table that has no records yet; returns its index, or -1. Names are cut to ten
    /// ASCII characters; integers and doubles are numeric ('N') columns.
    /// </summary>
    public static int DBFAddField(IntPtr hDBF, string pszFieldName, DBFFieldType eType, int nWidth, int nDecimals)
    {
        var f = FromHandle<DbfFile>(hDBF);
        // Records.Count > 0 refuses new columns once rows exist, where shapelib adds the column
        // and widens every existing record.
        if (f == null || f.Records.Count > 0 || string.IsNullOrEmpty(pszFieldName) || nWidth < 1 || nWidth > 255
            || f.RecordLength + nWidth > ushort.MaxValue)
            return -1;
        char type;
        switch (eType)
        {
            case DBFFieldType.FTString: type = 'C'; nDecimals = 0; break;
            case DBFFieldType.FTInteger: type = 'N'; nDecimals = 0; break;
            case DBFFieldType.FTDouble: type = 'N'; break;
            case DBFFieldType.FTLogical: type = 'L'; nWidth = 1; nDecimals = 0; break;
            default: return -1;
        }
        var name = new StringBuilder();
        foreach (var c in pszFieldName)
            if (name.Length < 10)
                name.Append(c < 128 ? c : '_');
        f.Fields.Add(new DbfField { Name = name.ToString(), Type = type, Width = nWidth, Decimals = nDecimals, Offset = f.RecordLength });
        f.RecordLength += nWidth;
        f.Dirty = true;
        return f.Fields.Count - 1;
    }

    /// <summary>The column's type, name (into the builder), width and decimals; numeric columns without
    /// decimals narrower than ten characters are integers.</summary>
    public static DBFFieldType DBFGetFieldInfo(IntPtr hDBF, int iField, StringBuilder szFieldName, ref int pnWidth, ref int pnDecimals)
    {
        var f = FromHandle<DbfFile>(hDBF);
        if (f == null || iField < 0 || iField >= f.Fields.Count)
            return DBFFieldType.FTInvalid;
        var field = f.Fields[iField];
        szFieldName.Clear().Append(field.Name);
        pnWidth = field.Width;
        pnDecimals = field.Decimals;
        switch (field.Type)
        {
            case 'C':
            case 'D':
                return DBFFieldType.FTString;
            case 'N':
            case 'F':
                return field.Decimals == 0 && field.Width < 10 ? DBFFieldType.FTInteger : DBFFieldType.FTDouble;
            case 'L':
                return DBFFieldType.FTLogical;
            default:
                return DBFFieldType.FTInvalid;
        }
    }

    /// <summary>The raw text of one cell; null when the handle, record or field does not exist.</summary>
    static string Cell(IntPtr hDBF, int iShape, int iField, out DbfField field)
    {
        var f = FromHandle<DbfFile>(hDBF);
        field = null;
        if (f == null || iShape < 0 || iShape >= f.Records.Count || iField < 0 || iField >= f.Fields.Count)
            return null;
        field = f.Fields[iField];
        return DbfText.GetString(f.Records[iShape], field.Offset, field.Width);
    }

    /// <summary>1 when the cell is empty or holds the NULL marker ('*' for numbers, '?' for logicals).</summary>
    public static int DBFIsAttributeNULL(IntPtr hDBF, int iShape, int iField)
    {
        var v = Cell(hDBF, iShape, iField, out var field);
        if (v == null)
            return 1;
        v = v.Trim();
        if (v.Length == 0)
            return 1;
        if (field.Type == 'N' || field.Type == 'F')
            return v.Trim('*').Length == 0 ? 1 : 0;
        if (field.Type == 'L')
            return v == "?" ? 1 : 0;
        return 0;
    }

    public static string DBFReadStringAttribute(IntPtr hDBF, int iShape, int iField)
    {
        var v = Cell(hDBF, iShape, iField, out _);
        return v == null ? null : v.TrimEnd(' ', '\0');
    }

    public static double DBFReadDoubleAttribute(IntPtr hDBF, int iShape, int iField)
    {
        double d;
        var v = Cell(hDBF, iShape, iField, out _);
        return v != null && double.TryParse(v.Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out d) ? d : 0;
    }

    public static int DBFReadIntegerAttribute(IntPtr hDBF, int iShape, int iField)
    {
        return (int)DBFReadDoubleAttribute(hDBF, iShape, iField);
    }

    public static bool DBFReadLogicalAttribute(IntPtr hDBF, int iShape, int iField)
    {
        var v = Cell(hDBF, iShape, iField, out _);
        return v != null && "TtYy".IndexOf(v.Trim().Length > 0 ? v.Trim()[0] : ' ') >= 0;
    }

    /// <summary>
    /// Writes one cell's text, padded to the column width (numbers right-aligned); iShape equal to the
    /// record count appends a blank record. Returns 1, or 0 when the cell does not exist or the text does
    /// not fit (a string is then cut to the width and still written).
    /// </summary>
    static int WriteCell(IntPtr hDBF, int iShape, int iField, string text)
    {
        var f = FromHandle<DbfFile>(hDBF);
        if (f == null || iShape < 0 || iShape > f.Records.Count || iField < 0 || iField >= f.Fields.Count)
            return 0;
        if (iShape == f.Records.Count)
        {
            var blank = new byte[f.RecordLength];
            for (int i = 0; i < blank.Length; i++)
                blank[i] = (byte)' ';
            f.Records.Add(blank);
        }
        var field = f.Fields[iField];
        var bytes = DbfText.GetBytes(text);
        bool fits = bytes.Length <= field.Width;
        // A number wider than its column is not written at all here, where shapelib writes it cut
        // to the width and still returns 0.
        if (!fits && field.Type != 'C')
            return 0;
        var cell = new byte[field.Width];
        for (int i = 0; i < cell.Length; i++)
            cell[i] = (byte)' ';
        int n = Math.Min(bytes.Length, field.Width);
        Array.Copy(bytes, 0, cell, field.Type == 'C' ? 0 : field.Width - n, n);
        Array.Copy(cell, 0, f.Records[iShape], field.Offset, field.Width);
        f.Dirty = true;
        return field.Type == 'C' || fits ? 1 : 0;
    }

    public static int DBFWriteStringAttribute(IntPtr hDBF, int iShape, int iField, string pszFieldValue)
    {
        return WriteCell(hDBF, iShape, iField, pszFieldValue ?? "");
    }

    public static int DBFWriteDoubleAttribute(IntPtr hDBF, int iShape, int iField, double dFieldValue)
    {
        var f = FromHandle<DbfFile>(hDBF);
        int decimals = f != null && iField >= 0 && iField < f.Fields.Count ? f.Fields[iField].Decimals : 0;
        return WriteCell(hDBF, iShape, iField, dFieldValue.ToString("F" + decimals, CultureInfo.InvariantCulture));
    }

    public static int DBFWriteIntegerAttribute(IntPtr hDBF, int iShape, int iField, int nFieldValue)
    {
        return WriteCell(hDBF, iShape, iField, nFieldValue.ToString(CultureInfo.InvariantCulture));
    }

    public static int DBFWriteLogicalAttribute(IntPtr hDBF, int iShape, int iField, bool bFieldValue)
    {
        return WriteCell(hDBF, iShape, iField, bFieldValue ? "T" : "F");
    }

    public static int DBFWriteNULLAttribute(IntPtr hDBF, int iShape, int iField)
    {
        var f = FromHandle<DbfFile>(hDBF);
        if (f == null || iField < 0 || iField >= f.Fields.Count)
            return 0;
        var field = f.Fields[iField];
        return WriteCell(hDBF, iShape, iField, field.Type == 'N' || field.Type == 'F' ? new string('*', field.Width) : field.Type == 'L' ? "?" : "");
    }
}
