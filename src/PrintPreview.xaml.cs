using System.Windows;
using System.Windows.Documents;

namespace DraggableLabelTest
{
    /// <summary>
    /// Interaction logic for PrintPreview.xaml
    /// </summary>
    public partial class PrintPreview : Window
    {
        public PrintPreview()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The document shown in the viewer, whose toolbar sends it to a printer.
        /// </summary>
        public IDocumentPaginatorSource Document
        {
            get { return documentViewer.Document; }
            set { documentViewer.Document = value; }
        }
    }
}
