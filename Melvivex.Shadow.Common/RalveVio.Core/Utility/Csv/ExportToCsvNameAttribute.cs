using System;

namespace RalveVio.Core.Utility.Csv
{
    /// <summary>
    /// Gives the CSV column header of the property, in place of its name.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public sealed class ExportToCsvNameAttribute : Attribute
    {
        public string CsvHeaderName { get; set; }
    }
}
