using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Xml.Linq;

namespace DraggableLabelTest
{
    /// <summary>
    /// Interaction logic for LayoutWindow.xaml
    /// </summary>
    public partial class LayoutWindow : Window
    {
        // Where the mouse was pressed, relative to the dragged label, so the label does not jump.
        private Point dragOffset;

        public LayoutWindow()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Each label takes its position and size from the element of the same name in the layout
        /// file, the same file and names that printing reads.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            if (File.Exists("layout.xml"))
            {
                var root = XElement.Load("layout.xml");
                foreach (var label in canvas.Children.OfType<Label>())
                {
                    var el = root.Element(label.Name);
                    Canvas.SetLeft(label, (double)el.Attribute("Left"));
                    Canvas.SetTop(label, (double)el.Attribute("Top"));
                    label.Width = (double)el.Attribute("Width");
                    label.Height = (double)el.Attribute("Height");
                }
            }
        }

        private void Label_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            var label = (Label)sender;
            dragOffset = e.GetPosition(label);
            label.CaptureMouse();
        }

        private void Label_MouseMove(object sender, MouseEventArgs e)
        {
            var label = (Label)sender;
            if (label.IsMouseCaptured)
            {
                var position = e.GetPosition(canvas);
                Canvas.SetLeft(label, position.X - dragOffset.X);
                Canvas.SetTop(label, position.Y - dragOffset.Y);
            }
        }

        private void Label_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            ((Label)sender).ReleaseMouseCapture();
        }

        /// <summary>
        /// The doubles are written by XAttribute in the invariant form that printing's cast reads
        /// back. The file is relative to the current working directory, as printing reads it.
        /// </summary>
        private void saveButton_Click(object sender, RoutedEventArgs e)
        {
            var root = new XElement("Layout");
            foreach (var label in canvas.Children.OfType<Label>())
            {
                root.Add(new XElement(label.Name,
                    new XAttribute("Top", Canvas.GetTop(label)),
                    new XAttribute("Left", Canvas.GetLeft(label)),
                    new XAttribute("Width", label.Width),
                    new XAttribute("Height", label.Height)));
            }
            root.Save("layout.xml");
            Close();
        }
    }
}
