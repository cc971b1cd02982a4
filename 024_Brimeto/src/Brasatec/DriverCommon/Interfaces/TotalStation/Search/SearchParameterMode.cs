namespace Brimeto.Ssi.DriverCommon.Interfaces.TotalStation.Search
{
    using Brimeto.Ssi.Interfaces.TotalStation.Search;

    /// <summary>
    /// A search parameter that represents the search mode
    /// </summary>
    public class SearchParameterMode : ISearchParameterMode
    {
        private SearchMode mode;

        /// <summary>
        /// Initializes a new instance of the SearchParameterMode class.
        /// </summary>
        /// <param name="defaultSearchMode">The default search mode.</param>
        public SearchParameterMode(SearchMode defaultSearchMode)
        {
            // The mode is stored without any check, and the setter below can replace it at any
            // time.
            this.mode = defaultSearchMode;
        }

        /// <summary>
        /// Gets the type of this parameter
        /// </summary>
        public SearchParameterType Type
        {
            get
            {
                return SearchParameterType.Mode;
            }
        }

        /// <summary>
        /// Gets or sets the SearchMode.
        /// </summary>
        public virtual SearchMode Mode
        {
            get
            {
                return this.mode;
            }

            set
            {
                // Any SearchMode value is accepted, including values that are not named in the
                // enum.
                this.mode = value;
            }
        }
    }
}
