/*
 * The constructor creates a MeasureRoundsSettings, so MeasRoundsSettings starts non-null with that
 * class's defaults. TraverseAngleClosureErrSort is a plain index-and-value pair with public
 * fields.
 */
using Brimeto.Ems.Definition;

namespace App.Services.Utils
{
    public class TraverseSettings
    {
        public TraverseSettings()
        {
            MeasRoundsSettings = new MeasureRoundsSettings();
        }

        public MeasureRoundsSettings MeasRoundsSettings { get; set; }

        public TurnAngleType TurnAngleType { get; set; }
    }

    public class TraverseAngleClosureErrSort
    {
        public int index;
        public double side;
    }
}
