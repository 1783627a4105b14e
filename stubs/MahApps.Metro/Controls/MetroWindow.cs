// Stand-in for MahApps.Metro's MahApps.Metro.Controls.MetroWindow (MahApps.Metro is not served):
// a plain WPF window, so windows derived from it show without the Metro styling; its flyouts are
// laid over the window's content.
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;

namespace MahApps.Metro.Controls
{
    /// <summary>
    /// Builds the window's template in code: a border painted with the window's Background wraps an
    /// adorner layer and one grid cell, where the Flyouts value is drawn above the content.
    /// </summary>
    public class MetroWindow : Window
    {
        public static readonly DependencyProperty FlyoutsProperty =
            DependencyProperty.Register("Flyouts", typeof(FlyoutsControl), typeof(MetroWindow), new PropertyMetadata(null));

        public MetroWindow()
        {
            var content = new FrameworkElementFactory(typeof(ContentPresenter));
            var flyouts = new FrameworkElementFactory(typeof(ContentPresenter));
            flyouts.SetValue(ContentPresenter.ContentProperty, new TemplateBindingExtension(FlyoutsProperty));
            var grid = new FrameworkElementFactory(typeof(Grid));
            grid.AppendChild(content);
            grid.AppendChild(flyouts);
            var decorator = new FrameworkElementFactory(typeof(AdornerDecorator));
            decorator.AppendChild(grid);
            var border = new FrameworkElementFactory(typeof(Border));
            border.SetValue(Border.BackgroundProperty, new TemplateBindingExtension(BackgroundProperty));
            border.AppendChild(decorator);
            Template = new ControlTemplate(typeof(MetroWindow)) { VisualTree = border };
        }

        public FlyoutsControl Flyouts
        {
            get { return (FlyoutsControl)GetValue(FlyoutsProperty); }
            set { SetValue(FlyoutsProperty, value); }
        }
    }
}
