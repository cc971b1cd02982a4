/*
 * Adds ParseBinaryStream to three camera variables: a colour offset with red, green and blue
 * values, and two three-by-three matrices. Each method fills its private fields through
 * Globals.UnPack in a fixed sequence and sets Parsed to Complete after the last read.
 */
using System.IO;
using Brimeto.Types;

namespace CameraDriver
{
    // Reading side of the camera variables whose files hold only the writing side. Each reads
    // its fields in the order ToBinaryStream writes them; a read that throws leaves it Failed.

    partial class ColorOffsetVariable6951
    {
        public override void ParseBinaryStream(BinaryReader reader, int count)
        {
            // The offsets are read red, then green, then blue; a stream that wrote them in another
            // order would put each value in the wrong channel.
            Parsed = ParsedStatus.Failed;
            Globals.UnPack(reader, out this.redOffset);
            Globals.UnPack(reader, out this.greenOffset);
            Globals.UnPack(reader, out this.blueOffset);
            Parsed = ParsedStatus.Complete;
        }
    }

    internal partial class Matrix3x3Variable
    {
        public override void ParseBinaryStream(BinaryReader reader, int count)
        {
            Parsed = ParsedStatus.Failed;
            // Cells are read row by row: the first three values fill row 1, so the fourth value
            // read goes to _Cell21 and the ninth to _Cell33.
            Globals.UnPack(reader, out this._Cell11);
            Globals.UnPack(reader, out this._Cell12);
            Globals.UnPack(reader, out this._Cell13);
            Globals.UnPack(reader, out this._Cell21);
            Globals.UnPack(reader, out this._Cell22);
            Globals.UnPack(reader, out this._Cell23);
            Globals.UnPack(reader, out this._Cell31);
            Globals.UnPack(reader, out this._Cell32);
            Globals.UnPack(reader, out this._Cell33);
            Parsed = ParsedStatus.Complete;
        }
    }

    internal partial class SecondMatrixVariable
    {
        public override void ParseBinaryStream(BinaryReader reader, int count)
        {
            Parsed = ParsedStatus.Failed;
            // The same row-by-row order under different field names: element11 to element13, then
            // element21 to element23, then row 3, nine reads in all.
            Globals.UnPack(reader, out this.element11);
            Globals.UnPack(reader, out this.element12);
            Globals.UnPack(reader, out this.element13);
            Globals.UnPack(reader, out this.element21);
            Globals.UnPack(reader, out this.element22);
            Globals.UnPack(reader, out this.element23);
            Globals.UnPack(reader, out this.element31);
            Globals.UnPack(reader, out this.element32);
            Globals.UnPack(reader, out this.element33);
            Parsed = ParsedStatus.Complete;
        }
    }
}
