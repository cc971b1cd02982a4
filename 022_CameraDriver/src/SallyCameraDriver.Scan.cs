namespace CameraDriver
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Threading;
    using Brimeto.Core.FileTransfer;
    using Brimeto.Ssi;
    using Brimeto.Ssi.Connection;
    using Brimeto.Ssi.Driver.XNPCommon;
    using Brimeto.Ssi.DriverCommon.Interfaces.Scanner;
    using Brimeto.Ssi.Interfaces.Scanner;
    using Brimeto.Ssi.Interfaces.Scanner.Points;
    using Brimeto.Ssi.Interfaces.Utilities.Frame;
    using Brimeto.Ssi.Interfaces.Utilities.Point;
    using Brimeto.Ssi.Interfaces.Utilities.Types;
    using Brimeto.Types;
    using Brimeto.Types.Devices;
    using Brimeto.Xnp.Common.HelpClasses;
    using Brimeto.Xnp.Common.Models;

    internal partial class SallyCameraDriver : SallnicusInstrument
    {
        /// <summary>
        /// Reads a data file from the device and parses it into the given device value.
        /// </summary>
        /// <param name="file">The device value that receives the parsed data.</param>
        /// <param name="version">The expected version prefix of the file.</param>
        /// <param name="area">The file area on the device.</param>
        /// <param name="fileName">The name of the file on the device.</param>
        private void LoadDataFile(DeviceValueType file, string version, FileArea area, string fileName)
        {
            using (MemoryStream memStream = new MemoryStream())
            {
                BinaryWriter bw = new BinaryWriter(memStream);

                var fileThing = new FileTransferDevice(this.deviceHandler, (ILogModel)null);

                fileThing.ReadFileFromDevice(area, fileName, bw);

                // The transfer leaves the stream at its end, so it is rewound before it is read
                // back.
                memStream.Position = 0;

                using (BinaryReader br = new BinaryReader(memStream))
                {
                    // With the default UTF-8 encoding, an ASCII prefix of 10 characters takes 10
                    // bytes. The match is a case-insensitive prefix match, so a version shorter
                    // than 10 characters accepts any tail.
                    if (!new string(br.ReadChars(10)).StartsWith(version, StringComparison.OrdinalIgnoreCase))
                    {
                        throw new SsiException("Invalid data file");
                    }

                    br.ReadInt32();
                    // The four bytes after the 10-character prefix are read and discarded so that
                    // parsing starts right after them.
                    file.ParseBinaryStream(br, (int)(memStream.Length - memStream.Position));
                }
            }
        }

        #region IEstimation Members
        /// <summary>
        /// Estimate the time used to perform a scan of a frame
        /// </summary>
        /// <param name="frame">Frame</param>
        /// <param name="resolution">Scan resolution</param>
        /// <returns>Estimated time the scan need.</returns>
        internal IScanEstimate GetScanEstimate(IFrame frame, IScanResolution resolution, bool complementary)
        {
            EstimateResult result;

            switch (frame.FrameType)
            {
                case (FrameType)2:
                    result = this.CreateOutlineEstimate((IFramePolygonal)frame, resolution);
                    break;

                case (FrameType)6:
                    result = this.CreatePolygonEstimate((IFramePolygonal)frame, resolution);
                    break;

                case (FrameType)0:
                case (FrameType)1:
                case (FrameType)3:
                case (FrameType)4:
                case (FrameType)5:
                    result = this.CreateRectangularEstimate(frame, resolution, complementary);
                    break;

                // Frame types not listed above have no estimate and throw.
                default:
                    throw new Exception("Invalid FrameType for estimation.");
            }

            // CurrentScanParam is taken as the point count. EstimatedTime is taken as milliseconds
            // and truncated to int.
            int numPoints = (int)result.CurrentScanParam;
            return new ScanEstimate(TimeSpan.FromMilliseconds((int)result.EstimatedTime), numPoints);
        }

        /// <summary>
        /// Estimate the time used to perform a scan of a bounding rectangular frame
        /// </summary>
        /// <param name="frame">Frame</param>
        /// <param name="resolution">Scan resolution</param>
        /// <returns>Estimated time the scan need.</returns>
        private EstimateResult CreateRectangularEstimate(IFrame frame, IScanResolution resolution, bool complementary)
        {
            const double PI = Math.PI;
            double haUpperLeft, vaUpperLeft, haLowerRight, vaLowerRight;

            // Only frames that implement IFrameBounds and supply a non-null bounding rectangle can
            // be estimated; all other frames throw.
            IFrameRectangular boundingFrame = (frame is IFrameBounds) ? ((IFrameBounds)frame).BoundingFrame : null;

            if (boundingFrame == null)
            {
                throw new Exception("The scanner supports only frames providing a bounding rectangular frame.");
            }

            RectangleScanRequest result = new RectangleScanRequest { Resolution = this.GetScannerResolution(resolution), ScanType = ScanDefaults.Naive };
            HaVaAngles angle;
            angle = boundingFrame.UpperLeftCorner;
            haUpperLeft = angle.HorizontalAngle;
            vaUpperLeft = angle.VerticalAngle;
            angle = boundingFrame.LowerRightCorner;
            haLowerRight = angle.HorizontalAngle;
            vaLowerRight = angle.VerticalAngle;

            if (complementary)
            {
                if (haUpperLeft < haLowerRight)
                {
                    // Complementary scans cover the rest of the circle, from the lower right angle
                    // round to the upper left. Example: with upper left 1.0 and lower right 2.0,
                    // the request runs from 2.0 to 7.283, a span of 5.283 = 2π − 1.0.
                    haUpperLeft += 2 * PI;
                }

                // Only the horizontal angles swap roles here; the vertical angles stay with their
                // own corners.
                result.UpperLeft = new AngularPoint((TD64)haLowerRight, (TD64)vaUpperLeft);
                result.LowerRight = new AngularPoint((TD64)haUpperLeft, (TD64)vaLowerRight);
            }
            else
            {
                // This keeps the horizontal range increasing across the 0/2π seam. Example: upper
                // left 6.109 (350°) and lower right 0.175 (10°) become 6.109 to 6.458, a span of
                // 20° rather than 340°.
                if (haUpperLeft > haLowerRight)
                {
                    haLowerRight += 2 * PI;
                }

                result.UpperLeft = new AngularPoint((TD64)haUpperLeft, (TD64)vaUpperLeft);
                result.LowerRight = new AngularPoint((TD64)haLowerRight, (TD64)vaLowerRight);
            }

            RectangleScanResult response;
            this.PerformRequest<RectangleScanResult>(result, out response);
            return response.Estimate;
        }

        /// <summary>
        /// Estimate the time used to perform a scan of a polygonal frame
        /// </summary>
        /// <param name="frame">Frame</param>
        /// <param name="resolution">Scan resolution</param>
        /// <returns>Estimated time the scan need.</returns>
        private EstimateResult CreatePolygonEstimate(IFramePolygonal frame, IScanResolution resolution)
        {
            AngularPoint[] vertexData;
            int vertCnt;
            PolygonScanRequest result = new PolygonScanRequest
            {
                Resolution = this.GetScannerResolution(resolution),
                ScanType = ScanDefaults.Naive
            };

            // VertexList is enumerated twice, once to count and once to fill. Both passes must
            // yield the same items, because an extra item throws IndexOutOfRangeException and a
            // missing one leaves default entries. Vertices are sent in the order they are listed.
            vertexData = new AngularPoint[frame.VertexList.Count()];
            vertCnt = 0;

            foreach (HaVaAngles angle in frame.VertexList)
            {
                AngularPoint vert = new AngularPoint((TD64)angle.HorizontalAngle, (TD64)angle.VerticalAngle);
                vertexData[vertCnt++] = vert;
            }

            result.VertexData = vertexData;

            PolygonScanResult response;
            this.PerformRequest<PolygonScanResult>(result, out response);
            return response.Estimate;
        }

        /// <summary>
        /// Estimate the time used to perform a scan along the outline of a polygonal frame
        /// </summary>
        /// <param name="frame">Frame</param>
        /// <param name="resolution">Scan resolution</param>
        /// <returns>Estimated time the scan need.</returns>
        private EstimateResult CreateOutlineEstimate(IFramePolygonal frame, IScanResolution resolution)
        {
            AngularPoint[] vertexData;
            int vertCnt;
            OutlineScanRequest result = new OutlineScanRequest
            {
                Resolution = this.GetScannerResolution(resolution),
                ScanType = ScanDefaults.Naive
            };

            // VertexList is enumerated twice, so both passes must yield the same items. An empty
            // list sends an empty vertex array.
            vertexData = new AngularPoint[frame.VertexList.Count()];
            vertCnt = 0;

            foreach (HaVaAngles angle in frame.VertexList)
            {
                AngularPoint vert = new AngularPoint((TD64)angle.HorizontalAngle, (TD64)angle.VerticalAngle);
                vertexData[vertCnt++] = vert;
            }

            result.VertexData = vertexData;

            OutlineScanResult response;
            this.PerformRequest<OutlineScanResult>(result, out response);
            return response.Estimate;
        }
        #endregion

        #region IScanner Methods

        /// <summary>
        /// Scan the area between two corners.
        /// </summary>
        /// <param name="haUpperLeft">Upper Left Corner Horizontal Angle.</param>
        /// <param name="vaUpperleft">Upper Left Corner Vertical Angle.</param>
        /// <param name="haLowerRight">Lower Right Corner Horizontal Angle.</param>
        /// <param name="vaLowerRight">Lower Right Corner Vertical Angle.</param>
        /// <param name="pointFormat">The pointformat of the scanresult points.</param>
        /// <param name="resolution">Scan resolution.</param>
        internal void BeginScanArea(double haUpperLeft, double vaUpperleft, double haLowerRight, double vaLowerRight, PointFormatType pointFormat, IScanResolution resolution)
        {
            // The point format is stored because ReadScanHeader later uses it to decode the
            // downloaded points.
            this.pointFormat = pointFormat;

            // The 2π wrap works as in the rectangular estimate, so the scan always runs upward in
            // horizontal angle.
            if (haUpperLeft > haLowerRight)
            {
                haLowerRight += 2.0 * Math.PI;
            }

            ScanAreaRequest startScan = new ScanAreaRequest
            {
                UpperLeft = new AngularPoint((TD64)haUpperLeft, (TD64)vaUpperleft),
                LowerRight = new AngularPoint((TD64)haLowerRight, (TD64)vaLowerRight),
                ScanType = ScanDefaults.Naive,
                Resolution = this.GetScannerResolution(resolution),
            };

            // Scan IDs from earlier scans are dropped before the new scan starts. ReadScanHeader
            // adds an ID only after that scan's points have been forwarded.
            this.pendingCodes.Clear();

            ScanStatusResult result;
            this.PerformRequest<ScanStatusResult>(startScan, out result);

            // The file name in the reply replaces the stored header file name. RequestVersion also
            // overwrites this field.
            this.headerFileName = result.FileName;
        }

        /// <summary>
        /// Scan the frame.
        /// </summary>
        /// <param name="vertices">The list of frame's vertices.</param>
        /// <param name="pointFormat">The pointformat of the scanresult points.</param>
        /// <param name="resolution">Scan resolution Coarse, Medium or Fine.</param>
        internal void BeginVertexScan(IEnumerable<HaVaAngles> vertices, PointFormatType pointFormat, IScanResolution resolution)
        {
            this.pointFormat = pointFormat;
            {
                VertexScanRequest startScan = new VertexScanRequest();
                AngularPoint[] vertexData;
                int vertCnt;

                // The vertices are enumerated twice, so the sequence must yield the same items on
                // both passes.
                vertexData = new AngularPoint[vertices.Count()];
                vertCnt = 0;

                foreach (HaVaAngles angle in vertices)
                {
                    AngularPoint vert = new AngularPoint((TD64)angle.HorizontalAngle, (TD64)angle.VerticalAngle);
                    vertexData[vertCnt++] = vert;
                }

                startScan.VertexData = vertexData;
                startScan.ScanType = ScanDefaults.Naive;
                startScan.Resolution = this.GetScannerResolution(resolution);

                this.pendingCodes.Clear();

                VertexScanResult result;
                this.PerformRequest<VertexScanResult>(startScan, out result);

                this.headerFileName = result.FileName;
            }
        }

        internal void BeginPolygonScan(IEnumerable<HaVaAngles> vertices, PointFormatType pointFormat, IScanResolution resolution)
        {
            this.pointFormat = pointFormat;

            PolygonVertexRequest startScan = new PolygonVertexRequest();
            AngularPoint[] vertexData;
            int vertCnt;

            // The vertices are enumerated twice, so the sequence must yield the same items on both
            // passes.
            vertexData = new AngularPoint[vertices.Count()];
            vertCnt = 0;

            foreach (HaVaAngles angle in vertices)
            {
                AngularPoint vert = new AngularPoint((TD64)angle.HorizontalAngle, (TD64)angle.VerticalAngle);
                vertexData[vertCnt++] = vert;
            }

            startScan.VertexData = vertexData;
            startScan.ScanType = ScanDefaults.Naive;
            startScan.Resolution = this.GetScannerResolution(resolution);

            this.pendingCodes.Clear();

            PolygonVertexResult result;
            this.PerformRequest<PolygonVertexResult>(startScan, out result);

            this.headerFileName = result.FileName;
        }

        /// <summary>
        /// Asks the scanner to stop scan
        /// </summary>
        internal void ClearQueuedWork()
        {
            ScanCancelRequest startScan = new ScanCancelRequest();
            ScanCancelResult stopScan;

            // The device is told to cancel first, and only then are the locally queued work items
            // cleared.
            this.PerformRequest<ScanCancelResult>(startScan, out stopScan);

            this.api.ClearWorkItems();
        }

        /// <summary>
        /// Method called in case of failed scan to log the reason.
        /// </summary>
        /// <param name="exception">The reason of failure.</param>
        /// <param name="scanCompletionStatus">Status of the scan before failure.</param>
        internal void ReportScanError(SsiException exception, ScanCompletionStatus scanCompletionStatus)
        {
            // Finishing the scan with the exception and its status is left to the scan controller.
            ScanController foundSSIScanner = this.deviceContext.GetInterfaceInternal<ScanController>();
            foundSSIScanner.FinishScan(exception, scanCompletionStatus);
        }

        internal void RequestDeviceInfo()
        {
            DeviceInfoResult req;
            this.PerformRequest(new DeviceInfoRequest(), out req);
        }

        internal void RequestVersion()
        {
            VersionResult req;
            this.PerformRequest(new VersionRequest(), out req);

            this.headerFileName = req.FileName;
        }

        private void ReadScanHeader(ScanController scanner, ScanHeaderInfo info)
        {
            if (scanner == null)
            {
                throw new ArgumentNullException("scanner");
            }

            // Nothing sets this handle, so WaitOne acts as a one-second pause between connection
            // checks.
            ManualResetEvent waitHandle = new ManualResetEvent(false);
            // This blocks until the connection is up. It returns without reading anything if the
            // context reaches connection state 2.
            while (!this.Connection.IsConnected)
            {
                waitHandle.WaitOne(1000);
                if (this.deviceContext.ConnectionState == (ConnectionState)2)
                {
                    return;
                }
            }

            try
            {
                using (MemoryStream memStream = new MemoryStream())
                {
                    BinaryWriter bw = new BinaryWriter(memStream);
                    IEnumerable<I3DPoint> resultParams = null;
                    // The scan points are read from the file named by ExtFile in file area 1.
                    new FileTransferDevice(this.deviceHandler, (ILogModel)null).ReadFileFromDevice((FileArea)1, info.ExtFile, bw);

                    memStream.Position = 0;

                    // Forward the points to the scanner
                    resultParams = this.ReadScanPoints(memStream, this.pointFormat);

                    // Listeners receive the points together with the format they were decoded
                    // with.
                    scanner.FireScanDataEvent(resultParams, this.pointFormat);
                }

                // The scan ID is recorded only after its points have been forwarded without an
                // exception.
                this.pendingCodes.Add((int)info.ScanID);
            }
            catch (Exception e)
            {
                // Failures are logged and not rethrown; the scan is finished as failed, so its
                // listeners see the error, and the scan ID is not recorded.
                this.deviceContext.ErrorLog("ReadScanHeader", e, "", "");
                this.ReportScanError(e as SsiException ?? new SsiException(e.Message, e), ScanCompletionStatus.Error);
            }
        }
        #endregion
    }
}
