/*
 * Defines an attached RtfSource string for RichTextBox that works both ways. A new value is parsed
 * as RTF into a fresh FlowDocument, and edits to that document are saved back into RtfSource as
 * RTF. A static writingBack flag stops the write-back from reloading the document it came from.
 */
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Text;

namespace Melvivex.ShadowCastQb.Wpf {
    public class RichTextFormatter : DependencyObject {
        private static bool writingBack;
        public static readonly DependencyProperty RtfSourceProperty =
            DependencyProperty.RegisterAttached("RtfSource", typeof(string), typeof(RichTextFormatter), new FrameworkPropertyMetadata(HandleRtfSourceChanged));

        public static string GetRtfSource(DependencyObject obj) {
            return (string)obj.GetValue(RtfSourceProperty);
        }

        public static void SetRtfSource(DependencyObject obj, string value) {
            obj.SetValue(RtfSourceProperty, value);
        }

        static void HandleRtfSourceChanged(DependencyObject d, DependencyPropertyChangedEventArgs e) {
            var box = (RichTextBox)d;
            var src = GetRtfSource(box);
            // A null value leaves the current document in place.
            if (src == null) { return; }
            // A value written back from the document's own edits is already shown.
            if (writingBack) { return; }

            var doc = new FlowDocument();
            var range = new TextRange(doc.ContentStart, doc.ContentEnd);
            // The RTF string is turned into UTF-8 bytes for TextRange.Load, and the save path
            // below decodes with UTF-8 as well, so text round-trips the same way.
            range.Load(new MemoryStream(Encoding.UTF8.GetBytes(src)), DataFormats.Rtf);
            box.Document = doc;
            range.Changed += (obj, e2) => {
                // Once a later RtfSource value swaps in another document, the old range's handler
                // stops writing because box.Document no longer matches.
                if (box.Document == doc) {
                    MemoryStream buffer = new MemoryStream();
                    range.Save(buffer, DataFormats.Rtf);
                    // The flag is static, so it is shared by every RichTextBox. The finally block
                    // clears it even if SetRtfSource throws.
                    writingBack = true;
                    try {
                        SetRtfSource(box, Encoding.UTF8.GetString(buffer.ToArray()));
                    } finally {
                        writingBack = false;
                    }
                }
            };
        }
    }
}
