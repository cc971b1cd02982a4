namespace Brimeto.Types
{
    using System;
    using System.ComponentModel;

    /// <summary>
    /// Defines a class for a string helper.
    /// </summary>
    internal class StringHelper
    {
        /// <summary>
        /// Splits the string based on the collection passed in.
        /// </summary>
        /// <param name="sOrginal">The original string to split.</param>
        /// <param name="collection">The collection of characters to split the string.</param>
        /// <returns>The split string.</returns>
        public static string[] Split(string sOrginal, string[] collection)
        {
            // Null and empty input both give null rather than an empty array, so callers must
            // check for null.
            if (string.IsNullOrEmpty(sOrginal))
            {
                return null;
            }

            // Empty pieces are dropped, so "a,,b" split on "," gives two entries, not three.
            return sOrginal.Split(collection, StringSplitOptions.RemoveEmptyEntries);
        }
    }

    /// <summary>
    /// Defines a class for the type converter.
    /// </summary>
    internal class MyTypeConverter : TypeConverter
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="MyTypeConverter"/> class.
        /// </summary>
        public MyTypeConverter() : base()
        {
        }
    }
}
