/*
 * Keeps a PasswordBox and the attached Password property in step both ways: a new attached value
 * is written into the box, and each edit in the box is written back to the attached value.
 */
namespace Melvivex.Shadow.CommonUI.Wpf
{
    using System.Windows;
    using System.Windows.Controls;

    /// <summary>
    /// Binds a PasswordBox's password, which is not a dependency property:
    /// <c>wpf:PasswordBinding.Password="{Binding Password, Mode=TwoWay}"</c>.
    /// </summary>
    public static class PasswordBinding
    {
        public static readonly DependencyProperty PasswordProperty = DependencyProperty.RegisterAttached(
            "Password", typeof(string), typeof(PasswordBinding), new PropertyMetadata(null, OnPasswordChanged));

        public static string GetPassword(PasswordBox box)
        {
            return (string)box.GetValue(PasswordProperty);
        }

        public static void SetPassword(PasswordBox box, string value)
        {
            box.SetValue(PasswordProperty, value);
        }

        private static void OnPasswordChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var box = (PasswordBox)d;
            // Unhooked while writing, because setting box.Password raises PasswordChanged, which
            // would call SetPassword again. Removing before adding also keeps a single
            // subscription. The box is hooked only after this callback first runs.
            box.PasswordChanged -= OnBoxPasswordChanged;
            if (box.Password != (string)e.NewValue)
            {
                // Null becomes an empty box.
                box.Password = (string)e.NewValue ?? string.Empty;
            }

            box.PasswordChanged += OnBoxPasswordChanged;
        }

        private static void OnBoxPasswordChanged(object sender, RoutedEventArgs e)
        {
            var box = (PasswordBox)sender;
            // This change runs OnPasswordChanged, which finds the box already equal and leaves it
            // alone.
            SetPassword(box, box.Password);
        }
    }
}
