/*
 * Exercises CsvExport on a temporary file that each test creates and Dispose deletes. A list of
 * Row objects must give a header taken from the property names or their ExportToCsvName header,
 * leave out the CsvExportIgnore column and quote a field holding a comma. An empty list writes
 * only the text it is given.
 */
using System;
using System.IO;
using RalveVio.Core.Utility.Csv;
using Xunit;

namespace Melvivex.Shadow.Common.Tests.RalveVio
{
    public class CsvExportTests : IDisposable
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so every test writes and deletes its own
        /// file.
        /// </summary>
        private readonly string _path = Path.GetTempFileName();

        public class Row
        {
            [ExportToCsvName(CsvHeaderName = "Vendor")]
            public string VendorName { get; set; }

            public string InvoiceNumber { get; set; }

            [CsvExportIgnore]
            public Guid Id { get; set; }

            public int Count { get; set; }
        }

        public void Dispose() => File.Delete(_path);

        [Fact]
        public void Export_writes_header_and_a_row_per_item_without_ignored_columns()
        {
            new CsvExport().Export(new object[]
            {
                new Row { VendorName = "Acme", InvoiceNumber = "INV-1", Id = Guid.NewGuid(), Count = 2 },
                new Row { VendorName = "Smith, Jones", InvoiceNumber = "INV-2", Count = 3 }
            }, _path, "No data available.");

            // The second row's comma forces quotes around it, and no row has an Id value, because
            // that column is ignored.
            Assert.Equal(new[] { "Vendor,InvoiceNumber,Count", "Acme,INV-1,2", "\"Smith, Jones\",INV-2,3" }, File.ReadAllLines(_path));
        }

        [Fact]
        public void Export_of_no_items_writes_the_given_text()
        {
            new CsvExport().Export(new object[0], _path, "No data available.");

            Assert.Equal(new[] { "No data available." }, File.ReadAllLines(_path));
        }
    }
}
