/*
 * Reads, compares, builds and writes a binary transformation data file made of a fixed-layout
 * header followed by optional grid row records. LoadFile parses raw bytes into the header field
 * and a sorted linked list of RtdGrid objects, then checks that the file name rebuilt from the
 * header equals the name on disk. LoadFromDatum goes the other way: it resets the object and
 * copies DatumRtcmParameters and DatumRtcmGridResiduals into the header and grids through
 * IsDifferentParams and IsGridChanged, both of which can also run in compare-only mode. WriteFile
 * then serialises the header and each grid to a file named by fileName. Init must run before any
 * other member is used, and the constructor calls it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Brimeto.Ems.Definition;

namespace Brimeto.Ems.IoImpl.Rtd
{
    /// <summary>
    /// Transformation Data File
    /// </summary>
    public class RtdFile
    {
        /// <summary>
        /// Calls Init so the header arrays and the grid list exist before any other member touches
        /// them; the serialisers, GetGrid and AddGrid would otherwise throw on null arrays or a
        /// null list.
        /// </summary>
        public RtdFile()
        {
            this.Init();
        }

        /// <summary>
        /// Resets the object to an empty, unloaded state: a fresh header with version 1, the
        /// identifier text, zero-filled fixed-size byte arrays and an empty grid list. The array
        /// sizes 21, 10, 32, 32 and 23 match the slices ConvertBytesToRtdHeader reads and
        /// ConvertRtdHeaderToBytes writes, so changing one size means changing all three places.
        /// fileName is not touched here and keeps whatever value it had before.
        /// </summary>
        public void Init()
        {
            this.Loaded = false;

            string rtdId = "RTCM Trafo Data File";
            byte[] rtdIdBytes = System.Text.Encoding.UTF8.GetBytes(rtdId);
            this.header = new RtdHeader();
            this.header.identifier = new byte[21]; // start clean, default bytes to nulls
            // Copies at most 21 bytes; the 20-character text leaves the last byte zero, and a
            // longer text would be cut off rather than overflow the field.
            Array.Copy(rtdIdBytes, this.header.identifier, Math.Min(this.header.identifier.Length, rtdIdBytes.Length));
            this.header.version = 1;
            this.header._res0 = new byte[10];
            this.header.sourceEllipsoid = new byte[32];
            this.header.targetEllipsoid = new byte[32];
            this.header.residuals._res1 = new byte[23];

            // A new list discards every grid from a previous load, so GetGrid returns null for all
            // numbers until AddGrid runs again.
            this.grids = new LinkedList<RtdGrid>();
        }

        /// <summary>
        /// Loads a file from disk and accepts it only if its on-disk name equals, ignoring case,
        /// the name MakeFilenameFromParams rebuilds from the parsed header using the same hacked
        /// flag. A renamed file therefore fails even when its bytes parse correctly. On a name
        /// mismatch or parse failure Init resets the header and grids; an exception is swallowed.
        /// fileName and Loaded are set only on success, and the method returns false in every other
        /// case.
        /// </summary>
        public bool LoadFile(string fileFullName, bool hacked)
        {
            try
            {
                bool status = false;

                // The whole file is read into memory; File.ReadAllBytes throws if the file is
                // missing or unreadable, and the catch below turns that into a false result.
                using (MemoryStream memoryStream = new MemoryStream(File.ReadAllBytes(fileFullName)))
                {
                    if (memoryStream == null)
                    {
                        return false;
                    }

                    // Fills a header-sized buffer from the stream; the parsing below works on a
                    // second full read of the file rather than on this buffer.
                    byte[] bytesInHeader = new byte[System.Runtime.InteropServices.Marshal.SizeOf(typeof(RtdHeaderEx))];
                    memoryStream.Read(bytesInHeader, 0, bytesInHeader.Length);

                    byte[] fileContents = File.ReadAllBytes(fileFullName);

                    // Parses header and grids; status is false if the byte count is shorter than
                    // one header or the grid records are malformed.
                    status = this.LoadFile(fileContents);
                    // The header's own fields decide the expected name, so a file only loads under
                    // the name it would be written with. A null or blank result, from a valid area
                    // below MISSING_LIMIT or an exception while building, also rejects the file.
                    string targetFilenameFromHeader = this.MakeFilenameFromParams(this.header, hacked);
                    if (string.IsNullOrWhiteSpace(targetFilenameFromHeader))
                    {
                        status = false;
                    }
                    else if (string.Compare(targetFilenameFromHeader, Path.GetFileName(fileFullName), StringComparison.OrdinalIgnoreCase) != 0)
                    {
                        status = false;
                    }

                    if (status)
                    {
                        // Only the bare file name is kept; WriteFile later joins it to whatever
                        // directory it is given.
                        this.fileName = Path.GetFileName(fileFullName);
                        this.Loaded = true;
                        return true;
                    }
                    else
                    {
                        // Discards the partly parsed header and grids so a failed load leaves the
                        // object empty rather than half-filled; Loaded stays false.
                        this.Init();
                    }
                }
            }
            catch(Exception ex)
            {
                // The exception is swallowed here; callers only ever see false.
                ex.ToString();
            }

            // Reached after the reset on failure or after a caught exception.
            return false;

        }

        //
        // Loads RTD from file bytes into our internal RtdHeader and RtdGrid objects
        //
        public bool LoadFile(byte[] rtdfile)
        {
            // start clean
            this.Init();

            // The header size comes from the marshalled size of RtdHeaderEx, while
            // ConvertBytesToRtdHeader consumes 300 bytes field by field; the two must agree, or
            // grid data would be taken from the wrong offset or the header decode would run past
            // the buffer.
            int headerBytes = System.Runtime.InteropServices.Marshal.SizeOf(typeof(RtdHeaderEx));
            byte[] headerArray = new byte[headerBytes];
            // Init has already run above, so even a buffer rejected here for being shorter than
            // one header clears any earlier content.
            if (rtdfile.Length >= headerArray.Length)
            {
                Array.Copy(rtdfile, headerArray, headerArray.Length);

                // Replaces the header Init created, so every byte-array field now has the length
                // of the slice read from the file.
                this.header = this.ConvertBytesToRtdHeader(headerArray);

                // look for grid transforms
                if ((this.header.invTransformMsgs & 0x01) == 0x01)
                {
                    // Bit 0 of invTransformMsgs marks that grid records follow the header, and
                    // everything after the header goes to LoadGrids. When the bit is clear, any
                    // trailing bytes are ignored and the load succeeds with an empty grid list.
                    int gridBytes = rtdfile.Length - headerArray.Length;
                    // headerArray is reused as the grid buffer; if the data is exactly one header
                    // long, gridBytes is 0 and LoadGrids rejects the empty buffer, so a
                    // grid-flagged file must carry at least one record.
                    headerArray = new byte[gridBytes];
                    Array.Copy(rtdfile, headerBytes, headerArray, 0, gridBytes);

                    // A grid failure returns false with the header already parsed; the string
                    // overload then calls Init to clear it.
                    if (!this.LoadGrids(headerArray))
                    {
                        return false;
                    }
                }
            }
            else
            {
                return false;
            }

            // Loaded is not set by this overload; only the string overload and LoadFromDatum set
            // it.
            return true;
        }

        /// <summary>
        /// Decodes the header by copying fixed-width slices in sequence: 21 identifier bytes, a
        /// version byte, 10 reserved bytes, two 32-byte ellipsoid names, an Int32 message number,
        /// five indicator bytes, four valid-area doubles, seven transform doubles, three
        /// moloBadekas doubles, four axis doubles, two quality bytes and then the residuals block.
        /// The total is 300 bytes, and a shorter array makes Array.Copy throw. Multi-byte values go
        /// through BitConverter and so are read in the machine's byte order. The field order must
        /// stay identical to ConvertRtdHeaderToBytes.
        /// </summary>
        private RtdHeader ConvertBytesToRtdHeader(byte[] bytes)
        {
            RtdHeader header = new RtdHeader();

            int index = 0;

            // index advances by each slice length so it always points at the next field, and a new
            // array is allocated per field so the byte-array fields of the header never share
            // storage.
            byte[] data = new byte[21];
            Array.Copy(bytes, index, data, 0, data.Length);
            index += data.Length;
            header.identifier = data;

            data = new byte[1];
            Array.Copy(bytes, index, data, 0, data.Length);
            index += data.Length;
            header.version = data[0];

            data = new byte[10];
            Array.Copy(bytes, index, data, 0, data.Length);
            index += data.Length;
            header._res0 = data;

            data = new byte[32];
            Array.Copy(bytes, index, data, 0, data.Length);
            index += data.Length;
            header.sourceEllipsoid = data;

            data = new byte[32];
            Array.Copy(bytes, index, data, 0, data.Length);
            index += data.Length;
            header.targetEllipsoid = data;

            // The message number starts at offset 96, that is 21 + 1 + 10 + 32 + 32.
            data = new byte[4];
            Array.Copy(bytes, index, data, 0, data.Length);
            index += data.Length;
            header.messageNumber = BitConverter.ToInt32(data, 0); // Int32

            data = new byte[1];
            Array.Copy(bytes, index, data, 0, data.Length);
            index += data.Length;
            header.systemID = data[0];

            data = new byte[1];
            Array.Copy(bytes, index, data, 0, data.Length);
            index += data.Length;
            header.invTransformMsgs = data[0];

            data = new byte[1];
            Array.Copy(bytes, index, data, 0, data.Length);
            index += data.Length;
            header.plateNumber = data[0];

            data = new byte[1];
            Array.Copy(bytes, index, data, 0, data.Length);
            index += data.Length;
            header.compIndicator = data[0];

            data = new byte[1];
            Array.Copy(bytes, index, data, 0, data.Length);
            index += data.Length;
            header.heightIndicator = data[0];

            // The valid area starts at offset 105, after the four-byte message number and the five
            // indicator bytes.
            data = new byte[8];
            Array.Copy(bytes, index, data, 0, data.Length);
            index += data.Length;
            header.validAreaLatOrigin = BitConverter.ToDouble(data, 0); // double

            data = new byte[8];
            Array.Copy(bytes, index, data, 0, data.Length);
            index += data.Length;
            header.validAreaLonOrigin = BitConverter.ToDouble(data, 0); // double

            data = new byte[8];
            Array.Copy(bytes, index, data, 0, data.Length);
            index += data.Length;
            header.validAreaLatExtents = BitConverter.ToDouble(data, 0); // double

            data = new byte[8];
            Array.Copy(bytes, index, data, 0, data.Length);
            index += data.Length;
            header.validAreaLonExtents = BitConverter.ToDouble(data, 0); // double

            data = new byte[8];
            Array.Copy(bytes, index, data, 0, data.Length);
            index += data.Length;
            header.dX = BitConverter.ToDouble(data, 0); // double

            data = new byte[8];
            Array.Copy(bytes, index, data, 0, data.Length);
            index += data.Length;
            header.dY = BitConverter.ToDouble(data, 0); // double

            data = new byte[8];
            Array.Copy(bytes, index, data, 0, data.Length);
            index += data.Length;
            header.dZ = BitConverter.ToDouble(data, 0); // double

            data = new byte[8];
            Array.Copy(bytes, index, data, 0, data.Length);
            index += data.Length;
            header.rX = BitConverter.ToDouble(data, 0); // double

            data = new byte[8];
            Array.Copy(bytes, index, data, 0, data.Length);
            index += data.Length;
            header.rY = BitConverter.ToDouble(data, 0); // double

            data = new byte[8];
            Array.Copy(bytes, index, data, 0, data.Length);
            index += data.Length;
            header.rZ = BitConverter.ToDouble(data, 0); // double

            data = new byte[8];
            Array.Copy(bytes, index, data, 0, data.Length);
            index += data.Length;
            header.SF = BitConverter.ToDouble(data, 0); // double

            data = new byte[8];
            Array.Copy(bytes, index, data, 0, data.Length);
            index += data.Length;
            header.moloBadekasX = BitConverter.ToDouble(data, 0); // double

            data = new byte[8];
            Array.Copy(bytes, index, data, 0, data.Length);
            index += data.Length;
            header.moloBadekasY = BitConverter.ToDouble(data, 0); // double

            data = new byte[8];
            Array.Copy(bytes, index, data, 0, data.Length);
            index += data.Length;
            header.moloBadekasZ = BitConverter.ToDouble(data, 0); // double

            data = new byte[8];
            Array.Copy(bytes, index, data, 0, data.Length);
            index += data.Length;
            header.sourceSemiMajorAxis = BitConverter.ToDouble(data, 0); // double

            data = new byte[8];
            Array.Copy(bytes, index, data, 0, data.Length);
            index += data.Length;
            header.sourceSemiMinorAxis = BitConverter.ToDouble(data, 0); // double

            data = new byte[8];
            Array.Copy(bytes, index, data, 0, data.Length);
            index += data.Length;
            header.targetSemiMajorAxis = BitConverter.ToDouble(data, 0); // double

            data = new byte[8];
            Array.Copy(bytes, index, data, 0, data.Length);
            index += data.Length;
            header.targetSemiMinorAxis = BitConverter.ToDouble(data, 0); // double

            data = new byte[1];
            Array.Copy(bytes, index, data, 0, data.Length);
            index += data.Length;
            header.horz7PQualityIndicator = data[0];

            data = new byte[1];
            Array.Copy(bytes, index, data, 0, data.Length);
            index += data.Length;
            header.vert7PQualityIndicator = data[0];

            // The residuals block begins at offset 251, after 32 bytes of valid area, 56 of
            // transform values, 24 of moloBadekas values, 32 of axes and the two quality bytes.
            data = new byte[1];
            Array.Copy(bytes, index, data, 0, data.Length);
            index += data.Length;
            header.residuals.horizontalShiftIndicator = data[0];

            data = new byte[1];
            Array.Copy(bytes, index, data, 0, data.Length);
            index += data.Length;
            header.residuals.verticalShiftIndicator = data[0];

            data = new byte[8];
            Array.Copy(bytes, index, data, 0, data.Length);
            index += data.Length;
            header.residuals.gridAreaLatSpacing = BitConverter.ToDouble(data, 0); // double

            data = new byte[8];
            Array.Copy(bytes, index, data, 0, data.Length);
            index += data.Length;
            header.residuals.gridAreaLonSpacing = BitConverter.ToDouble(data, 0); // double

            data = new byte[1];
            Array.Copy(bytes, index, data, 0, data.Length);
            index += data.Length;
            header.residuals.horzInterpolationMethod = data[0];

            data = new byte[1];
            Array.Copy(bytes, index, data, 0, data.Length);
            index += data.Length;
            header.residuals.vertInterpolationMethod = data[0];

            data = new byte[1];
            Array.Copy(bytes, index, data, 0, data.Length);
            index += data.Length;
            header.residuals.horzGridQualityIndicator = data[0];

            data = new byte[1];
            Array.Copy(bytes, index, data, 0, data.Length);
            index += data.Length;
            header.residuals.vertGridQualityIndicator = data[0];

            data = new byte[4];
            Array.Copy(bytes, index, data, 0, data.Length);
            index += data.Length;
            header.residuals.modifiedJulianDate = BitConverter.ToInt32(data, 0);

            // These last 23 reserved bytes occupy offsets 277 to 299, ending the 300-byte header.
            data = new byte[23];
            Array.Copy(bytes, index, data, 0, data.Length);
            index += data.Length;
            header.residuals._res1 = data;

            return header;
        }

        //
        // Compare Rtcm params non-hacked vs RTD contents
        //
        // does not compare origin and extents

        public bool CompareToParamsExceptOriginAndExtents(DatumRtcmParameters parms)
        {
            // Checks each field in turn and returns false at the first mismatch. Integer fields
            // must match exactly; shifts, axes and moloBadekas values must agree within 1e-8,
            // rotations within GEO_ANG_TOL and the scale factor within 1e-8. Ellipsoid names and
            // all residual fields are not examined either, only the fields listed below.
            if (this.header.messageNumber != parms.MessageNumber)
            {
                return false;
            }
            if (this.header.systemID != parms.SystemIDNumber)
            {
                return false;
            }
            if (this.header.invTransformMsgs != parms.InvolvedTransformationMessages)
            {
                return false;
            }
            if (this.header.plateNumber != parms.PlateNumber)
            {
                return false;
            }
            // The indicator parameters are cast to int so they compare with the stored byte value.
            if (this.header.compIndicator != (int)parms.ComputationIndicator)
            {
                return false;
            }
            if (this.header.heightIndicator != (int)parms.HeightIndicator)
            {
                return false;
            }
            // Differences rather than raw values go to the tolerance checks; a stored 0.123456789
            // against 0.1234567891 differs by 1e-10 and counts as equal.
            if (!this.IsZeroDistance((this.header.dX - parms.DX)))
            {
                return false;
            }
            if (!this.IsZeroDistance((this.header.dY - parms.DY)))
            {
                return false;
            }
            if (!this.IsZeroDistance((this.header.dZ - parms.DZ)))
            {
                return false;
            }
            // Rotations use the much tighter GEO_ANG_TOL of 24.2e-12: a difference of 1e-11
            // passes, 3e-11 fails.
            if (!this.IsZeroGeodeticAngle((this.header.rX - parms.RX)))
            {
                return false;
            }
            if (!this.IsZeroGeodeticAngle((this.header.rY - parms.RY)))
            {
                return false;
            }
            if (!this.IsZeroGeodeticAngle((this.header.rZ - parms.RZ)))
            {
                return false;
            }
            if (!this.CompareScaleFactor((this.header.SF - parms.SF)))
            {
                return false;
            }
            // The comparison is skipped when the parameter lies below MISSING_LIMIT and the stored
            // value is zero, so an absent value in the parameters matches a zero in the file;
            // every other pair must agree within 1e-8. The same rule is repeated for Y and Z.
            if (!(parms.MoloBadekasX < this.MISSING_LIMIT && this.IsZeroDistance(this.header.moloBadekasX)))
            {
                if (!this.IsZeroDistance((this.header.moloBadekasX - parms.MoloBadekasX)))
                {
                    return false;
                }
            }
            if (!(parms.MoloBadekasY < this.MISSING_LIMIT && this.IsZeroDistance(this.header.moloBadekasY)))
            {
                if (!this.IsZeroDistance((this.header.moloBadekasY - parms.MoloBadekasY)))
                {
                    return false;
                }
            }
            if (!(parms.MoloBadekasZ < this.MISSING_LIMIT && this.IsZeroDistance(this.header.moloBadekasZ)))
            {
                if (!this.IsZeroDistance((this.header.moloBadekasZ - parms.MoloBadekasZ)))
                {
                    return false;
                }
            }

            if (!this.IsZeroDistance((this.header.sourceSemiMajorAxis - parms.SourceSemiMajorAxis)))
            {
                return false;
            }
            if (!this.IsZeroDistance((this.header.sourceSemiMinorAxis - parms.SourceSemiMinorAxis)))
            {
                return false;
            }
            if (!this.IsZeroDistance((this.header.targetSemiMajorAxis - parms.TargetSemiMajorAxis)))
            {
                return false;
            }
            if (!this.IsZeroDistance((this.header.targetSemiMinorAxis - parms.TargetSemiMinorAxis)))
            {
                return false;
            }
            if (this.header.horz7PQualityIndicator != parms.Horz7PQualityIndicator)
            {
                return false;
            }
            if (this.header.vert7PQualityIndicator != parms.Vert7PQualityIndicator)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Each helper takes a difference and tests its magnitude against a strict bound, so a
        /// difference exactly equal to the bound counts as non-zero, and a NaN difference always
        /// fails because every comparison with NaN is false.
        /// </summary>
        private bool IsZeroGeodeticAngle(double x)
        {
            return Math.Abs(x) < GEO_ANG_TOL;
        }
        /// <summary>
        /// Uses the same 1e-8 bound as IsZeroDistance below.
        /// </summary>
        private bool CompareScaleFactor(double x)
        {
            return Math.Abs(x) < 0.00000001;
        }
        private bool IsZeroDistance(double x)
        {
            return Math.Abs(x) < 0.00000001;
        }


        //
        // Used for RTCM projections to create/update local (i.e. hacked) RTD file
        //
        public bool LoadFromDatum(
            DatumRtcmParameters datumRtcmParameters,
            DatumRtcmGridResiduals dataumRtcmGridResiduals)
        {
            // Rebuilds the object from parameters and residuals instead of from disk. Init clears
            // the header, the file name is computed first so an unusable valid area aborts early,
            // then IsDifferentParams copies the parameters into the header and, when bit 0 of
            // InvolvedTransformationMessages is set, IsGridChanged copies residual header fields
            // and node values. Null parameters, an unbuildable name, nothing to copy or an
            // exception all return false; Loaded becomes true only at the very end.
            try
            {
                if (datumRtcmParameters == null)
                {
                    return false;
                }

                // Init also clears Loaded, so IsDifferentParams below compares the names against
                // empty strings rather than against whatever the previous header held.
                this.Init();


                string targetFilenameFromHeader = this.MakeFilenameFromParams(datumRtcmParameters, dataumRtcmGridResiduals);
                if (string.IsNullOrWhiteSpace(targetFilenameFromHeader))
                {
                    return false;
                }
                // fileName is assigned before the copy steps, so it stays set even if a later step
                // returns false.
                this.fileName = targetFilenameFromHeader;

                // With update on, this both compares against the freshly reset header and writes
                // the parameters into it; it returns false when nothing differs from the defaults
                // or an exception is caught, and either case ends the load.
                if (!this.IsDifferentParams(datumRtcmParameters, true))
                {
                    return false;
                }

                if ((datumRtcmParameters.InvolvedTransformationMessages & 0x01) == 0x01)
                {
                    // Null residuals make IsGridChanged return false, so parameters flagged for
                    // grid data but given no residuals fail the load here.
                    if (!this.IsGridChanged(dataumRtcmGridResiduals, true))
                    {
                        return false;
                    }
                }

                this.Loaded = true;
                return true;
            }
            catch (Exception ex)
            {
                // The exception is swallowed and the method falls through to return false.
                ex.ToString();
            }

            return false;
        }

        //
        // returns RtdGrid for requested gridNum, or null
        //
        public RtdGrid GetGrid(int gridNum)
        {
            // Walks the list, which AddGrid keeps in ascending GridNumber order, and stops as soon
            // as it passes gridNum. With grids 1 and 3, GetGrid(2) sees 1, then 3 > 2, and returns
            // null without scanning further. Anything adding to grids without AddGrid must keep
            // the same order, or this early exit can miss a grid.
            for (LinkedListNode<RtdGrid> next = this.grids.First; next != null; next = next.Next)
            {
                RtdGrid cur = next.Value;
                if (cur.GridNumber() == gridNum)
                {
                    return cur;
                }
                else if (cur.GridNumber() > gridNum)
                {
                    return null;
                }
            }

            return null;
        }

        /// <summary>
        /// Returns the existing grid with this number or inserts a new one at its sorted position,
        /// so grid numbers are never duplicated. With grids 1 and 3, AddGrid(2) passes 1, stops at
        /// 3 and inserts before it, giving 1, 2, 3; AddGrid(5) reaches the end and appends.
        /// </summary>
        public RtdGrid AddGrid(int gridNum)
        {
            //
            // Put grids in numerical order in a sorted linked list
            //
            for (LinkedListNode<RtdGrid> next = this.grids.First; next != null; next = next.Next)
            {
                RtdGrid cur = next.Value;
                if (cur.GridNumber() == gridNum)
                {
                    return cur;
                }
                else if (cur.GridNumber() > gridNum)
                {
                    RtdGrid ng = new RtdGrid(gridNum);
                    this.grids.AddBefore(next, ng);
                    return ng;
                }
            }

            // Reached only when the list is empty or every existing grid number is smaller than
            // gridNum.
            RtdGrid grid = new RtdGrid(gridNum);
            this.grids.AddLast(grid);
            return grid;
        }

        //
        // This function compares local hacked RTD to grids in DatumRtcmGridResiduals
        //
        // If dataumRtcmGridResiduals=null then IsGridChanged returns false
        // (residuals not supported)
        //
        public bool IsGridChanged(DatumRtcmGridResiduals dataumRtcmGridResiduals, bool updateGridWithChanges)
        {
            // Compares the residual header fields and the node values with the given residuals and
            // returns true if any differ; with updateGridWithChanges true it also copies the new
            // values in. The RtdUtils.UpdateIfDifferent helpers are handed the target field and
            // isDiff by reference along with the update flag, so every field is visited even after
            // the first difference. An exception yields false.
            try
            {
                if (dataumRtcmGridResiduals == null)
                {
                    return false;
                }

                bool isDiff = false;
                // Changes made through rtdres reach the header through the assignment below, which
                // runs only when updating.
                RTDResiduals rtdres = this.header.residuals;

                // systemID lives in the main header and is reached directly; IsDifferentParams
                // compares it too, so residuals whose system ID disagrees with the parameters make
                // both checks report a difference.
                RtdUtils.UpdateIfDifferentByte(ref this.header.systemID, (byte)dataumRtcmGridResiduals.SystemIDNumber, ref isDiff, updateGridWithChanges);

                // Any non-zero shift indicator is normalised to 1 before comparing, so residuals
                // carrying 2 still match a stored 1.
                RtdUtils.UpdateIfDifferentByte(ref rtdres.horizontalShiftIndicator, (dataumRtcmGridResiduals.HorizontalShiftIndicator == 0) ? (byte)0 : (byte)(1), ref isDiff, updateGridWithChanges);

                RtdUtils.UpdateIfDifferentByte(ref rtdres.verticalShiftIndicator, (dataumRtcmGridResiduals.VerticalShiftIndicator == 0) ? (byte)0 : (byte)(1), ref isDiff, updateGridWithChanges);
                // Spacings are compared with the plain double helper; the residual origin has no
                // header field and is used only in IsGridDataDifferent to place the nodes.
                RtdUtils.UpdateIfDifferentDouble(ref rtdres.gridAreaLatSpacing, dataumRtcmGridResiduals.GridAreaLatSpacing, ref isDiff, updateGridWithChanges);
                RtdUtils.UpdateIfDifferentDouble(ref rtdres.gridAreaLonSpacing, dataumRtcmGridResiduals.GridAreaLongSpacing, ref isDiff, updateGridWithChanges);
                RtdUtils.UpdateIfDifferentByte(ref rtdres.horzInterpolationMethod, (byte)dataumRtcmGridResiduals.HorizontalInterpolationMethod, ref isDiff, updateGridWithChanges);
                RtdUtils.UpdateIfDifferentByte(ref rtdres.vertInterpolationMethod, (byte)dataumRtcmGridResiduals.VerticalInterpolationMethod, ref isDiff, updateGridWithChanges);
                RtdUtils.UpdateIfDifferentByte(ref rtdres.horzGridQualityIndicator, (byte)dataumRtcmGridResiduals.HorizontalGridQualityIndicator, ref isDiff, updateGridWithChanges);
                RtdUtils.UpdateIfDifferentByte(ref rtdres.vertGridQualityIndicator, (byte)dataumRtcmGridResiduals.VerticalGridQualityIndicator, ref isDiff, updateGridWithChanges);
                RtdUtils.UpdateIfDifferentInt(ref rtdres.modifiedJulianDate, dataumRtcmGridResiduals.ModifiedJulianDate, ref isDiff, updateGridWithChanges);

                if (updateGridWithChanges)
                {
                    this.header.residuals = rtdres;
                }

                // Node comparison runs whatever the header result, so an updating call brings both
                // the header fields and the grid values up to date at once.
                if (this.IsGridDataDifferent(dataumRtcmGridResiduals, updateGridWithChanges))
                {
                    isDiff = true;
                }

                return isDiff;
            }
            catch(Exception ex)
            {
                ex.ToString();
                return false;
            }
            
        }

        //
        // Returns true if this file already holds the given residual grid (header fields and
        // node offsets alike); without residuals there is nothing to hold, so it is true.
        //
        public bool ContainsResidualGrid(DatumRtcmParameters parms, DatumRtcmGridResiduals dataumRtcmGridResiduals)
        {
            // Passing false keeps the check read-only, so calling it never alters the header or
            // the grids.
            return !this.IsGridChanged(dataumRtcmGridResiduals, false);
        }

        //
        // Returns true if offsets stored in grid files are different that offsets stored in 
        // DatumRtcmGridResiduals
        //
        // If dataumRtcmGridResiduals=null then IsGridDataDifferent returns false
        // (residuals not supported)
        //
        public bool IsGridDataDifferent(DatumRtcmGridResiduals dataumRtcmGridResiduals, bool updateGridWithChanges)
        {
            if (dataumRtcmGridResiduals == null)
            {
                return false;
            }

            // Residuals describe a 4 by 4 block of nodes; this finds where that block sits inside
            // the file's grids and compares its 16 lat, lon and height values. The lower
            // valid-area edge is origin minus half the extent, the block's first node is the
            // residual origin minus 1.5 spacings, and their gap measured in spacings gives the row
            // and column offsets.
            bool isDiff = false;
            double rValidAreaLatOrigin = this.header.validAreaLatOrigin - this.header.validAreaLatExtents / 2;
            double rValidAreaLonOrigin = this.header.validAreaLonOrigin - this.header.validAreaLonExtents / 2;

            double rResLatOrigin = dataumRtcmGridResiduals.GridAreaLatOrigin - dataumRtcmGridResiduals.GridAreaLatSpacing * 1.5;
            double rResLonOrigin = dataumRtcmGridResiduals.GridAreaLongOrigin - dataumRtcmGridResiduals.GridAreaLongSpacing * 1.5;
            
            // Example: valid lat origin 50 with extent 2 gives a lower edge of 49; residual origin
            // 50 with spacing 0.25 gives a first node at 49.625; (49.625 - 49) / 0.25 = 2.5, plus
            // 0.5 is 3.0, so the block starts at row 3. The int cast truncates toward zero, so
            // this rounds to nearest only for non-negative quotients.
            int iLatOffset = (int)((rResLatOrigin - rValidAreaLatOrigin) / dataumRtcmGridResiduals.GridAreaLatSpacing + 0.5);
            int iLonOffset = (int)((rResLonOrigin - rValidAreaLonOrigin) / dataumRtcmGridResiduals.GridAreaLongSpacing + 0.5);

            RtdGrid latGrid = null;
            RtdGrid lonGrid = null;
            RtdGrid heightGrid = null;

            // Grid numbers 1, 2 and 3 hold lat, lon and height offsets. A grid that is absent
            // while its shift indicator is non-zero counts as a difference and is created only
            // when updating, so in compare-only mode that grid's nodes are skipped in the loop.
            latGrid = this.GetGrid(0x01);
            if (latGrid == null && dataumRtcmGridResiduals.HorizontalShiftIndicator != 0x00)
            {
                if (updateGridWithChanges)
                {
                    latGrid = this.AddGrid(0x01);
                }
                isDiff = true;
            }

            lonGrid = this.GetGrid(0x02);
            if (lonGrid == null && dataumRtcmGridResiduals.HorizontalShiftIndicator != 0x00)
            {
                if (updateGridWithChanges)
                {
                    lonGrid = this.AddGrid(0x02);
                }
                isDiff = true;
            }

            // Height depends on the vertical indicator, while lat and lon both depend on the
            // horizontal one.
            heightGrid = this.GetGrid(0x03);
            if (heightGrid == null && dataumRtcmGridResiduals.VerticalShiftIndicator != 0x00)
            {
                if (updateGridWithChanges)
                {
                    heightGrid = this.AddGrid(0x03);
                }
                isDiff = true;
            }


            double val = 0.0;
            int offsetArrayIndex = 0;

            // i walks grid rows (latitude) and j walks columns (longitude); grids are indexed as
            // (row, column), the same way LoadGrids stores rowNumber and the column index.
            for (int i = 0; i < 4; ++i)
            {
                // Source arrays list rows in reverse: i = 0 reads entries 12 to 15 and i = 3 reads
                // entries 0 to 3, so the first source row lands on the highest grid row of the
                // block.
                for (int j = 0; j < 4; ++j)
                {
                    // native is .RTF and query on col to get lat first
                    offsetArrayIndex = j + (3 - i) * 4;
                    
                    if (latGrid != null)
                    {
                        if (dataumRtcmGridResiduals.LatOffsets != null)
                        {
                            val = dataumRtcmGridResiduals.LatOffsets[offsetArrayIndex];
                        }

                        // Lat and lon values are compared with the RtdUtils angle tolerance,
                        // height values further down with the distance tolerance.
                        if (!RtdUtils.IsZeroAngle(latGrid.GetValue(iLatOffset + i, iLonOffset + j) - val))
                        {
                            if (updateGridWithChanges)
                            {
                                // AddValue writes the node at the same (row, column) that GetValue
                                // just read.
                                latGrid.AddValue(iLatOffset + i, iLonOffset + j, val);
                            }
                            isDiff = true;
                        }
                    }
                    
                    
                    if (lonGrid != null)
                    {
                        if (dataumRtcmGridResiduals.LongOffsets != null)
                        {
                            val = dataumRtcmGridResiduals.LongOffsets[offsetArrayIndex];
                        }

                        if (!RtdUtils.IsZeroAngle(lonGrid.GetValue(iLatOffset + i, iLonOffset + j) - val))
                        {
                            if (updateGridWithChanges)
                            {
                                lonGrid.AddValue(iLatOffset + i, iLonOffset + j, val);
                            }
                            isDiff = true;
                        }
                    }
                    
                    
                    if (heightGrid != null)
                    {
                        if (dataumRtcmGridResiduals.HeightOffsets != null)
                        {
                            val = dataumRtcmGridResiduals.HeightOffsets[offsetArrayIndex];
                        }

                        if (!RtdUtils.IsZeroDistance(heightGrid.GetValue(iLatOffset + i, iLonOffset + j) - val))
                        {
                            if (updateGridWithChanges)
                            {
                                heightGrid.AddValue(iLatOffset + i, iLonOffset + j, val);
                            }
                            isDiff = true;
                        }
                    }
                    

                }
            }

            return isDiff;
        }

        //
        // This function compares local hacked RTD (targetFilename) to target grid (DatumRtcmParameters)
        // it also updates the local header if said data differs (if updateParamsWithChanges==true)
        //
        public bool IsDifferentParams(
            DatumRtcmParameters datumRtcmParameters,
            bool updateParamsWithChanges)
        {
            try
            {
                // Compares every header field a parameter set controls and, with
                // updateParamsWithChanges true, overwrites each differing one. Unlike
                // CompareToParamsExceptOriginAndExtents it includes the ellipsoid names and the
                // valid area, and it does not stop at the first difference. An exception returns
                // false, which callers cannot tell apart from no difference.
                bool isDiff = false;

                string headerSource = string.Empty;
                string headerTarget = string.Empty;
                // Stored names are decoded only for a loaded file; otherwise they count as empty,
                // so any non-empty parameter name differs. Trailing NUL padding of the 32-byte
                // fields is trimmed before the case-insensitive comparison.
                if (this.Loaded)
                {
                    
                    headerSource = Encoding.UTF8.GetString(this.header.sourceEllipsoid, 0, this.header.sourceEllipsoid.Length).TrimEnd((char)0x00);
                    headerTarget = Encoding.UTF8.GetString(this.header.targetEllipsoid, 0, this.header.targetEllipsoid.Length).TrimEnd((char)0x00);
                }


                if (string.Compare(headerSource, datumRtcmParameters.SourceName, StringComparison.OrdinalIgnoreCase) != 0)
                {
                    isDiff = true;
                    if (updateParamsWithChanges)
                    {
                        // The field is zeroed before copying so a shorter new name leaves no bytes
                        // of the old one; a name longer than 32 UTF-8 bytes is cut to 32, which
                        // then fill the field with no NUL.
                        Array.Clear(this.header.sourceEllipsoid, 0, this.header.sourceEllipsoid.Length);
                        var tempBytes = System.Text.Encoding.UTF8.GetBytes(datumRtcmParameters.SourceName);
                        Array.Copy(tempBytes, this.header.sourceEllipsoid, Math.Min(tempBytes.Length, this.header.sourceEllipsoid.Length));
                    }
                }

                if (string.Compare(headerTarget, datumRtcmParameters.TargetName, StringComparison.OrdinalIgnoreCase) != 0)
                {
                    isDiff = true;
                    if (updateParamsWithChanges)
                    {
                        Array.Clear(this.header.targetEllipsoid, 0, this.header.targetEllipsoid.Length);
                        var tempBytes = System.Text.Encoding.UTF8.GetBytes(datumRtcmParameters.TargetName);
                        Array.Copy(tempBytes, this.header.targetEllipsoid, Math.Min(tempBytes.Length, this.header.targetEllipsoid.Length));
                    }
                }

                // messageNumber and the byte fields are compared as exact integers; in an
                // unchecked context the byte casts keep only the low 8 bits, so a parameter of 257
                // would be stored as 1.
                RtdUtils.UpdateIfDifferentInt(ref this.header.messageNumber, datumRtcmParameters.MessageNumber, ref isDiff, updateParamsWithChanges);
                RtdUtils.UpdateIfDifferentByte(ref this.header.systemID, (byte)datumRtcmParameters.SystemIDNumber, ref isDiff, updateParamsWithChanges);
                RtdUtils.UpdateIfDifferentByte(ref this.header.invTransformMsgs, (byte)datumRtcmParameters.InvolvedTransformationMessages, ref isDiff, updateParamsWithChanges);
                RtdUtils.UpdateIfDifferentByte(ref this.header.plateNumber, (byte)datumRtcmParameters.PlateNumber, ref isDiff, updateParamsWithChanges);
                RtdUtils.UpdateIfDifferentByte(ref this.header.compIndicator, (byte)datumRtcmParameters.ComputationIndicator, ref isDiff, updateParamsWithChanges);
                RtdUtils.UpdateIfDifferentByte(ref this.header.heightIndicator, (byte)datumRtcmParameters.HeightIndicator, ref isDiff, updateParamsWithChanges);

                // Valid area and rotations go through the angle helper, shifts and moloBadekas
                // values through the distance helper, SF through its own helper and the ellipsoid
                // axes through the plain double helper.
                RtdUtils.UpdateIfDifferentAngle(ref this.header.validAreaLatOrigin, datumRtcmParameters.ValidAreaLatOrigin, ref isDiff, updateParamsWithChanges);
                RtdUtils.UpdateIfDifferentAngle(ref this.header.validAreaLonOrigin, datumRtcmParameters.ValidAreaLongOrigin, ref isDiff, updateParamsWithChanges);
                RtdUtils.UpdateIfDifferentAngle(ref this.header.validAreaLatExtents, datumRtcmParameters.ValidAreaLatExtents, ref isDiff, updateParamsWithChanges);
                RtdUtils.UpdateIfDifferentAngle(ref this.header.validAreaLonExtents, datumRtcmParameters.ValidAreaLongExtents, ref isDiff, updateParamsWithChanges);

                RtdUtils.UpdateIfDifferentDistance(ref this.header.dX, datumRtcmParameters.DX, ref isDiff, updateParamsWithChanges);
                RtdUtils.UpdateIfDifferentDistance(ref this.header.dY, datumRtcmParameters.DY, ref isDiff, updateParamsWithChanges);
                RtdUtils.UpdateIfDifferentDistance(ref this.header.dZ, datumRtcmParameters.DZ, ref isDiff, updateParamsWithChanges);

                RtdUtils.UpdateIfDifferentAngle(ref this.header.rX, datumRtcmParameters.RX, ref isDiff, updateParamsWithChanges);
                RtdUtils.UpdateIfDifferentAngle(ref this.header.rY, datumRtcmParameters.RY, ref isDiff, updateParamsWithChanges);
                RtdUtils.UpdateIfDifferentAngle(ref this.header.rZ, datumRtcmParameters.RZ, ref isDiff, updateParamsWithChanges);

                RtdUtils.UpdateIfDifferentScaleFactor(ref this.header.SF, datumRtcmParameters.SF, ref isDiff, updateParamsWithChanges);

                // Same skip rule as CompareToParamsExceptOriginAndExtents, here using
                // RtdUtils.MISSING_LIMIT: a parameter below the limit against a stored zero is
                // treated as equal and left untouched.
                if (!(datumRtcmParameters.MoloBadekasX < RtdUtils.MISSING_LIMIT && RtdUtils.IsZeroDistance(this.header.moloBadekasX)))
                {
                    RtdUtils.UpdateIfDifferentDistance(ref this.header.moloBadekasX, datumRtcmParameters.MoloBadekasX, ref isDiff, updateParamsWithChanges);
                }
                if (!(datumRtcmParameters.MoloBadekasY < RtdUtils.MISSING_LIMIT && RtdUtils.IsZeroDistance(this.header.moloBadekasY)))
                {
                    RtdUtils.UpdateIfDifferentDistance(ref this.header.moloBadekasY, datumRtcmParameters.MoloBadekasY, ref isDiff, updateParamsWithChanges);
                }
                if (!(datumRtcmParameters.MoloBadekasZ < RtdUtils.MISSING_LIMIT && RtdUtils.IsZeroDistance(this.header.moloBadekasZ)))
                {
                    RtdUtils.UpdateIfDifferentDistance(ref this.header.moloBadekasZ, datumRtcmParameters.MoloBadekasZ, ref isDiff, updateParamsWithChanges);
                }

                RtdUtils.UpdateIfDifferentDouble(ref this.header.sourceSemiMajorAxis, datumRtcmParameters.SourceSemiMajorAxis, ref isDiff, updateParamsWithChanges);
                RtdUtils.UpdateIfDifferentDouble(ref this.header.sourceSemiMinorAxis, datumRtcmParameters.SourceSemiMinorAxis, ref isDiff, updateParamsWithChanges);
                RtdUtils.UpdateIfDifferentDouble(ref this.header.targetSemiMajorAxis, datumRtcmParameters.TargetSemiMajorAxis, ref isDiff, updateParamsWithChanges);
                RtdUtils.UpdateIfDifferentDouble(ref this.header.targetSemiMinorAxis, datumRtcmParameters.TargetSemiMinorAxis, ref isDiff, updateParamsWithChanges);

                RtdUtils.UpdateIfDifferentByte(ref this.header.horz7PQualityIndicator, (byte)datumRtcmParameters.Horz7PQualityIndicator, ref isDiff, updateParamsWithChanges);
                RtdUtils.UpdateIfDifferentByte(ref this.header.vert7PQualityIndicator, (byte)datumRtcmParameters.Vert7PQualityIndicator, ref isDiff, updateParamsWithChanges);

                return isDiff;
            }
            catch (Exception ex)
            {
                ex.ToString();
                return false;
            }
            
        }

        //
        // Given DatumRtcmParameters, MakeFilenameFromParams will return RTD filename
        //
        public string MakeFilenameFromParams(DatumRtcmParameters datumRtcmParameters, DatumRtcmGridResiduals dataumRtcmGridResiduals)
        {
            try
            {
                // Takes every name component from the parameters; the residuals supply only the
                // date, which becomes 0 when no residuals are given. The computation indicator is
                // offset by 13 when the parameters' hacked flag is set, the same offset the header
                // overload applies, so a file written from parameters and reloaded with the
                // matching flag rebuilds the same name.
                if (datumRtcmParameters == null)
                {
                    return null;
                }

                return this.MakeFileName(
                    datumRtcmParameters.TargetName,
                    (byte)datumRtcmParameters.SystemIDNumber,
                    datumRtcmParameters.ValidAreaLatOrigin,
                    datumRtcmParameters.ValidAreaLongOrigin,
                    datumRtcmParameters.ValidAreaLatExtents,
                    datumRtcmParameters.ValidAreaLongExtents,
                    (int)datumRtcmParameters.ComputationIndicator + (datumRtcmParameters.hacked ? 13 : 0),
                    (int)datumRtcmParameters.HeightIndicator,
                    (byte)datumRtcmParameters.Horz7PQualityIndicator,
                    (byte)datumRtcmParameters.Vert7PQualityIndicator,
                    datumRtcmParameters.InvolvedTransformationMessages,
                    dataumRtcmGridResiduals == null ? 0 : dataumRtcmGridResiduals.ModifiedJulianDate);
            }
            catch (Exception ex)
            {
                ex.ToString();
                return null;
            }
        }

        //
        // MakeFilenameFromParams will return RTD filename
        //
        public string MakeFilenameFromParams(RtdHeader header, bool hacked)
        {
            try
            {
                // The target name is decoded from the 32-byte field with trailing NULs removed, so
                // padding never appears in the name.
                return this.MakeFileName(
                    Encoding.UTF8.GetString(header.targetEllipsoid, 0, header.targetEllipsoid.Length).TrimEnd((char)0x00),
                    header.systemID,
                    header.validAreaLatOrigin,
                    header.validAreaLonOrigin,
                    header.validAreaLatExtents,
                    header.validAreaLonExtents,
                    (int)header.compIndicator + (hacked ? 13 : 0),
                    (int)header.heightIndicator,
                    header.horz7PQualityIndicator,
                    header.vert7PQualityIndicator,
                    header.invTransformMsgs,
                    header.residuals.modifiedJulianDate
                    );
            }
            catch (Exception ex)
            {
                ex.ToString();
                return null;
            }
        }

        //
        // This function creates the RTD filename from params, per naming conventions
        //
        public string MakeFileName(
            string targetName,
            byte systemId,
            double latOrigin, double lonOrigin,
            double latExtents, double lonExtents,
            int comIndicator,
            int heightIndicator, byte h7pqi,
            byte v7pqi, int invTransMsgs,
            int modifiedJulianDate)
        {
            // Any origin or extent below MISSING_LIMIT yields null, which both LoadFile and
            // LoadFromDatum treat as failure.
            if (latOrigin < RtdUtils.MISSING_LIMIT ||
                lonOrigin < RtdUtils.MISSING_LIMIT ||
                latExtents < RtdUtils.MISSING_LIMIT ||
                lonExtents < RtdUtils.MISSING_LIMIT)
            {
                return null;
            }

            // Name shape: target name, system id, start and end latitude, start and end longitude,
            // a four-letter code, optionally the date in hex, then .RTD, with hyphens between
            // parts but none between the code letters.
            string fileName = targetName;

            fileName = fileName + "-" + systemId;

            // Example: lat origin 50 with extent 2 gives start 49 and end 51; lon origin 10 with
            // extent 4 gives 8 and 12. Formatting each value with its hemisphere letter pair is
            // done by RtdUtils.CoordAsString.
            double startLat = latOrigin - latExtents / 2;
            double startLon = lonOrigin - lonExtents / 2;
            double endLat = latOrigin + latExtents / 2; // relatively to lat and long, the end coordinates are highest ones
            double endLon = lonOrigin + lonExtents / 2;

            fileName = fileName + "-" + RtdUtils.CoordAsString(startLat, "NS");
            fileName = fileName + "-" + RtdUtils.CoordAsString(endLat, "NS");
            fileName = fileName + "-" + RtdUtils.CoordAsString(startLon, "EW");
            fileName = fileName + "-" + RtdUtils.CoordAsString(endLon, "EW");

            // Each indicator becomes a letter by its offset from 'A': 0 gives A, 2 gives C, and 2
            // plus the hacked offset 13 gives P. An indicator of 26 or more yields a character
            // after Z.
            fileName = fileName + "-" + (char)(comIndicator + 'A');
            fileName = fileName + (char)(heightIndicator + 'A');
            fileName = fileName + (char)(h7pqi + 'A');
            fileName = fileName + (char)(v7pqi + 'A');

            // The date is added only when bit 0 marks grid data; X4 gives at least four uppercase
            // hex digits, so 58849 becomes E5E1 and larger values use more digits.
            if ((invTransMsgs & 0x01) == 0x01)
            {
                fileName = fileName + "-" + modifiedJulianDate.ToString("X4");
            }

            // The extension is uppercase, but LoadFile compares names ignoring case, so a
            // lowercase .rtd on disk still matches.
            fileName = fileName + ".RTD";

            return fileName;
        }

        //
        // Write RTD (header and node grids) to specified path; uses RtdFile.fileName for file name to create
        //
        public bool WriteFile(string path)
        {
            try
            {
                bool isWritten = true;
                // Both a target directory and fileName are required; fileName is set by a
                // successful LoadFile or by LoadFromDatum.
                if (string.IsNullOrWhiteSpace(this.fileName) ||
                    string.IsNullOrWhiteSpace(path))
                {
                    return false;
                }

                // Create truncates an existing file, so no trailing bytes from a longer earlier
                // file remain to be read as extra grid rows.
                using (FileStream fs = new FileStream(System.IO.Path.Combine(path, this.fileName), FileMode.Create, FileAccess.ReadWrite, FileShare.None))
                {
                    if (fs == null)
                    {
                        return false;
                    }

                    // The header goes first, then each grid in list order, which is ascending grid
                    // number; LoadGrids places values by each record's own grid number and does
                    // not depend on that order.
                    byte[] headerBytes = this.ConvertRtdHeaderToBytes(this.header);
                    fs.Write(headerBytes, 0, headerBytes.Length);

                    // The loop stops at the first grid whose Write returns false and that false is
                    // returned, leaving the partly written file on disk.
                    for (LinkedListNode<RtdGrid> next = this.grids.First; next != null && isWritten; next = next.Next)
                    {
                        isWritten = next.Value.Write(fs);
                    }

                    return isWritten;
                }
            }
            catch(Exception ex)
            {
                // The exception is swallowed and reported only as false.
                ex.ToString();
                return false;
            }
        }

        private byte[] ConvertRtdHeaderToBytes(RtdHeader header)
        {
            // Inverse of ConvertBytesToRtdHeader: writes the same fields in the same order into a
            // buffer sized from RtdHeaderEx. The byte-array fields are copied at their own
            // lengths, so they must keep the sizes Init gives them (21, 10, 32, 32, 23); a longer
            // array overruns the buffer and throws, a shorter one shifts every later field. Bytes
            // past the last field stay zero.
            int index = 0;
            byte[] bytes = new byte[System.Runtime.InteropServices.Marshal.SizeOf(typeof(RtdHeaderEx))];

            byte[] data = header.identifier;
            Array.Copy(data, 0, bytes, index, data.Length);
            index = index + data.Length;

            data = new byte[] { header.version };
            Array.Copy(data, 0, bytes, index, data.Length);
            index = index + data.Length;

            data = header._res0;
            Array.Copy(data, 0, bytes, index, data.Length);
            index = index + data.Length;

            data = header.sourceEllipsoid;
            Array.Copy(data, 0, bytes, index, data.Length);
            index = index + data.Length;

            data = header.targetEllipsoid;
            Array.Copy(data, 0, bytes, index, data.Length);
            index = index + data.Length;

            // BitConverter writes in the machine's byte order, matching how
            // ConvertBytesToRtdHeader reads on the same kind of machine.
            data = BitConverter.GetBytes(header.messageNumber);
            Array.Copy(data, 0, bytes, index, data.Length);
            index = index + data.Length;

            data = new byte[] { header.systemID };
            Array.Copy(data, 0, bytes, index, data.Length);
            index = index + data.Length;

            data = new byte[] { header.invTransformMsgs };
            Array.Copy(data, 0, bytes, index, data.Length);
            index = index + data.Length;

            data = new byte[] { header.plateNumber };
            Array.Copy(data, 0, bytes, index, data.Length);
            index = index + data.Length;

            data = new byte[] { header.compIndicator };
            Array.Copy(data, 0, bytes, index, data.Length);
            index = index + data.Length;

            data = new byte[] { header.heightIndicator };
            Array.Copy(data, 0, bytes, index, data.Length);
            index = index + data.Length;

            data = BitConverter.GetBytes(header.validAreaLatOrigin);
            Array.Copy(data, 0, bytes, index, data.Length);
            index = index + data.Length;

            data = BitConverter.GetBytes(header.validAreaLonOrigin);
            Array.Copy(data, 0, bytes, index, data.Length);
            index = index + data.Length;

            data = BitConverter.GetBytes(header.validAreaLatExtents);
            Array.Copy(data, 0, bytes, index, data.Length);
            index = index + data.Length;

            data = BitConverter.GetBytes(header.validAreaLonExtents);
            Array.Copy(data, 0, bytes, index, data.Length);
            index = index + data.Length;

            data = BitConverter.GetBytes(header.dX);
            Array.Copy(data, 0, bytes, index, data.Length);
            index = index + data.Length;

            data = BitConverter.GetBytes(header.dY);
            Array.Copy(data, 0, bytes, index, data.Length);
            index = index + data.Length;

            data = BitConverter.GetBytes(header.dZ);
            Array.Copy(data, 0, bytes, index, data.Length);
            index = index + data.Length;

            data = BitConverter.GetBytes(header.rX);
            Array.Copy(data, 0, bytes, index, data.Length);
            index = index + data.Length;

            data = BitConverter.GetBytes(header.rY);
            Array.Copy(data, 0, bytes, index, data.Length);
            index = index + data.Length;

            data = BitConverter.GetBytes(header.rZ);
            Array.Copy(data, 0, bytes, index, data.Length);
            index = index + data.Length;

            data = BitConverter.GetBytes(header.SF);
            Array.Copy(data, 0, bytes, index, data.Length);
            index = index + data.Length;

            data = BitConverter.GetBytes(header.moloBadekasX);
            Array.Copy(data, 0, bytes, index, data.Length);
            index = index + data.Length;

            data = BitConverter.GetBytes(header.moloBadekasY);
            Array.Copy(data, 0, bytes, index, data.Length);
            index = index + data.Length;

            data = BitConverter.GetBytes(header.moloBadekasZ);
            Array.Copy(data, 0, bytes, index, data.Length);
            index = index + data.Length;

            data = BitConverter.GetBytes(header.sourceSemiMajorAxis);
            Array.Copy(data, 0, bytes, index, data.Length);
            index = index + data.Length;

            data = BitConverter.GetBytes(header.sourceSemiMinorAxis);
            Array.Copy(data, 0, bytes, index, data.Length);
            index = index + data.Length;

            data = BitConverter.GetBytes(header.targetSemiMajorAxis);
            Array.Copy(data, 0, bytes, index, data.Length);
            index = index + data.Length;

            data = BitConverter.GetBytes(header.targetSemiMinorAxis);
            Array.Copy(data, 0, bytes, index, data.Length);
            index = index + data.Length;

            data = new byte[] { header.horz7PQualityIndicator };
            Array.Copy(data, 0, bytes, index, data.Length);
            index = index + data.Length;

            data = new byte[] { header.vert7PQualityIndicator };
            Array.Copy(data, 0, bytes, index, data.Length);
            index = index + data.Length;

            // The residuals block starts here, at offset 251 exactly as in the reader.
            data = new byte[] { header.residuals.horizontalShiftIndicator };
            Array.Copy(data, 0, bytes, index, data.Length);
            index = index + data.Length;

            data = new byte[] { header.residuals.verticalShiftIndicator };
            Array.Copy(data, 0, bytes, index, data.Length);
            index = index + data.Length;

            data = BitConverter.GetBytes(header.residuals.gridAreaLatSpacing);
            Array.Copy(data, 0, bytes, index, data.Length);
            index = index + data.Length;

            data = BitConverter.GetBytes(header.residuals.gridAreaLonSpacing);
            Array.Copy(data, 0, bytes, index, data.Length);
            index = index + data.Length;

            data = new byte[] { header.residuals.horzInterpolationMethod };
            Array.Copy(data, 0, bytes, index, data.Length);
            index = index + data.Length;

            data = new byte[] { header.residuals.vertInterpolationMethod };
            Array.Copy(data, 0, bytes, index, data.Length);
            index = index + data.Length;

            data = new byte[] { header.residuals.horzGridQualityIndicator };
            Array.Copy(data, 0, bytes, index, data.Length);
            index = index + data.Length;

            data = new byte[] { header.residuals.vertGridQualityIndicator };
            Array.Copy(data, 0, bytes, index, data.Length);
            index = index + data.Length;

            data = BitConverter.GetBytes(header.residuals.modifiedJulianDate);
            Array.Copy(data, 0, bytes, index, data.Length);
            index = index + data.Length;

            data = header.residuals._res1;
            Array.Copy(data, 0, bytes, index, data.Length);
            index = index + data.Length;

            return bytes;
        }

        //
        // Load all grid data, after above
        //
        public bool LoadGrids(byte[] data)
        {
            // Parses the grid section as a sequence of records: a row header of four doubles (grid
            // number, first and last column, row number) followed by one double per column from
            // first to last inclusive. Each value lands in the grid with that number, created on
            // first sight through AddGrid. Returns false for an empty buffer, a short value run or
            // leftover bytes too few for a row header.
            using (MemoryStream ms = new MemoryStream(data))
            {
                if (ms.Length == 0)
                {
                    return false;
                }

                bool status = true;
                int bytesRead;

                RTDGridRow row = new RTDGridRow();
                // The row header size comes from the marshalled RTDGridRow, while
                // ConvertBytesToRtdGridRow reads four doubles, 32 bytes, from it.
                byte[] rowBytes = new byte[System.Runtime.InteropServices.Marshal.SizeOf(typeof(RTDGridRow))];

                bytesRead = ms.Read(rowBytes, 0, rowBytes.Length);
                // The loop runs only while a complete row header was read, so reaching the exact
                // end gives bytesRead 0 and ends cleanly.
                while (bytesRead == rowBytes.Length)
                {
                    row = this.ConvertBytesToRtdGridRow(rowBytes);

                    // A zero grid number marks a record with no values: only its header is
                    // consumed and reading resumes right after it.
                    if (Math.Abs(row.gridNumber) < double.Epsilon)
                    {
                        Array.Clear(rowBytes, 0, rowBytes.Length);
                        bytesRead = ms.Read(rowBytes, 0, rowBytes.Length);
                    }
                    else
                    {
                        // The double fields are truncated to int, so 2.0 and 2.9 both select grid
                        // 2.
                        RtdGrid grid = this.GetGrid((int)row.gridNumber);
                        if (grid == null)
                        {
                            grid = this.AddGrid((int)row.gridNumber);
                        }

                        double value = 0.0;
                        // Example: firstIndex 4 and lastIndex 6 read three doubles into columns 4,
                        // 5 and 6 of row rowNumber; if lastIndex is below firstIndex no values are
                        // read.
                        for (int i = (int)row.firstIndex; i <= (int)row.lastIndex; ++i)
                        {
                            byte[] doubleBytes = new byte[8];
                            // A short value run sets status false and leaves this row early; the
                            // outer loop still tries to read further headers, but the result stays
                            // false.
                            if (ms.Read(doubleBytes, 0, doubleBytes.Length) != 8)
                            {
                                status = false;
                                break;
                            }

                            value = BitConverter.ToDouble(doubleBytes, 0);
                            // Values equal to RtdUtils.RTD_BAD_VALUE are replaced by
                            // RtdUtils.MISSING_VALUE before being stored.
                            if (Math.Abs(value - RtdUtils.RTD_BAD_VALUE) < double.Epsilon)
                            {
                                value = RtdUtils.MISSING_VALUE;
                            }
                            grid.AddValue((int)row.rowNumber, i, value);
                        }
                        Array.Clear(rowBytes, 0, rowBytes.Length);
                        bytesRead = ms.Read(rowBytes, 0, rowBytes.Length);
                    }
                }


                // We are done, if the position is at the end of file
                if (bytesRead != 0)
                {
                    // A partial row header at the end, such as 10 stray bytes, leaves bytesRead
                    // non-zero and fails the load.
                    status = false;
                }

                return status;
            }
        }

        RTDGridRow ConvertBytesToRtdGridRow(byte[] bytes)
        {
            RTDGridRow row = new RTDGridRow();

            int index = 0;
            byte[] doubleBytes = new byte[8];

            Array.Copy(bytes, index, doubleBytes, 0, doubleBytes.Length);
            index = index + doubleBytes.Length;
            row.gridNumber = BitConverter.ToDouble(doubleBytes, 0);


            Array.Copy(bytes, index, doubleBytes, 0, doubleBytes.Length);
            index = index + doubleBytes.Length;
            row.firstIndex = BitConverter.ToDouble(doubleBytes, 0);

            Array.Copy(bytes, index, doubleBytes, 0, doubleBytes.Length);
            index = index + doubleBytes.Length;
            row.lastIndex = BitConverter.ToDouble(doubleBytes, 0);

            Array.Copy(bytes, index, doubleBytes, 0, doubleBytes.Length);
            index = index + doubleBytes.Length;
            row.rowNumber = BitConverter.ToDouble(doubleBytes, 0);


            return row;
        }
        
        /// <summary>
        /// Public and mutable; both serialisers expect its byte-array fields at the sizes Init
        /// sets.
        /// </summary>
        public RtdHeader header;
        /// <summary>
        /// Kept sorted by grid number through AddGrid; GetGrid relies on that order for its early
        /// exit.
        /// </summary>
        public LinkedList<RtdGrid> grids;
        /// <summary>
        /// Angle tolerance for IsZeroGeodeticAngle, far tighter than the 1e-8 used for distances
        /// and scale.
        /// </summary>
        private double GEO_ANG_TOL = 24.2e-12;
        /// <summary>
        /// Lower bound for the moloBadekas skip rule in CompareToParamsExceptOriginAndExtents; only
        /// this class can set it.
        /// </summary>
        public double MISSING_LIMIT { get; private set; }

        /// <summary>
        /// True after a successful LoadFile or LoadFromDatum; IsDifferentParams decodes the stored
        /// names only when it is set.
        /// </summary>
        public bool Loaded { get; set; }

        /// <summary>
        /// Bare file name, set on load or built from parameters, which WriteFile joins to the
        /// target directory; Init leaves it unchanged.
        /// </summary>
        public string fileName { get; set; }
    }
}
