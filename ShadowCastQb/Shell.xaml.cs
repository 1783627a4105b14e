/*
 * Code-behind of the main window. It keeps the ShellViewModel it is constructed with and assigns
 * it before InitializeComponent, so Model is already set while the XAML loads.
 */
using System.Windows;
using MahApps.Metro.Controls;
using Melvivex.ShadowCastQb.ViewModels;

namespace Melvivex.ShadowCastQb {
    /// <summary>
    /// Interaction logic for Shell.xaml
    /// </summary>
    public partial class Shell : MetroWindow {
        private readonly ShellViewModel _model;

        public Shell(ShellViewModel model) {
            _model = model;
            InitializeComponent();
        }

        public ShellViewModel Model {
            get { return _model; }
        }
    }
}
