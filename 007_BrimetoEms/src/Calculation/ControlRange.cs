namespace Brimeto.Ems.Calculation
{
    /// <summary>
    /// Numbering starts at 1, so the default value 0 is not a named member.
    /// </summary>
    public enum ControlRange
    {
        HorizontalOnly = 1,
        VerticalConstOnly = 2,
        VerticalInclineOnly = 3,
        HorizontalAndVerticalInclined = 4,
        HorizontalAndVerticalConst = 5,
        // The app's names: Full fits both parts with the calibrator, Full_Auto adds a constant vertical fit.
        Horizontal = HorizontalOnly,
        Vertical = VerticalConstOnly,
        VerticalInclined = VerticalInclineOnly,
        Full = HorizontalAndVerticalInclined,
        Full_Auto = HorizontalAndVerticalConst
    }
}
