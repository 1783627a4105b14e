/*
 * Wires a window to its view model once ToViewModel is set to true. Loaded and Closing go to
 * whatever WindowViewModelBase is the data context at that moment. Each view model that becomes
 * the data context is watched, so setting its DialogResult sets the window's.
 */
namespace Melvivex.Shadow.CommonUI.Wpf
{
    using System.Windows;
    using ViewModels;

    /// <summary>
    /// Hands a window's loading and closing to its <see cref="WindowViewModelBase"/> data context and
    /// closes the window with the dialog result the view model sets:
    /// <c>wpf:WindowEvents.ToViewModel="True"</c>.
    /// </summary>
    public static class WindowEvents
    {
        public static readonly DependencyProperty ToViewModelProperty = DependencyProperty.RegisterAttached(
            "ToViewModel", typeof(bool), typeof(WindowEvents), new PropertyMetadata(false, OnToViewModelChanged));

        public static bool GetToViewModel(Window window)
        {
            return (bool)window.GetValue(ToViewModelProperty);
        }

        public static void SetToViewModel(Window window, bool value)
        {
            window.SetValue(ToViewModelProperty, value);
        }

        private static void OnToViewModelChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var window = d as Window;
            // Ignored on anything but a window and on false; once hooked, setting false later does
            // not unhook.
            if (window == null || !(bool)e.NewValue)
            {
                return;
            }

            window.Loaded += (s, a) => ViewModelOf(window)?.RaiseLoaded();
            window.Closing += (s, a) => ViewModelOf(window)?.RaiseClosing(a);
            // Handlers on earlier view models are never removed; the data context check in Watch
            // keeps them from acting.
            window.DataContextChanged += (s, a) => Watch(window, a.NewValue as WindowViewModelBase);
            Watch(window, ViewModelOf(window));
        }

        private static WindowViewModelBase ViewModelOf(Window window)
        {
            return window.DataContext as WindowViewModelBase;
        }

        private static void Watch(Window window, WindowViewModelBase viewModel)
        {
            if (viewModel == null)
            {
                return;
            }

            viewModel.PropertyChanged += (s, a) =>
            {
                if (a.PropertyName == nameof(WindowViewModelBase.DialogResult) && window.DataContext == viewModel)
                {
                    // Setting a window's DialogResult closes it, and WPF allows this only for a
                    // window shown with ShowDialog.
                    window.DialogResult = viewModel.DialogResult;
                }
            };
        }
    }
}
