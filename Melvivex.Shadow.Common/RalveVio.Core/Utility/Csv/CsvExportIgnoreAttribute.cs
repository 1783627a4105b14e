using System;

namespace RalveVio.Core.Utility.Csv
{
    /// <summary>
    /// Leaves the property out of the CSV export.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public sealed class CsvExportIgnoreAttribute : Attribute
    {
    }
}
