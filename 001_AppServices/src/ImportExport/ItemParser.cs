/*
 * Base for a parser of one named column, recording whether the column is mandatory and whether it
 * is an attribute. Subclasses turn import text into a typed value and a value into export text,
 * and report problems through ImportExportParseResult. The settings are fixed once the constructor
 * runs, because every setter is private.
 */
using System;
using Brimeto.Ems.Cross;

namespace App.Services.ImportExport
{
    [Code(Developers.Kevin)]
    public abstract class ItemParser
    {
        public ItemParser(ItemParserType type, string name, bool mandatory, bool is_attribute) 
        {
            Type = type;
            Name = name;
            Mandatory = mandatory;
            IsAttribute = is_attribute;
        }

        public abstract ImportExportParseResult ParseImport(string import, out object value);

        public abstract ImportExportParseResult ParseExport(object value, out string export);

        public ItemParserType Type
        {
            get;
            private set;
        }

        public string Name
        {
            get;
            private set;
        }

        public bool Mandatory
        {
            get;
            private set;
        }

        public bool IsAttribute
        {
            get;
            private set;
        }
    }
}
