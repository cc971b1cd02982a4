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
        HorizontalAndVerticalConst = 5
    }
}
