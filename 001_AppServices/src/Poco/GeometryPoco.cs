/*
 * Base for the geometry types here: data set id, a code that starts empty, feature flags and a
 * free tag object.
 */
namespace App.Services.Poco
{
    using Brimeto.Ems.Definition;

    public class GeometryPoco : NamePoco
    {
        public int DataSetId { get; set; }

        public string Code { get; set; } = string.Empty;

        public FeatureFlag Flags { get; set; }

        public object tag { get; set; }
    }
}
