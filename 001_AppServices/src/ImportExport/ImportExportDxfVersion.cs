/*
 * DXF versions for import and export, numbered from 0 in declaration order.
 */
namespace App.Services.ImportExport
{
    public enum ImportExportDxfVersion
    {
        Version_1_0,
        Version_1_2,
        Version_1_40,
        Version_2_05,
        Version_2_10,
        Version_2_21,
        Version_2_22,
        Version_2_5,
        Version_2_6,
        R9,
        R10,
        R11,
        R12,
        /// <summary>
        /// Pinned to 14, so 13 is skipped; R2000 through R2013 follow as 15 to 19.
        /// </summary>
        R14 = 14,
        R2000,
        R2004,
        R2007,
        R2010,
        R2013,
    }
}
