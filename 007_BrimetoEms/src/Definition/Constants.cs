namespace Brimeto.Ems.Definition
{
    using Cross;

    /// <summary>
    /// Shared numeric constants: the affected-row count a failed database write reports, and the
    /// radius that stands for a straight line.
    /// </summary>
    [Code(Developers.Peter)]
    public static class Constants
    {
        public const int DBCreateFailed = 0;
        public const int DBUpdateFailed = 0;
        public const int DBDeleteFailed = 0;

        /// <summary>
        /// A radius so large that 1/R is practically 0.
        /// </summary>
        public const double infinity = 1.0e10;
    }
}
