namespace Brimeto.Ems.Cross.Attributes
{
    /// <summary>
    /// Object identifiers as URNs.
    /// </summary>
    [Code(Developers.Peter)]
    public static class Oid
    {
        /// <summary>
        /// The URN prefix of objects of a resource type, e.g. "urn:point:" for "Point".
        /// </summary>
        public static string GetGlobalResourceType(string resourceType)
        {
            Requires.NotNullOrWhiteSpace(resourceType, "resourceType");
            return "urn:" + resourceType.Trim().ToLowerInvariant() + ":";
        }
    }
}
