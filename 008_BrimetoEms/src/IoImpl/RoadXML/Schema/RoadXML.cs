namespace Brimeto.Ems.IoImpl.RoadXML.Schema {
    using System.Xml.Serialization;
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.33440")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="", IsNullable=false)]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class StartPI {
        
        private PIKeyinMethodType keyinMethodField;
        
        private double startStationField;
        
        private coord2DType pICoordinateField;
        
        private string pICoordinatesFromPointField;
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public PIKeyinMethodType KeyinMethod {
            get {
                return this.keyinMethodField;
            }
            set {
                this.keyinMethodField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public double StartStation {
            get {
                return this.startStationField;
            }
            set {
                this.startStationField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public coord2DType PICoordinate {
            get {
                return this.pICoordinateField;
            }
            set {
                this.pICoordinateField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string PICoordinatesFromPoint {
            get {
                return this.pICoordinatesFromPointField;
            }
            set {
                this.pICoordinatesFromPointField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.33440")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="", IsNullable=false)]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class PI {
        
        private PICurveType curveTypeField;
        
        private PIKeyinMethodType keyinMethodField;
        
        private coord2DType pICoordinateField;
        
        private double arcRadiusField;
        
        private bool arcRadiusFieldSpecified;
        
        private double arcLengthField;
        
        private bool arcLengthFieldSpecified;
        
        private double spiralInLengthField;
        
        private bool spiralInLengthFieldSpecified;
        
        private double spiralOutLengthField;
        
        private bool spiralOutLengthFieldSpecified;
        
        private string pICoordinatesFromPointField;
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public PICurveType CurveType {
            get {
                return this.curveTypeField;
            }
            set {
                this.curveTypeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public PIKeyinMethodType KeyinMethod {
            get {
                return this.keyinMethodField;
            }
            set {
                this.keyinMethodField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public coord2DType PICoordinate {
            get {
                return this.pICoordinateField;
            }
            set {
                this.pICoordinateField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public double ArcRadius {
            get {
                return this.arcRadiusField;
            }
            set {
                this.arcRadiusField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ArcRadiusSpecified {
            get {
                return this.arcRadiusFieldSpecified;
            }
            set {
                this.arcRadiusFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public double ArcLength {
            get {
                return this.arcLengthField;
            }
            set {
                this.arcLengthField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ArcLengthSpecified {
            get {
                return this.arcLengthFieldSpecified;
            }
            set {
                this.arcLengthFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public double SpiralInLength {
            get {
                return this.spiralInLengthField;
            }
            set {
                this.spiralInLengthField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool SpiralInLengthSpecified {
            get {
                return this.spiralInLengthFieldSpecified;
            }
            set {
                this.spiralInLengthFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public double SpiralOutLength {
            get {
                return this.spiralOutLengthField;
            }
            set {
                this.spiralOutLengthField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool SpiralOutLengthSpecified {
            get {
                return this.spiralOutLengthFieldSpecified;
            }
            set {
                this.spiralOutLengthFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string PICoordinatesFromPoint {
            get {
                return this.pICoordinatesFromPointField;
            }
            set {
                this.pICoordinatesFromPointField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.33440")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="", IsNullable=false)]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class HorizontalAlignmentPIs {
        
        private object[] itemsField;
        
        private spiralDefnType spiralTypeField;
        
        [System.Xml.Serialization.XmlElementAttribute("PI", typeof(PI))]
        [System.Xml.Serialization.XmlElementAttribute("StartPI", typeof(StartPI))]
        public object[] Items {
            get {
                return this.itemsField;
            }
            set {
                this.itemsField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public spiralDefnType spiralType {
            get {
                return this.spiralTypeField;
            }
            set {
                this.spiralTypeField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.33440")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="", IsNullable=false)]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class VerticalPoint {
        
        private verticalKeyinMethodType keyinMethodField;
        
        private roadPointType intersectionPointField;
        
        private string gradeInField;
        
        private string gradeOutField;
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public verticalKeyinMethodType KeyinMethod {
            get {
                return this.keyinMethodField;
            }
            set {
                this.keyinMethodField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public roadPointType IntersectionPoint {
            get {
                return this.intersectionPointField;
            }
            set {
                this.intersectionPointField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string GradeIn {
            get {
                return this.gradeInField;
            }
            set {
                this.gradeInField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string GradeOut {
            get {
                return this.gradeOutField;
            }
            set {
                this.gradeOutField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.33440")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="", IsNullable=false)]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class VerticalArc {
        
        private verticalKeyinMethodType keyinMethodField;
        
        private roadPointType intersectionPointField;
        
        private double radiusField;
        
        private string lengthField;
        
        private roadPointType startPointField;
        
        private roadPointType endPointField;
        
        private roadPointType centrePointField;
        
        private roadPointType sagSummitPointField;
        
        private string gradeInField;
        
        private string gradeOutField;
        
        private string kFactorField;
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public verticalKeyinMethodType KeyinMethod {
            get {
                return this.keyinMethodField;
            }
            set {
                this.keyinMethodField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public roadPointType IntersectionPoint {
            get {
                return this.intersectionPointField;
            }
            set {
                this.intersectionPointField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public double Radius {
            get {
                return this.radiusField;
            }
            set {
                this.radiusField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Length {
            get {
                return this.lengthField;
            }
            set {
                this.lengthField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public roadPointType StartPoint {
            get {
                return this.startPointField;
            }
            set {
                this.startPointField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public roadPointType EndPoint {
            get {
                return this.endPointField;
            }
            set {
                this.endPointField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public roadPointType CentrePoint {
            get {
                return this.centrePointField;
            }
            set {
                this.centrePointField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public roadPointType SagSummitPoint {
            get {
                return this.sagSummitPointField;
            }
            set {
                this.sagSummitPointField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string GradeIn {
            get {
                return this.gradeInField;
            }
            set {
                this.gradeInField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string GradeOut {
            get {
                return this.gradeOutField;
            }
            set {
                this.gradeOutField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string KFactor {
            get {
                return this.kFactorField;
            }
            set {
                this.kFactorField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.33440")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="", IsNullable=false)]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class VerticalParabola {
        
        private verticalKeyinMethodType keyinMethodField;
        
        private roadPointType intersectionPointField;
        
        private double lengthField;
        
        private roadPointType startPointField;
        
        private roadPointType endPointField;
        
        private roadPointType sagSummitPointField;
        
        private string gradeInField;
        
        private string gradeOutField;
        
        private string kFactorField;
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public verticalKeyinMethodType KeyinMethod {
            get {
                return this.keyinMethodField;
            }
            set {
                this.keyinMethodField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public roadPointType IntersectionPoint {
            get {
                return this.intersectionPointField;
            }
            set {
                this.intersectionPointField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public double Length {
            get {
                return this.lengthField;
            }
            set {
                this.lengthField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public roadPointType StartPoint {
            get {
                return this.startPointField;
            }
            set {
                this.startPointField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public roadPointType EndPoint {
            get {
                return this.endPointField;
            }
            set {
                this.endPointField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public roadPointType SagSummitPoint {
            get {
                return this.sagSummitPointField;
            }
            set {
                this.sagSummitPointField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string GradeIn {
            get {
                return this.gradeInField;
            }
            set {
                this.gradeInField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string GradeOut {
            get {
                return this.gradeOutField;
            }
            set {
                this.gradeOutField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string KFactor {
            get {
                return this.kFactorField;
            }
            set {
                this.kFactorField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.33440")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="", IsNullable=false)]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class VerticalAsymmetricParabola {
        
        private verticalKeyinMethodType keyinMethodField;
        
        private roadPointType intersectionPointField;
        
        private double lengthInField;
        
        private double lengthOutField;
        
        private roadPointType startPointField;
        
        private roadPointType endPointField;
        
        private roadPointType sagSummitPointField;
        
        private string gradeInField;
        
        private string gradeOutField;
        
        private string kFactorField;
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public verticalKeyinMethodType KeyinMethod {
            get {
                return this.keyinMethodField;
            }
            set {
                this.keyinMethodField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public roadPointType IntersectionPoint {
            get {
                return this.intersectionPointField;
            }
            set {
                this.intersectionPointField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public double LengthIn {
            get {
                return this.lengthInField;
            }
            set {
                this.lengthInField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public double LengthOut {
            get {
                return this.lengthOutField;
            }
            set {
                this.lengthOutField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public roadPointType StartPoint {
            get {
                return this.startPointField;
            }
            set {
                this.startPointField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public roadPointType EndPoint {
            get {
                return this.endPointField;
            }
            set {
                this.endPointField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public roadPointType SagSummitPoint {
            get {
                return this.sagSummitPointField;
            }
            set {
                this.sagSummitPointField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string GradeIn {
            get {
                return this.gradeInField;
            }
            set {
                this.gradeInField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string GradeOut {
            get {
                return this.gradeOutField;
            }
            set {
                this.gradeOutField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string KFactor {
            get {
                return this.kFactorField;
            }
            set {
                this.kFactorField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.33440")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="", IsNullable=false)]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class ApplyTemplates {
        
        private double stationField;
        
        private templateSideType leftSideField;
        
        private templateSideType rightSideField;
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public double Station {
            get {
                return this.stationField;
            }
            set {
                this.stationField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public templateSideType LeftSide {
            get {
                return this.leftSideField;
            }
            set {
                this.leftSideField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public templateSideType RightSide {
            get {
                return this.rightSideField;
            }
            set {
                this.rightSideField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.33440")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="", IsNullable=false)]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class DistanceAndGrade {
        
        private string codeField;
        
        private booleanType applySuperelevationField;
        
        private booleanType applyWideningField;
        
        private double horizontalDistanceField;
        
        private double gradeField;
        
        private booleanType applyRolloverField;
        
        private string rolloverGradeField;
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Code {
            get {
                return this.codeField;
            }
            set {
                this.codeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public booleanType ApplySuperelevation {
            get {
                return this.applySuperelevationField;
            }
            set {
                this.applySuperelevationField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public booleanType ApplyWidening {
            get {
                return this.applyWideningField;
            }
            set {
                this.applyWideningField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public double HorizontalDistance {
            get {
                return this.horizontalDistanceField;
            }
            set {
                this.horizontalDistanceField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public double Grade {
            get {
                return this.gradeField;
            }
            set {
                this.gradeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public booleanType ApplyRollover {
            get {
                return this.applyRolloverField;
            }
            set {
                this.applyRolloverField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string RolloverGrade {
            get {
                return this.rolloverGradeField;
            }
            set {
                this.rolloverGradeField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.33440")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="", IsNullable=false)]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class DistanceAndVerticalDistance {
        
        private string codeField;
        
        private booleanType applySuperelevationField;
        
        private booleanType applyWideningField;
        
        private double horizontalDistanceField;
        
        private double verticalDistanceField;
        
        private booleanType applyRolloverField;
        
        private string rolloverGradeField;
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Code {
            get {
                return this.codeField;
            }
            set {
                this.codeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public booleanType ApplySuperelevation {
            get {
                return this.applySuperelevationField;
            }
            set {
                this.applySuperelevationField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public booleanType ApplyWidening {
            get {
                return this.applyWideningField;
            }
            set {
                this.applyWideningField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public double HorizontalDistance {
            get {
                return this.horizontalDistanceField;
            }
            set {
                this.horizontalDistanceField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public double VerticalDistance {
            get {
                return this.verticalDistanceField;
            }
            set {
                this.verticalDistanceField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public booleanType ApplyRollover {
            get {
                return this.applyRolloverField;
            }
            set {
                this.applyRolloverField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string RolloverGrade {
            get {
                return this.rolloverGradeField;
            }
            set {
                this.rolloverGradeField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.33440")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="", IsNullable=false)]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class SideSlope {
        
        private string codeField;
        
        private string cutGradeField;
        
        private string fillGradeField;
        
        private double cutDitchWidthField;
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Code {
            get {
                return this.codeField;
            }
            set {
                this.codeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string CutGrade {
            get {
                return this.cutGradeField;
            }
            set {
                this.cutGradeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string FillGrade {
            get {
                return this.fillGradeField;
            }
            set {
                this.fillGradeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public double CutDitchWidth {
            get {
                return this.cutDitchWidthField;
            }
            set {
                this.cutDitchWidthField = value;
            }
        }
    }
}
