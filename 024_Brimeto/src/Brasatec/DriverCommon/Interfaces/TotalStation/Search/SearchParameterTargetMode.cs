namespace Brimeto.Ssi.DriverCommon.Interfaces.TotalStation.Search
{
    using Brimeto.Ssi.Interfaces.TotalStation.Search;

    /// <summary>
    /// A search parameter that represents the target mode
    /// </summary>
    public class SearchParameterTargetMode : ISearchParameterTargetMode
    {
        private TargetMode targetMode;

        /// <summary>
        /// Initializes a new instance of the SearchParameterTargetMode class.
        /// </summary>
        /// <param name="defaultTargetMode">The default target mode.</param>
        public SearchParameterTargetMode(TargetMode defaultTargetMode)
        {
            // The starting target mode is taken as given, with no check.
            this.targetMode = defaultTargetMode;
        }

        /// <summary>
        /// Gets the type of this parameter
        /// </summary>
        public SearchParameterType Type
        {
            get
            {
                return SearchParameterType.TargetMode;
            }
        }

        /// <summary>
        /// Gets or sets the TargetMode.
        /// </summary>
        public virtual TargetMode TargetMode
        {
            get
            {
                return this.targetMode;
            }

            set
            {
                // Any TargetMode value is accepted, including values that are not named in the
                // enum.
                this.targetMode = value;
            }
        }
    }
}
