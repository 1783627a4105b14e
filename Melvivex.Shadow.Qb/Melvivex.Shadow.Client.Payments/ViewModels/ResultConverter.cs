/*
 * Turns a sent result's Sent, PendingApproval and Voided flags into a status label, testing the
 * cases in a fixed order. A value that does not implement IDisplayResult, null included, raises
 * ArgumentException. ConvertBack throws.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using Melvivex.Shadow.Domain.Sync;

namespace Melvivex.Shadow.Client.Payments.ViewModels
{
    [ValueConversion(typeof(ResultsViewModel), typeof(string))]
    public class ResultConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var result = value as IDisplayResult;
            if (result == null)
                throw new ArgumentException("value must implement IDisplayResult");

            if (!result.Sent && !result.PendingApproval && !result.Voided)
                return "Failed";

            // Sent and Voided both true gives "Payment Sent", because that test comes before the
            // void test.
            if (result.PendingApproval && !result.Sent)
                return "To be approved";

            if (result.Sent && !result.PendingApproval)
                return "Payment Sent";

            if (result.Voided)
                return "Voided";

            // Reached when Sent and PendingApproval are both true and Voided is false.
            throw new InvalidOperationException("state of value is invalid");
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
