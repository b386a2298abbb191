// Stand-in for the WPF Toolkit's DatePicker: the framework's own DatePicker does the work.
namespace Microsoft.Windows.Controls
{
    public class DatePicker : System.Windows.Controls.DatePicker
    {
    }
}
