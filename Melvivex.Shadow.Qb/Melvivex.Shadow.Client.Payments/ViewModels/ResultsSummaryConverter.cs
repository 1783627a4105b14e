/*
 * A one-way converter that shows a ResultsSummary through its ToString. A null value or any other
 * type gives an empty string. ConvertBack throws.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace Melvivex.Shadow.Client.Payments.ViewModels
{
    [ValueConversion(typeof(ResultsSummary), typeof(string))]
    public class ResultsSummaryConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var summary = value as ResultsSummary;
            return summary != null ? summary.ToString() : string.Empty;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
