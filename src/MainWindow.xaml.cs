/*
 * Drives the main window of a plane-frame editor. Observable collections of beams, nodes, load
 * patterns, materials and sections feed the window's list boxes, and the file commands clear and
 * refill those same collections when a structure is opened or a new one is started. The shear and
 * axial-force buttons sample per-beam values from the PlaneFrame along each beam into the shared
 * deflectionList and tBdValues lists, record the largest absolute value in maxDeflection, and then
 * call draw(). drawShear and drawMoments turn those lists into filled outlines and value labels on
 * the diagram visual host. Hinge commands change the selected beams, recompute which nodes show as
 * hinges, and redraw, while PNG export renders the canvas at 200 DPI and restores its layout
 * afterward.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Shapes;
using StructureSolver;
using Microsoft.Win32;
using System.IO;
using CommonDialog;
using System.ComponentModel;
using VisualPrint;

namespace Ever
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window, INotifyPropertyChanged
    {
        /// <summary>
        /// The constructor binds each of these collections to one or two list boxes, so adding or
        /// removing items here is what updates those lists.
        /// </summary>
        public ObservableCollection<visualBeam> vBeams = new ObservableCollection<visualBeam>();
        public ObservableCollection<visualNode> vNodes = new ObservableCollection<visualNode>();
        public ObservableCollection<LoadWrapper> loads = new ObservableCollection<LoadWrapper>();
        public ObservableCollection<Material> mats = new ObservableCollection<Material>();
        public ObservableCollection<SectionProperties> sections = new ObservableCollection<SectionProperties>();
        private multiVisualBeamWrapper selectionWrapper;
        private PlaneFrame frame;
        public bool isComputed;
        private drawDiagType drawDiag = drawDiagType.None;
        /// <summary>
        /// Both lists hold one array per beam, in the same order as vBeams. Each row of a
        /// deflectionList array is a position along the beam and the value sampled there. Each
        /// tBdValues array has four rows in the same layout: start, end, minimum and maximum, the
        /// points that get labels.
        /// </summary>
        private List<double[,]> deflectionList = new List<double[,]>(), tBdValues = new List<double[,]>();
        private List<Polyline> deformedDrawings = new List<Polyline>();
        private List<Label> valueLabels = new List<Label>();
        private List<Line> griglia = new List<Line>();
        /// <summary>
        /// The content, diagram and originArrows hosts are separate, so the force diagram and the
        /// origin arrows can each be cleared and rebuilt without touching the others.
        /// </summary>
        private MyVisualHost content = new MyVisualHost(), diagram = new MyVisualHost(), originArrows = new MyVisualHost();
        /// <summary>
        /// scale multiplies model lengths into canvas units, and the diagram buttons also use it as
        /// the number of samples per unit of beam length. maxDeflection is the largest absolute
        /// sampled value, and together with zoomCoeff it fixes how far the diagram stands off the
        /// beam.
        /// </summary>
        private double maxDeflection, scale = 50, x0, y0, x0T, y0T, passoGriglia = 1;
        /// <summary>
        /// This is the pixel distance at which the largest diagram value is drawn from its beam;
        /// slider2 sets it.
        /// </summary>
        private int zoomCoeff = 50;
        private visualBeam tempBeam;
        private bool isDrawing, canDraw, isSelecting, startchanging;
        private double startX, startY, oldXpan, oldYpan;
        public DiagramWindow diagWindow;
        private Line minusSign = new Line();
        private Rectangle selectionBox = new Rectangle() { Stroke = Brushes.White };
        public event PropertyChangedEventHandler PropertyChanged;

        public MainWindow()
        {
            // The selection wrapper and the construction-line beam take this window as owner and
            // are built before InitializeComponent. Only the ItemsSource bindings below need the
            // named controls, and those controls exist only after InitializeComponent has run.
            selectionWrapper = new multiVisualBeamWrapper(this);
            tempBeam = new visualBeam(0, 0, 0, 0, 0, 0, scale, this, "");
            tempBeam.isConstructionLine = true;
            InitializeComponent();
            listBox1.ItemsSource = vBeams;
            // When one collection is shared between two controls, as with nodeList and
            // nodeLoadBox, both controls show the same items and see the same changes.
            nodeList.ItemsSource = nodeLoadBox.ItemsSource = vNodes;
            patternLoadBox.ItemsSource = loads;
            listBox2.ItemsSource = matBox.ItemsSource = mats;
            secListBox.ItemsSource = secBox.ItemsSource = sections;
            listBox3.ItemsSource = selectionWrapper.loads;
        }

        /// <summary>
        /// Gives code outside this window the frame from which the diagram handlers read their
        /// values.
        /// </summary>
        public PlaneFrame getPlaneFrame()
        {
            return frame;
        }

        private void setOriginArrows()
        {
            // The arrows start x0T*scale to the left of and y0T*scale below the canvas point (x0,
            // y0); "below" because canvas y grows downward.
            Point o = new Point(x0 - x0T * scale, y0 + y0T * scale);
            DrawingVisual visual = new DrawingVisual();
            using (DrawingContext dc = visual.RenderOpen())
            {
                Pen xPen = new Pen(Brushes.Red, 2), yPen = new Pen(Brushes.LimeGreen, 2);
                // Each axis is a 30-pixel shaft plus two head strokes that go 6 pixels back and 4
                // pixels to the side. The x arrow points right, and the y arrow points up the
                // screen by subtracting from y.
                dc.DrawLine(xPen, o, new Point(o.X + 30, o.Y));
                dc.DrawLine(xPen, new Point(o.X + 30, o.Y), new Point(o.X + 24, o.Y - 4));
                dc.DrawLine(xPen, new Point(o.X + 30, o.Y), new Point(o.X + 24, o.Y + 4));
                dc.DrawLine(yPen, o, new Point(o.X, o.Y - 30));
                dc.DrawLine(yPen, new Point(o.X, o.Y - 30), new Point(o.X - 4, o.Y - 24));
                dc.DrawLine(yPen, new Point(o.X, o.Y - 30), new Point(o.X + 4, o.Y - 24));
            }
            // Clearing the host first replaces the previous arrows, instead of stacking a new set
            // on every call.
            originArrows.Clear();
            originArrows.AddChildren(visual);
        }

        private void MenuItem_Language(object sender, RoutedEventArgs e)
        {
            // The clicked MenuItem's Tag must hold a string, which is passed on as the language to
            // switch to; a Tag of any other type fails the cast.
            App.Instance.SwitchLanguage((string)((MenuItem)sender).Tag);
        }

        /// <summary>
        /// Rebuilds the diagram host from deflectionList, tBdValues and maxDeflection, so one of
        /// the diagram button handlers must already have filled those lists for the current vBeams.
        /// Each list is read by beam index, and ElementAt throws if a beam has no entry.
        /// </summary>
        private void drawShear()
        {
            // Old polylines and labels are removed from the canvas and their lists are emptied
            // before new ones are built, so repeated calls do not pile up.
            foreach (Polyline dv in deformedDrawings)
            {
                canvas1.Children.Remove(dv);
            }
            foreach (Label l in valueLabels)
                canvas1.Children.Remove(l);
            valueLabels.Clear();
            deformedDrawings.Clear();
            for (int j = 0; j < vBeams.Count; j++)
            {
                int kTot = deflectionList.ElementAt(j).GetLength(0);
                PointCollection pc = new PointCollection();
                Polyline pl = new Polyline();
                // The position along the beam is applied along (cos theta, -sin theta), and the
                // value along (-sin theta, -cos theta). These two directions are perpendicular, so
                // each value stands off the beam at a right angle from its position.
                double theta = Math.PI - vBeams.ElementAt(j).getAngle();
                double firstX = vBeams.ElementAt(j).nodo1.xV;
                double firstY = vBeams.ElementAt(j).nodo1.yV;
                double defliCoeff = 0;
                // When maxDeflection rounds to zero at eight decimals, defliCoeff stays 0 and the
                // outline lies on the beam itself; this also avoids a division by zero.
                if (Math.Round(maxDeflection, 8) != 0)
                {
                    // The value offset in pixels is defl*scale*defliCoeff, which equals
                    // defl*zoomCoeff/maxDeflection, so the largest value sits exactly zoomCoeff
                    // pixels out. For example, with zoomCoeff 50 and maxDeflection 20, a value of
                    // 10 is drawn 25 pixels from the beam.
                    defliCoeff = zoomCoeff / (maxDeflection * scale);

                }
                // The outline starts on the first node and, after the samples, ends on the second
                // node, so the filled path encloses the area between the beam and the value curve.
                pc.Add(new System.Windows.Point(firstX, firstY));
                for (int i = 0; i < kTot; i++)
                {
                    double disp = deflectionList.ElementAt(j)[i, 0];
                    // Rounding to six decimals makes tiny numerical noise draw as zero offset.
                    double defl = Math.Round(deflectionList.ElementAt(j)[i, 1], 6);

                    Point newPoint = new Point(firstX + disp * scale * Math.Cos(theta) - defl * scale * defliCoeff * Math.Sin(theta), firstY - disp * scale * Math.Sin(theta) - defl * scale * defliCoeff * Math.Cos(theta));

                    pc.Add(newPoint);

                }
                pc.Add(new System.Windows.Point(vBeams.ElementAt(j).nodo2.xV, vBeams.ElementAt(j).nodo2.yV));

                // Each label point is placed with the same formula as the outline, so its text
                // sits at the tip of the value it shows.
                for (int i = 0; i < tBdValues.ElementAt(j).GetLength(0); i++)
                {
                    Label l = new Label();
                    double disp = tBdValues.ElementAt(j)[i, 0];
                    double defl = tBdValues.ElementAt(j)[i, 1];
                    double x = firstX + disp * scale * Math.Cos(theta) - defl * scale * defliCoeff * Math.Sin(theta);
                    double y = firstY - disp * scale * Math.Sin(theta) - defl * scale * defliCoeff * Math.Cos(theta);
                    // A point whose x or y comes out NaN gets no label.
                    if (!double.IsNaN(x) & !double.IsNaN(y))
                    {
                        // The text is the value rounded to one decimal, so -12.346 shows as -12.3,
                        // formatted in the current culture.
                        l.Content = (Math.Round(tBdValues.ElementAt(j)[i, 1], 1)).ToString() ?? "";
                        l.Margin = new Thickness(x, y, 0, 0);
                        l.Foreground = new SolidColorBrush(Colors.LightBlue);
                        l.FontSize = 11;
                        double rotationangle = vBeams.ElementAt(j).getAngle() - Math.PI / 2;
                        double textWidth = new FormattedText((string)l.Content, System.Globalization.CultureInfo.CurrentCulture,
                                FlowDirection.LeftToRight, new Typeface("Segoe UI"), 10, Brushes.White).Width;
                        // The left margin is moved back by half the text width, measured at 10
                        // points in Segoe UI, which centres the text on the point. The text drawn
                        // later uses the same font and size.
                        l.Margin = new Thickness(x - textWidth / 2, y, 0, 0);
                        l.RenderTransform = new RotateTransform(rotationangle * 180 / Math.PI, .5, 0); ;
                        valueLabels.Add(l);
                    }
                }

                pl.Points = pc;
                pl.Stroke = new SolidColorBrush(Colors.Orange);
                deformedDrawings.Add(pl);



            }
            // The host is taken off the canvas before being cleared and is added back at the end.
            // A WPF element can sit in a panel's Children only once, and adding it while it is
            // still there would throw.
            canvas1.Children.Remove(diagram);
            diagram.Clear();

            // Each polyline becomes its own DrawingVisual path. The figure is not closed, but the
            // fill still treats it as closed, which shades the region between the beam and the
            // curve.
            foreach (Polyline pl in deformedDrawings.OfType<Polyline>())
            {
                var drawingVisual = new DrawingVisual();
                using (DrawingContext dc = drawingVisual.RenderOpen())
                {
                    Point Pt1 = pl.Points.ElementAt(0);
                    List<LineSegment> lls = new List<LineSegment>();
                    for (int i = 1; i < pl.Points.Count; i++)
                    {
                        lls.Add(new LineSegment(pl.Points.ElementAt(i), true));
                    }
                    PathFigure pf1 = new PathFigure(Pt1, lls, false);
                    PathGeometry pg = new PathGeometry(new[] { pf1 });
                    Brush FillColorBrush = new SolidColorBrush(Color.FromArgb(0x55, 0xE6, 0x6E, 0x00));
                    // Any drawDiag other than None uses the first translucent brush (alpha 0x55);
                    // None switches to a different fill.
                    if (drawDiag == drawDiagType.None)
                        FillColorBrush = new SolidColorBrush(Color.FromArgb(0x55, 0x6E, 0xE6, 0x00));
                    dc.DrawGeometry(FillColorBrush,
                    new Pen((new SolidColorBrush(Color.FromArgb(100, 0x8B, 0xC2, 0xff))), pl.StrokeThickness), pg);
                    diagram.AddChildren(drawingVisual);
                }
            }
            // Labels are drawn in list order. A label is skipped when an already drawn label's
            // top-left corner lies within 15 pixels of its own on both axes; the horizontal test
            // includes 15 and the vertical test excludes it. For example, labels at (100, 50) and
            // (110, 60) produce only the first.
            List<Label> lbDone = new List<Label>();
            foreach (Label l in valueLabels)
            {
                var drawingVisualt = new DrawingVisual();
                using (DrawingContext dc = drawingVisualt.RenderOpen())
                {
                    Boolean draw = true;
                    foreach (Label la in lbDone)
                    {
                        if (la.Margin.Left >= l.Margin.Left - 15 && la.Margin.Left <= l.Margin.Left + 15 && la.Margin.Top > l.Margin.Top - 15 && la.Margin.Top < l.Margin.Top + 15)
                            draw = false;
                    }
                    if (draw)
                    {
                        FormattedText formattedText = new FormattedText(
                                (string)l.Content,
                                System.Globalization.CultureInfo.CurrentCulture,
                                FlowDirection.LeftToRight,
                                new Typeface("Segoe UI"), 10, new SolidColorBrush(Colors.White));

                        // Only the computed margin is used here: the text is drawn as plain white
                        // text straight into the visual.
                        dc.DrawText(formattedText, new System.Windows.Point(l.Margin.Left, l.Margin.Top));

                        // A visual is added to the host only when its text was drawn, so a skipped
                        // label adds nothing to the diagram.
                        diagram.AddChildren(drawingVisualt);
                        lbDone.Add(l);
                    }
                }

            }
            // With z-index 0, the re-added diagram is in the canvas's base layer, and children
            // with a higher z-index draw above it.
            Panel.SetZIndex(diagram, 0);
            canvas1.Children.Add(diagram);
        }

        /// <summary>
        /// Performs the same rebuild as drawShear, from the same shared lists and with the same
        /// maxDeflection scaling. The only difference is that the fill brush here does not depend
        /// on drawDiag.
        /// </summary>
        private void drawMoments()
        {
            foreach (Polyline dv in deformedDrawings)
            {
                canvas1.Children.Remove(dv);
            }
            foreach (Label l in valueLabels)
                canvas1.Children.Remove(l);
            valueLabels.Clear();
            deformedDrawings.Clear();
            for (int j = 0; j < vBeams.Count; j++)
            {
                int kTot = deflectionList.ElementAt(j).GetLength(0);
                PointCollection pc = new PointCollection();
                Polyline pl = new Polyline();
                double theta = Math.PI - vBeams.ElementAt(j).getAngle();
                double firstX = vBeams.ElementAt(j).nodo1.xV;
                double firstY = vBeams.ElementAt(j).nodo1.yV;
                double defliCoeff = 0;
                // The same zero guard applies here: a negligible maxDeflection leaves the outline
                // flat on the beam.
                if (Math.Round(maxDeflection, 8) != 0)
                {
                    defliCoeff = zoomCoeff / (maxDeflection * scale);

                }
                pc.Add(new System.Windows.Point(firstX, firstY));
                for (int i = 0; i < kTot; i++)
                {
                    double disp = deflectionList.ElementAt(j)[i, 0];
                    double defl = Math.Round(deflectionList.ElementAt(j)[i, 1], 6);

                    Point newPoint = new Point(firstX + disp * scale * Math.Cos(theta) - defl * scale * defliCoeff * Math.Sin(theta), firstY - disp * scale * Math.Sin(theta) - defl * scale * defliCoeff * Math.Cos(theta));

                    pc.Add(newPoint);

                }
                pc.Add(new System.Windows.Point(vBeams.ElementAt(j).nodo2.xV, vBeams.ElementAt(j).nodo2.yV));

                for (int i = 0; i < tBdValues.ElementAt(j).GetLength(0); i++)
                {
                    Label l = new Label();
                    double disp = tBdValues.ElementAt(j)[i, 0];
                    double defl = tBdValues.ElementAt(j)[i, 1];
                    double x = firstX + disp * scale * Math.Cos(theta) - defl * scale * defliCoeff * Math.Sin(theta);
                    double y = firstY - disp * scale * Math.Sin(theta) - defl * scale * defliCoeff * Math.Cos(theta);
                    if (!double.IsNaN(x) & !double.IsNaN(y))
                    {
                        l.Content = (Math.Round(tBdValues.ElementAt(j)[i, 1], 1)).ToString() ?? "";
                        l.Margin = new Thickness(x, y, 0, 0);
                        l.Foreground = new SolidColorBrush(Colors.LightBlue);
                        l.FontSize = 11;
                        double rotationangle = vBeams.ElementAt(j).getAngle() - Math.PI / 2;
                        double textWidth = new FormattedText((string)l.Content, System.Globalization.CultureInfo.CurrentCulture,
                                FlowDirection.LeftToRight, new Typeface("Segoe UI"), 10, Brushes.White).Width;
                        l.Margin = new Thickness(x - textWidth / 2, y, 0, 0);
                        l.RenderTransform = new RotateTransform(rotationangle * 180 / Math.PI, .5, 0); ;
                        valueLabels.Add(l);
                    }
                }

                pl.Points = pc;
                pl.Stroke = new SolidColorBrush(Colors.Orange);
                deformedDrawings.Add(pl);



            }
            // The host is removed before it is cleared and re-added, for the same one-parent rule
            // as in drawShear.
            canvas1.Children.Remove(diagram);
            diagram.Clear();

            foreach (Polyline pl in deformedDrawings.OfType<Polyline>())
            {
                var drawingVisual = new DrawingVisual();
                using (DrawingContext dc = drawingVisual.RenderOpen())
                {
                    Point Pt1 = pl.Points.ElementAt(0);
                    List<LineSegment> lls = new List<LineSegment>();
                    for (int i = 1; i < pl.Points.Count; i++)
                    {
                        lls.Add(new LineSegment(pl.Points.ElementAt(i), true));
                    }
                    PathFigure pf1 = new PathFigure(Pt1, lls, false);
                    PathGeometry pg = new PathGeometry(new[] { pf1 });
                    // One fixed translucent fill is used for every beam, whatever drawDiag holds.
                    dc.DrawGeometry(new SolidColorBrush(Color.FromArgb(0x55, 0x00, 0x6E, 0xE6)),
                    new Pen((new SolidColorBrush(Color.FromArgb(100, 0x8B, 0xC2, 0xff))), pl.StrokeThickness), pg);
                    diagram.AddChildren(drawingVisual);
                }
            }
            // Labels go through the same 15-pixel overlap filter as in drawShear, so crowded
            // points keep only the first label drawn.
            List<Label> lbDone = new List<Label>();
            foreach (Label l in valueLabels)
            {
                var drawingVisualt = new DrawingVisual();
                using (DrawingContext dc = drawingVisualt.RenderOpen())
                {
                    Boolean draw = true;
                    foreach (Label la in lbDone)
                    {
                        if (la.Margin.Left >= l.Margin.Left - 15 && la.Margin.Left <= l.Margin.Left + 15 && la.Margin.Top > l.Margin.Top - 15 && la.Margin.Top < l.Margin.Top + 15)
                            draw = false;
                    }
                    if (draw)
                    {
                        FormattedText formattedText = new FormattedText(
                                (string)l.Content,
                                System.Globalization.CultureInfo.CurrentCulture,
                                FlowDirection.LeftToRight,
                                new Typeface("Segoe UI"), 10, new SolidColorBrush(Colors.White));

                        dc.DrawText(formattedText, new System.Windows.Point(l.Margin.Left, l.Margin.Top));

                        diagram.AddChildren(drawingVisualt);
                        lbDone.Add(l);
                    }
                }

            }
            Panel.SetZIndex(diagram, 0);
            canvas1.Children.Add(diagram);
        }

        private void slider2_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            // The slider value is truncated to an int, so 37.8 becomes 37, and the redraw then
            // uses the new offset.
            zoomCoeff = (int)slider2.Value;
            draw();
        }

        private void button8_Click(object sender, RoutedEventArgs e)
        {
            // Removing a load pattern invalidates any computed result, so isComputed is cleared
            // before the collections change.
            isComputed = false;
            foreach (visualBeam vb in vBeams)
            {
                // The selected pattern is removed from every beam's load list and each beam's
                // selectedLoad is reset, and only then is the pattern removed from the shared
                // loads list. This keeps beams from pointing at a pattern that the list no longer
                // offers.
                vb.loads.Remove((LoadWrapper)patternLoadBox.SelectedItem);
                vb.selectedLoad = null;
            }
            loads.Remove((LoadWrapper)patternLoadBox.SelectedItem);
            setDisplayParameters();
        }

        private void Image_ImageFailed(object sender, ExceptionRoutedEventArgs e)
        {

        }

        private void setDisplayModeHinges()
        {
            foreach (visualNode vn in vNodes)
            {
                // allBeamsEnd stays true only when every beam end meeting this node is hinged,
                // which includes a node with no beams at all. Despite its name, nbrBeamHinged
                // counts the ends that are not hinged.
                bool allBeamsEnd = true;
                int nbrBeamHinged = 0;
                List<visualBeam> ln = new List<visualBeam>();
                foreach (visualBeam vb in vBeams)
                {
                    // A beam whose two ends are both this node is counted once, through the nodo1
                    // branch.
                    if (vb.nodo1 == vn)
                    {
                        if (!vb.startHinge)
                        {
                            allBeamsEnd = false;
                            nbrBeamHinged++;
                        }
                        ln.Add(vb);
                    }
                    else if (vb.nodo2 == vn)
                    {
                        if (!vb.endHinge)
                        {
                            allBeamsEnd = false;
                            nbrBeamHinged++;
                        }
                        ln.Add(vb);
                    }
                }
                // The node is drawn as a hinge in three cases: every connected end is hinged; more
                // than two beams meet and at most one end is not hinged; or exactly one end is not
                // hinged and the node type is extHinge, extRollerX or extRollerY. For example,
                // three beams with one rigid end show a hinge, while two beams with one rigid end
                // at an ordinary node do not.
                if (allBeamsEnd || ((nbrBeamHinged <= 1 && ln.Count > 2) || (nbrBeamHinged == 1 && (vn.type == nodeType.extHinge || vn.type == nodeType.extRollerX || vn.type == nodeType.extRollerY))))
                {
                    vn.drawHinge = true;
                    // The hinge result is copied onto the matching end of every connected beam, so
                    // the node and its beams agree.
                    foreach (visualBeam vb in ln)
                    {
                        if (vb.nodo1 == vn)
                        {
                            vb.startALLhinged = true;
                        }
                        else if (vb.nodo2 == vn)
                        {
                            vb.endALLhinged = true;
                        }
                    }
                }
                else
                {
                    // Otherwise both the node flag and the per-end flags are reset, which clears
                    // any state left over from an earlier call.
                    vn.drawHinge = false;
                    foreach (visualBeam vb in ln)
                    {
                        if (vb.nodo1 == vn)
                        {
                            vb.startALLhinged = false;
                        }
                        else if (vb.nodo2 == vn)
                        {
                            vb.endALLhinged = false;
                        }
                    }
                }
            }
        }

        private void button22_Click(object sender, RoutedEventArgs e)
        {
            // The hinge flags must change before setDisplayModeHinges runs, because it reads them;
            // draw() then shows the result.
            selectionWrapper.setStartHinge(true);
            setDisplayModeHinges();
            draw();
        }

        private void button23_Click(object sender, RoutedEventArgs e)
        {
            // Follows the same order as the start-hinge button, applied to the end of each
            // selected beam.
            selectionWrapper.setEndHinge(true);
            setDisplayModeHinges();
            draw();
        }

        /// <summary>
        /// Fills the shared diagram lists with shear values for every beam and then redraws. frame
        /// has to be set, because every value comes from it, and the beam's index j is what
        /// identifies the beam to the frame.
        /// </summary>
        private void button24_Click(object sender, RoutedEventArgs e)
        {
            drawDiag = drawDiagType.Shear;
            // Clearing both lists and maxDeflection first keeps the per-beam arrays aligned with
            // vBeams and makes the maximum reflect only this diagram.
            deflectionList.Clear();
            maxDeflection = 0;
            tBdValues.Clear();
            for (int j = 0; j < vBeams.Count; j++)
            {
                double lengthBeam = vBeams.ElementAt(j).getRealLenght();
                double[] realBeamAt = { 0, frame.getBeamShearAt(j, 0) };
                double[] realBeamEnd = { lengthBeam, frame.getBeamShearAt(j, lengthBeam) };
                double[] max = new double[2];
                double[] min = new double[2];
                // The start and end values seed the extremes: the larger becomes max and the
                // smaller becomes min. When they are equal, max takes the start and min takes the
                // end, and the samples below can then replace either one.
                if (realBeamAt[1] < realBeamEnd[1])
                {
                    max[0] = lengthBeam;
                    max[1] = realBeamEnd[1];
                    min[0] = realBeamAt[0];
                    min[1] = realBeamAt[1];
                }
                else
                {
                    min[0] = lengthBeam;
                    min[1] = realBeamEnd[1];
                    max[0] = realBeamAt[0];
                    max[1] = realBeamAt[1];
                }
                // This gives about one sample per canvas unit of length. A 4-unit beam at scale 50
                // gives kTot 200, a step kW of 0.02 and 201 rows, with the last row filled below
                // at the exact length. If the length times scale is below 1, kTot is 0, the loop
                // is skipped and only that last row is set.
                int kTot = (int)Math.Floor(vBeams.ElementAt(j).getRealLenght() * scale);
                double kW = vBeams.ElementAt(j).getRealLenght() / kTot;
                double[,] defliPos = new double[kTot + 1, 2];
                for (int i = 0; i < kTot; i++)
                {
                    defliPos[i, 0] = kW * i;
                    defliPos[i, 1] = frame.getBeamShearAt(j, kW * i); 
                    double defl = Math.Abs(defliPos[i, 1]);
                    if (defl > maxDeflection)
                        maxDeflection = defl;
                    if (defliPos[i, 1] > max[1])
                    {
                        max[0] = defliPos[i, 0];
                        max[1] = defliPos[i, 1];
                    }
                    if (defliPos[i, 1] < min[1])
                    {
                        min[0] = defliPos[i, 0];
                        min[1] = defliPos[i, 1];
                    }
                }
                // The final row uses the exact beam length rather than kW*kTot, so the diagram
                // ends precisely at the far node.
                defliPos[kTot, 0] = lengthBeam;
                defliPos[kTot, 1] = frame.getBeamShearAt(j, lengthBeam); 
                if (Math.Abs(defliPos[kTot, 1]) > maxDeflection)
                    maxDeflection = Math.Abs(defliPos[kTot, 1]);

                deflectionList.Add(defliPos);
                // The label points go in a fixed order: start, end, minimum, maximum. The draw
                // methods read column 0 as the position along the beam and column 1 as the value.
                double[,] tbd = { { realBeamAt[0], realBeamAt[1] } , 
                         { realBeamEnd[0] , realBeamEnd[1]} ,
                         {min[0],min[1]}, 
                         {max[0],max[1]}};
                tBdValues.Add(tbd);
            }
            draw();
        }

        /// <summary>
        /// Uses the same sampling and extreme tracking as the shear button, but reads axial force
        /// from frame and sets drawDiag to AxialForce.
        /// </summary>
        private void button25_Click(object sender, RoutedEventArgs e)
        {
            drawDiag = drawDiagType.AxialForce;
            deflectionList.Clear();
            maxDeflection = 0;
            tBdValues.Clear();
            for (int j = 0; j < vBeams.Count; j++)
            {
                double lengthBeam = vBeams.ElementAt(j).getRealLenght();
                double[] realBeamAt = { 0, frame.getBeamAxialForceAt(j, 0) };
                double[] realBeamEnd = { lengthBeam, frame.getBeamAxialForceAt(j, lengthBeam) };
                double[] max = new double[2];
                double[] min = new double[2];
                if (realBeamAt[1] < realBeamEnd[1])
                {
                    max[0] = lengthBeam;
                    max[1] = realBeamEnd[1];
                    min[0] = realBeamAt[0];
                    min[1] = realBeamAt[1];
                }
                else
                {
                    min[0] = lengthBeam;
                    min[1] = realBeamEnd[1];
                    max[0] = realBeamAt[0];
                    max[1] = realBeamAt[1];
                }
                int kTot = (int)Math.Floor(vBeams.ElementAt(j).getRealLenght() * scale);
                double kW = vBeams.ElementAt(j).getRealLenght() / kTot;
                double[,] defliPos = new double[kTot + 1, 2];
                for (int i = 0; i < kTot; i++)
                {
                    defliPos[i, 0] = kW * i;
                    // Each sample's absolute value feeds maxDeflection, so the largest axial
                    // force, of either sign, is the one drawn zoomCoeff pixels out.
                    defliPos[i, 1] = frame.getBeamAxialForceAt(j, kW * i); ;
                    double defl = Math.Abs(defliPos[i, 1]);
                    if (defl > maxDeflection)
                        maxDeflection = defl;
                    if (defliPos[i, 1] > max[1])
                    {
                        max[0] = defliPos[i, 0];
                        max[1] = defliPos[i, 1];
                    }
                    if (defliPos[i, 1] < min[1])
                    {
                        min[0] = defliPos[i, 0];
                        min[1] = defliPos[i, 1];
                    }
                }
                defliPos[kTot, 0] = lengthBeam;
                defliPos[kTot, 1] = frame.getBeamAxialForceAt(j, lengthBeam); ;
                if (Math.Abs(defliPos[kTot, 1]) > maxDeflection)
                    maxDeflection = Math.Abs(defliPos[kTot, 1]);

                deflectionList.Add(defliPos);
                double[,] tbd = { { realBeamAt[0], realBeamAt[1] } , 
                         { realBeamEnd[0] , realBeamEnd[1]} ,
                         {min[0],min[1]}, 
                         {max[0],max[1]}};
                tBdValues.Add(tbd);
            }
            draw();
        }

        /// <summary>
        /// The dialog's return value is not used; a cancelled dialog leaves FileName empty, and
        /// that empty name is what stops the save.
        /// </summary>
        private void saveFileAs()
        {
            SaveFileDialog a = new SaveFileDialog();
            a.Filter = "Ever File (*.evr)|*.evr";
            a.Title = (string)Application.Current.FindResource("SaveStructure");
            a.OverwritePrompt = true;
            a.ShowDialog();
            if (a.FileName != "")
            {
                saveToFile(a.FileName);
            }
        }

        private void MenuItem_Click(object sender, RoutedEventArgs e)
        {
            saveFileAs();
        }

        /// <summary>
        /// Renders the canvas to a PNG at 200 DPI with its pixel size scaled by 200/96, then
        /// restores the canvas layout and redraws.
        /// </summary>
        public void ExportToPng(Uri path, Canvas surface)
        {
            if (path == null) return;

            // Temporarily reset the Transform on the Canvas. 
            Transform transform = surface.LayoutTransform;
            // The layout transform is removed so that it does not scale or rotate the render; it
            // is put back after the file is written.
            surface.LayoutTransform = null;

            // Get the size of the Canvas
            Size size = new Size((int)(surface.ActualWidth * (200)/96), ((int)surface.ActualHeight * 200 / 96));

            // The size is the actual size multiplied by 200/96, so a canvas 960 wide gives 2000
            // pixels. The height is cast to int before the multiply, so its division is integer
            // division: a height of 481 gives 481*200/96 = 1002.
            surface.Width = size.Width;
            surface.Height = size.Height;
            
            // Measure and arrange the surface
            surface.Measure(size);
            // Measure and Arrange apply the new size immediately, so the render below sees the
            // enlarged layout without waiting for a layout pass.
            surface.Arrange(new Rect(size));
            //Create a render bitmap and push the surface to it
            RenderTargetBitmap renderBitmap =
              new RenderTargetBitmap(
                (int)size.Width,
                (int)size.Height,
                200d,
                200d,
                PixelFormats.Pbgra32);
            // FileMode.Create below replaces any existing file at the path with the new image.
            renderBitmap.Render(surface);

            //Create a file stream for saving image
            using (FileStream outStream = new FileStream(path.LocalPath, FileMode.Create))
            {
                //Use png encoder for our data
                PngBitmapEncoder encoder = new PngBitmapEncoder();
                // push the rendered bitmap to it
                encoder.Frames.Add(BitmapFrame.Create(renderBitmap));
                // save the data to the stream
                encoder.Save(outStream);
            }

            // Restore previously saved layout
            surface.LayoutTransform = transform;
            // Setting width and height to NaN returns the canvas to automatic sizing, and draw()
            // then rebuilds its content.
            surface.Width = double.NaN;
            surface.Height = double.NaN;
            draw();
        }

        /// <summary>
        /// Replaces the current structure with one read from an .evr file. A non-empty structure
        /// first brings up a Yes/No/Cancel save prompt: Cancel aborts, Yes also aborts if no file
        /// name is chosen, and No goes on without saving. Nothing is torn down until a file has
        /// been picked in the open dialog.
        /// </summary>
        private void openFile()
        {
            if (vBeams.Count != 0)
            {
                CustomDialog cd = new CustomDialog();
                cd.Buttons = CustomDialogButtons.YesNoCancel;
                cd.Caption = (string)Application.Current.FindResource("SavingStructure");
                cd.DefaultButton = CustomDialogResults.Yes;
                cd.InstructionHeading = (string)Application.Current.FindResource("QuestionSaving");
                cd.InstructionText = (string)Application.Current.FindResource("WarningNoSave");
                cd.InstructionIcon = CustomDialogIcons.Question;
                CustomDialogResults cdr = cd.Show();
                switch (cdr)
                {
                    case CustomDialogResults.No:
                        break;
                    case CustomDialogResults.Cancel:
                        return;
                    case CustomDialogResults.Yes:
                        SaveFileDialog a = new SaveFileDialog();
                        a.Filter = "Ever File (*.evr)|*.evr";
                        a.Title = (string)Application.Current.FindResource("SaveStructure");
                        a.OverwritePrompt = true;
                        a.ShowDialog();
                        if (a.FileName != "")
                        {
                            saveToFile(a.FileName);
                        }
                        else return;
                        break;
                    default:
                        break;
                }
            }
            OpenFileDialog op = new OpenFileDialog();
            op.Filter = "Ever File (*.evr)|*.evr";
            op.Title = (string)Application.Current.FindResource("OpenStructure");
            bool? result = op.ShowDialog();
            if (result != true)
                return;
            // Canvas visuals are deleted while the beams and nodes are still in their collections,
            // because those collections are what these loops walk; clearing them first would leave
            // the drawings on the canvas.
            foreach (visualBeam vb in vBeams)
            {
                vb.delete(canvas1);
            }
            foreach (visualNode vn in vNodes)
            {
                vn.delete(canvas1);
            }
            // The diagram mode and the computed flag are reset because any result belongs to the
            // structure being discarded.
            drawDiag = drawDiagType.None;
            isComputed = false;
            foreach (visualBeam vb in vBeams)
            {
                vb.isSelected = false;
            }
            // The selection is cleared before vBeams, so the wrapper holds no beams that are about
            // to disappear.
            selectionWrapper.clear();
            vBeams.Clear();
            vNodes.Clear();
            loads.Clear();
            mats.Clear();
            sections.Clear();
            String file = op.FileName;
            // Loading runs into the emptied collections. The list box borders, display parameters
            // and view fit are updated only afterward, so they reflect the loaded data.
            loadFromFile(file);
            setListboxItemsBorderVisibility(listBox2);
            setListboxItemsBorderVisibility(nodeList);
            setListboxItemsBorderVisibility(patternLoadBox);
            setListboxItemsBorderVisibility(secListBox);
            setDisplayParameters();
            autoFit();
        }

        private void MenuItem_Click_1(object sender, RoutedEventArgs e)
        {
            openFile();
        }

        /// <summary>
        /// Uses the same save prompt and teardown as openFile, but leaves the collections empty and
        /// redraws instead of loading anything.
        /// </summary>
        private void newFile() {
            if (vBeams.Count != 0)
            {
                CustomDialog cd = new CustomDialog();
                cd.Buttons = CustomDialogButtons.YesNoCancel;
                cd.Caption = (string)Application.Current.FindResource("SavingStructure");
                cd.DefaultButton = CustomDialogResults.Yes;
                cd.InstructionHeading = (string)Application.Current.FindResource("QuestionSaving");
                cd.InstructionText = (string)Application.Current.FindResource("WarningNoSave");
                cd.InstructionIcon = CustomDialogIcons.Question;
                CustomDialogResults cdr = cd.Show();
                switch (cdr)
                {
                    case CustomDialogResults.No:
                        break;
                    case CustomDialogResults.Cancel:
                        return;
                    case CustomDialogResults.Yes:
                        SaveFileDialog a = new SaveFileDialog();
                        a.Filter = "Ever File (*.evr)|*.evr";
                        a.Title = (string)Application.Current.FindResource("SaveStructure");
                        a.OverwritePrompt = true;
                        a.ShowDialog();
                        if (a.FileName != "")
                        {
                            saveToFile(a.FileName);
                        }
                        else return;
                        break;
                    default:
                        break;
                }
            }
            foreach (visualBeam vb in vBeams)
            {
                vb.delete(canvas1);
            }
            foreach (visualNode vn in vNodes)
            {
                vn.delete(canvas1);
            }
            drawDiag = drawDiagType.None;
            isComputed = false;
            foreach (visualBeam vb in vBeams)
            {
                vb.isSelected = false;
            }
            selectionWrapper.clear();
            vBeams.Clear();
            vNodes.Clear();
            loads.Clear();
            mats.Clear();
            sections.Clear();
            setDisplayParameters();
            // draw() runs after the collections are emptied, so the canvas is rebuilt for an empty
            // structure.
            draw();
        }

        private void button27_Click(object sender, RoutedEventArgs e)
        {
            saveFileAs();
        }

        private void button26_Click(object sender, RoutedEventArgs e)
        {
            newFile();
        }
        
    }
}
