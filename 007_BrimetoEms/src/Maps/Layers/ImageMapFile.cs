/*
 * Holds four control points that pair image pixel positions (PX, PY) with longitude and latitude
 * (PLon, PLat), parsed from and written back to a line-based text form. The parsing constructor
 * expects exactly eight non-empty lines. Each line must have four comma-separated fields: a
 * prefix, an index from 1 to 4, and two invariant-culture numbers. ToString writes the same
 * format, so its output can be parsed again.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Text;
using Brimeto.Ems.Cross;

namespace Brimeto.Ems.Maps.Layers
{
    [Code(Developers.Melsatix)]
    public class ImageMapFile
    {
        /// <summary>
        /// Creates zero-filled arrays of four entries each and marks the instance not valid.
        /// </summary>
        public ImageMapFile()
        {
            this.PX = new double[4];
            this.PY = new double[4];
            this.PLon = new double[4];
            this.PLat = new double[4];
            this.Valid = false;
        }

        public ImageMapFile(string content)
            : this()
        {
            // Null or empty content is rejected before any parsing.
            Requires.NotNullOrEmpty(content, "content");

            Valid = true;
            // Lines are split on the platform newline sequence and blank lines are dropped before
            // the count check, so any count other than eight marks the file invalid.
            var tokens = content.Split(new[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries);
            if (tokens.Length == 8)
            {
                foreach (var item in tokens)
                {
                    int idx;
                    double x, y;
                    var token = item.Split(new[] { ',' });
                    // A line whose fields do not match this shape is skipped and leaves Valid
                    // unchanged. For example, "MMPXY,2,10.5,20" gives idx 2, so PX[1] = 10.5 and
                    // PY[1] = 20. A repeated index overwrites the earlier values.
                    if (token.Length == 4 &&
                        int.TryParse(token[1], System.Globalization.NumberStyles.Integer, System.Globalization.CultureInfo.InvariantCulture, out idx) && idx <= 4 && idx > 0 &&
                        double.TryParse(token[2], System.Globalization.NumberStyles.Number, System.Globalization.CultureInfo.InvariantCulture, out x) &&
                        double.TryParse(token[3], System.Globalization.NumberStyles.Number, System.Globalization.CultureInfo.InvariantCulture, out y))
                    {
                        if (item.StartsWith("MMPXY"))
                        {
                            this.PX[idx - 1] = x;
                            this.PY[idx - 1] = y;
                        }
                        else if (item.StartsWith("MMPLL"))
                        {
                            this.PLon[idx - 1] = x;
                            this.PLat[idx - 1] = y;
                        }
                        else
                        {
                            // A well-formed line with an unknown prefix marks the file invalid and
                            // stops parsing the remaining lines.
                            Valid = false;
                            break;
                        }
                    }
                }
            }
            else
            {
                Valid = false;
            }
        }


        public readonly double[] PX;
        public readonly double[] PY;
        public readonly double[] PLon;
        public readonly double[] PLat;
        public readonly bool Valid;

        public override string ToString()
        {
            var stringBuilder = new StringBuilder();

            for (int i = 0; i < 4; i++)
            {
                // Indices are written 1-based with invariant culture, mirroring the parser.
                // AppendLine ends each line with the platform newline, which the parser splits on.
                stringBuilder.AppendLine(string.Format(System.Globalization.CultureInfo.InvariantCulture, "MMPXY,{0},{1},{2}", i + 1, PX[i], PY[i]));
            }

            for (int i = 0; i < 4; i++)
            {
                stringBuilder.AppendLine(string.Format(System.Globalization.CultureInfo.InvariantCulture, "MMPLL,{0},{1},{2}", i + 1, PLon[i], PLat[i]));
            }

            return stringBuilder.ToString();
        }
    }
}
