/*
 * Converts road definitions between the in-memory road model and XML files laid out by the RoadXML
 * schema classes, and exposes both directions through the exported hoster interface. Reading opens
 * the file, deserializes a schema road with XmlSerializer, turns it into a model helper, and then
 * GetRoadModel copies the header fields before ReadHorizontalAlignment,
 * ReadHorizontalAlignmentPIs, ReadVerticalAlignment and ReadTemplates fill the rest. Writing runs
 * the other way: LoadRoadDataToSchecma gathers the sections from the Load* methods into parallel
 * item and element-name arrays, and the serializer writes them out. Both directions share two
 * conventions: enums are converted by member name through StringToEnum, and an optional number
 * held as NaN in the model appears as an empty string in the XML.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Brimeto.Ems.Io.RoadXML;
using System.Xml;
using System.Xml.Serialization;
using System.IO;
using RoadXMLSchema = Brimeto.Ems.IoImpl.RoadXML.Schema;
using System.Composition;
using System.Globalization;

namespace Brimeto.Ems.IoImpl.RoadXML
{
    /// <summary>
    /// Exported through System.Composition as the road XML hoster, so callers get an instance from
    /// the composition container rather than constructing it. The class holds no fields, so calls
    /// on one instance share no state.
    /// </summary>
    [Export(typeof(IRoadXMLHoster))]
    public class RoadFileHoster : IRoadXMLHoster
    {
        public RoadFileHoster()
        {
        }
        /// <summary>
        /// Returns false without creating or touching any file when the road is null or the path is
        /// null or empty. Otherwise the result is that of the stream overload: true once
        /// serialization completes, false if the serializer throws.
        /// </summary>
        public bool WriteRxl(string path, Brimeto.Ems.Io.RoadXML.BrimetoRoad tr)
        {
            if (tr == null || string.IsNullOrEmpty(path))
                return false;

            // FileMode.Create makes a new file or truncates an existing one before anything is
            // written, so a later failure leaves the file empty or partly written. Errors opening
            // the file, such as a missing directory or denied access, are thrown here rather than
            // turned into false.
            using (System.IO.FileStream fs = new System.IO.FileStream(path, FileMode.Create))
            {
                return WriteRxl(fs, tr);
            }
        }

        /// <summary>
        /// FileMode.Open throws if the file does not exist, and no check is made on the path.
        /// Errors from deserialization are passed on to the caller as well; null comes back only
        /// when the deserialized root or the helper built from it is null.
        /// </summary>
        public Brimeto.Ems.Io.RoadXML.BrimetoRoad ReadRxl(string path)
        {
            using (System.IO.FileStream fs = new System.IO.FileStream(path, FileMode.Open))
            {
                return ReadRxl(fs);
            }
        }

        /// <summary>
        /// Maps a value of one enum type, or a string, onto enum T by its textual name, which is
        /// how each schema enum is paired with its model counterpart. The two types must therefore
        /// share member names, and the match is case-sensitive. For example,
        /// ItemsChoiceType.EntrySpiral gives the text "EntrySpiral" and parses to
        /// HorizontalElementType.EntrySpiral. A name that T lacks makes Enum.Parse throw
        /// ArgumentException, and a null argument fails at ToString.
        /// </summary>
        private T StringToEnum<T>(Object type)
        {
            return (T)Enum.Parse(typeof(T), type.ToString());
        }
        /// <summary>
        /// Parses with the invariant culture, so "12.5" reads the same on every machine.
        /// Surrounding white space, a sign, a decimal point and an exponent are accepted but not
        /// thousands separators: " -2.5E3 " gives -2500, while "1,000.5", an empty string and null
        /// all fail to parse.
        /// </summary>
        private double StringToDouble(string src)
        {
            double value;
            var result = double.TryParse(src,
                                         NumberStyles.AllowLeadingWhite | NumberStyles.AllowTrailingWhite |
                                         NumberStyles.AllowLeadingSign | NumberStyles.AllowDecimalPoint |
                                         NumberStyles.AllowExponent, CultureInfo.InvariantCulture, out value);
            // A failed parse becomes NaN, which the model uses to mean the value was absent from
            // the file.
            return (result == false) ? double.NaN : value;
        }

        /// <summary>
        /// Inverse of StringToDouble: NaN is written as an empty string, so an absent value
        /// survives a read and write as "" then NaN then "". Other values use the invariant
        /// culture, so 0.5 is written as "0.5" and never "0,5".
        /// </summary>
        private string DoubleToString(double src)
        {
            return (double.IsNaN(src)) ? "" : (src.ToString(CultureInfo.InvariantCulture)); 
        }

        /// <summary>
        /// The schema keeps the alignment as two parallel arrays: Items holds the values and
        /// ItemsElementName tells, at the same index, which XML element each came from. The loop
        /// runs over Items and reads the name at the same index, so the two arrays must be the same
        /// length. The method expects helper.HorizontalAlignment to be present, since it is
        /// dereferenced without a check.
        /// </summary>
        private void ReadHorizontalAlignment(BrimetoRoadModelHelper helper, ref Brimeto.Ems.Io.RoadXML.BrimetoRoad tr)
        {
            if (tr == null || helper == null)
                return;

            // A new alignment and element list replace whatever the road held before, so the list
            // ends up with exactly the elements of this file.
            tr.HorizontalAlignment = new Io.RoadXML.HorizontalAlignment();
            tr.HorizontalAlignment.spiralType = StringToEnum<Ems.Io.RoadXML.SpiralDefnType>(helper.HorizontalAlignment.spiralType);
            tr.HorizontalAlignment.Elements = new List<Ems.Io.RoadXML.HorizontalElement>();

            // The element name decides how Items[i] is cast; an entry whose name matches no branch
            // below is passed over.
            for (int i = 0; i< helper.HorizontalAlignment.Items.Length; i++)
            {
                RoadXMLSchema.ItemsChoiceType descriptor = helper.HorizontalAlignment.ItemsElementName[i];
                if (descriptor == RoadXMLSchema.ItemsChoiceType.StartStation)
                {
                    // StartStation and EndStation are text in the schema, so an empty element
                    // gives NaN here rather than zero.
                    string station = helper.HorizontalAlignment.Items[i] as string;
                    tr.HorizontalAlignment.StartStation = StringToDouble(station);
                }
                else if (descriptor == RoadXMLSchema.ItemsChoiceType.EndStation)
                {
                    string station = helper.HorizontalAlignment.Items[i] as string;
                    tr.HorizontalAlignment.EndStation = StringToDouble(station);
                }
                else if (descriptor == RoadXMLSchema.ItemsChoiceType.StartPoint)
                {
                    // The start point is kept in its own property and not added to Elements, which
                    // receives only straights, arcs and spirals, in file order.
                    RoadXMLSchema.StartPoint startPoint = helper.HorizontalAlignment.Items[i] as RoadXMLSchema.StartPoint;
                    tr.HorizontalAlignment.StartPoint = new Io.RoadXML.StartPoint();
                    // The start coordinate is read without a null check, so a start point in the
                    // file is expected to carry one.
                    tr.HorizontalAlignment.StartPoint.KeyinMethod = StringToEnum<Ems.Io.RoadXML.RoadStartMethodType>(startPoint.KeyinMethod);
                    tr.HorizontalAlignment.StartPoint.StartStation = startPoint.StartStation;
                    tr.HorizontalAlignment.StartPoint.StartCoordinate = new Ems.Io.RoadXML.Coord2DType();
                    tr.HorizontalAlignment.StartPoint.StartCoordinate.North = startPoint.StartCoordinate.North;
                    tr.HorizontalAlignment.StartPoint.StartCoordinate.East = startPoint.StartCoordinate.East;
                    tr.HorizontalAlignment.StartPoint.StartCoordinatesFromPoint = startPoint.StartCoordinatesFromPoint;
                }
                else if (descriptor == RoadXMLSchema.ItemsChoiceType.Straight)
                {
                    // Each geometry element gets its own coordinate objects, so the model shares
                    // no objects with the schema graph.
                    Brimeto.Ems.IoImpl.RoadXML.Schema.Straight straight = helper.HorizontalAlignment.Items[i] as Brimeto.Ems.IoImpl.RoadXML.Schema.Straight;
                    Ems.Io.RoadXML.Straight rStraight = new Ems.Io.RoadXML.Straight(); 
                    rStraight.KeyinMethod = StringToEnum<Ems.Io.RoadXML.HorizKeyinStraightMethodType>(straight.KeyinMethod);
                    rStraight.StartStation = straight.StartStation;
                    rStraight.StartAzimuth = straight.StartAzimuth;
                    rStraight.StartCoordinate = new Ems.Io.RoadXML.Coord2DType();
                    rStraight.StartCoordinate.North = straight.StartCoordinate.North;
                    rStraight.StartCoordinate.East = straight.StartCoordinate.East;
                    rStraight.Length = straight.Length;
                    rStraight.EndStation = straight.EndStation;
                    rStraight.EndAzimuth = straight.EndAzimuth;
                    rStraight.EndCoordinate = new Ems.Io.RoadXML.Coord2DType();
                    rStraight.EndCoordinate.North = straight.EndCoordinate.North;
                    rStraight.EndCoordinate.East = straight.EndCoordinate.East;
                    rStraight.EndCoordinatesFromPoint = straight.EndCoordinatesFromPoint;
                    tr.HorizontalAlignment.Elements.Add(rStraight);
                }
                else if (descriptor == RoadXMLSchema.ItemsChoiceType.Arc)
                {
                    Brimeto.Ems.IoImpl.RoadXML.Schema.arcType arc = helper.HorizontalAlignment.Items[i] as Brimeto.Ems.IoImpl.RoadXML.Schema.arcType;
                    Ems.Io.RoadXML.ArcElement rArc = new Ems.Io.RoadXML.ArcElement();
                    rArc.KeyinMethod = StringToEnum<Ems.Io.RoadXML.HorizKeyinArcMethodType>(arc.KeyinMethod);
                    rArc.StartStation = arc.StartStation;
                    rArc.StartAzimuth = arc.StartAzimuth;
                    rArc.StartCoordinate = new Ems.Io.RoadXML.Coord2DType();
                    rArc.StartCoordinate.North = arc.StartCoordinate.North;
                    rArc.StartCoordinate.East = arc.StartCoordinate.East;
                    rArc.Direction = StringToEnum<Ems.Io.RoadXML.DirectionType>(arc.Direction);
                    rArc.Length = arc.Length;
                    rArc.Radius = arc.Radius;
                    rArc.Angle = arc.Angle;
                    rArc.EndStation = arc.EndStation;
                    rArc.EndAzimuth = arc.EndAzimuth;
                    rArc.EndCoordinate = new Ems.Io.RoadXML.Coord2DType();
                    rArc.EndCoordinate.North = arc.EndCoordinate.North;
                    rArc.EndCoordinate.East = arc.EndCoordinate.East;
                    rArc.EndCoordinatesFromPoint = arc.EndCoordinatesFromPoint;
                    tr.HorizontalAlignment.Elements.Add(rArc);
                }
                else if (descriptor == RoadXMLSchema.ItemsChoiceType.EntrySpiral || descriptor == RoadXMLSchema.ItemsChoiceType.ExitSpiral)
                {
                    Brimeto.Ems.IoImpl.RoadXML.Schema.spiralType spiral = helper.HorizontalAlignment.Items[i] as Brimeto.Ems.IoImpl.RoadXML.Schema.spiralType;
                    // Entry and exit spirals share one schema type, so the element name is the
                    // only thing that tells them apart. Passing that name through StringToEnum
                    // sets the spiral's element type, for instance ExitSpiral to
                    // HorizontalElementType.ExitSpiral, which LoadHorizontalAlignment later turns
                    // back into the element name.
                    Ems.Io.RoadXML.SpiralType rSpiral = new Ems.Io.RoadXML.SpiralType(StringToEnum<HorizontalElementType>(descriptor));
                    rSpiral.KeyinMethod = StringToEnum<Ems.Io.RoadXML.HorizKeyinSpiralMethodType>(spiral.KeyinMethod);
                    rSpiral.StartStation = spiral.StartStation;
                    rSpiral.StartAzimuth = spiral.StartAzimuth;
                    rSpiral.StartCoordinate = new Ems.Io.RoadXML.Coord2DType();
                    rSpiral.StartCoordinate.North = spiral.StartCoordinate.North;
                    rSpiral.StartCoordinate.East = spiral.StartCoordinate.East;
                    rSpiral.Direction = StringToEnum<Ems.Io.RoadXML.DirectionType>(spiral.Direction);
                    rSpiral.Length = spiral.Length;
                    rSpiral.TransitionXc = spiral.TransitionXc;
                    // Spiral radii are text in the schema; an empty radius is read as NaN and
                    // written back as an empty string.
                    rSpiral.StartRadius = StringToDouble(spiral.StartRadius);
                    rSpiral.EndRadius = StringToDouble(spiral.EndRadius);
                    rSpiral.EndStation = spiral.EndStation;
                    rSpiral.EndAzimuth = spiral.EndAzimuth;
                    rSpiral.EndCoordinate = new Ems.Io.RoadXML.Coord2DType();
                    rSpiral.EndCoordinate.North = spiral.EndCoordinate.North;
                    rSpiral.EndCoordinate.East = spiral.EndCoordinate.East;
                    tr.HorizontalAlignment.Elements.Add(rSpiral);
                }
            }
        }
        /// <summary>
        /// The PI section is optional: when the helper has none, the road's PI property is left as
        /// it was. Unlike the alignment sections, entries here are told apart by their exact
        /// runtime type, since GetType().Equals does not match subclasses, and entries of any other
        /// type are skipped.
        /// </summary>
        private void ReadHorizontalAlignmentPIs(BrimetoRoadModelHelper helper, ref Brimeto.Ems.Io.RoadXML.BrimetoRoad tr)
        {
            if (tr == null || helper == null)
                return;
            if (helper.HorizontalAlignmentPIs != null)
            {
                tr.HorizontalAlignmentPIs = new Io.RoadXML.HorizontalAlignmentPIs();
                tr.HorizontalAlignmentPIs.spiralType = StringToEnum<Ems.Io.RoadXML.SpiralDefnType>(helper.HorizontalAlignmentPIs.spiralType);
                tr.HorizontalAlignmentPIs.PIs = new List<Ems.Io.RoadXML.PI>();
                foreach (Object obj in helper.HorizontalAlignmentPIs.Items)
                {
                    if (obj.GetType().Equals(typeof(Brimeto.Ems.IoImpl.RoadXML.Schema.StartPI)))
                    {
                        Brimeto.Ems.IoImpl.RoadXML.Schema.StartPI startPI = obj as Brimeto.Ems.IoImpl.RoadXML.Schema.StartPI;
                        // The start PI is stored on its own; if the file held several, the last
                        // one read is kept.
                        tr.HorizontalAlignmentPIs.StartPI = new Io.RoadXML.StartPI();
                        tr.HorizontalAlignmentPIs.StartPI.KeyinMethod = StringToEnum<Ems.Io.RoadXML.PIKeyinMethodType>(startPI.KeyinMethod);
                        tr.HorizontalAlignmentPIs.StartPI.StartStation = startPI.StartStation;
                        tr.HorizontalAlignmentPIs.StartPI.PICoordinate = new Ems.Io.RoadXML.Coord2DType();
                        tr.HorizontalAlignmentPIs.StartPI.PICoordinate.North = startPI.PICoordinate.North;
                        tr.HorizontalAlignmentPIs.StartPI.PICoordinate.East = startPI.PICoordinate.East;
                        tr.HorizontalAlignmentPIs.StartPI.PICoordinatesFromPoint = startPI.PICoordinatesFromPoint;
                    }
                    else if(obj.GetType().Equals(typeof(Brimeto.Ems.IoImpl.RoadXML.Schema.PI)))
                    {
                        Brimeto.Ems.IoImpl.RoadXML.Schema.PI pi = obj as Brimeto.Ems.IoImpl.RoadXML.Schema.PI;
                        Ems.Io.RoadXML.PI rPI = new Ems.Io.RoadXML.PI();
                        rPI.CurveType = StringToEnum<Ems.Io.RoadXML.PICurveType>(pi.CurveType);
                        rPI.KeyinMethod = StringToEnum<Ems.Io.RoadXML.PIKeyinMethodType>(pi.KeyinMethod);
                        rPI.PICoordinate = new Ems.Io.RoadXML.Coord2DType();
                        rPI.PICoordinate.North = pi.PICoordinate.North;
                        rPI.PICoordinate.East = pi.PICoordinate.East;
                        // An optional value whose Specified flag is false becomes NaN whatever
                        // number the field holds; for example, a PI with no arc radius in the file
                        // gets ArcRadius NaN and not zero. LoadHorizontalAlignmentPIs sets the
                        // flags again when writing.
                        rPI.ArcRadius = (pi.ArcRadiusSpecified == true) ? pi.ArcRadius : double.NaN;
                        rPI.ArcLength = (pi.ArcLengthSpecified == true) ? pi.ArcLength : double.NaN;
                        rPI.SpiralInLength = (pi.SpiralInLengthSpecified == true) ? pi.SpiralInLength : double.NaN;
                        rPI.SpiralOutLength = (pi.SpiralOutLengthSpecified == true) ? pi.SpiralOutLength : double.NaN;
                        rPI.PICoordinatesFromPoint = pi.PICoordinatesFromPoint;
                        tr.HorizontalAlignmentPIs.PIs.Add(rPI);
                    }
                }
            }
        }

        /// <summary>
        /// Works like ReadHorizontalAlignment, with the ItemsChoiceType1 name array paired index by
        /// index with Items. A missing vertical section leaves the road's vertical alignment
        /// untouched, and element order in the list follows the file.
        /// </summary>
        private void ReadVerticalAlignment(BrimetoRoadModelHelper helper, ref Brimeto.Ems.Io.RoadXML.BrimetoRoad tr)
        {
            if (tr == null || helper == null)
                return;
            if (helper.VerticalAlignment != null)
            {
                tr.VerticalAlignment = new Io.RoadXML.VerticalAlignment();
                tr.VerticalAlignment.Elements = new List<Brimeto.Ems.Io.RoadXML.VerticalElement>();
                for (int i = 0; i < helper.VerticalAlignment.Items.Length; i++)
                {
                    RoadXMLSchema.ItemsChoiceType1 descriptor = helper.VerticalAlignment.ItemsElementName[i];
                    if (descriptor == RoadXMLSchema.ItemsChoiceType1.StartStation)
                    {
                        string station = helper.VerticalAlignment.Items[i] as string;
                        tr.VerticalAlignment.StartStation = StringToDouble(station);
                    }
                    else if(descriptor == RoadXMLSchema.ItemsChoiceType1.EndStation)
                    {
                        string station = helper.VerticalAlignment.Items[i] as string;
                        tr.VerticalAlignment.EndStation = StringToDouble(station);
                    }
                    else if (descriptor == RoadXMLSchema.ItemsChoiceType1.VerticalPoint)
                    {
                        // Station, elevation and grades are text in the schema, so each one empty
                        // or unparsable becomes NaN on its own without affecting the rest.
                        Brimeto.Ems.IoImpl.RoadXML.Schema.VerticalPoint vp = helper.VerticalAlignment.Items[i] as Brimeto.Ems.IoImpl.RoadXML.Schema.VerticalPoint;
                        Ems.Io.RoadXML.VerticalPoint rvp = new Ems.Io.RoadXML.VerticalPoint();
                        rvp.KeyinMethod = StringToEnum<Ems.Io.RoadXML.VerticalKeyinMethodType>(vp.KeyinMethod);
                        rvp.IntersectionPoint = new Ems.Io.RoadXML.RoadPointType();
                        rvp.IntersectionPoint.Station = StringToDouble(vp.IntersectionPoint.Station);
                        rvp.IntersectionPoint.Elevation = StringToDouble(vp.IntersectionPoint.Elevation);
                        rvp.IntersectionPoint.ElevationFromPoint = vp.IntersectionPoint.ElevationFromPoint;
                        rvp.GradeIn = StringToDouble(vp.GradeIn);
                        rvp.GradeOut = StringToDouble(vp.GradeOut);
                        tr.VerticalAlignment.Elements.Add(rvp);
                    }
                    else if (descriptor == RoadXMLSchema.ItemsChoiceType1.VerticalArc)
                    {
                        Brimeto.Ems.IoImpl.RoadXML.Schema.VerticalArc va = helper.VerticalAlignment.Items[i] as Brimeto.Ems.IoImpl.RoadXML.Schema.VerticalArc;
                        Ems.Io.RoadXML.VerticalArc rva = new Ems.Io.RoadXML.VerticalArc();
                        rva.KeyinMethod = StringToEnum<Ems.Io.RoadXML.VerticalKeyinMethodType>(va.KeyinMethod);
                        rva.IntersectionPoint = new Ems.Io.RoadXML.RoadPointType();
                        rva.IntersectionPoint.Station = StringToDouble(va.IntersectionPoint.Station);
                        rva.IntersectionPoint.Elevation = StringToDouble(va.IntersectionPoint.Elevation);
                        rva.IntersectionPoint.ElevationFromPoint = va.IntersectionPoint.ElevationFromPoint;
                        rva.Radius = va.Radius;
                        rva.Length = StringToDouble(va.Length);
                        // StartPoint is created even when the file has none, in which case its
                        // fields keep the defaults of RoadPointType. EndPoint, CentrePoint and
                        // SagSummitPoint, by contrast, stay null when absent.
                        rva.StartPoint = new Ems.Io.RoadXML.RoadPointType();
                        if (va.StartPoint != null)
                        {
                            rva.StartPoint.Station = StringToDouble(va.StartPoint.Station);
                            rva.StartPoint.Elevation = StringToDouble(va.StartPoint.Elevation);
                            rva.StartPoint.ElevationFromPoint = va.StartPoint.ElevationFromPoint;
                        }

                        if (va.EndPoint != null)
                        {
                            rva.EndPoint = new Ems.Io.RoadXML.RoadPointType();
                            rva.EndPoint.Station = StringToDouble(va.EndPoint.Station);
                            rva.EndPoint.Elevation = StringToDouble(va.EndPoint.Elevation);
                            rva.EndPoint.ElevationFromPoint = va.EndPoint.ElevationFromPoint;
                        }
                        if (va.CentrePoint != null)
                        {
                            rva.CentrePoint = new Ems.Io.RoadXML.RoadPointType();
                            rva.CentrePoint.Station = StringToDouble(va.CentrePoint.Station);
                            rva.CentrePoint.Elevation = StringToDouble(va.CentrePoint.Elevation);
                            rva.CentrePoint.ElevationFromPoint = va.CentrePoint.ElevationFromPoint;
                        }
                        if (va.SagSummitPoint != null)
                        {
                            rva.SagSummitPoint = new Ems.Io.RoadXML.RoadPointType();
                            rva.SagSummitPoint.Station = StringToDouble(va.SagSummitPoint.Station);
                            rva.SagSummitPoint.Elevation = StringToDouble(va.SagSummitPoint.Elevation);
                            rva.SagSummitPoint.ElevationFromPoint = va.SagSummitPoint.ElevationFromPoint;
                        }
                        // Grades and K factor go through StringToDouble, so any of them may be NaN
                        // when the file leaves it empty.
                        rva.GradeIn = StringToDouble(va.GradeIn);
                        rva.GradeOut = StringToDouble(va.GradeOut);
                        rva.KFactor = StringToDouble(va.KFactor);
                        tr.VerticalAlignment.Elements.Add(rva);
                    }
                    else if (descriptor == RoadXMLSchema.ItemsChoiceType1.VerticalParabola || descriptor == RoadXMLSchema.ItemsChoiceType1.VerticalAsymmetricParabola)
                    {
                        //not support yet
                        tr.VerticalAlignment.Elements.Add(new VerticalElement(StringToEnum<VerticalElementType>(descriptor)));
                    }
                }
            }
        }
        /// <summary>
        /// Fills two independent optional parts: where templates are placed along the road, and the
        /// template definitions themselves. Either part is left untouched when the helper lacks it.
        /// No null check is made on the road or the helper here.
        /// </summary>
        private void ReadTemplates(BrimetoRoadModelHelper helper, ref Brimeto.Ems.Io.RoadXML.BrimetoRoad tr)
        {
            if (helper.TemplatePositioning != null)
            {
                tr.TemplatePosition = new Ems.Io.RoadXML.TemplatePosition();
                // The interpolation method is copied only when the serializer marked it as
                // present; otherwise the model keeps its default value.
                if(helper.TemplatePositioning.crosssectionInterpolationMethodSpecified)
                {
                    tr.TemplatePosition.crosssectionInterpolationMethod = StringToEnum<Io.RoadXML.CrosssectionInterpolationMethodType>(helper.TemplatePositioning.crosssectionInterpolationMethod);
                }

                tr.TemplatePosition.ApplyTemplatesList = new List<Io.RoadXML.ApplyTemplates>();
                // Every positioning item is cast to ApplyTemplates, so an item of any other type
                // throws InvalidCastException. Both sides are converted, and each side's type goes
                // through StringToEnum, so an unknown template type throws as well.
                foreach (RoadXMLSchema.ApplyTemplates temp in helper.TemplatePositioning.Items)
                {
                    Ems.Io.RoadXML.ApplyTemplates applyTemplate = new Ems.Io.RoadXML.ApplyTemplates();
                    applyTemplate.Station = temp.Station;
                    applyTemplate.LeftSide = new Ems.Io.RoadXML.TemplateSideType();
                    applyTemplate.LeftSide.Type = StringToEnum<Ems.Io.RoadXML.TemplateType>(temp.LeftSide.Type);
                    applyTemplate.LeftSide.Name = temp.LeftSide.Name;
                    applyTemplate.RightSide = new Ems.Io.RoadXML.TemplateSideType();
                    applyTemplate.RightSide.Type = StringToEnum<Ems.Io.RoadXML.TemplateType>(temp.RightSide.Type);
                    applyTemplate.RightSide.Name = temp.RightSide.Name;
                    tr.TemplatePosition.ApplyTemplatesList.Add(applyTemplate);
                }
            }

            if (helper.TemplateRecord != null)
            {
                // Records are added in file order, and each one becomes a separate model record.
                tr.TemplateRecords = new List<Ems.Io.RoadXML.TemplateRecord>();
                foreach (RoadXMLSchema.TemplateRecord temp in helper.TemplateRecord)
                {
                    Ems.Io.RoadXML.TemplateRecord templateRecord = new Ems.Io.RoadXML.TemplateRecord();
                    templateRecord.Items = new List<Ems.Io.RoadXML.DistanceAndGrade>();
                    // A record's Items array mixes a name string, a deleted flag and
                    // DistanceAndGrade entries; these are told apart by exact runtime type. A
                    // second name or flag overwrites the first, entries of other types are
                    // ignored, and DistanceAndGrade entries keep their file order.
                    for (int i=0;i<temp.Items.Length;i++)
                    {
                        if(temp.Items[i].GetType().Equals(typeof(String)))
                        {
                            templateRecord.Name = temp.Items[i] as string;
                        }
                        else if(temp.Items[i].GetType().Equals(typeof(booleanType)))
                        {
                            // Only booleanType.True maps to true; every other value reads as
                            // false.
                            templateRecord.Deleted = ((booleanType)temp.Items[i]) == booleanType.True ? true : false;
                        }
                        else if(temp.Items[i].GetType().Equals(typeof(Brimeto.Ems.IoImpl.RoadXML.Schema.DistanceAndGrade)))
                        {
                            RoadXMLSchema.DistanceAndGrade disGrade = temp.Items[i] as RoadXMLSchema.DistanceAndGrade;
                            Ems.Io.RoadXML.DistanceAndGrade rDisGrade = new Ems.Io.RoadXML.DistanceAndGrade();
                            rDisGrade.Code = disGrade.Code;
                            rDisGrade.ApplySuperelevation = (disGrade.ApplySuperelevation == booleanType.True) ? true : false;
                            rDisGrade.ApplyWidening = (disGrade.ApplyWidening == booleanType.True) ? true : false;                        
                            rDisGrade.HorizontalDistance = disGrade.HorizontalDistance ;
                            rDisGrade.Grade = disGrade.Grade;
                            rDisGrade.ApplyRollover = (disGrade.ApplyRollover == booleanType.True) ? true : false;
                            // Rollover grade is text in the schema, so an empty value is read as
                            // NaN.
                            rDisGrade.RolloverGrade = StringToDouble(disGrade.RolloverGrade);
                            templateRecord.Items.Add(rDisGrade);
                        }
                    }
                    tr.TemplateRecords.Add(templateRecord);
                }
            }
        }
        /// <summary>
        /// Returns null for a null helper; otherwise header fields are copied directly and the
        /// definition type is converted by name. The four Read steps then fill separate properties
        /// of the road, each guarded by its own checks.
        /// </summary>
        private Brimeto.Ems.Io.RoadXML.BrimetoRoad GetRoadModel(BrimetoRoadModelHelper helper)
        {
            if (helper == null)
                return null;

            BrimetoRoad tr = new BrimetoRoad();
            tr.Name = helper.Name;
            tr.Code = helper.Code;
            tr.StationInterval = helper.StationInterval;
            tr.RoadScaleFactor = helper.RoadScaleFactor;
            tr.Type = StringToEnum<DefinitionType>(helper.Type);

            ReadHorizontalAlignment(helper, ref tr);
            ReadHorizontalAlignmentPIs(helper, ref tr);
            ReadVerticalAlignment(helper, ref tr);
            ReadTemplates(helper, ref tr);
            return tr;
        }

        /// <summary>
        /// DtdProcessing.Ignore makes the reader skip a DOCTYPE declaration instead of throwing,
        /// which is what the default Prohibit setting does. Malformed XML or content that does not
        /// match the schema classes makes Deserialize throw InvalidOperationException, which is
        /// passed to the caller.
        /// </summary>
        private Brimeto.Ems.Io.RoadXML.BrimetoRoad ReadRxl(Stream stream)
        {
            XmlSerializer xmlSerializer = new XmlSerializer(typeof(RoadXMLSchema.BrimetoRoad));
            XmlReader reader = XmlReader.Create(stream, new XmlReaderSettings { DtdProcessing = DtdProcessing.Ignore });
            RoadXMLSchema.BrimetoRoad schemaRoad = (RoadXMLSchema.BrimetoRoad)xmlSerializer.Deserialize(reader);
            if (schemaRoad != null)
            {
                // The helper step sits between the raw schema object and the model; if it yields
                // null, the whole read returns null.
                BrimetoRoadModelHelper helper = BrimetoRoadModelHelper.CreateBrimetoRoadModel(schemaRoad);
                if (helper != null)
                {
                    return GetRoadModel(helper);
                }
            }
            return null;
        }

        /// <summary>
        /// The schema object is built before the try block, so exceptions raised while converting
        /// the model, such as an enum name the schema lacks, reach the caller instead of becoming
        /// false. Only a failure inside Serialize is turned into false.
        /// </summary>
        private bool WriteRxl(Stream stream, Brimeto.Ems.Io.RoadXML.BrimetoRoad tr)
        {
            RoadXMLSchema.BrimetoRoad schema = new RoadXMLSchema.BrimetoRoad();
            LoadRoadDataToSchecma(tr, ref schema);
            XmlSerializer xmlSerializer = new XmlSerializer(typeof(RoadXMLSchema.BrimetoRoad));
            try
            {
                // The serializer writes to the stream and leaves it open; closing it is the job of
                // the caller, here the using block in the path overload.
                xmlSerializer.Serialize(stream, schema);
                return true; 
            }
            catch(Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// XmlSerializer names each value in Items after the entry at the same index in
        /// ItemsElementName, so the two lists below are always appended together, and the order of
        /// appending is the order of elements in the file. Optional sections are added only when
        /// their Load method returns something.
        /// </summary>
        private void LoadRoadDataToSchecma(Brimeto.Ems.Io.RoadXML.BrimetoRoad tr, ref RoadXMLSchema.BrimetoRoad schema)
        {
            // These header attributes are fixed values written into every file, whatever road is
            // passed in.
            schema.product = "Brimeto Roads";
            schema.productVersion = "2.60";
            schema.version = 6.3;

            List<Object> items = new List<object>();
            List<RoadXMLSchema.ItemsChoiceType2> itemsElement = new List<RoadXMLSchema.ItemsChoiceType2>();

            items.Add(tr.Name);
            itemsElement.Add(RoadXMLSchema.ItemsChoiceType2.Name);

            // Code is written only when it is non-empty, so an empty code produces no element at
            // all rather than an empty one.
            if(!string.IsNullOrEmpty(tr.Code))
            {
                items.Add(tr.Code);
                itemsElement.Add(RoadXMLSchema.ItemsChoiceType2.Code);
            }

            items.Add(tr.StationInterval);
            itemsElement.Add(RoadXMLSchema.ItemsChoiceType2.StationInterval);

            items.Add(tr.RoadScaleFactor);
            itemsElement.Add(RoadXMLSchema.ItemsChoiceType2.RoadScaleFactor);

            // The model definition type is converted by name to the schema enum, so both enums
            // must share member names.
            items.Add(StringToEnum<definitionType>(tr.Type));
            itemsElement.Add(RoadXMLSchema.ItemsChoiceType2.Type);

            RoadXMLSchema.HorizontalAlignment horiAlignment = LoadHorizontalAlignment(tr);
            if(horiAlignment != null)
            {
                items.Add(horiAlignment);
                itemsElement.Add(RoadXMLSchema.ItemsChoiceType2.HorizontalAlignment);
            }

            RoadXMLSchema.HorizontalAlignmentPIs horiAlignmentPIs = LoadHorizontalAlignmentPIs(tr);
            if (horiAlignmentPIs != null)
            {
                items.Add(horiAlignmentPIs);
                itemsElement.Add(RoadXMLSchema.ItemsChoiceType2.HorizontalAlignmentPIs);
            }

            RoadXMLSchema.VerticalAlignment verAlignment = LoadVerticalAlignment(tr);
            if (verAlignment != null)
            {
                items.Add(verAlignment);
                itemsElement.Add(RoadXMLSchema.ItemsChoiceType2.VerticalAlignment);
            }

            RoadXMLSchema.TemplatePositioning templatePositioning = LoadTemplatePositioning(tr);
            if(templatePositioning != null)
            {
                items.Add(templatePositioning);
                itemsElement.Add(RoadXMLSchema.ItemsChoiceType2.TemplatePositioning);
            }

            List<RoadXMLSchema.TemplateRecord> templateRecords = LoadTemplateRecord(tr);
            // Each template record is its own TemplateRecord entry, so the records appear as
            // repeated elements, in list order, after the other sections.
            if(templateRecords != null && templateRecords.Count > 0)
            {
                foreach(var record in templateRecords)
                {
                    items.Add(record);
                    itemsElement.Add(RoadXMLSchema.ItemsChoiceType2.TemplateRecord);
                }
            }

            schema.ItemsElementName = itemsElement.ToArray();
            schema.Items = items.ToArray();
        }

        /// <summary>
        /// Returns null when the road has no horizontal alignment, and the caller then leaves the
        /// section out. The start point is always written and is dereferenced by
        /// ToRXLSchemaStartPoint, so it must be present. Stations become text, so a NaN station is
        /// written as an empty element.
        /// </summary>
        private RoadXMLSchema.HorizontalAlignment LoadHorizontalAlignment(Brimeto.Ems.Io.RoadXML.BrimetoRoad tr)
        {
            if (tr.HorizontalAlignment == null)
                return null;

            RoadXMLSchema.HorizontalAlignment horiAlignment = new RoadXMLSchema.HorizontalAlignment();
            horiAlignment.spiralType = StringToEnum<spiralDefnType>(tr.HorizontalAlignment.spiralType);
            List<Object> items = new List<object>();
            List<RoadXMLSchema.ItemsChoiceType> itemsElement = new List<RoadXMLSchema.ItemsChoiceType>();
            items.Add(DoubleToString(tr.HorizontalAlignment.StartStation));
            itemsElement.Add(RoadXMLSchema.ItemsChoiceType.StartStation);
            items.Add(DoubleToString(tr.HorizontalAlignment.EndStation));
            itemsElement.Add(RoadXMLSchema.ItemsChoiceType.EndStation);
            items.Add(ToRXLSchemaStartPoint(tr.HorizontalAlignment.StartPoint));
            itemsElement.Add(RoadXMLSchema.ItemsChoiceType.StartPoint);

            // Each element is dispatched on its ElementType before the cast; an element whose type
            // matches no branch is left out of the file.
            foreach(Brimeto.Ems.Io.RoadXML.HorizontalElement hElement in tr.HorizontalAlignment.Elements)
            {
                if(hElement.ElementType == Io.RoadXML.HorizontalElementType.Straight)
                {
                    Brimeto.Ems.Io.RoadXML.Straight straight = hElement as Brimeto.Ems.Io.RoadXML.Straight;
                    RoadXMLSchema.Straight rStraight = new RoadXMLSchema.Straight();
                    rStraight.KeyinMethod = StringToEnum<horizKeyinStraightMethodType>(straight.KeyinMethod);
                    rStraight.StartStation = straight.StartStation;
                    rStraight.StartAzimuth = straight.StartAzimuth;
                    rStraight.StartCoordinate = ToRXLSchemaCoord2DType(straight.StartCoordinate);
                    rStraight.Length = straight.Length;
                    rStraight.EndStation = straight.EndStation;
                    rStraight.EndAzimuth = straight.EndAzimuth;
                    rStraight.EndCoordinate = ToRXLSchemaCoord2DType(straight.EndCoordinate);
                    rStraight.EndCoordinatesFromPoint = straight.EndCoordinatesFromPoint;
                    items.Add(rStraight);
                    itemsElement.Add(RoadXMLSchema.ItemsChoiceType.Straight);
                }
                else if (hElement.ElementType == Io.RoadXML.HorizontalElementType.Arc)
                {
                    Brimeto.Ems.Io.RoadXML.ArcElement arc = hElement as Brimeto.Ems.Io.RoadXML.ArcElement;
                    RoadXMLSchema.arcType rArc = new RoadXMLSchema.arcType();
                    rArc.KeyinMethod = StringToEnum<horizKeyinArcMethodType>(arc.KeyinMethod);
                    rArc.StartStation = arc.StartStation;
                    rArc.StartAzimuth = arc.StartAzimuth;
                    rArc.StartCoordinate = ToRXLSchemaCoord2DType(arc.StartCoordinate);
                    rArc.Direction = StringToEnum<directionType>(arc.Direction);
                    rArc.Length = arc.Length;
                    rArc.Radius = arc.Radius;
                    rArc.Angle = arc.Angle;
                    rArc.EndStation = arc.EndStation;
                    rArc.EndAzimuth = arc.EndAzimuth;
                    rArc.EndCoordinate = ToRXLSchemaCoord2DType(arc.EndCoordinate);
                    rArc.EndCoordinatesFromPoint = arc.EndCoordinatesFromPoint;
                    items.Add(rArc);
                    itemsElement.Add(RoadXMLSchema.ItemsChoiceType.Arc);
                }
                else if(hElement.ElementType == Io.RoadXML.HorizontalElementType.ExitSpiral ||
                    hElement.ElementType == Io.RoadXML.HorizontalElementType.EntrySpiral)
                {
                    Brimeto.Ems.Io.RoadXML.SpiralType spiral = hElement as Brimeto.Ems.Io.RoadXML.SpiralType;
                    RoadXMLSchema.spiralType rSpiral = new RoadXMLSchema.spiralType();
                    rSpiral.KeyinMethod = StringToEnum<horizKeyinSpiralMethodType>(spiral.KeyinMethod);
                    rSpiral.StartStation = spiral.StartStation;
                    rSpiral.StartAzimuth = spiral.StartAzimuth;
                    rSpiral.StartCoordinate = ToRXLSchemaCoord2DType(spiral.StartCoordinate);
                    rSpiral.Direction = StringToEnum<directionType>(spiral.Direction);
                    rSpiral.Length = spiral.Length;
                    rSpiral.TransitionXc = spiral.TransitionXc;
                    rSpiral.StartRadius = DoubleToString(spiral.StartRadius);
                    rSpiral.EndRadius = DoubleToString(spiral.EndRadius);
                    rSpiral.EndStation = spiral.EndStation;
                    rSpiral.EndAzimuth = spiral.EndAzimuth;
                    rSpiral.EndCoordinate = ToRXLSchemaCoord2DType(spiral.EndCoordinate);
                    items.Add(rSpiral);
                    // The element name comes from the spiral's own type, so EntrySpiral and
                    // ExitSpiral map to the matching ItemsChoiceType members and the reader can
                    // tell them apart again.
                    itemsElement.Add(StringToEnum<RoadXMLSchema.ItemsChoiceType>(spiral.ElementType));
                }
            }
            horiAlignment.Items = items.ToArray();
            horiAlignment.ItemsElementName = itemsElement.ToArray();
            return horiAlignment;
        }

        /// <summary>
        /// Expects a non-null start point. A null start coordinate is passed through as null by
        /// ToRXLSchemaCoord2DType.
        /// </summary>
        private RoadXMLSchema.StartPoint ToRXLSchemaStartPoint(Brimeto.Ems.Io.RoadXML.StartPoint sp)
        {
            return new RoadXMLSchema.StartPoint()
            {
                KeyinMethod = StringToEnum<roadStartMethodType>(sp.KeyinMethod),
                StartStation = sp.StartStation,
                StartCoordinate = ToRXLSchemaCoord2DType(sp.StartCoordinate),
                StartCoordinatesFromPoint = sp.StartCoordinatesFromPoint,
            };
        }

        /// <summary>
        /// Null stays null, so an absent coordinate in the model does not turn into a zero
        /// coordinate in the schema object.
        /// </summary>
        private RoadXMLSchema.coord2DType ToRXLSchemaCoord2DType(Brimeto.Ems.Io.RoadXML.Coord2DType coord)
        {
            if(coord != null)
            {
                return new RoadXMLSchema.coord2DType()
                {
                    North = coord.North,
                    East = coord.East
                };
            }
            return null;
        }

        /// <summary>
        /// Station and elevation go through DoubleToString, so NaN becomes an empty string; a null
        /// point returns null.
        /// </summary>
        private RoadXMLSchema.roadPointType ToRXLSchemaRoadPointType(Brimeto.Ems.Io.RoadXML.RoadPointType rpt)
        {
            if (rpt != null)
            {
                return new RoadXMLSchema.roadPointType()
                {
                    Station = DoubleToString(rpt.Station),
                    Elevation = DoubleToString(rpt.Elevation),
                    ElevationFromPoint = rpt.ElevationFromPoint
                };
            }
            return null;
        }

        /// <summary>
        /// Converts the side's template type by name; a null side returns null.
        /// </summary>
        private RoadXMLSchema.templateSideType ToRXLSchemaTemplateSideType(Brimeto.Ems.Io.RoadXML.TemplateSideType tst)
        {
            if (tst != null)
            {
                return new RoadXMLSchema.templateSideType()
                {
                    Type = StringToEnum<templateType>(tst.Type),
                    Name = tst.Name,
                };
            }
            return null;
        }

        /// <summary>
        /// Returns null when the road has no PI section. The start PI is dereferenced without a
        /// check, so it must be present, and it is always written first, followed by the PIs in
        /// list order. This section carries no element-name array; the reader likewise tells the
        /// entries apart by their runtime type.
        /// </summary>
        private RoadXMLSchema.HorizontalAlignmentPIs LoadHorizontalAlignmentPIs(Brimeto.Ems.Io.RoadXML.BrimetoRoad tr)
        {
            if (tr.HorizontalAlignmentPIs == null)
                return null;

            RoadXMLSchema.HorizontalAlignmentPIs horiAlignmentPis = new RoadXMLSchema.HorizontalAlignmentPIs();
            horiAlignmentPis.spiralType = StringToEnum<spiralDefnType>(tr.HorizontalAlignmentPIs.spiralType);

            List<Object> items = new List<object>();
            RoadXMLSchema.StartPI startPI = new RoadXMLSchema.StartPI();
            startPI.KeyinMethod = StringToEnum<PIKeyinMethodType>(tr.HorizontalAlignmentPIs.StartPI.KeyinMethod);
            startPI.StartStation = tr.HorizontalAlignmentPIs.StartPI.StartStation;
            startPI.PICoordinate = ToRXLSchemaCoord2DType(tr.HorizontalAlignmentPIs.StartPI.PICoordinate);
            startPI.PICoordinatesFromPoint = tr.HorizontalAlignmentPIs.StartPI.PICoordinatesFromPoint;
            items.Add(startPI);
            foreach (Brimeto.Ems.Io.RoadXML.PI pi in tr.HorizontalAlignmentPIs.PIs)
            {
                RoadXMLSchema.PI rPi = new RoadXMLSchema.PI();
                rPi.CurveType = StringToEnum<PICurveType>(pi.CurveType);
                rPi.KeyinMethod = StringToEnum<PIKeyinMethodType>(pi.KeyinMethod);
                rPi.PICoordinate = ToRXLSchemaCoord2DType(pi.PICoordinate);
                // Each optional number is written only when Defaults.IsDefaultValue reports it is
                // not a default. Its Specified flag tells XmlSerializer whether to emit the
                // element, and on reading an unspecified value comes back as NaN.
                rPi.ArcRadiusSpecified = !Brimeto.Ems.Cross.Defaults.IsDefaultValue(pi.ArcRadius);
                if (rPi.ArcRadiusSpecified)
                    rPi.ArcRadius = pi.ArcRadius;
                rPi.ArcRadiusSpecified = !Brimeto.Ems.Cross.Defaults.IsDefaultValue(pi.ArcRadius);
                if (rPi.ArcRadiusSpecified)
                    rPi.ArcRadius = pi.ArcRadius;
                // Arc length and the two spiral lengths follow the same rule: each one's Specified
                // flag depends only on its own value, so any mix of them may be written.
                rPi.ArcLengthSpecified = !Brimeto.Ems.Cross.Defaults.IsDefaultValue(pi.ArcLength);
                if (rPi.ArcLengthSpecified)
                    rPi.ArcLength = pi.ArcLength;
                rPi.SpiralInLengthSpecified = !Brimeto.Ems.Cross.Defaults.IsDefaultValue(pi.SpiralInLength);
                if (rPi.SpiralInLengthSpecified)
                    rPi.SpiralInLength = pi.SpiralInLength;
                rPi.SpiralOutLengthSpecified = !Brimeto.Ems.Cross.Defaults.IsDefaultValue(pi.SpiralOutLength);
                if (rPi.SpiralOutLengthSpecified)
                    rPi.SpiralOutLength = pi.SpiralOutLength;
                rPi.PICoordinatesFromPoint = pi.PICoordinatesFromPoint;
                items.Add(rPi);
            }

            horiAlignmentPis.Items = items.ToArray();

            return horiAlignmentPis;
        }

        /// <summary>
        /// Returns null when the road has no vertical alignment. Start and end stations come first,
        /// written as text, followed by the elements, with the same parallel item and element-name
        /// arrays used for the horizontal alignment.
        /// </summary>
        private RoadXMLSchema.VerticalAlignment LoadVerticalAlignment(Brimeto.Ems.Io.RoadXML.BrimetoRoad tr)
        {
            if (tr.VerticalAlignment == null)
                return null;

            RoadXMLSchema.VerticalAlignment verAlignment = new Brimeto.Ems.IoImpl.RoadXML.Schema.VerticalAlignment();
            List<Object> items = new List<object>();
            List<RoadXMLSchema.ItemsChoiceType1> itemsElement = new List<RoadXMLSchema.ItemsChoiceType1>();

            items.Add(DoubleToString(tr.VerticalAlignment.StartStation));
            itemsElement.Add(RoadXMLSchema.ItemsChoiceType1.StartStation);
            items.Add(DoubleToString(tr.VerticalAlignment.EndStation));
            itemsElement.Add(RoadXMLSchema.ItemsChoiceType1.EndStation);

            // Only VerticalPoint and VerticalArc elements are written; elements of any other type
            // are left out of the file.
            foreach(Brimeto.Ems.Io.RoadXML.VerticalElement ve in tr.VerticalAlignment.Elements)
            {
                if(ve.ElementType == Brimeto.Ems.Io.RoadXML.VerticalElementType.VerticalPoint)
                {
                    Brimeto.Ems.Io.RoadXML.VerticalPoint vp = ve as Brimeto.Ems.Io.RoadXML.VerticalPoint;
                    RoadXMLSchema.VerticalPoint rvp = new RoadXMLSchema.VerticalPoint();
                    rvp.KeyinMethod = StringToEnum<verticalKeyinMethodType>(vp.KeyinMethod);
                    rvp.IntersectionPoint = ToRXLSchemaRoadPointType(vp.IntersectionPoint);
                    rvp.GradeIn = DoubleToString(vp.GradeIn);
                    rvp.GradeOut = DoubleToString(vp.GradeOut);
                    items.Add(rvp);
                    itemsElement.Add(RoadXMLSchema.ItemsChoiceType1.VerticalPoint);
                }
                else if (ve.ElementType == Brimeto.Ems.Io.RoadXML.VerticalElementType.VerticalArc)
                {
                    Brimeto.Ems.Io.RoadXML.VerticalArc va = ve as Brimeto.Ems.Io.RoadXML.VerticalArc;
                    RoadXMLSchema.VerticalArc rva = new RoadXMLSchema.VerticalArc();
                    rva.KeyinMethod = StringToEnum<verticalKeyinMethodType>(va.KeyinMethod);
                    rva.IntersectionPoint = ToRXLSchemaRoadPointType(va.IntersectionPoint);
                    rva.Radius = va.Radius;
                    rva.Length = DoubleToString(va.Length);
                    // Each of the four arc points is converted on its own, and a null point stays
                    // null instead of becoming an empty point.
                    rva.StartPoint = ToRXLSchemaRoadPointType(va.StartPoint);
                    rva.EndPoint = ToRXLSchemaRoadPointType(va.EndPoint);
                    rva.CentrePoint = ToRXLSchemaRoadPointType(va.CentrePoint);
                    rva.SagSummitPoint = ToRXLSchemaRoadPointType(va.SagSummitPoint);
                    rva.GradeIn = DoubleToString(va.GradeIn);
                    rva.GradeOut = DoubleToString(va.GradeOut);
                    rva.KFactor = DoubleToString(va.KFactor);
                    items.Add(rva);
                    itemsElement.Add(RoadXMLSchema.ItemsChoiceType1.VerticalArc);
                }
            }

            verAlignment.Items = items.ToArray();
            verAlignment.ItemsElementName = itemsElement.ToArray();

            return verAlignment;
        }

        /// <summary>
        /// Returns null when the road has no template positioning. Each ApplyTemplates entry is
        /// converted in list order, and a null side stays null through ToRXLSchemaTemplateSideType.
        /// </summary>
        private RoadXMLSchema.TemplatePositioning LoadTemplatePositioning(Brimeto.Ems.Io.RoadXML.BrimetoRoad tr)
        {
            if (tr.TemplatePosition == null)
                return null;

            RoadXMLSchema.TemplatePositioning temPosition = new RoadXMLSchema.TemplatePositioning();
            List<RoadXMLSchema.ApplyTemplates> appTemList = new List<RoadXMLSchema.ApplyTemplates>();

            temPosition.crosssectionInterpolationMethod = StringToEnum<crosssectionInterpolationMethodType>(tr.TemplatePosition.crosssectionInterpolationMethod);
            foreach(Brimeto.Ems.Io.RoadXML.ApplyTemplates tem in tr.TemplatePosition.ApplyTemplatesList)
            {
                RoadXMLSchema.ApplyTemplates rTem = new RoadXMLSchema.ApplyTemplates();
                rTem.Station = tem.Station;
                rTem.LeftSide = ToRXLSchemaTemplateSideType(tem.LeftSide);
                rTem.RightSide = ToRXLSchemaTemplateSideType(tem.RightSide);
                appTemList.Add(rTem);
            }

            temPosition.Items = appTemList.ToArray();

            return temPosition;
        }

        /// <summary>
        /// Returns null when the road has no records and an empty list when the list is empty; the
        /// caller writes nothing in either case. Each record's items go name first, then the
        /// deleted flag, then the DistanceAndGrade entries, and ReadTemplates tells them apart by
        /// type.
        /// </summary>
        private List<RoadXMLSchema.TemplateRecord> LoadTemplateRecord(Brimeto.Ems.Io.RoadXML.BrimetoRoad tr)
        {
            if (tr.TemplateRecords == null)
                return null;

            List<RoadXMLSchema.TemplateRecord> temRecords = new List<RoadXMLSchema.TemplateRecord>();
          
            foreach(Brimeto.Ems.Io.RoadXML.TemplateRecord rd in tr.TemplateRecords)
            {
                List<Object> items = new List<object>();
                items.Add(rd.Name);
                items.Add(ToRXLSchemaBool(rd.Deleted));
                foreach(Brimeto.Ems.Io.RoadXML.DistanceAndGrade dg in rd.Items)
                {
                    RoadXMLSchema.DistanceAndGrade rdg = new RoadXMLSchema.DistanceAndGrade();
                    rdg.Code = dg.Code;
                    rdg.ApplySuperelevation = ToRXLSchemaBool(dg.ApplySuperelevation);
                    rdg.ApplyWidening = ToRXLSchemaBool(dg.ApplyWidening);
                    rdg.HorizontalDistance = dg.HorizontalDistance;
                    rdg.Grade = dg.Grade;
                    rdg.ApplyRollover = ToRXLSchemaBool(dg.ApplyRollover);
                    // Rollover grade is written as text, so NaN becomes an empty value, which
                    // ReadTemplates turns back into NaN.
                    rdg.RolloverGrade = DoubleToString(dg.RolloverGrade);
                    items.Add(rdg);
                }

                RoadXMLSchema.TemplateRecord temRecord = new RoadXMLSchema.TemplateRecord();
                temRecord.Items = items.ToArray();
                temRecords.Add(temRecord);
            }

            return temRecords;
        }

        /// <summary>
        /// Maps a model bool onto the schema's booleanType; ReadTemplates does the reverse by
        /// comparing with booleanType.True.
        /// </summary>
        private booleanType ToRXLSchemaBool(bool isTrue)
        {
            return isTrue == true ? booleanType.True : booleanType.False;
        }
    }
}
