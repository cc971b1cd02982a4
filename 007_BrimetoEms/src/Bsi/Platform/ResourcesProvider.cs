using System;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Resources;
using Brimeto.Ems.Cross;

namespace Brimeto.Ems.Bsi.Platform
{
    /// <summary>
    /// Provides string resources.
    /// </summary>
    [Code(Developers.Peter)]
    static class ResourcesProvider
    {
        /// <summary>
        /// Initialized once in the static constructor; if the resource assembly fails to load,
        /// every later use of this class throws TypeInitializationException.
        /// </summary>
        private static readonly ResourceManager _resourceManager;
        private static readonly Assembly _assembly;
        private static readonly string _assetsPrefix;

        /// <summary>
        /// Loads the resources and sets the default CurrentCulture to platform culture.
        /// </summary>
        static ResourcesProvider()
        {
            _assetsPrefix = "Brimeto.Ems.LocalizedResources.Assets";
            _assembly = Assembly.Load(new AssemblyName("Brimeto.Ems.LocalizedResources"));
            _resourceManager = new ResourceManager("Brimeto.Ems.LocalizedResources.Strings", _assembly);
            // Captured once at type load; later changes to the UI culture are not picked up unless
            // CurrentCulture is set again.
            CurrentCulture = CultureInfo.CurrentUICulture;
        }

        public static CultureInfo CurrentCulture { get; set; }

        /// <summary>
        /// Gets the text for the corresponding resource.
        /// </summary>
        /// <param name="name">Resource name.</param>
        /// <param name="cultureInfo">The culture to use. Default is <see cref="CurrentCulture"/></param>
        /// <returns>The string associated with the name, localized for the specified culture.</returns>
        public static string GetText(string name, CultureInfo cultureInfo = null)
        {
            // GetString returns null when the name has no entry, so callers must handle a missing
            // text.
            return _resourceManager.GetString(name, cultureInfo == null ? CurrentCulture : cultureInfo);
        }

        /// <summary>
        /// Gets the text for the corresponding resource.
        /// </summary>
        /// <param name="name">Resource name.</param>
        /// <param name="formatArgs">
        /// Optional format parameters.
        /// </param>
        /// <returns>
        /// The string associated with the name, localized for the specified culture.
        /// </returns>
        public static string GetText(string name, params object[] formatArgs)
        {
            return GetText(name, CurrentCulture, formatArgs);
        }

        /// <summary>
        /// Gets the text for the corresponding resource.
        /// </summary>
        /// <param name="name">Resource name.</param>
        /// <param name="cultureInfo">The culture to use.</param>
        /// <param name="formatArgs">
        /// Optional format parameters. Default is <see cref="CultureInfo.CurrentCulture"/>
        /// </param>
        /// <returns>The string associated with the name, localized for the specified culture.</returns>
        public static string GetText(string name, CultureInfo cultureInfo, params object[] formatArgs)
        {
            var text = GetText(name, cultureInfo);
            // Missing or empty texts are returned as they are, so string.Format never sees null.
            // Arguments format invariantly whatever the lookup culture, e.g. 1.5 becomes "1.5"
            // even under de-DE.
            return string.IsNullOrEmpty(text) ? text : string.Format(CultureInfo.InvariantCulture, text, formatArgs);
        }

        /// <summary>
        /// Looks for Assets.&lt;culture&gt;.&lt;name&gt; first, e.g. "de-DE" and "map.png" give
        /// "...Assets.de_DE.map.png". The Replace covers the whole name, so hyphens in the asset
        /// name also become underscores.
        /// </summary>
        public static Stream GetAsset(string name, CultureInfo cultureInfo = null)
        {
            // no end underscores
            Stream stream = _assembly.GetManifestResourceStream(string.Format(CultureInfo.InvariantCulture,
                "{0}.{1}.{2}", _assetsPrefix,
                cultureInfo == null ? CurrentCulture.Name : cultureInfo.Name, name).Replace('-', '_'));

            if (stream == null)
            {
                // Culture-neutral fallback; this name is not hyphen-replaced. The result is null
                // when neither resource exists.
                stream = _assembly.GetManifestResourceStream(string.Format(CultureInfo.InvariantCulture, "{0}.{1}",
                    _assetsPrefix, name));
            }
            return stream;
        }
    }
}
