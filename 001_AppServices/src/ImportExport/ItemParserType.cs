/*
 * The parser kinds that ItemParserFactory.Create can build.
 */
using System;
using Brimeto.Ems.Cross;

namespace App.Services.ImportExport
{
    [Code(Developers.Kevin)]
    public enum ItemParserType
    {
        String,

        Double
    }
}
