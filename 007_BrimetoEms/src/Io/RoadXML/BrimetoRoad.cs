using System.Collections.Generic;

namespace Brimeto.Ems.Io.RoadXML
{
    /// <summary>
    /// One road as read from or written to a road file. Which members are filled depends on Type,
    /// as the member comments state. Nothing in this class checks that, so the members meant for
    /// other definition types may simply be null.
    /// </summary>
    public class BrimetoRoad
    {
        /// <summary>
        /// Get or sets the name of the road.
        /// </summary>
        public string               Name { get; set; }
        /// <summary>
        /// Gets or sets the code of road. This is generally to detail the reference line of a road properly with its name. 
        /// For example Name=Ortiwala Road, Code=A   => "OrtiwalaRoad-A"
        /// </summary>
        public string               Code { get; set; }
        /// <summary>
        /// Gets or sets the station interval for this road.
        /// </summary>
        public double               StationInterval { get; set; }
        /// <summary>
        /// Gets or sets the road scale factor. 
        /// </summary>
        public double               RoadScaleFactor { get; set; }
        /// <summary>
        /// Road definition type
        /// </summary>
        public DefinitionType       Type { get; set; }
        /// <summary>
        /// Gets or sets the horizontal alignment. Available when <see cref="BrimetoRoad.Type"/>=<see cref="DefinitionType.Alignmentdesign"/>
        /// </summary>
        public HorizontalAlignment  HorizontalAlignment { get; set; }
        /// <summary>
        /// Gets or sets the horizontal alignment through PIs. Available when <see cref="BrimetoRoad.Type"/>=<see cref="DefinitionType.Pidesign"/>
        /// </summary>
        public HorizontalAlignmentPIs HorizontalAlignmentPIs { get; set; }
        /// <summary>
        /// Gets or sets the vertical alignment. Available when <see cref="BrimetoRoad.Type"/>=<see cref="DefinitionType.Alignmentdesign"/>
        /// </summary>
        public VerticalAlignment    VerticalAlignment { get; set; }
        /// <summary>
        /// Gets or sets the template position. Available when <see cref="BrimetoRoad.Type"/>=<see cref="DefinitionType.Templatedesign"/>
        /// </summary>
        public TemplatePosition     TemplatePosition { get; set; }
        /// <summary>
        /// Gets or sets the template records. Available when <see cref="BrimetoRoad.Type"/>=<see cref="DefinitionType.Templatedesign"/>
        /// </summary>
        public List<TemplateRecord> TemplateRecords { get; set; }
        /// <summary>
        /// Leaves every member at its default: strings, lists and alignments null, StationInterval
        /// and RoadScaleFactor 0. Callers assign the lists before adding to them.
        /// </summary>
        public BrimetoRoad()
        {
        }
    }
}
