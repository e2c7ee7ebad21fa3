/*
 * Shows one beam's results in a window: its deflected shape, bending moment, shear force and axial
 * force, each on its own canvas, plus a slider that reads out the values at a chosen section.
 * setBeam drives the flow. It resets the slider, samples the beam at 151 evenly spaced points into
 * per-diagram arrays, tracking each diagram's largest magnitude, and then draws. Each draw method
 * scales the first stored array into canvas points. The horizontal scale is 220 px for the beam
 * length, from x = 35 to 255, and the largest value reaches 30 px from the baseline at y = 35. The
 * points are rendered as a path geometry in a MyVisualHost. Window_Loaded must run first to place
 * the white baselines and red section markers that the slider later moves.
 */
using StructureSolver;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;
using CommonDialog;
using CarlosAg.ExcelXmlWriter;

namespace Ever
{
    /// <summary>
    /// Logique d'interaction pour DiagramWindow.xaml
    /// </summary>
    public partial class DiagramWindow : Window
    {
        /// <summary>
        /// Polylines used only as point holders: each draw method fills its list and then converts
        /// every polyline into a DrawingVisual for the matching host.
        /// </summary>
        List<Polyline> defList = new List<Polyline>(), momList = new List<Polyline>(), shearList = new List<Polyline>(), axList = new List<Polyline>();
        /// <summary>
        /// One visual host per canvas: canvas1 deflection, canvas2 moment, canvas3 shear, canvas4
        /// axial.
        /// </summary>
        MyVisualHost defHost = new MyVisualHost(), momHost = new MyVisualHost(), shearHost = new MyVisualHost(), axHost = new MyVisualHost();

        /// <summary>
        /// Sampled diagrams: column 0 is the distance along the beam; the remaining columns are the
        /// value(s) there (deflection has two, the global X and Y displacement). Drawing reads only
        /// element 0 of each list.
        /// </summary>
        List<double[,]> deflectionValues = new List<double[,]>(), momValues = new List<double[,]>(), shearValues = new List<double[,]>(), axValues = new List<double[,]>();
        /// <summary>
        /// Largest absolute sampled value per diagram, used to size the vertical scale; the
        /// populate methods only ever raise these.
        /// </summary>
        double maxDeflection = 0, maxMom = 0, maxShear = 0, maxAx = 0;

        /// <summary>
        /// White baselines, one per canvas, from (35,35) to (255,35); line1 is the reference that
        /// setLineSliderCoords copies to the others.
        /// </summary>
        Line line1 = new Line(), line2 = new Line(), line3 = new Line(), line4 = new Line();
        /// <summary>
        /// Red vertical section markers that follow the slider; sectionLine1's X is copied to the
        /// other three.
        /// </summary>
        Line sectionLine1 = new Line(), sectionLine2 = new Line(), sectionLine3 = new Line(), sectionLine4 = new Line();

        Beam beam;
        double length;

        /// <summary>
        /// Assigns the beam before anything else because setSlider and updateSelectedValues read
        /// the field. Values must be populated before draw, since each draw method reads element 0
        /// of its values list. A null beam leaves the window unchanged.
        /// </summary>
        public void setBeam(Beam be)
        {
            beam = be;
            if (beam != null)
            {
                setSlider();
                setDiagramsValues();
                draw();
                Title = "Asta " + beam.firstNode.GetID + "-" + beam.lastNode.GetID;
                // Each diagram's end labels show the first and last node ids, so the left and
                // right ends of every plot can be matched to the beam's nodes.
                label6.Content = label8.Content = label10.Content = label12.Content = beam.firstNode.GetID+"";
                label7.Content = label9.Content = label11.Content = label13.Content = beam.lastNode.GetID + "";
            }
        }
        /// <summary>
        /// Mirrors the reference lines onto the other three canvases, so only line1 and
        /// sectionLine1 need to be moved; the section markers span y = 0 to 70.
        /// </summary>
        private void setLineSliderCoords()
        {
            line2.X1 = line3.X1 = line4.X1 = line1.X1;
            line2.X2 = line3.X2 = line4.X2 = line1.X2;
            line2.Y1 = line3.Y1 = line4.Y1 = line1.Y1;
            line2.Y2 = line3.Y2 = line4.Y2 = line1.Y2;
            sectionLine2.X1 = sectionLine2.X2 = sectionLine3.X1 = sectionLine3.X2 = sectionLine4.X1 = sectionLine4.X2 = sectionLine1.X1;
            sectionLine2.Y1 = sectionLine3.Y1 = sectionLine4.Y1 = 0;
            sectionLine2.Y2 = sectionLine3.Y2 = sectionLine4.Y2 = 70;
        }
        /// <summary>
        /// The slider works in 256 steps (0–255), not in metres; every consumer converts with value
        /// * length / 255, so 255 always means the far end of the beam. Setting the value may
        /// itself fire ValueChanged, and the explicit refresh covers the case where it was already
        /// 0.
        /// </summary>
        private void setSlider()
        {
            slider1.Minimum = 0;
            slider1.Maximum = 255;
            slider1.Value = 0;
            updateSelectedValues();
        }
        private void updateSelectedValues()
        {
            if (beam != null)
            {
                // Each readout evaluates the beam at value * length / 255; for example, a slider
                // at 51 on a 5 m beam gives x = 1.0 m. Results are rounded to 2 decimals.
                axLbl.Content = (Math.Round(beam.getAxialForce(slider1.Value * beam.lenght / 255), 2)).ToString() + "kN";
                MomLbl.Content = (Math.Round(beam.getMoment((slider1.Value * beam.lenght / 255)), 2)).ToString() + "kNm";
                ShLbl.Content = (Math.Round(beam.getShear((slider1.Value * beam.lenght / 255)), 2)).ToString() + "kN";
                // Displacements are multiplied by 1000 before rounding and labelled mm; U comes
                // from the parallel getter and V from the normal getter, unlike the plot, which
                // uses global X/Y.
                double u = Math.Round(beam.getParallelDisplacementAt(slider1.Value * beam.lenght / 255) * 1000, 2);
                double v = Math.Round(beam.getNormalDisplacementAt(slider1.Value * beam.lenght / 255) * 1000, 2);
                DefLbl.Content = ("U: " + u.ToString() + "mm; V:" + v.ToString() + "mm;");
                // Maps slider 0–255 linearly onto canvas x 35–255 so the marker stays on the
                // plotted beam: x = v + 35·(255−v)/255. At v = 0 this gives 35, at 255 it gives
                // 255, and at 127.5 it gives 127.5 + 17.5 = 145, the midpoint of the baseline.
                sectionLine1.X1 = sectionLine1.X2 = (slider1.Value + 35 * ((255 - slider1.Value) / (255)));
                setLineSliderCoords();
                // Moves the distance label horizontally with the marker while keeping its vertical
                // margin.
                label5.Margin = new Thickness(sectionLine1.X1, label5.Margin.Top, 0, 0);
                label5.Content = (Math.Round(slider1.Value * beam.lenght / 255, 2)).ToString() + " m";
            }
        }
        #region DiagramValues

        /// <summary>
        /// Each populate call appends a new array and raises the matching maximum; the order
        /// between them does not matter, as each touches only its own fields.
        /// </summary>
        private void setDiagramsValues()
        {
            populateAxValues();
            populateDefValues();
            populateMomValues();
            populateShearValues();
        }
        /// <summary>
        /// Redraws all four canvases from the stored values and maxima; it assumes
        /// setDiagramsValues has already run.
        /// </summary>
        private void draw()
        {
            drawDeflections();
            drawAx();
            drawShear();
            drawMoments();
        }

        

        /// <summary>
        /// Samples the axial force at 150 equal steps plus the exact end point, giving 151 rows of
        /// (x, N), and keeps the largest |N| in maxAx.
        /// </summary>
        private void populateAxValues()
        {
            double beam_len = beam.lenght;
            int npunct = 150;
            double[,] tuple = new double[npunct + 1, 2];
            double step = beam.lenght / npunct;

            // The loop covers i = 0..149 only; for a 6 m beam the step is 0.04 m and the last loop
            // sample is at 5.96 m.
            for (int i = 0; i < npunct; i += 1)
            {
                tuple[i, 0] = (step * i);
                tuple[i, 1] = beam.getAxialForce(step * i);
                var rez = Math.Abs(tuple[i, 1]);
                if (rez > maxAx)
                {
                    maxAx = rez;
                }
            }
            // The last row is evaluated at the stored length itself rather than at 150·step, so
            // the final sample lands exactly on the end node without accumulated rounding.
            tuple[npunct, 0] = (beam_len);
            tuple[npunct, 1] = beam.getAxialForce(beam_len); ;
            var rez_ = Math.Abs(tuple[npunct, 1]);
            if (rez_ > maxAx)
            {
                maxAx = rez_;
            }
            axValues.Add(tuple);
        }
        /// <summary>
        /// Same 151-point sampling as populateAxValues, for shear, updating maxShear.
        /// </summary>
        private void populateShearValues()
        {
            double beam_len = beam.lenght;
            int npunct = 150;
            double[,] tuple = new double[npunct + 1, 2];
            double step = beam.lenght / npunct;

            for (int i = 0; i < npunct; i += 1)
            {
                tuple[i,0] = (step * i);
                tuple[i,1] = beam.getShear(step * i);
                var rez = Math.Abs(tuple[i,1]);
                if (rez > maxShear)
                {
                    maxShear = rez;
                }
            }
            tuple[npunct,0] = (beam_len);
            tuple[npunct,1] = beam.getShear(beam_len); ;
            var rez_ = Math.Abs(tuple[npunct,1]);
            if (rez_ > maxShear)
            {
                maxShear = rez_;
            }
            shearValues.Add(tuple);
        }
        /// <summary>
        /// Same 151-point sampling, for bending moment, updating maxMom.
        /// </summary>
        private void populateMomValues()
        {
            double beam_len = beam.lenght;
            int npunct = 150;
            double[,] tuple = new double[npunct + 1, 2];
            double step = beam.lenght / npunct;

            for (int i = 0; i < npunct; i += 1)
            {
                tuple[i,0] = (step * i);
                tuple[i,1] = beam.getMoment(step * i);
                var rez = Math.Abs(tuple[i,1]);
                if (rez > maxMom)
                {
                    maxMom = rez;
                }
            }
            tuple[npunct,0] = (beam_len);
            tuple[npunct,1] = beam.getMoment(beam_len); ;
            var rez_ = Math.Abs(tuple[npunct,1]);
            if (rez_ > maxMom)
            {
                maxMom = rez_;
            }
            momValues.Add(tuple);
        }
        /// <summary>
        /// Samples global X and Y displacement into three columns (x, dX, dY) at the same 151
        /// positions.
        /// </summary>
        private void populateDefValues()
        {
            double beam_len = beam.lenght;
            int npunct = 150;
            double[,] tuple = new double[npunct + 1, 3];
            double step = beam.lenght / npunct;

            for (int i = 0; i < npunct; i += 1)
            {
                tuple[i,0] = (step * i);
                tuple[i,1] = beam.getGlobalXDisplacementAt(step * i);
                tuple[i,2] = beam.getGlobalYDisplacementAt(step * i);
                // Both components share one maximum so the deflected shape is drawn with a single
                // scale in both directions and keeps its proportions.
                var rez = Math.Max(Math.Abs(tuple[i,1]), Math.Abs(tuple[i,2]));
                if (rez > maxDeflection)
                {
                    maxDeflection = rez;
                }
            }
            tuple[npunct,0] = (beam_len);
            tuple[npunct,1] = beam.getGlobalXDisplacementAt(beam_len);
            tuple[npunct,2] = beam.getGlobalYDisplacementAt(beam_len); ;
            var rez_ = Math.Max(Math.Abs(tuple[npunct,1]), Math.Abs(tuple[npunct,2]));
            if (rez_ > maxDeflection)
            {
                maxDeflection = rez_;
            }
            deflectionValues.Add(tuple);
        }

        #endregion

        /// <summary>
        /// Builds the deflected shape: each sample point is shifted by its scaled displacement from
        /// its position on the baseline, with a transparent fill so only the light blue outline
        /// shows.
        /// </summary>
        private void drawDeflections()
        {
            defList.ForEach(x => canvas1.Children.Remove(x));
            defList.Clear();

            // Runs once, for the first stored sample set only.
            for (int i = 0; i < 1; i += 1)
            {
                int np = deflectionValues.ElementAt(i).GetLength(0);

                PointCollection points = new PointCollection();


                Polyline polyline;

                double defPaddingX = 35, defPaddingY = 35;
                double zoomZoneHeight = 30;
                double scaleX;
                // Pixels per metre along the beam: 220 px for the whole length, so a 5 m beam
                // gives 44 px/m.
                scaleX = 220 / beam.lenght;
                double k = 0;
                // k stays 0 when the maximum is zero to 8 decimals, which avoids dividing by zero
                // and draws the curve flat on the baseline.
                if (Math.Round(maxDeflection, 8) != 0)
                {
                    // k is chosen so the largest displacement ends up exactly 30 px from the
                    // baseline: d·scaleX·k = 30 when d = maxDeflection.
                    k = zoomZoneHeight / (maxDeflection * scaleX);
                }
                polyline = new Polyline();

                for (int j = 0; j < np; j += 1)
                {
                    double x, yU, yV;
                    x = deflectionValues.ElementAt(i)[j, 0];
                    yU = (deflectionValues.ElementAt(i)[j, 1]);
                    yV = (deflectionValues.ElementAt(i)[j, 2]);

                    // X adds the scaled horizontal displacement to the point's baseline position.
                    // Y subtracts the vertical one because canvas y grows downward, so an upward
                    // displacement is drawn above the line.
                    Point p = new Point(yU * scaleX * k + (defPaddingX + x * scaleX), defPaddingY - yV * scaleX * k);
                    points.Add(p);
                }
                polyline.Points = points;
                polyline.Stroke = new SolidColorBrush(Colors.LightBlue);
                defList.Add(polyline);
            }
            // The host is removed before it is re-added below, because a WPF element that already
            // has a parent cannot be added to a Children collection again.
            canvas1.Children.Remove(defHost);
            defHost.Clear();
            foreach (Polyline pol in defList.OfType<Polyline>())
            {
                DrawingVisual v = new DrawingVisual();
                using (DrawingContext dc = v.RenderOpen())
                {
                    // The first point starts the figure and every later point becomes a stroked
                    // line segment, reproducing the polyline as geometry for the DrawingVisual.
                    Point start = pol.Points.ElementAt(0);
                    List<LineSegment> polyLineSegments = new List<LineSegment>();
                    for (int i = 1; i < pol.Points.Count; i++)
                    {
                        polyLineSegments.Add(new LineSegment(pol.Points.ElementAt(i), true));
                    }
                    var path = new PathFigure(start, polyLineSegments, false);
                    PathGeometry geometry = new PathGeometry(new[] { path });

                    // The fill is fully transparent and the pen uses the polyline's own stroke and
                    // thickness.
                    dc.DrawGeometry(new SolidColorBrush(Color.FromArgb(00, 00, 00, 00)), new Pen(pol.Stroke, pol.StrokeThickness), geometry);
                    defHost.AddChildren(v);
                }
            }
            canvas1.Children.Add(defHost);
        }
        /// <summary>
        /// Draws the shear diagram as a filled area between the curve and the baseline on canvas3;
        /// the scaling matches drawDeflections, but only the vertical value is used.
        /// </summary>
        private void drawShear()
        {
            shearList.ForEach(x => canvas3.Children.Remove(x));
            shearList.Clear();

            for (int i = 0; i < 1; i += 1)
            {
                int np = shearValues.ElementAt(i).GetLength(0);


                PointCollection points = new PointCollection();
                Polyline polyline;

                double defPaddingX = 35, defPaddingY = 35;
                double zoomZoneHeight = 30;
                double scaleX;
                scaleX = 220 / beam.lenght;
                double k = 0;
                if (Math.Round(maxShear, 8) != 0)
                {
                    k = zoomZoneHeight / (maxShear * scaleX);
                }
                // Starting and ending the point list on the baseline (35,35) and (255,35) makes
                // the filled region run down to the axis at both ends, even when the end values
                // are non-zero.
                points.Add(new Point(defPaddingX, defPaddingY));
                polyline = new Polyline();
                for (int j = 0; j < np; j += 1)
                {
                    double x, yU;
                    x = shearValues.ElementAt(i)[j, 0];
                    // Values are rounded to 6 decimals before scaling, so near-zero noise plots on
                    // the baseline.
                    yU = Math.Round(shearValues.ElementAt(i)[j, 1], 6);

                    Point p = new Point(defPaddingX + (x * scaleX), defPaddingY - yU * scaleX * k);
                    points.Add(p);
                }
                // 255 is the baseline's right end, 35 + 220, matching the last sampled point's x.
                points.Add(new Point(255, defPaddingY));
                polyline.Points = points;
                polyline.Stroke = new SolidColorBrush(Colors.Orange);

                shearList.Add(polyline);
            }

            // Remove-then-add of the host, as in drawDeflections, keeps a redraw from adding it to
            // the canvas twice.
            canvas3.Children.Remove(shearHost);
            shearHost.Clear();
            foreach (Polyline pol in shearList.OfType<Polyline>())
            {
                DrawingVisual v = new DrawingVisual();
                using (DrawingContext dc = v.RenderOpen())
                {
                    Point start = pol.Points.ElementAt(0);
                    List<LineSegment> polyLineSegments = new List<LineSegment>();
                    for (int i = 1; i < pol.Points.Count; i += 1)
                    {
                        polyLineSegments.Add(new LineSegment(pol.Points.ElementAt(i), true));
                    }
                    var path = new PathFigure(start, polyLineSegments, false);
                    PathGeometry geometry = new PathGeometry(new[] { path });

                    // The fill and pen colours here replace the polyline's Orange stroke, which is
                    // not used for rendering.
                    dc.DrawGeometry(new SolidColorBrush(Color.FromArgb(85, 230, 110, 00)), new Pen(new SolidColorBrush(Color.FromArgb(100, 139, 194, 255)), pol.StrokeThickness), geometry);
                    shearHost.AddChildren(v);
                }
            }
            // Z-index 0 keeps the filled area beneath the baseline (10) and the section marker (3)
            // on this canvas.
            Panel.SetZIndex(shearHost, 00);
            canvas3.Children.Add(shearHost);
        }
        /// <summary>
        /// Draws the axial-force diagram on canvas4 the same way as drawShear, using maxAx for the
        /// vertical scale and its own fill colour.
        /// </summary>
        private void drawAx()
        {
            axList.ForEach(x => canvas4.Children.Remove(x));
            axList.Clear();

            for (int i = 0; i < 1; i += 1)
            {
                int np = axValues.ElementAt(i).GetLength(0);


                PointCollection points = new PointCollection();
                Polyline polyline;

                double defPaddingX = 35, defPaddingY = 35;
                double zoomZoneHeight = 30;
                double scaleX;
                scaleX = 220 / beam.lenght;
                double k = 0;
                if (Math.Round(maxAx, 8) != 0)
                {
                    k = zoomZoneHeight / (maxAx * scaleX);
                }
                points.Add(new Point(defPaddingX, defPaddingY));
                polyline = new Polyline();
                for (int j = 0; j < np; j += 1)
                {
                    double x, yU;
                    x = axValues.ElementAt(i)[j, 0];
                    yU = Math.Round(axValues.ElementAt(i)[j, 1], 6);

                    Point p = new Point(defPaddingX + (x * scaleX), defPaddingY - yU * scaleX * k);
                    points.Add(p);
                }
                points.Add(new Point(255, defPaddingY));
                polyline.Points = points;
                polyline.Stroke = new SolidColorBrush(Colors.Orange);

                axList.Add(polyline);
            }

            canvas4.Children.Remove(axHost);
            axHost.Clear();
            foreach (Polyline pol in axList.OfType<Polyline>())
            {
                DrawingVisual v = new DrawingVisual();
                using (DrawingContext dc = v.RenderOpen())
                {
                    Point start = pol.Points.ElementAt(0);

                    List<LineSegment> polyLineSegments = new List<LineSegment>();
                    for (int i = 1; i < pol.Points.Count; i += 1)
                    {
                        polyLineSegments.Add(new LineSegment(pol.Points.ElementAt(i), true));
                    }
                    var path = new PathFigure(start, polyLineSegments, false);
                    PathGeometry geometry = new PathGeometry(new[] { path });

                    dc.DrawGeometry(new SolidColorBrush(Color.FromArgb(85, 110, 230, 00)), new Pen(new SolidColorBrush(Color.FromArgb(100, 139, 194, 255)), pol.StrokeThickness), geometry);
                    axHost.AddChildren(v);
                }
            }
            Panel.SetZIndex(axHost, 0);
            canvas4.Children.Add(axHost);
        }
        /// <summary>
        /// Draws the bending-moment diagram on canvas2 the same way as drawShear, scaled by maxMom.
        /// Positive values are plotted above the baseline because of the subtraction in y.
        /// </summary>
        private void drawMoments()
        {
            momList.ForEach(x => canvas2.Children.Remove(x));
            momList.Clear();

            for (int i = 0; i < 1; i += 1)
            {
                int np = momValues.ElementAt(i).GetLength(0);


                PointCollection points = new PointCollection();
                Polyline polyline;

                double defPaddingX = 35, defPaddingY = 35;
                double zoomZoneHeight = 30;
                double scaleX;
                scaleX = 220 / beam.lenght;
                double k = 0;
                if (Math.Round(maxMom, 8) != 0)
                {
                    k = zoomZoneHeight / (maxMom * scaleX);
                }
                points.Add(new Point(defPaddingX, defPaddingY));
                polyline = new Polyline();
                for (int j = 0; j < np; j += 1)
                {
                    double x, yU;
                    x = momValues.ElementAt(i)[j, 0];
                    yU = Math.Round(momValues.ElementAt(i)[j, 1], 6);

                    Point p = new Point(defPaddingX + (x * scaleX), defPaddingY - yU * scaleX * k);
                    points.Add(p);
                }
                points.Add(new Point(255, defPaddingY));
                polyline.Points = points;
                polyline.Stroke = new SolidColorBrush(Colors.Orange);

                momList.Add(polyline);
            }

            canvas2.Children.Remove(momHost);
            momHost.Clear();
            foreach (Polyline pol in momList.OfType<Polyline>())
            {
                DrawingVisual v = new DrawingVisual();
                using (DrawingContext dc = v.RenderOpen())
                {
                    Point start = pol.Points.ElementAt(0);
                    List<LineSegment> polyLineSegments = new List<LineSegment>();
                    for (int i = 1; i < pol.Points.Count; i += 1)
                    {
                        polyLineSegments.Add(new LineSegment(pol.Points.ElementAt(i), true));
                    }
                    var path = new PathFigure(start, polyLineSegments, false);
                    PathGeometry geometry = new PathGeometry(new[] { path });

                    dc.DrawGeometry(new SolidColorBrush(Color.FromArgb(85, 00, 110, 230)), new Pen(new SolidColorBrush(Color.FromArgb(100, 139, 194, 255)), pol.StrokeThickness), geometry);
                    momHost.AddChildren(v);
                }
            }
            Panel.SetZIndex(momHost, 0);
            canvas2.Children.Add(momHost);
        }

        /// <summary>
        /// Only loads the XAML; the lines and markers are created in Window_Loaded and the diagrams
        /// in setBeam.
        /// </summary>
        public DiagramWindow()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Creates the fixed overlay. Four identical white baselines from (35,35) to (255,35) are
        /// added, one per canvas, along with four red section markers starting at x = 35, matching
        /// slider value 0.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            line1.X1 = line2.X1 = line3.X1 = line4.X1 = 35;
            line1.Y1 = line2.Y1 = line3.Y1 = line4.Y1 = 35;
            line1.X2 = line2.X2 = line3.X2 = line4.X2 = 255;
            line1.Y2 = line2.Y2 = line3.Y2 = line4.Y2 = 35;
            line1.StrokeThickness = line2.StrokeThickness = line3.StrokeThickness = line4.StrokeThickness = 2;
            line1.Stroke = line2.Stroke = line3.Stroke = line4.Stroke = new SolidColorBrush(Colors.White);

            // Z-index 10 puts the baselines above the diagram hosts, which use 0.
            Panel.SetZIndex(line1, 10);
            Panel.SetZIndex(line2, 10);
            Panel.SetZIndex(line3, 10);
            Panel.SetZIndex(line4, 10);

            canvas1.Children.Add(line1);
            canvas2.Children.Add(line2);
            canvas3.Children.Add(line3);
            canvas4.Children.Add(line4);

            // Only sectionLine1 gets coordinates here; setLineSliderCoords then copies them to the
            // other three markers before they are added.
            sectionLine1.X1 = sectionLine1.X2 = 35;
            sectionLine1.Y1 = 0;
            sectionLine1.Y2 = 70;
            sectionLine1.StrokeThickness = sectionLine2.StrokeThickness = sectionLine3.StrokeThickness = sectionLine4.StrokeThickness = 1;
            sectionLine1.Stroke = sectionLine2.Stroke = sectionLine3.Stroke = sectionLine4.Stroke = new SolidColorBrush(Colors.Red);

            // Distinct z-indices between the hosts (0) and the baselines (10) keep each marker
            // above its diagram but under the white axis line.
            Panel.SetZIndex(sectionLine1, 1);
            Panel.SetZIndex(sectionLine2, 2);
            Panel.SetZIndex(sectionLine3, 3);
            Panel.SetZIndex(sectionLine4, 4);
            setLineSliderCoords();

            canvas1.Children.Add(sectionLine1);
            canvas2.Children.Add(sectionLine2);
            canvas3.Children.Add(sectionLine3);
            canvas4.Children.Add(sectionLine4);

        }

        /// <summary>
        /// Every slider move refreshes the readouts, the marker positions and the distance label;
        /// it does nothing until a beam is set.
        /// </summary>
        private void slider1_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            updateSelectedValues();
        }
    }
}
