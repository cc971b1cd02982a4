#pragma warning disable 1591

namespace Brimeto.Ems.IoImpl.RoadXML.Schema {
    using System.Xml.Serialization;
    

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.33440")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="", IsNullable=false)]
    public partial class StartPoint {
        
        private roadStartMethodType keyinMethodField;
        
        private double startStationField;
        
        private coord2DType startCoordinateField;
        
        private string startCoordinatesFromPointField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public roadStartMethodType KeyinMethod {
            get {
                return this.keyinMethodField;
            }
            set {
                this.keyinMethodField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public double StartStation {
            get {
                return this.startStationField;
            }
            set {
                this.startStationField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public coord2DType StartCoordinate {
            get {
                return this.startCoordinateField;
            }
            set {
                this.startCoordinateField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string StartCoordinatesFromPoint {
            get {
                return this.startCoordinatesFromPointField;
            }
            set {
                this.startCoordinatesFromPointField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.33440")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class coord2DType {
        
        private double northField;
        
        private double eastField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public double North {
            get {
                return this.northField;
            }
            set {
                this.northField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public double East {
            get {
                return this.eastField;
            }
            set {
                this.eastField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.33440")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class superelevationSideType {
        
        private double superelevationField;
        
        private double wideningField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public double Superelevation {
            get {
                return this.superelevationField;
            }
            set {
                this.superelevationField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public double Widening {
            get {
                return this.wideningField;
            }
            set {
                this.wideningField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.33440")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class templateSideType {
        
        private templateType typeField;
        
        private string nameField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public templateType Type {
            get {
                return this.typeField;
            }
            set {
                this.typeField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Name {
            get {
                return this.nameField;
            }
            set {
                this.nameField = value;
            }
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.33440")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class roadPointType {
        
        private string stationField;
        
        private string elevationField;
        
        private string elevationFromPointField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Station {
            get {
                return this.stationField;
            }
            set {
                this.stationField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Elevation {
            get {
                return this.elevationField;
            }
            set {
                this.elevationField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string ElevationFromPoint {
            get {
                return this.elevationFromPointField;
            }
            set {
                this.elevationFromPointField = value;
            }
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.33440")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="", IsNullable=false)]
    public partial class Straight {
        
        private horizKeyinStraightMethodType keyinMethodField;
        
        private double startStationField;
        
        private double startAzimuthField;
        
        private coord2DType startCoordinateField;
        
        private double lengthField;
        
        private double endStationField;
        
        private double endAzimuthField;
        
        private coord2DType endCoordinateField;
        
        private string endCoordinatesFromPointField;
        
        private booleanType tangentialToPreviousField;
        
        private bool tangentialToPreviousFieldSpecified;
        
        private booleanType matchingRadiiToPreviousField;
        
        private bool matchingRadiiToPreviousFieldSpecified;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public horizKeyinStraightMethodType KeyinMethod {
            get {
                return this.keyinMethodField;
            }
            set {
                this.keyinMethodField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public double StartStation {
            get {
                return this.startStationField;
            }
            set {
                this.startStationField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public double StartAzimuth {
            get {
                return this.startAzimuthField;
            }
            set {
                this.startAzimuthField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public coord2DType StartCoordinate {
            get {
                return this.startCoordinateField;
            }
            set {
                this.startCoordinateField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public double Length {
            get {
                return this.lengthField;
            }
            set {
                this.lengthField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public double EndStation {
            get {
                return this.endStationField;
            }
            set {
                this.endStationField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public double EndAzimuth {
            get {
                return this.endAzimuthField;
            }
            set {
                this.endAzimuthField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public coord2DType EndCoordinate {
            get {
                return this.endCoordinateField;
            }
            set {
                this.endCoordinateField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string EndCoordinatesFromPoint {
            get {
                return this.endCoordinatesFromPointField;
            }
            set {
                this.endCoordinatesFromPointField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public booleanType TangentialToPrevious {
            get {
                return this.tangentialToPreviousField;
            }
            set {
                this.tangentialToPreviousField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool TangentialToPreviousSpecified {
            get {
                return this.tangentialToPreviousFieldSpecified;
            }
            set {
                this.tangentialToPreviousFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public booleanType MatchingRadiiToPrevious {
            get {
                return this.matchingRadiiToPreviousField;
            }
            set {
                this.matchingRadiiToPreviousField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool MatchingRadiiToPreviousSpecified {
            get {
                return this.matchingRadiiToPreviousFieldSpecified;
            }
            set {
                this.matchingRadiiToPreviousFieldSpecified = value;
            }
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.33440")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlRootAttribute("Arc", Namespace="", IsNullable=false)]
    public partial class arcType {
        
        private horizKeyinArcMethodType keyinMethodField;
        
        private double startStationField;
        
        private double startAzimuthField;
        
        private coord2DType startCoordinateField;
        
        private directionType directionField;
        
        private double lengthField;
        
        private double radiusField;
        
        private double angleField;
        
        private double endStationField;
        
        private double endAzimuthField;
        
        private coord2DType endCoordinateField;
        
        private booleanType tangentialToPreviousField;
        
        private bool tangentialToPreviousFieldSpecified;
        
        private booleanType matchingRadiiToPreviousField;
        
        private bool matchingRadiiToPreviousFieldSpecified;
        
        private string endCoordinatesFromPointField;
        
        private coord2DType centrePointCoordinateField;

        private string centreCoordinatesFromPointField;

        private booleanType largeArcField;

        private bool largeArcFieldSpecified;

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public horizKeyinArcMethodType KeyinMethod {
            get {
                return this.keyinMethodField;
            }
            set {
                this.keyinMethodField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public double StartStation {
            get {
                return this.startStationField;
            }
            set {
                this.startStationField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public double StartAzimuth {
            get {
                return this.startAzimuthField;
            }
            set {
                this.startAzimuthField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public coord2DType StartCoordinate {
            get {
                return this.startCoordinateField;
            }
            set {
                this.startCoordinateField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public directionType Direction {
            get {
                return this.directionField;
            }
            set {
                this.directionField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public double Length {
            get {
                return this.lengthField;
            }
            set {
                this.lengthField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public double Radius {
            get {
                return this.radiusField;
            }
            set {
                this.radiusField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public double Angle {
            get {
                return this.angleField;
            }
            set {
                this.angleField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public double EndStation {
            get {
                return this.endStationField;
            }
            set {
                this.endStationField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public double EndAzimuth {
            get {
                return this.endAzimuthField;
            }
            set {
                this.endAzimuthField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public coord2DType EndCoordinate {
            get {
                return this.endCoordinateField;
            }
            set {
                this.endCoordinateField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public booleanType TangentialToPrevious {
            get {
                return this.tangentialToPreviousField;
            }
            set {
                this.tangentialToPreviousField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool TangentialToPreviousSpecified {
            get {
                return this.tangentialToPreviousFieldSpecified;
            }
            set {
                this.tangentialToPreviousFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public booleanType MatchingRadiiToPrevious {
            get {
                return this.matchingRadiiToPreviousField;
            }
            set {
                this.matchingRadiiToPreviousField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool MatchingRadiiToPreviousSpecified {
            get {
                return this.matchingRadiiToPreviousFieldSpecified;
            }
            set {
                this.matchingRadiiToPreviousFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string EndCoordinatesFromPoint {
            get {
                return this.endCoordinatesFromPointField;
            }
            set {
                this.endCoordinatesFromPointField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public coord2DType CentrePointCoordinate {
            get {
                return this.centrePointCoordinateField;
            }
            set {
                this.centrePointCoordinateField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string CentreCoordinatesFromPoint {
            get {
                return this.centreCoordinatesFromPointField;
            }
            set {
                this.centreCoordinatesFromPointField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public booleanType LargeArc {
            get {
                return this.largeArcField;
            }
            set {
                this.largeArcField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool LargeArcSpecified {
            get {
                return this.largeArcFieldSpecified;
            }
            set {
                this.largeArcFieldSpecified = value;
            }
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.33440")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlRootAttribute("EntrySpiral", Namespace="", IsNullable=false)]
    public partial class spiralType {
        
        private horizKeyinSpiralMethodType keyinMethodField;
        
        private double startStationField;
        
        private double startAzimuthField;
        
        private coord2DType startCoordinateField;
        
        private directionType directionField;
        
        private double lengthField;
        
        private double transitionXcField;

        private bool transitionXcFieldSpecified;

        private string startRadiusField;
        
        private string endRadiusField;
        
        private double endStationField;
        
        private double endAzimuthField;
        
        private coord2DType endCoordinateField;
        
        private booleanType tangentialToPreviousField;
        
        private bool tangentialToPreviousFieldSpecified;
        
        private booleanType matchingRadiiToPreviousField;
        
        private bool matchingRadiiToPreviousFieldSpecified;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public horizKeyinSpiralMethodType KeyinMethod {
            get {
                return this.keyinMethodField;
            }
            set {
                this.keyinMethodField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public double StartStation {
            get {
                return this.startStationField;
            }
            set {
                this.startStationField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public double StartAzimuth {
            get {
                return this.startAzimuthField;
            }
            set {
                this.startAzimuthField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public coord2DType StartCoordinate {
            get {
                return this.startCoordinateField;
            }
            set {
                this.startCoordinateField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public directionType Direction {
            get {
                return this.directionField;
            }
            set {
                this.directionField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public double Length {
            get {
                return this.lengthField;
            }
            set {
                this.lengthField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public double TransitionXc {
            get {
                return this.transitionXcField;
            }
            set {
                this.transitionXcField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool TransitionXcSpecified {
            get {
                return this.transitionXcFieldSpecified;
            }
            set {
                this.transitionXcFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string StartRadius {
            get {
                return this.startRadiusField;
            }
            set {
                this.startRadiusField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string EndRadius {
            get {
                return this.endRadiusField;
            }
            set {
                this.endRadiusField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public double EndStation {
            get {
                return this.endStationField;
            }
            set {
                this.endStationField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public double EndAzimuth {
            get {
                return this.endAzimuthField;
            }
            set {
                this.endAzimuthField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public coord2DType EndCoordinate {
            get {
                return this.endCoordinateField;
            }
            set {
                this.endCoordinateField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public booleanType TangentialToPrevious {
            get {
                return this.tangentialToPreviousField;
            }
            set {
                this.tangentialToPreviousField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool TangentialToPreviousSpecified {
            get {
                return this.tangentialToPreviousFieldSpecified;
            }
            set {
                this.tangentialToPreviousFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public booleanType MatchingRadiiToPrevious {
            get {
                return this.matchingRadiiToPreviousField;
            }
            set {
                this.matchingRadiiToPreviousField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool MatchingRadiiToPreviousSpecified {
            get {
                return this.matchingRadiiToPreviousFieldSpecified;
            }
            set {
                this.matchingRadiiToPreviousFieldSpecified = value;
            }
        }
    }
}
