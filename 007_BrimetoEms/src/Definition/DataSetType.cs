namespace Brimeto.Ems.Definition
{
    using Cross;

    /// <summary>
    /// All is 255, the byte maximum, used as a catch-all beside the 0 to 2 types.
    /// </summary>
    [Code(Developers.Peter)]
    public enum DataSetType : byte
    {
        /// <summary>
        /// There are 2 types of vector: 1) Simple vector which is a simple line of 2 points; 2) A complicated
        /// vector has 1+n points, i.e., 1 center plus n points surrounding. 
        /// </summary>
        Vector,
        Tile,
        Label,

        All = 255,
        // The app's names for the vector kind, the default 0 (data sets of features).
        NotSet = Vector,
        FeatureData = Vector,
        StandardPoint = Vector,
        LsiDataSetInstance = Vector
    }
}
