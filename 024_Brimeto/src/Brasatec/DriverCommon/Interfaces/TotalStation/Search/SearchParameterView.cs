namespace Brimeto.Ssi.DriverCommon.Interfaces.TotalStation.Search
{
    using Brimeto.Ssi.Interfaces.TotalStation.Search;

    /// <summary>
    /// A search parameter that represents the search view
    /// </summary>
    public class SearchParameterView : ISearchParameterView
    {
        private SearchView view;

        /// <summary>
        /// Initializes a new instance of the SearchParameterView class.
        /// </summary>
        /// <param name="defaultView">The default view.</param>
        public SearchParameterView(SearchView defaultView)
        {
            // The starting view is stored without any check, and the setter below can change it
            // later.
            this.view = defaultView;
        }

        /// <summary>
        /// Gets the type of this parameter
        /// </summary>
        public SearchParameterType Type
        {
            get
            {
                return SearchParameterType.View;
            }
        }

        /// <summary>
        /// Gets or sets the SearchView.
        /// </summary>
        public virtual SearchView View
        {
            get
            {
                return this.view;
            }

            set
            {
                // Any SearchView value is accepted, including values that are not named in the
                // enum.
                this.view = value;
            }
        }
    }
}
