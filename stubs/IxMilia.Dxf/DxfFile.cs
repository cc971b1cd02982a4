// Stand-in for IxMilia.Dxf's DxfFile, DxfHeader, DxfAcadVersion, DxfPoint and DxfBlockRecord (the library
// is not served by NuGet). Reads and writes DXF text: group-code/value pairs in the sections HEADER
// ($ACADVER), TABLES (BLOCK_RECORD, from R13 on), BLOCKS and ENTITIES, ended by EOF.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using IxMilia.Dxf.Blocks;
using IxMilia.Dxf.Entities;

namespace IxMilia.Dxf
{
    /// <summary>AutoCAD drawing versions, numbered so that R9 = 9 ... R12 = 12, R13 = 13, R14 = 14.</summary>
    public enum DxfAcadVersion
    {
        Version_1_0, Version_1_2, Version_1_40, Version_2_05, Version_2_10, Version_2_21, Version_2_22,
        Version_2_5, Version_2_6, R9, R10, R11, R12, R13, R14, R2000, R2004, R2007, R2010, R2013,
    }

    public class DxfHeader
    {
        /// <summary>$ACADVER codes, indexed by DxfAcadVersion (R11 and R12 share AC1009).</summary>
        internal static readonly string[] AcadVer =
        {
            "MC0.0", "AC1.2", "AC1.40", "AC1.50", "AC2.10", "AC2.21", "AC2.22", "AC1002", "AC1003", "AC1004",
            "AC1006", "AC1009", "AC1009", "AC1012", "AC1014", "AC1015", "AC1018", "AC1021", "AC1024", "AC1027",
        };

        public DxfAcadVersion Version { get; set; } = DxfAcadVersion.R12;
    }

    public struct DxfPoint
    {
        public DxfPoint(double x, double y, double z)
        {
            X = x;
            Y = y;
            Z = z;
        }

        public double X { get; set; }
        public double Y { get; set; }
        public double Z { get; set; }

        /// <summary>This point with one coordinate read from a pair: offset 0, 10 or 20 from the point's code.</summary>
        internal DxfPoint With(int offset, string value)
        {
            double d = DxfReader.Double(value);
            return offset == 0 ? new DxfPoint(d, Y, Z) : offset == 10 ? new DxfPoint(X, d, Z) : new DxfPoint(X, Y, d);
        }
    }

    public class DxfBlockRecord
    {
        public DxfBlockRecord(string name)
        {
            Name = name;
        }

        public string Name { get; set; }
    }

    public class DxfFile
    {
        public DxfHeader Header { get; } = new DxfHeader();
        public List<DxfEntity> Entities { get; } = new List<DxfEntity>();
        public List<DxfBlock> Blocks { get; } = new List<DxfBlock>();
        public List<DxfBlockRecord> BlockRecords { get; } = new List<DxfBlockRecord>();

        /// <summary>Reads an ASCII DXF. Entity kinds other than the known ones are skipped.</summary>
        public static DxfFile Load(Stream stream)
        {
            var file = new DxfFile();
            var r = new DxfReader(stream);
            while (!r.AtEnd && !r.Is(0, "EOF"))
            {
                if (!r.Is(0, "SECTION"))
                {
                    r.Next();
                    continue;
                }
                r.Next();
                string section = r.Code == 2 ? r.Value : "";
                r.Next();
                switch (section)
                {
                    case "HEADER":
                        for (; !r.AtEnd && !r.Is(0, "ENDSEC"); r.Next())
                        {
                            if (r.Is(9, "$ACADVER"))
                            {
                                r.Next();
                                int v = Array.LastIndexOf(DxfHeader.AcadVer, r.Value.Trim());
                                if (v >= 0)
                                    file.Header.Version = (DxfAcadVersion)v;
                            }
                        }
                        break;
                    case "TABLES":
                        while (!r.AtEnd && !r.Is(0, "ENDSEC"))
                        {
                            if (r.Is(0, "BLOCK_RECORD"))
                            {
                                var record = new DxfBlockRecord(null);
                                r.ReadObject((code, value) => { if (code == 2) record.Name = value; });
                                file.BlockRecords.Add(record);
                            }
                            else
                                r.Next();
                        }
                        break;
                    case "BLOCKS":
                        while (!r.AtEnd && !r.Is(0, "ENDSEC"))
                        {
                            if (r.Is(0, "BLOCK"))
                            {
                                var block = new DxfBlock();
                                r.ReadObject(block.Apply);
                                r.ReadEntities(block.Entities, "ENDBLK");
                                file.Blocks.Add(block);
                            }
                            else
                                r.Next();
                        }
                        break;
                    case "ENTITIES":
                        r.ReadEntities(file.Entities, "ENDSEC");
                        break;
                }
                while (!r.AtEnd && !r.Is(0, "ENDSEC"))
                    r.Next();
            }
            return file;
        }

        /// <summary>
        /// Writes the file as DXF text in UTF-8 and leaves the stream open. From R13 on, entities carry
        /// handles and subclass markers, and normalize adds a block record for each block that has none.
        /// </summary>
        public void Save(Stream stream, bool normalize = false)
        {
            var w = new DxfWriter(Header.Version >= DxfAcadVersion.R13);
            if (w.Modern && normalize)
            {
                foreach (var block in Blocks)
                {
                    if (!BlockRecords.Exists(b => b.Name == block.Name))
                        BlockRecords.Add(new DxfBlockRecord(block.Name));
                }
            }
            if (w.Modern)
            {
                w.Section("TABLES");
                w.Pair(0, "TABLE");
                w.Pair(2, "BLOCK_RECORD");
                w.Handle();
                w.Sub("AcDbSymbolTable");
                w.Pair(70, BlockRecords.Count);
                foreach (var record in BlockRecords)
                {
                    w.Pair(0, "BLOCK_RECORD");
                    w.Handle();
                    w.Sub("AcDbSymbolTableRecord");
                    w.Sub("AcDbBlockTableRecord");
                    w.Pair(2, record.Name);
                }
                w.Pair(0, "ENDTAB");
                w.Pair(0, "ENDSEC");
            }
            w.Section("BLOCKS");
            foreach (var block in Blocks)
                block.Write(w);
            w.Pair(0, "ENDSEC");
            w.Section("ENTITIES");
            foreach (var entity in Entities)
                entity.Write(w);
            w.Pair(0, "ENDSEC");
            w.Pair(0, "EOF");

            // The header comes last to be written because $HANDSEED must exceed every handle given out.
            var head = new DxfWriter(w.Modern);
            head.Section("HEADER");
            head.Pair(9, "$ACADVER");
            head.Pair(1, DxfHeader.AcadVer[(int)Header.Version]);
            if (w.Modern)
            {
                head.Pair(9, "$HANDSEED");
                head.Pair(5, w.NextHandle.ToString("X"));
            }
            head.Pair(0, "ENDSEC");
            using (var sw = new StreamWriter(stream, new UTF8Encoding(false), 4096, leaveOpen: true))
            {
                sw.Write(head.Text);
                sw.Write(w.Text);
            }
        }
    }

    /// <summary>Walks the group-code/value pairs of a DXF text.</summary>
    internal sealed class DxfReader
    {
        private readonly List<KeyValuePair<int, string>> pairs = new List<KeyValuePair<int, string>>();
        private int pos;

        public DxfReader(Stream stream)
        {
            using (var reader = new StreamReader(stream, Encoding.UTF8, true, 4096, leaveOpen: true))
            {
                string code;
                while ((code = reader.ReadLine()) != null)
                {
                    if (code.Trim().Length == 0)
                        continue;
                    string value = reader.ReadLine() ?? "";
                    pairs.Add(new KeyValuePair<int, string>(int.Parse(code.Trim(), CultureInfo.InvariantCulture), value.Trim()));
                }
            }
        }

        public bool AtEnd => pos >= pairs.Count;
        public int Code => pairs[pos].Key;
        public string Value => pairs[pos].Value;
        public void Next() => pos++;
        public bool Is(int code, string value) => !AtEnd && Code == code && Value == value;

        public static double Double(string value) => double.Parse(value, NumberStyles.Float, CultureInfo.InvariantCulture);
        public static int Int(string value) => int.Parse(value, NumberStyles.Integer, CultureInfo.InvariantCulture);

        /// <summary>Skips the (0, type) pair and hands every pair up to the next code 0 to apply.</summary>
        public void ReadObject(Action<int, string> apply)
        {
            for (pos++; !AtEnd && Code != 0; pos++)
                apply(Code, Value);
        }

        /// <summary>
        /// Reads entities up to (0, end) and consumes that pair with its own pairs. VERTEX or ATTRIB
        /// entities that follow a POLYLINE or INSERT belong to it, up to the SEQEND that closes them.
        /// </summary>
        public void ReadEntities(List<DxfEntity> into, string end)
        {
            while (!AtEnd && !Is(0, end) && !Is(0, "ENDSEC"))
            {
                DxfEntity entity = DxfEntity.Create(Value);
                if (entity == null)
                {
                    ReadObject((code, value) => { });
                    continue;
                }
                ReadObject(entity.Apply);
                while (!AtEnd && entity.ReadChild(this))
                {
                }
                if (Is(0, "SEQEND"))
                    ReadObject((code, value) => { });
                into.Add(entity);
            }
            if (Is(0, end) && end != "ENDSEC")
                ReadObject((code, value) => { });
        }
    }

    /// <summary>Builds DXF text: right-aligned group codes, invariant-culture values, CRLF line ends.</summary>
    internal sealed class DxfWriter
    {
        private readonly StringBuilder text = new StringBuilder();

        public DxfWriter(bool modern)
        {
            Modern = modern;
        }

        /// <summary>R13 and later: handles (code 5) and subclass markers (code 100).</summary>
        public bool Modern { get; }
        public int NextHandle { get; private set; } = 0x20;
        public string Text => text.ToString();

        public void Pair(int code, string value) => text.Append(code.ToString(CultureInfo.InvariantCulture).PadLeft(3)).Append("\r\n").Append(value).Append("\r\n");
        public void Pair(int code, int value) => Pair(code, value.ToString(CultureInfo.InvariantCulture));
        public void Pair(int code, double value) => Pair(code, value.ToString("R", CultureInfo.InvariantCulture));

        public void Point(int code, DxfPoint p)
        {
            Pair(code, p.X);
            Pair(code + 10, p.Y);
            Pair(code + 20, p.Z);
        }

        public void Section(string name)
        {
            Pair(0, "SECTION");
            Pair(2, name);
        }

        public void Handle()
        {
            if (Modern)
                Pair(5, (NextHandle++).ToString("X"));
        }

        public void Sub(string marker)
        {
            if (Modern)
                Pair(100, marker);
        }

        /// <summary>Starts an entity on layer 0, with its handle and the AcDbEntity marker from R13 on.</summary>
        public void Entity(string type, string marker = null)
        {
            Pair(0, type);
            Handle();
            Sub("AcDbEntity");
            Pair(8, "0");
            if (marker != null)
                Sub(marker);
        }
    }
}
