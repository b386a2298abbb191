/*
 * Fills the form with sample values, opens a layout dialog, and prints the seven form fields into
 * an in-memory XPS document that is shown in a preview window. On print, each field starts with a
 * default position and no size limit. When layout.xml exists, its positions and sizes replace
 * those defaults. Every field's text is drawn onto one DrawingVisual, which an XpsDocumentWriter
 * writes into a package registered in PackageStore under a memorystream URI. The resulting
 * FixedDocumentSequence goes to a modal PrintPreview. The package stays registered and open until
 * that preview returns.
 */
using System;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.IO.Packaging;
using System.Windows.Xps;
using System.Windows.Xps.Packaging;
using System.Printing;
using System.Globalization;
using System.IO;
using System.Xml.Linq;

namespace DraggableLabelTest
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        public MainWindow()
        {
            InitializeComponent();
        }

        /// <summary>
        /// ShowDialog blocks until the layout window closes, so any print click afterwards reads
        /// whatever layout.xml exists at that moment.
        /// </summary>
        private void layoutButton_Click(object sender, RoutedEventArgs e)
        {
            var window = new LayoutWindow();
            window.ShowDialog();
        }

        /// <summary>
        /// Every field uses the same Verdana 14pt black text. A max width of 0 and a max height of
        /// double.MaxValue leave that field unbounded, which is the case whenever no layout file
        /// exists.
        /// </summary>
        private void printButton_Click(object sender, RoutedEventArgs e)
        {
            // Defaults step down 36 units per field: name at 12, then address at 48. Email jumps
            // to 120 (84 + 36), leaving 72 units below the address instead of 36. The remaining
            // fields follow at 156, 192, 228 and 264.
            var nameLocation = new Point(12, 12);
            double nameMaxWidth = 0;
            double nameMaxHeight = double.MaxValue;
            var addressLocation = new Point(12, 48);
            double addressMaxWidth = 0;
            double addressMaxHeight = double.MaxValue;
            var emailLocation = new Point(12, 84 + 36);
            double emailMaxWidth = 0;
            double emailMaxHeight = double.MaxValue;
            var countryLocation = new Point(12, 84 + 72);
            double countryMaxWidth = 0;
            double countryMaxHeight = double.MaxValue;
            var ageLocation = new Point(12, 84 + 108);
            double ageMaxWidth = 0;
            double ageMaxHeight = double.MaxValue;
            var genderLocation = new Point(12, 84 + 144);
            double genderMaxWidth = 0;
            double genderMaxHeight = double.MaxValue;
            var dateLocation = new Point(12, 84 + 180);
            double dateMaxWidth = 0;
            double dateMaxHeight = double.MaxValue;

            // The relative path is resolved against the process's current working directory, not
            // the executable's folder.
            if (File.Exists("layout.xml"))
            {
                var root = XElement.Load("layout.xml");
                // The explicit XAttribute-to-double casts throw if an attribute is missing or not
                // a valid number. Select is lazy, so every Single query below re-reads all child
                // elements, and a bad attribute on any element fails every lookup.
                var els = root.Elements().Select(el => new
                {
                    Name = el.Name,
                    Top = (double)el.Attribute("Top"),
                    Left = (double)el.Attribute("Left"),
                    Width = (double)el.Attribute("Width"),
                    Height = (double)el.Attribute("Height"),
                });
                // Single throws unless exactly one child element has this name, so the file must
                // hold exactly one element for each of the seven labels. If any is missing or
                // repeated, the handler throws before anything is drawn. The string converts to an
                // XName with no namespace, so namespaced elements never match.
                var labelEl = els.Where(el => el.Name == "NameLabel").Single();
                nameLocation = new Point(labelEl.Left, labelEl.Top);
                nameMaxWidth = labelEl.Width;
                nameMaxHeight = labelEl.Height;
                labelEl = els.Where(el => el.Name == "AddressLabel").Single();
                addressLocation = new Point(labelEl.Left, labelEl.Top);
                addressMaxWidth = labelEl.Width;
                addressMaxHeight = labelEl.Height;
                labelEl = els.Where(el => el.Name == "EmailLabel").Single();
                emailLocation = new Point(labelEl.Left, labelEl.Top);
                emailMaxWidth = labelEl.Width;
                emailMaxHeight = labelEl.Height;
                labelEl = els.Where(el => el.Name == "CountryLabel").Single();
                countryLocation = new Point(labelEl.Left, labelEl.Top);
                countryMaxWidth = labelEl.Width;
                countryMaxHeight = labelEl.Height;
                labelEl = els.Where(el => el.Name == "AgeLabel").Single();
                ageLocation = new Point(labelEl.Left, labelEl.Top);
                ageMaxWidth = labelEl.Width;
                ageMaxHeight = labelEl.Height;
                labelEl = els.Where(el => el.Name == "GenderLabel").Single();
                genderLocation = new Point(labelEl.Left, labelEl.Top);
                genderMaxWidth = labelEl.Width;
                genderMaxHeight = labelEl.Height;
                labelEl = els.Where(el => el.Name == "DateLabel").Single();
                dateLocation = new Point(labelEl.Left, labelEl.Top);
                dateMaxWidth = labelEl.Width;
                dateMaxHeight = labelEl.Height;
            }

            // The whole XPS package lives in this stream. It is created empty with FileMode.Create
            // and disposed only after the preview has closed.
            using (var xps = new MemoryStream())
            {
                using (var package = Package.Open(xps, FileMode.Create, FileAccess.ReadWrite))
                {
                    // XpsDocument resolves the package through PackageStore by this URI, so the
                    // same string is registered here and passed to its constructor. AddPackage
                    // throws if the URI is already in the store.
                    var pkgUriString = "memorystream://data.xps";
                    var pkgUri = new Uri(pkgUriString);
                    PackageStore.AddPackage(pkgUri, package);
                    var doc = new XpsDocument(package, CompressionOption.Maximum, pkgUriString);
                    var xpsWriter = XpsDocument.CreateXpsDocumentWriter(doc);
                    // All seven texts go into this single visual, which the writer turns into a
                    // single page.
                    var visual = new DrawingVisual();
                    using (var context = visual.RenderOpen())
                    {
                        // MaxTextWidth wraps the text to that width. MaxTextHeight drops lines
                        // that would fall below it. With the defaults of 0 and double.MaxValue,
                        // neither limit applies.
                        var formattedText = new FormattedText(
                            nameTextBox.Text,
                            CultureInfo.CurrentCulture,
                            FlowDirection.LeftToRight,
                            new Typeface("Verdana"),
                            14,
                            Brushes.Black)
                            {
                                MaxTextWidth = nameMaxWidth,
                                MaxTextHeight = nameMaxHeight,
                            };
                        context.DrawText(formattedText, nameLocation);
                        // The sample address contains two newline characters, so without a layout
                        // it draws as three lines starting at y = 48.
                        formattedText = new FormattedText(
                            addressTextBox.Text,
                            CultureInfo.CurrentCulture,
                            FlowDirection.LeftToRight,
                            new Typeface("Verdana"),
                            14,
                            Brushes.Black)
                        {
                            MaxTextWidth = addressMaxWidth,
                            MaxTextHeight = addressMaxHeight,
                        };
                        context.DrawText(formattedText, addressLocation);
                        formattedText = new FormattedText(
                            emailTextBox.Text,
                            CultureInfo.CurrentCulture,
                            FlowDirection.LeftToRight,
                            new Typeface("Verdana"),
                            14,
                            Brushes.Black)
                        {
                            MaxTextWidth = emailMaxWidth,
                            MaxTextHeight = emailMaxHeight,
                        };
                        context.DrawText(formattedText, emailLocation);
                        formattedText = new FormattedText(
                            countryTextBox.Text,
                            CultureInfo.CurrentCulture,
                            FlowDirection.LeftToRight,
                            new Typeface("Verdana"),
                            14,
                            Brushes.Black)
                        {
                            MaxTextWidth = countryMaxWidth,
                            MaxTextHeight = countryMaxHeight,
                        };
                        context.DrawText(formattedText, countryLocation);
                        formattedText = new FormattedText(
                            ageTextBox.Text,
                            CultureInfo.CurrentCulture,
                            FlowDirection.LeftToRight,
                            new Typeface("Verdana"),
                            14,
                            Brushes.Black)
                        {
                            MaxTextWidth = ageMaxWidth,
                            MaxTextHeight = ageMaxHeight,
                        };
                        context.DrawText(formattedText, ageLocation);
                        // The combo box's Text is the displayed text of the selected item, which
                        // Window_Loaded sets to the first item.
                        formattedText = new FormattedText(
                            genderComboBox.Text,
                            CultureInfo.CurrentCulture,
                            FlowDirection.LeftToRight,
                            new Typeface("Verdana"),
                            14,
                            Brushes.Black)
                        {
                            MaxTextWidth = genderMaxWidth,
                            MaxTextHeight = genderMaxHeight,
                        };
                        context.DrawText(formattedText, genderLocation);
                        // The picker's Text is a short date string in the current culture, the
                        // same culture this FormattedText uses.
                        formattedText = new FormattedText(
                            dateDatePicker.Text,
                            CultureInfo.CurrentCulture,
                            FlowDirection.LeftToRight,
                            new Typeface("Verdana"),
                            14,
                            Brushes.Black)
                        {
                            MaxTextWidth = dateMaxWidth,
                            MaxTextHeight = dateMaxHeight,
                        };
                        context.DrawText(formattedText, dateLocation);
                    }
                    var printTicket = new PrintTicket();
                    // 816 x 1248 = 8.5 x 13 in inches
                    printTicket.PageMediaSize = new PageMediaSize(816, 1248);
                    // Writing after the RenderOpen block has closed matters, because the drawing
                    // content is only committed when the context is disposed. The visual becomes
                    // one fixed page of 816 by 1248 units.
                    xpsWriter.Write(visual, printTicket);
                    // The sequence is taken before doc.Close. The preview then reads its pages
                    // from the package, which is still open inside the enclosing using and still
                    // registered in PackageStore.
                    var fixedDocumentSequence = doc.GetFixedDocumentSequence();
                    doc.Close();
                    var printPreview = new PrintPreview
                    {
                        Owner = this,
                        Document = fixedDocumentSequence,
                    };
                    // Modal, so the package is unregistered and disposed only after the user
                    // closes the preview.
                    printPreview.ShowDialog();
                    // Removing the entry frees the memorystream URI, so the next print click can
                    // register a fresh package under the same name.
                    PackageStore.RemovePackage(pkgUri);
                }
            }
        }


        /// <summary>
        /// Gives every field a value so a print shows text in each position. SelectedIndex 0 picks
        /// the combo box's first item. ToShortDateString formats today's date in the current
        /// culture.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            nameTextBox.Text = "Sample Person";
            addressTextBox.Text = "12 Sample Street\nSampletown\nST 00000";
            emailTextBox.Text = "sample.person@mail.example";
            countryTextBox.Text = "United States";
            ageTextBox.Text = "45";
            genderComboBox.SelectedIndex = 0;
            dateDatePicker.Text = DateTime.Now.Date.ToShortDateString();
        }
    }
}
