using System.Collections.Generic;

namespace Brimeto.Ems.Io.RoadXML
{
    /// <summary>
    /// Says which templates apply at which stations and how to interpolate between them. Each side
    /// refers to a template by TemplateSideType.Name, the same kind of name that identifies a
    /// TemplateRecord in BrimetoRoad.TemplateRecords. ApplyTemplatesList is null until assigned.
    /// </summary>
    public class TemplatePosition
    {
         ///<summary>
        /// Gets or sets the templates applied at <see cref="ApplyTemplates.Station"/>.
        /// </summary>
        public List<ApplyTemplates> ApplyTemplatesList { get; set; }
        /// <summary>
        /// How the templates at two stations should be inteporloated.
        /// </summary>
        public CrosssectionInterpolationMethodType crosssectionInterpolationMethod { get; set; }
    }

    ///<summary>
    /// Defines at which point what templates should be applied
    ///</summary>
    public class ApplyTemplates
    {
        /// <summary>
        /// Station of template
        /// </summary>
        public double Station { get; set; }
        /// <summary>
        /// Left side of the template
        /// </summary>
        public TemplateSideType LeftSide { get; set; }
        /// <summary>
        /// Right side of the template
        /// </summary>
        public TemplateSideType RightSide { get; set; }
    }

    /// <summary>
    /// Template for the side.
    /// </summary>
    public class TemplateSideType
    {
        /// <summary>
        /// Template type for the side
        /// </summary>
        public TemplateType Type { get; set; }
        /// <summary>
        /// Name of template on the side
        /// </summary>
        public string Name { get; set; }
    }

    /// <summary>
    /// Template definition describing different distance and grades to form a template.
    /// </summary>
    public class TemplateRecord
    {
        /// <summary>
        /// Name of this template
        /// </summary>
        public string Name { get; set; }
        /// <summary>
        /// If this template has been deleted or not.
        /// </summary>
        public bool Deleted { get; set; }
        ///<summary>
        /// Gets or sets the distances and grades to define this template.
        ///</summary>
        public List<DistanceAndGrade> Items { get; set; }
    }

    /// <summary>
    /// Individual of distance and grades to form a template.
    /// </summary>
    public class DistanceAndGrade
    {
        /// <summary>
        /// Code name applied to this distance and grade.
        /// </summary>
        public string Code { get; set; }
        /// <summary>
        /// If superelevation should be applied to this distance.
        /// </summary>
        public bool ApplySuperelevation { get; set; }
        /// <summary>
        /// If widening should be applied to this distance.
        /// </summary>
        public bool ApplyWidening { get; set; }
        /// <summary>
        /// Horizontal distance of this point from center line.
        /// </summary>
        public double HorizontalDistance { set; get; }
        /// <summary>
        /// Gradient at this distance.
        /// </summary>
        public double Grade { set; get; }
        /// <summary>
        /// If rollover applied to this distance
        /// </summary>
        public bool ApplyRollover { get; set; }
        /// <summary>
        /// Rollover grade at this distance, only available id <see cref="DistanceAndGrade.ApplyRollover"/> is set true
        /// </summary>
        public double RolloverGrade { get; set; }
    }
}
