/*
 * Lists WGS84 transformation kinds, each with a Description attribute holding its readable label.
 */
#region Using Directives

using Brimeto.Ems.Cross;

#endregion

namespace App.Services.Poco {
    public enum Wgs84Transformations {
        [Description("None")]
        None,
        [Description("Bursa Wolf 7 Parameters")]
        Bursa_Wolf_7_Params,
        [Description("Molodensky Badekas 3 Parameters")]
        Molodensky_Badekas_3_Params
    }
}
