// Stand-in for the instrument maker's common driver-proxy library (namespace
// Brimeto.Ssi.DriverProxy.Common): the assembly attributes a proxy driver describes itself with.
using System;

namespace Brimeto.Ssi.DriverProxy.Common
{
    /// <summary>The SDK version a proxy driver was built against.</summary>
    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = false)]
    public sealed class VersionAttribute : Attribute
    {
        public VersionAttribute(string version) { Version = version; }

        public string Version { get; private set; }
    }

    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = false)]
    public sealed class CompanyNameAttribute : Attribute
    {
        public CompanyNameAttribute(string companyName) { CompanyName = companyName; }

        public string CompanyName { get; private set; }
    }

    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = false)]
    public sealed class ProductNameAttribute : Attribute
    {
        public ProductNameAttribute(string productName) { ProductName = productName; }

        public string ProductName { get; private set; }
    }

    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = false)]
    public sealed class CopyrightAttribute : Attribute
    {
        public CopyrightAttribute(string copyright) { Copyright = copyright; }

        public string Copyright { get; private set; }
    }
}
