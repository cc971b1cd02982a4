/*
 * Declares an assembly-level attribute that holds a product version string, along with a static
 * class of product metadata constants.
 */
using System;
using System.Reflection;
using Driver = Brimeto.Ssi.Driver.AndroidInternal.Gps.Driver.Android.Driver;

namespace GnssBridge
{
    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = false)]
    class ProductVersionAttribute : Attribute
    {
        private string _version;
        public ProductVersionAttribute(string version)
        {
            // Because a null version is rejected here, Version is never null after construction.
            if (version == null)
            {
                throw new ArgumentNullException("version");
            }
            Version = version;
        }

        public string Version
        {
            get { return _version; }
            private set { _version = value; }
        }
    }

    static class ProductInfo
    {
        internal const String ProductVersion = "2020.1.116.21137";
        /// <summary>
        /// FileVersion is defined as ProductVersion, so editing that one constant changes both
        /// values.
        /// </summary>
        internal const String FileVersion = ProductVersion;
        internal const String Copyright = "Copyright (c) 2020, Brimeto Inc.";
        internal const String Company = "Brimeto Inc.";
        internal const String ProductName = "Brimeto Precision SDK";
    }
}
