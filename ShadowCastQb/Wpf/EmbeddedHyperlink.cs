/*
 * Defines an attached Enable property that makes an element open hyperlink targets itself. Turning
 * it on adds a RequestNavigate handler, turning it off removes it, and the handler passes the
 * link's URI to Process.Start.
 */
using System.Diagnostics;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Navigation;

namespace Melvivex.ShadowCastQb.Wpf {
    public class EmbeddedHyperlink : DependencyObject {

        public static readonly DependencyProperty EnableProperty =
            DependencyProperty.RegisterAttached("Enable", typeof (bool), typeof (EmbeddedHyperlink), new FrameworkPropertyMetadata(false, HandleEnableChanged));

        /// <summary>
        /// One shared delegate instance is kept so that RemoveHandler finds the same handler
        /// AddHandler added.
        /// </summary>
        static readonly RequestNavigateEventHandler navigateHandler = HandleRequestNavigate;

        public static bool GetEnable(DependencyObject obj) {
            return (bool) obj.GetValue(EnableProperty);
        }

        public static void SetEnable(DependencyObject obj, bool value) {
            obj.SetValue(EnableProperty, value);
        }

        private static void HandleEnableChanged(DependencyObject d, DependencyPropertyChangedEventArgs e) {
            var element = d as UIElement;
            if (GetEnable(element)) {
                // handledEventsToo is true, so the handler runs even when a Hyperlink inside has
                // already marked the event handled.
                element.AddHandler(Hyperlink.RequestNavigateEvent, navigateHandler, true);
            } else {
                element.RemoveHandler(Hyperlink.RequestNavigateEvent, navigateHandler);
            }
        }

        private static void HandleRequestNavigate(object sender, RequestNavigateEventArgs args) {
            Process.Start(args.Uri.ToString());
        }
    }
}
