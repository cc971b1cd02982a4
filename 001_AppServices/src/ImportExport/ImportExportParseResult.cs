/*
 * Status codes that the item parsers return from import and export.
 */
using Brimeto.Ems.Cross;

namespace App.Services.ImportExport
{
    [Code(Developers.Kevin)]
    public enum ImportExportParseResult
    {
        Ok,

        /// <summary>
        /// Alias of Ok: both names are the same value.
        /// </summary>
        Success = Ok,

        ErrorBadFormat,

        ErrorOutOfRange,

        ErrorNullOrSpace,

        ErrorFileBadFormat,

        ErrorCoordinateSystemTransformFail
    }
}
