// Stand-in for the VisualPrint library (VisualPrintDialog), which no package registry serves.
// Written from this program's calls: it opens WPF's PrintDialog and prints the visual when the user confirms.
using System.Windows.Controls;
using System.Windows.Media;

namespace VisualPrint
{
    public class VisualPrintDialog
    {
        private Visual visual;

        public VisualPrintDialog(Visual visual)
        {
            this.visual = visual;
        }

        public bool? ShowDialog()
        {
            PrintDialog dialog = new PrintDialog();
            bool? result = dialog.ShowDialog();
            if (result == true)
                dialog.PrintVisual(visual, "Ever");
            return result;
        }
    }
}
