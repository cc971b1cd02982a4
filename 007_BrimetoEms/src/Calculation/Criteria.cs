namespace Brimeto.Ems.Calculation
{
    /// <summary>
    /// RELATIVE_ERROR is 0, so it is the default value.
    /// </summary>
    public enum Criteria
    {
        RELATIVE_ERROR,
        ABSOLUTE_ERROR
    }
}
