using System.Reflection;
using System.Runtime.CompilerServices;
using Brimeto.Ssi.Logging;

namespace AssemblyVersion
{
    /// <summary>
    /// Place some useful information about the file in the version resources made by the compiler.
    /// </summary>
    static class AssemblyInformation
    {
        /// <summary>
        /// Copyright owner of the file.
        /// </summary>
        internal const string FileCompany = "Brimeto Inc.";
        /// <summary>
        /// Identity the product the file is part of.
        /// </summary>
        internal const string FileProductName = "Brimeto Precision SDK";
        /// <summary>
        /// The copyright on the file.
        /// </summary>
        internal const string FileCopyright = "Copyright (c) 2020, Brimeto Inc.";
        /// <summary>
        /// The version of the file for the versions resources.
        /// </summary>
        internal const string FileVersion = "2022.0.385.25072";
        /// <summary>
        /// The version of the product the file is part of.
        /// </summary>
        internal const string ProductVersion = "2022.0.385.25072";
    }
}
