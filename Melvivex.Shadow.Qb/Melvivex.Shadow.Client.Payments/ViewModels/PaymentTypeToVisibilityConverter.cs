/*
 * Makes an element visible only when the bound value's string form equals the PaperCheck resource
 * string. Anything else, null included, gives Collapsed, which also frees the element's layout
 * space. ConvertBack throws, so the converter works only in one-way bindings.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using Melvivex.Shadow.Client.Payments.Properties;

namespace Melvivex.Shadow.Client.Payments.ViewModels
{
    [ValueConversion(typeof(string), typeof(Visibility))]
    public class PaymentTypeToVisibilityConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value != null && value.ToString() == Resources.PaperCheck ? Visibility.Visible : Visibility.Collapsed;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
