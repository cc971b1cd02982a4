/*
 * Plain data holders for list rows, check states, measurement rounds, and feedback passed between
 * screens. Their only behaviour is property storage and two ToString overrides that return Name.
 * Some constructors also pre-create lists or points so callers can add to them at once. Members
 * not initialized here keep the C# defaults of null, false and 0. The exceptions are the fields
 * given -1 or true.
 */
using System.Collections.Generic;

namespace App.Droid.Utils
{
    /// <summary>
    /// A filter entry that pairs a display name with the source type, flag and solution type it
    /// stands for, plus whether it is checked.
    /// </summary>
    public class PointFilterChecked
    {
        public string Name { get; set; }

        public Services.Utils.FeatureSourceType SourceType { get; set; }
        public Brimeto.Ems.Definition.FeatureFlag Flag { get; set; }
        public Services.Utils.SolutionType SolutionType { get; set; }
        public bool Checked { get; set; }

        /// <summary>
        /// Returns Name, so wherever the item is turned into text it shows its name; the result is
        /// null when Name was never set.
        /// </summary>
        public override string ToString()
        {
            return Name;
        }
    }

    /// <summary>
    /// PointCheck, LineCheck, TraverseCheck and RoadCheck each pair one item with a selection flag
    /// that starts false.
    /// </summary>
    public class PointCheck
    {
        public Services.Poco.PointPoco point { get; set; }
        public bool IsChecked { get; set; }
    }

    public class LineCheck
    {
        public Services.Poco.LinePoco line { get; set; }
        public bool IsChecked { get; set; }
    }

    public class TraverseCheck
    {
        public Services.Poco.TraversePoco traverse { get; set; }
        public bool IsChecked { get; set; }
    }

    public class RoadCheck
    {
        public Services.Poco.RoadPoco road { get; set; }
        public bool IsChecked { get; set; }
    }

    public class ZoneShow
    {
        public string Name { get; set; }
        public bool IsEnd { get; set; }
    }

    public class BackgroundMapInfo
    {
        public int DatasetId { get; set; }
        public string Name { get; set; }
        public int ElementsNumber { get; set; }
        public bool Visibility { get; set; }
    }
 
    public class MeasureRoundsData
    {
        /// <summary>
        /// Pre-creates both foresight lists so F1 and F2 foresights can be appended directly;
        /// BacksightF1 and BacksightF2 stay null until set.
        /// </summary>
        public MeasureRoundsData()
        {
            ForesightsF1 = new List<Services.Poco.PointPoco>();
            ForesightsF2 = new List<Services.Poco.PointPoco>();
            Deleted = false;
        }

        public bool BacksightIncluded { get; set; }
        public Services.Poco.PointPoco BacksightF1 { get; set; }
        public Services.Poco.PointPoco BacksightF2 { get; set; }
        public List<Services.Poco.PointPoco> ForesightsF1 { get; set; }
        public List<Services.Poco.PointPoco> ForesightsF2 { get; set; }
        public bool Deleted { get; set; }
    }

    public class MeasureRoundsResultData
    {
        /// <summary>
        /// Unlike MeasureRoundsData, the backsight point is pre-created here, so it is never null
        /// unless a caller replaces it.
        /// </summary>
        public MeasureRoundsResultData()
        {
            Backsight = new Services.Poco.PointPoco();
            Foresights = new List<Services.Poco.PointPoco>();
        }
        public bool BacksightIncluded { get; set; }
        public Services.Poco.PointPoco Backsight { get; set; }
        public List<Services.Poco.PointPoco> Foresights { get; set; }
    }

    /// <summary>
    /// One foresight pair per round and no constructor, so every point is null and both flags are
    /// false until set.
    /// </summary>
    public class TraverseMeasureRoundsData
    {
        public bool BacksightIncluded { get; set; }
        public Services.Poco.PointPoco BacksightF1 { get; set; }
        public Services.Poco.PointPoco BacksightF2 { get; set; }
        public Services.Poco.PointPoco ForesightF1 { get; set; }
        public Services.Poco.PointPoco ForesightF2 { get; set; }
        public bool Deleted { get; set; }
    }

    /// <summary>
    /// Backsight results for one station setup. HasError is an independent flag here and is not
    /// computed from the error values.
    /// </summary>
    public class StationSetupPoint
    {
        public Brimeto.Ems.Definition.MeasurementType MeasurementType { get; set; }
        public Services.Poco.PointPoco Backsight { get; set; }
        public double BacksightHeight { get; set; }
        public bool HasError { get; set; }
        public double HDError { get; set; }
        public double VDError { get; set; }
        public double DeltaNorth { get; set; }
        public double DeltaEast { get; set; }
        public double CoordinateDistanceError { get; set; }
        public string TargetRecordName { get; set; }
    }

    public class MeasureRoundsResultPoint
    {
        public MeasureRoundsResultPoint()
        {
            Point = new Services.Poco.PointPoco();
        }
        public Services.Poco.PointPoco Point { get; set; }
        public bool IsBacksight { get; set; }
        public bool HasStd { get; set; }
        public double HAStd { get; set; }
        public double VAStd { get; set; }
        public double SDStd { get; set; }
    }

    /// <summary>
    /// Three separate reading lists, each created empty; nothing here keeps them the same length.
    /// </summary>
    public class StdRawData
    {
        public StdRawData()
        {
            HAList = new List<double>();
            VAList = new List<double>();
            SDList = new List<double>();
        }
        public List<double> HAList { get; set; }
        public List<double> VAList { get; set; }
        public List<double> SDList { get; set; }
    }
    // measurement round result operation feedback
    public class MRResultFeedback
    {
        /// <summary>
        /// DeleteIndexes starts empty, while MRResultOprType and TraversePoint keep their defaults
        /// until set.
        /// </summary>
        public MRResultFeedback()
        {
            DeleteIndexes = new List<int>();
        }
        public MRResultOprationType MRResultOprType { get; set; }
        public List<int> DeleteIndexes { get; set; }
        public Services.Poco.TraversePoint TraversePoint { get; set; }
    }
    // Traverse Result Operation feedback
    public class TraverseResultFeedback
    {
        public TraverseResultOprationType TraverseResultOprationType { get; set; }
    }

    public class GridItem
    {
        public int ImageId { get; set; }
        public int TextId { get; set; }
    }

    /// <summary>
    /// Pairs a view id with an EventHandler; the parameterless constructor leaves the id at 0 and
    /// the handler null.
    /// </summary>
    public class CustomViewAction
    {
        public int viewId;
        public System.EventHandler handler;

        public CustomViewAction()
        { }

        public CustomViewAction(int viewId, System.EventHandler handler)
        {
            this.viewId = viewId;
            this.handler = handler;
        }
    }

    public class NameChecked
    {
        /// <summary>
        /// Null until a caller assigns it, so code invoking it must check for null first.
        /// </summary>
        public System.Action<int, bool> OnCheckChanged;
        /// <summary>
        /// Starts true rather than false, so a new instance counts as shown unless a caller clears
        /// it.
        /// </summary>
        public bool IsCheckedShown = true;
        public NameChecked() { }

        public NameChecked(string name, bool isChecked)
        {
            Name = name;
            Checked = isChecked;
        }

        public string Name { get; set; }
        public bool Checked { get; set; }

        public override string ToString()
        {
            return Name;
        }
    }

    public class ImageTextImage
    {
        public int image0Id;
        public int textId;
        public int image1Id;
    }

    public class TextImage
    {
        public string text;
        public int imageId;
        /// <summary>
        /// Starts at -1 rather than the int default 0, while text stays null until set.
        /// </summary>
        public int textId = -1;
    }

    public class TextImageWithName
    {
        public TextName textName;
        public int imageId;
    }

    public class TextName
    {
        public string text;
        public string name;
        /// <summary>
        /// Uses the same -1 default as TextImage.textId.
        /// </summary>
        public int textId = -1;
    }

    public class ImageTextText
    {
        public int imageId;
        public int text0Id;
        public int text1Id;
    }

    public class ImageText
    {
        public int imageId;
        public int textId;
    }

    public class ImageTextChecked
    {
        public int imageId;
        public string text;
        public bool isChecked;
    }

    public class TextText
    {
        public string text0;
        public string text1;
    }

    public class JobListItem
    {
        public bool isActive;
        /// <summary>
        /// The list is created with the object, so items can be added without a null check.
        /// </summary>
        public List<string> items = new List<string>();
    }
}
