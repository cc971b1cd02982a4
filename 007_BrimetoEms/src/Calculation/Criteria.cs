namespace Brimeto.Ems.Calculation
{
    /// <summary>
    /// RELATIVE_ERROR is 0, so it is the default value.
    /// </summary>
    public enum Criteria
    {
        RELATIVE_ERROR,
        ABSOLUTE_ERROR,
        /// <summary>
        /// The change of the residual between iterations, i.e. the relative criterion.
        /// </summary>
        Plane_difference = RELATIVE_ERROR
    }
}
