// The road file's XML schema types that neither Schema file holds: the root element, the alignment and
// template containers with their choice-item arrays, and the element-name enums of those arrays. The
// schema's simple types are 007's road model enums and CoreX.BooleanType under the schema's names.
global using booleanType = Brimeto.Ems.CoreX.BooleanType;
global using crosssectionInterpolationMethodType = Brimeto.Ems.Io.RoadXML.CrosssectionInterpolationMethodType;
global using definitionType = Brimeto.Ems.Io.RoadXML.DefinitionType;
global using directionType = Brimeto.Ems.Io.RoadXML.DirectionType;
global using horizKeyinArcMethodType = Brimeto.Ems.Io.RoadXML.HorizKeyinArcMethodType;
global using horizKeyinSpiralMethodType = Brimeto.Ems.Io.RoadXML.HorizKeyinSpiralMethodType;
global using horizKeyinStraightMethodType = Brimeto.Ems.Io.RoadXML.HorizKeyinStraightMethodType;
global using PICurveType = Brimeto.Ems.Io.RoadXML.PICurveType;
global using PIKeyinMethodType = Brimeto.Ems.Io.RoadXML.PIKeyinMethodType;
global using roadStartMethodType = Brimeto.Ems.Io.RoadXML.RoadStartMethodType;
global using spiralDefnType = Brimeto.Ems.Io.RoadXML.SpiralDefnType;
global using templateType = Brimeto.Ems.Io.RoadXML.TemplateType;
global using verticalKeyinMethodType = Brimeto.Ems.Io.RoadXML.VerticalKeyinMethodType;

namespace Brimeto.Ems.IoImpl.RoadXML.Schema {
    using System.Xml.Serialization;

    /// <summary>
    /// The road file's root: product header attributes and the road's elements in file order, each
    /// named by the entry of ItemsElementName at the same index.
    /// </summary>
    [XmlType(AnonymousType = true)]
    [XmlRoot(Namespace = "", IsNullable = false)]
    public partial class BrimetoRoad {

        [XmlElement("Name", typeof(string))]
        [XmlElement("Code", typeof(string))]
        [XmlElement("StationInterval", typeof(double))]
        [XmlElement("RoadScaleFactor", typeof(double))]
        [XmlElement("Type", typeof(definitionType))]
        [XmlElement("HorizontalAlignment", typeof(HorizontalAlignment))]
        [XmlElement("HorizontalAlignmentPIs", typeof(HorizontalAlignmentPIs))]
        [XmlElement("VerticalAlignment", typeof(VerticalAlignment))]
        [XmlElement("TemplatePositioning", typeof(TemplatePositioning))]
        [XmlElement("SuperelevationAndWidening", typeof(SuperelevationAndWidening))]
        [XmlElement("TemplateRecord", typeof(TemplateRecord))]
        [XmlElement("StationEquations", typeof(StationEquations))]
        [XmlElement("AdditionalPoints", typeof(AdditionalPoints))]
        [XmlChoiceIdentifier("ItemsElementName")]
        public object[] Items { get; set; }

        [XmlElement("ItemsElementName")]
        [XmlIgnore]
        public ItemsChoiceType2[] ItemsElementName { get; set; }

        [XmlAttribute]
        public string product { get; set; }

        [XmlAttribute]
        public string productVersion { get; set; }

        [XmlAttribute]
        public double version { get; set; }
    }

    [XmlType(IncludeInSchema = false)]
    public enum ItemsChoiceType2 {
        Name,
        Code,
        StationInterval,
        RoadScaleFactor,
        Type,
        HorizontalAlignment,
        HorizontalAlignmentPIs,
        VerticalAlignment,
        TemplatePositioning,
        SuperelevationAndWidening,
        TemplateRecord,
        StationEquations,
        AdditionalPoints,
    }

    /// <summary>
    /// Horizontal alignment by elements: start and end station (text), start point, then straights,
    /// arcs and spirals in order.
    /// </summary>
    [XmlType(AnonymousType = true)]
    [XmlRoot(Namespace = "", IsNullable = false)]
    public partial class HorizontalAlignment {

        [XmlElement("StartStation", typeof(string))]
        [XmlElement("EndStation", typeof(string))]
        [XmlElement("StartPoint", typeof(StartPoint))]
        [XmlElement("Straight", typeof(Straight))]
        [XmlElement("Arc", typeof(arcType))]
        [XmlElement("EntrySpiral", typeof(spiralType))]
        [XmlElement("ExitSpiral", typeof(spiralType))]
        [XmlChoiceIdentifier("ItemsElementName")]
        public object[] Items { get; set; }

        [XmlElement("ItemsElementName")]
        [XmlIgnore]
        public ItemsChoiceType[] ItemsElementName { get; set; }

        [XmlAttribute]
        public spiralDefnType spiralType { get; set; }
    }

    [XmlType(IncludeInSchema = false)]
    public enum ItemsChoiceType {
        StartStation,
        EndStation,
        StartPoint,
        Straight,
        Arc,
        EntrySpiral,
        ExitSpiral,
    }

    /// <summary>
    /// Vertical alignment: start and end station (text), then vertical points, arcs and parabolas.
    /// </summary>
    [XmlType(AnonymousType = true)]
    [XmlRoot(Namespace = "", IsNullable = false)]
    public partial class VerticalAlignment {

        [XmlElement("StartStation", typeof(string))]
        [XmlElement("EndStation", typeof(string))]
        [XmlElement("VerticalPoint", typeof(VerticalPoint))]
        [XmlElement("VerticalArc", typeof(VerticalArc))]
        [XmlElement("VerticalParabola", typeof(VerticalParabola))]
        [XmlElement("VerticalAsymmetricParabola", typeof(VerticalAsymmetricParabola))]
        [XmlChoiceIdentifier("ItemsElementName")]
        public object[] Items { get; set; }

        [XmlElement("ItemsElementName")]
        [XmlIgnore]
        public ItemsChoiceType1[] ItemsElementName { get; set; }
    }

    [XmlType(IncludeInSchema = false)]
    public enum ItemsChoiceType1 {
        StartStation,
        EndStation,
        VerticalPoint,
        VerticalArc,
        VerticalParabola,
        VerticalAsymmetricParabola,
    }

    /// <summary>
    /// Where templates apply along the road, and how cross sections between them are interpolated.
    /// </summary>
    [XmlType(AnonymousType = true)]
    [XmlRoot(Namespace = "", IsNullable = false)]
    public partial class TemplatePositioning {

        [XmlElement("ApplyTemplates")]
        public ApplyTemplates[] Items { get; set; }

        [XmlAttribute]
        public crosssectionInterpolationMethodType crosssectionInterpolationMethod { get; set; }

        [XmlIgnore]
        public bool crosssectionInterpolationMethodSpecified { get; set; }
    }

    /// <summary>
    /// One template: its name, deleted flag and segments, told apart by their element.
    /// </summary>
    [XmlType(AnonymousType = true)]
    [XmlRoot(Namespace = "", IsNullable = false)]
    public partial class TemplateRecord {

        [XmlElement("Name", typeof(string))]
        [XmlElement("Deleted", typeof(booleanType))]
        [XmlElement("DistanceAndGrade", typeof(DistanceAndGrade))]
        [XmlElement("DistanceAndVerticalDistance", typeof(DistanceAndVerticalDistance))]
        [XmlElement("SideSlope", typeof(SideSlope))]
        public object[] Items { get; set; }
    }

    /// <summary>Superelevation and widening section; its content is not read.</summary>
    [XmlType(AnonymousType = true)]
    [XmlRoot(Namespace = "", IsNullable = false)]
    public partial class SuperelevationAndWidening {
    }

    /// <summary>A station equation record; its content is not read.</summary>
    [XmlType(AnonymousType = true)]
    [XmlRoot(Namespace = "", IsNullable = false)]
    public partial class StationEquations {
    }

    /// <summary>Additional points record; its content is not read.</summary>
    [XmlType(AnonymousType = true)]
    [XmlRoot(Namespace = "", IsNullable = false)]
    public partial class AdditionalPoints {
    }
}
