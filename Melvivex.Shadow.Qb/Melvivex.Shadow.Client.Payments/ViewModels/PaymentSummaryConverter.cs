/*
 * A one-way WPF converter that shows a PaymentSummary as its text. A null value or any other type
 * gives an empty string. ConvertBack throws, so it suits only one-way bindings.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace Melvivex.Shadow.Client.Payments.ViewModels
{
    [ValueConversion(typeof(PaymentSummary), typeof(string))]
    public class PaymentSummaryConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter,
            CultureInfo culture)
        {
            var summary = value as PaymentSummary;

            return summary == null ? string.Empty : summary.ToString();
        }

        public object ConvertBack(object value, Type targetType,
            object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
