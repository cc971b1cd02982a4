// Stand-in for shapelib's C# wrapper ShapeLib (P/Invoke to the native shapelib C library, which NuGet does
// not serve): the SHP/SHX part. Handles are IntPtrs to managed files; shape objects are SHPObject
// structures in unmanaged memory with their arrays, as the callers copy them with Marshal. Written from the
// ESRI shapefile format: 100-byte header (file code 9994 and length in 16-bit words big-endian, version,
// shape type and bounding box little-endian), records with a big-endian header, and the SHX index.
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using Brimeto.Ems.Io.Shape;

public static partial class ShapeLib
{
    /// <summary>One shape as the library hands it out: counts, bounds and pointers to its arrays.</summary>
    [StructLayout(LayoutKind.Sequential)]
    public class SHPObject
    {
        public ShapeType shpType;
        public int nShapeId;
        public int nParts;
        public IntPtr paPartStart;
        public IntPtr paPartType;
        public int nVertices;
        public IntPtr padfX;
        public IntPtr padfY;
        public IntPtr padfZ;
        public IntPtr padfM;
        public double dfXMin;
        public double dfYMin;
        public double dfZMin;
        public double dfMMin;
        public double dfXMax;
        public double dfYMax;
        public double dfZMax;
        public double dfMMax;
    }

    sealed class ShpFile
    {
        public string Base;
        public ShapeType Type;
        public readonly List<byte[]> Records = new List<byte[]>();
        public readonly double[] Min = new double[4], Max = new double[4];
        public bool Dirty, HasBounds;
    }

    public static bool IsIntPtrNull(IntPtr ptr)
    {
        return ptr == IntPtr.Zero;
    }

    /// <summary>The file name without a trailing extension (".shp", ".dbf", ...).</summary>
    static string BaseName(string path)
    {
        var ext = Path.GetExtension(path);
        return string.IsNullOrEmpty(ext) ? path : path.Substring(0, path.Length - ext.Length);
    }

    static IntPtr ToHandle(object o)
    {
        return GCHandle.ToIntPtr(GCHandle.Alloc(o));
    }

    static T FromHandle<T>(IntPtr h) where T : class
    {
        return h == IntPtr.Zero ? null : GCHandle.FromIntPtr(h).Target as T;
    }

    static void FreeHandle(IntPtr h)
    {
        if (h != IntPtr.Zero)
            GCHandle.FromIntPtr(h).Free();
    }

    static bool HasZ(ShapeType t) { return t == ShapeType.PointZ || t == ShapeType.PolyLineZ || t == ShapeType.PolygonZ || t == ShapeType.MultiPointZ || t == ShapeType.MultiPatch; }
    static bool HasM(ShapeType t) { return HasZ(t) || (int)t > 20 && (int)t < 30; }
    static bool HasParts(ShapeType t) { var b = (int)t % 10; return t == ShapeType.MultiPatch || b == 3 || b == 5; }
    static bool IsPoint(ShapeType t) { return (int)t % 10 == 1; }

    static int ReadBigInt(byte[] b, int at) { return (b[at] << 24) | (b[at + 1] << 16) | (b[at + 2] << 8) | b[at + 3]; }
    static void WriteBigInt(BinaryWriter w, int v) { w.Write((byte)(v >> 24)); w.Write((byte)(v >> 16)); w.Write((byte)(v >> 8)); w.Write((byte)v); }

    public static IntPtr SHPCreate(string path, ShapeType type)
    {
        var f = new ShpFile { Base = BaseName(path), Type = type, Dirty = true };
        try
        {
            WriteShp(f);
        }
        catch (Exception e) when (e is IOException || e is UnauthorizedAccessException)
        {
            return IntPtr.Zero;
        }
        return ToHandle(f);
    }

    /// <summary>
    /// The access string is ignored in this stub, unlike shapelib, which opens the files read-only
    /// or for update according to it; here writes to any opened handle succeed and SHPClose
    /// rewrites both files.
    /// </summary>
    public static IntPtr SHPOpen(string path, string access)
    {
        var f = new ShpFile { Base = BaseName(path) };
        try
        {
            var shp = File.ReadAllBytes(f.Base + ".shp");
            var shx = File.ReadAllBytes(f.Base + ".shx");
            if (shp.Length < 100 || shx.Length < 100 || ReadBigInt(shp, 0) != 9994)
                return IntPtr.Zero;
            f.Type = (ShapeType)BitConverter.ToInt32(shp, 32);
            double[] box = new double[8];
            for (int i = 0; i < 8; i++)
                box[i] = BitConverter.ToDouble(shp, 36 + 8 * i);
            // Header order is Xmin, Ymin, Xmax, Ymax, Zmin, Zmax, Mmin, Mmax.
            f.Min[0] = box[0]; f.Min[1] = box[1]; f.Max[0] = box[2]; f.Max[1] = box[3];
            f.Min[2] = box[4]; f.Max[2] = box[5]; f.Min[3] = box[6]; f.Max[3] = box[7];
            for (int at = 100; at + 8 <= shx.Length; at += 8)
            {
                int offset = ReadBigInt(shx, at) * 2, length = ReadBigInt(shx, at + 4) * 2;
                if (offset + 8 + length > shp.Length)
                    return IntPtr.Zero;
                var rec = new byte[length];
                Array.Copy(shp, offset + 8, rec, 0, length);
                f.Records.Add(rec);
            }
            f.HasBounds = f.Records.Count > 0;
        }
        catch (Exception e) when (e is IOException || e is UnauthorizedAccessException)
        {
            return IntPtr.Zero;
        }
        return ToHandle(f);
    }

    /// <summary>
    /// Null bound arrays make Array.Copy throw in this stub, unlike shapelib, whose SHPGetInfo
    /// skips any output pointer that is null.
    /// </summary>
    public static void SHPGetInfo(IntPtr hSHP, ref int pnEntities, ref ShapeType pshpType, double[] adfMinBound, double[] adfMaxBound)
    {
        var f = FromHandle<ShpFile>(hSHP);
        if (f == null)
            return;
        pnEntities = f.Records.Count;
        pshpType = f.Type;
        Array.Copy(f.Min, adfMinBound, 4);
        Array.Copy(f.Max, adfMaxBound, 4);
    }

    public static void SHPClose(IntPtr hSHP)
    {
        var f = FromHandle<ShpFile>(hSHP);
        if (f == null)
            return;
        if (f.Dirty)
            WriteShp(f);
        FreeHandle(hSHP);
    }

    static void WriteShp(ShpFile f)
    {
        using (var shp = new BinaryWriter(File.Create(f.Base + ".shp")))
        using (var shx = new BinaryWriter(File.Create(f.Base + ".shx")))
        {
            int words = 50;
            foreach (var r in f.Records)
                words += 4 + r.Length / 2;
            WriteHeader(shp, f, words);
            WriteHeader(shx, f, 50 + 4 * f.Records.Count);
            int offset = 50;
            for (int i = 0; i < f.Records.Count; i++)
            {
                var r = f.Records[i];
                WriteBigInt(shx, offset);
                WriteBigInt(shx, r.Length / 2);
                WriteBigInt(shp, i + 1);
                WriteBigInt(shp, r.Length / 2);
                shp.Write(r);
                offset += 4 + r.Length / 2;
            }
        }
        f.Dirty = false;
    }

    static void WriteHeader(BinaryWriter w, ShpFile f, int lengthInWords)
    {
        WriteBigInt(w, 9994);
        w.Write(new byte[20]);
        WriteBigInt(w, lengthInWords);
        w.Write(1000);
        w.Write((int)f.Type);
        foreach (var v in new[] { f.Min[0], f.Min[1], f.Max[0], f.Max[1], f.Min[2], f.Max[2], f.Min[3], f.Max[3] })
            w.Write(v);
    }

    public static IntPtr SHPCreateObject(ShapeType shpType, int nShapeId, int nParts, int[] panPartStart, PartType[] paPartType,
        int nVertices, double[] adfX, double[] adfY, double[] adfZ, double[] adfM)
    {
        if (nVertices < 0 || nVertices > 0 && (adfX == null || adfY == null || adfX.Length < nVertices || adfY.Length < nVertices))
            return IntPtr.Zero;
        var o = new SHPObject { shpType = shpType, nShapeId = nShapeId, nVertices = nVertices };
        var parts = new int[0];
        var types = new int[0];
        if (HasParts(shpType) && nVertices > 0)
        {
            // A shape without a part list is one part starting at the first vertex.
            parts = nParts > 0 && panPartStart != null ? (int[])panPartStart.Clone() : new[] { 0 };
            types = new int[parts.Length];
            for (int i = 0; i < types.Length; i++)
                types[i] = paPartType != null && i < paPartType.Length ? (int)paPartType[i] : (int)PartType.Ring;
        }
        o.nParts = parts.Length;
        var z = Fill(adfZ, nVertices);
        var m = Fill(adfM, nVertices);
        SetBounds(o, adfX, adfY, z, m);
        o.paPartStart = Alloc(parts);
        o.paPartType = Alloc(types);
        o.padfX = Alloc(Fill(adfX, nVertices));
        o.padfY = Alloc(Fill(adfY, nVertices));
        o.padfZ = Alloc(z);
        o.padfM = Alloc(m);
        var ptr = Marshal.AllocHGlobal(Marshal.SizeOf<SHPObject>());
        Marshal.StructureToPtr(o, ptr, false);
        return ptr;
    }

    public static IntPtr SHPCreateObject(int shpType, int nShapeId, int nParts, int[] panPartStart, PartType[] paPartType,
        int nVertices, double[] adfX, double[] adfY, double[] adfZ, double[] adfM)
    {
        return SHPCreateObject((ShapeType)shpType, nShapeId, nParts, panPartStart, paPartType, nVertices, adfX, adfY, adfZ, adfM);
    }

    public static void SHPDestroyObject(IntPtr psObject)
    {
        if (psObject == IntPtr.Zero)
            return;
        var o = Marshal.PtrToStructure<SHPObject>(psObject);
        foreach (var p in new[] { o.paPartStart, o.paPartType, o.padfX, o.padfY, o.padfZ, o.padfM })
            Marshal.FreeHGlobal(p);
        Marshal.FreeHGlobal(psObject);
    }

    static double[] Fill(double[] values, int n)
    {
        var r = new double[n];
        if (values != null)
            Array.Copy(values, r, Math.Min(n, values.Length));
        return r;
    }

    /// <summary>Unmanaged copy of an array; never a null pointer, so copying zero elements out works.</summary>
    static IntPtr Alloc(double[] a)
    {
        var p = Marshal.AllocHGlobal(Math.Max(1, a.Length) * sizeof(double));
        Marshal.Copy(a, 0, p, a.Length);
        return p;
    }

    static IntPtr Alloc(int[] a)
    {
        var p = Marshal.AllocHGlobal(Math.Max(1, a.Length) * sizeof(int));
        Marshal.Copy(a, 0, p, a.Length);
        return p;
    }

    static void SetBounds(SHPObject o, double[] x, double[] y, double[] z, double[] m)
    {
        if (o.nVertices == 0)
            return;
        o.dfXMin = o.dfXMax = x[0]; o.dfYMin = o.dfYMax = y[0];
        o.dfZMin = o.dfZMax = z[0]; o.dfMMin = o.dfMMax = m[0];
        for (int i = 1; i < o.nVertices; i++)
        {
            o.dfXMin = Math.Min(o.dfXMin, x[i]); o.dfXMax = Math.Max(o.dfXMax, x[i]);
            o.dfYMin = Math.Min(o.dfYMin, y[i]); o.dfYMax = Math.Max(o.dfYMax, y[i]);
            o.dfZMin = Math.Min(o.dfZMin, z[i]); o.dfZMax = Math.Max(o.dfZMax, z[i]);
            o.dfMMin = Math.Min(o.dfMMin, m[i]); o.dfMMax = Math.Max(o.dfMMax, m[i]);
        }
    }

    /// <summary>
    /// Writes a shape: -1 appends it, an existing index replaces that record. Returns the shape's index,
    /// or -1 when the handle, the object or its type does not fit the file.
    /// </summary>
    public static int SHPWriteObject(IntPtr hSHP, int iShape, IntPtr psObject)
    {
        var f = FromHandle<ShpFile>(hSHP);
        if (f == null || psObject == IntPtr.Zero || iShape < -1 || iShape >= f.Records.Count)
            return -1;
        var o = Marshal.PtrToStructure<SHPObject>(psObject);
        if (o.shpType != f.Type && o.shpType != ShapeType.NullShape)
            return -1;
        var x = Copy(o.padfX, o.nVertices); var y = Copy(o.padfY, o.nVertices);
        var z = Copy(o.padfZ, o.nVertices); var m = Copy(o.padfM, o.nVertices);
        var parts = new int[o.nParts]; var types = new int[o.nParts];
        if (o.nParts > 0)
        {
            Marshal.Copy(o.paPartStart, parts, 0, o.nParts);
            Marshal.Copy(o.paPartType, types, 0, o.nParts);
        }
        var ms = new MemoryStream();
        var w = new BinaryWriter(ms);
        var t = o.nVertices == 0 ? ShapeType.NullShape : o.shpType;
        w.Write((int)t);
        if (IsPoint(t))
        {
            w.Write(x[0]); w.Write(y[0]);
            if (HasZ(t)) w.Write(z[0]);
            if (HasM(t)) w.Write(m[0]);
        }
        else if (t != ShapeType.NullShape)
        {
            w.Write(o.dfXMin); w.Write(o.dfYMin); w.Write(o.dfXMax); w.Write(o.dfYMax);
            if (HasParts(t)) w.Write(o.nParts);
            w.Write(o.nVertices);
            foreach (var p in parts) w.Write(p);
            if (t == ShapeType.MultiPatch) foreach (var p in types) w.Write(p);
            for (int i = 0; i < o.nVertices; i++) { w.Write(x[i]); w.Write(y[i]); }
            if (HasZ(t)) { w.Write(o.dfZMin); w.Write(o.dfZMax); foreach (var v in z) w.Write(v); }
            if (HasM(t)) { w.Write(o.dfMMin); w.Write(o.dfMMax); foreach (var v in m) w.Write(v); }
        }
        w.Flush();
        if (iShape == -1)
        {
            f.Records.Add(ms.ToArray());
            iShape = f.Records.Count - 1;
        }
        else
            f.Records[iShape] = ms.ToArray();
        if (t != ShapeType.NullShape)
            Extend(f, o);
        f.Dirty = true;
        return iShape;
    }

    static void Extend(ShpFile f, SHPObject o)
    {
        var lo = new[] { o.dfXMin, o.dfYMin, o.dfZMin, o.dfMMin };
        var hi = new[] { o.dfXMax, o.dfYMax, o.dfZMax, o.dfMMax };
        for (int i = 0; i < 4; i++)
        {
            f.Min[i] = f.HasBounds ? Math.Min(f.Min[i], lo[i]) : lo[i];
            f.Max[i] = f.HasBounds ? Math.Max(f.Max[i], hi[i]) : hi[i];
        }
        f.HasBounds = true;
    }

    static double[] Copy(IntPtr p, int n)
    {
        var r = new double[Math.Max(1, n)];
        if (n > 0)
            Marshal.Copy(p, r, 0, n);
        return r;
    }

    /// <summary>Reads shape iShape into a new unmanaged object (free it with SHPDestroyObject); null pointer when out of range.</summary>
    public static IntPtr SHPReadObject(IntPtr hSHP, int iShape)
    {
        var f = FromHandle<ShpFile>(hSHP);
        if (f == null || iShape < 0 || iShape >= f.Records.Count)
            return IntPtr.Zero;
        var r = new BinaryReader(new MemoryStream(f.Records[iShape]));
        var t = (ShapeType)r.ReadInt32();
        int nParts = 0, n = 0;
        int[] parts = null;
        PartType[] types = null;
        double[] x = null, y = null, z = null, m = null;
        if (IsPoint(t))
        {
            n = 1;
            x = new[] { r.ReadDouble() }; y = new[] { r.ReadDouble() };
            if (HasZ(t)) z = new[] { r.ReadDouble() };
            if (HasM(t) && r.BaseStream.Position + 8 <= r.BaseStream.Length) m = new[] { r.ReadDouble() };
        }
        else if (t != ShapeType.NullShape)
        {
            r.BaseStream.Seek(32, SeekOrigin.Current);
            if (HasParts(t)) nParts = r.ReadInt32();
            n = r.ReadInt32();
            parts = new int[nParts];
            for (int i = 0; i < nParts; i++) parts[i] = r.ReadInt32();
            types = new PartType[nParts];
            if (t == ShapeType.MultiPatch) for (int i = 0; i < nParts; i++) types[i] = (PartType)r.ReadInt32();
            x = new double[n]; y = new double[n];
            for (int i = 0; i < n; i++) { x[i] = r.ReadDouble(); y[i] = r.ReadDouble(); }
            if (HasZ(t)) z = ReadRange(r, n);
            // The measures are optional in Z shapes.
            if (HasM(t) && r.BaseStream.Position + 16 + 8 * n <= r.BaseStream.Length) m = ReadRange(r, n);
        }
        return SHPCreateObject(t, iShape, nParts, parts, types, n, x, y, z, m);
    }

    static double[] ReadRange(BinaryReader r, int n)
    {
        r.ReadDouble();
        r.ReadDouble();
        var v = new double[n];
        for (int i = 0; i < n; i++) v[i] = r.ReadDouble();
        return v;
    }
}
