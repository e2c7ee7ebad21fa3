// Stand-in for the VisualPrint library (VisualPrintDialog), which no package registry serves.
// Written from this program's calls: it opens WPF's PrintDialog and, when the user confirms, prints the visual
// scaled to fit the printable area, keeping its proportions.
using System;
using System.Windows;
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
            {
                Size size = ((UIElement)visual).RenderSize;
                double scale = Math.Min(dialog.PrintableAreaWidth / size.Width, dialog.PrintableAreaHeight / size.Height);
                VisualBrush brush = new VisualBrush(visual) { ViewboxUnits = BrushMappingMode.Absolute, Viewbox = new Rect(size) };
                DrawingVisual page = new DrawingVisual();
                using (DrawingContext dc = page.RenderOpen())
                {
                    dc.DrawRectangle(brush, null, new Rect(0, 0, size.Width * scale, size.Height * scale));
                }
                dialog.PrintVisual(page, "Ever");
            }
            return result;
        }
    }
}
