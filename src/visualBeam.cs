/*
 * Represents one structural member on a WPF canvas, keeping each endpoint in two coordinate
 * systems: view pixels (the V fields) and real model units (the R fields), linked by an origin
 * pair and the scale factor scaleF with the y axis flipped. Setters such as setStartPoint,
 * setEndPoint, changeNode1 and changeRef convert one system into the other, then call orderNodes,
 * setNodeCoords and setSelRect so the end markers and the transparent hit rectangle follow the
 * line. draw restyles the line, markers and hit rectangle, adds them to the canvas when absent,
 * and renders the selected load's arrows into loadShow. Mouse handlers on the hit rectangle drive
 * hover and selection through the owning MainWindow and, after a solve, open a diagram window. The
 * class also offers line-crossing tests, cursor projection with distance labels, and splitting
 * into two beams.
 */
namespace Ever
{
    using StructureSolver;
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.ComponentModel;
    using System.Linq;
    using System.Text.RegularExpressions;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using System.Windows.Media;
    using System.Windows.Shapes;

    public class visualBeam : INotifyPropertyChanged
    {
        /// <summary>
        /// When set and startALLhinged is false, the start marker is drawn as a larger hollow
        /// circle set inside the beam; orderNodes swaps this flag with endHinge whenever it swaps
        /// the endpoints.
        /// </summary>
        public bool startHinge;
        public bool endHinge;
        private Rectangle selRect = new Rectangle();
        private double scaleF;

        /// <summary>
        /// When true, the start marker keeps the small dot form even if startHinge is set (see
        /// setNodeCoords).
        /// </summary>
        public bool startALLhinged;
        public bool endALLhinged;

        /// <summary>
        /// Only this load is drawn as arrows by drawSelectedLoad; when it is null no arrows are
        /// drawn.
        /// </summary>
        public LoadWrapper selectedLoad;
        private MyVisualHost loadHost = new MyVisualHost();
        public bool isSelected;
        public bool isHover;
        public bool isConstructionLine = false;

        #region proprietà

        /// <summary>
        /// Setting the start's view x converts it to real units, moves the end markers and redraws;
        /// y1V, the hit rectangle and the node order are not updated by this setter.
        /// </summary>
        public double X1V
        {
            get { return x1V; }
            set
            {
                x1V = value;
                x1R = ((x1V - x0V) / scaleF) + x0R;
                setNodeCoords();
                NotifyPropertyChanged("X1V");
                draw(main.canvas1);
            }
        }
        /// <summary>
        /// Endpoint coordinates: V is canvas pixels with y growing downward, R is real units with y
        /// growing upward; each pair is kept in step through the origin fields and scaleF.
        /// </summary>
        public double x1V;
        public double y1V;
        public double x1R;
        public double y1R;

        public double x2V;
        public double y2V;
        public double x2R;
        public double y2R;

        public bool areMatSecDefined = false;
        public Material m;
        public SectionProperties s;
        public visualNode nodo1;
        public visualNode nodo2;

        public ObservableCollection<LoadWrapper> loads = new ObservableCollection<LoadWrapper>();
        public List<MemberLoadPattern> lList;

        /// <summary>
        /// Origin pair: the real point (x0R, y0R) is drawn at pixel (x0V, y0V). With x0V=100,
        /// y0V=100, x0R=y0R=0 and scaleF=50, pixel (200, 50) maps to real (2, 1).
        /// </summary>
        private double x0R;
        private double y0R;
        private double x0V;
        private double y0V;
        /// <summary>
        /// When true, orderNodes keeps the start at the smaller real x, or at the smaller real y
        /// when both x are equal.
        /// </summary>
        public bool orderedNodes = true;
        public bool isVisible = true;
        private Line l = new Line();
        private Ellipse n1 = new Ellipse();
        private Ellipse n2 = new Ellipse();
        public string id = "";
        /// <summary>
        /// Scratch value rewritten by setNodeCoords for each marker; after a call it holds the end
        /// marker's radius.
        /// </summary>
        private double radius = 2;
        /// <summary>
        /// Shapes built by addArrow for the current load; drawSelectedLoad copies them into
        /// loadShow's DrawingVisual and rebuilds them on every draw.
        /// </summary>
        public List<Shape> loadLineList = new List<Shape>();
        public Line incompleteLine = new Line();
        /// <summary>
        /// Visual host that holds the rendered load arrows; drawSelectedLoad clears and refills it
        /// and adds it to the canvas only when it is not already a child.
        /// </summary>
        public MyVisualHost loadShow = new MyVisualHost();
        MainWindow main;

        public event PropertyChangedEventHandler PropertyChanged;

        private void NotifyPropertyChanged(String prop)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(prop));                
            }
        }

        public void callNameUpdate()
        {
            NotifyPropertyChanged("ID");
        }

        /// <summary>
        /// Empty until nodo2 is assigned, so a binding does not reach ToString, which reads both
        /// node ids, on an unfinished beam; callNameUpdate raises the change notification for this
        /// name.
        /// </summary>
        public string ID 
        {
            get { if (nodo2 != null) { return this.ToString(); } else { return ""; } }
        }

        public ObservableCollection<LoadWrapper> Loads
        {
            get
            {
                return loads;
            }
        }
        #endregion

        #region constructors
        /// <summary>
        /// Starts a beam from one view point only: the end point and both nodes stay unset until
        /// setEndPoint is called and the node fields are filled in, as splitVisualBeam does.
        /// </summary>
        public visualBeam(double x, double y, double OxV, double OyV,double OxR, double OyR, double scale, MainWindow m, string idStr)
        {           
                id = idStr;
                selRect.StrokeThickness = 1;
                selRect.Stroke = new SolidColorBrush(Colors.Transparent);
                selRect.Fill = new SolidColorBrush(Colors.Transparent);
                selRect.RadiusX = 10;
                selRect.RadiusY = 10;
                selRect.MouseEnter += new MouseEventHandler(mouseEnter);
                selRect.MouseLeave += new MouseEventHandler(mouseLeave);
                selRect.MouseMove += new MouseEventHandler(mouseMove);

                // Z index 100 keeps the hit rectangle above the load arrows, which
                // drawSelectedLoad places at index 0.
                Panel.SetZIndex(selRect, 100);

                main = m;
            
                selRect.MouseDown += onClick;
            
                x1V = x;
                y1V = y;
                x0R = OxR;
                y0R = OyR;
                x0V = OxV;
                y0V = OyV;
                scaleF = scale;

                // Pixel to real: xR = (xV - x0V)/scale + x0R, and y is negated because canvas y
                // grows downward.
                x1R = ((x1V - x0V) / scaleF) + OxR;
                y1R = -(y1V - y0V) / scaleF + y0R;
        }
        /// <summary>
        /// Builds a beam between two existing nodes, taking their view positions. The nodes are
        /// assigned after setEndPoint, so the orderNodes call inside it finds them null and no swap
        /// happens during construction.
        /// </summary>
        public visualBeam(visualNode n1, visualNode n2, double OxV, double OyV, double OxR, double OyR, double scale, MainWindow m, string idStr)
        {
            id = idStr;
            selRect.StrokeThickness = 1;
            selRect.Stroke = new SolidColorBrush(Colors.Transparent);
            selRect.Fill = new SolidColorBrush(Colors.Transparent);
            selRect.RadiusX = 10;
            selRect.RadiusY = 10;
            selRect.MouseEnter += new MouseEventHandler(mouseEnter);
            selRect.MouseLeave += new MouseEventHandler(mouseLeave);
            selRect.MouseMove += new MouseEventHandler(mouseMove);
            
            Panel.SetZIndex(selRect, 100);

            main = m;

            selRect.MouseDown += onClick;            

            x1V = n1.xV;
            y1V = n1.yV;
            x0R = OxR;
            y0R = OyR;
            x0V = OxV;
            y0V = OyV;
            scaleF = scale;

            x1R = ((x1V - x0V) / scaleF) + OxR;
            y1R = -(y1V - y0V) / scaleF + y0R;

            setEndPoint(n2.xV, n2.yV, OxV, OyV, OxR, OyR, scale);
            this.nodo1 = n1;
            this.nodo2 = n2;
        }
        #endregion

        #region funzioni
        
        /// <summary>
        /// Adopts a new origin pair and scale and recomputes both view endpoints from the unchanged
        /// real ones, using xV = (xR - x0R)*scale + x0V and yV = y0V - (yR - y0R)*scale.
        /// </summary>
        public void changeRef(double OxV, double OyV, double OxR, double OyR, double scale)
        {
            x0R = OxR;
            y0R = OyR;
            x0V = OxV;
            y0V = OyV;
            scaleF = scale;

            x1V = (x1R - x0R) * scaleF + x0V;
            y1V = y0V - (y1R - y0R) * scaleF;
            x2V = (x2R - x0R) * scaleF + x0V;
            y2V = y0V - (y2R - y0R) * scaleF;
            orderNodes();
            setNodeCoords();
            setSelRect();
        }
        /// <summary>
        /// Euclidean length in real units; multiplying by scaleF gives pixels, so ends at (0,0) and
        /// (3,4) give 5, or 250 px at scaleF 50.
        /// </summary>
        public double getRealLenght()
        {
            return Math.Sqrt(Math.Pow((x1R - x2R),2) + Math.Pow((y1R - y2R),2));
        }
        /// <summary>
        /// Places the end at a view point and derives its real coordinates with the same
        /// pixel-to-real conversion as the constructor, then reorders the ends and refreshes the
        /// markers and hit rectangle.
        /// </summary>
        public void setEndPoint(double x, double y,double OxV, double OyV, double OxR, double OyR, double scale)
        {
            x2V = x;
            y2V = y;

            x2R = ((x2V - x0V) / scaleF) + OxR;
            y2R = -(y2V - y0V) / scaleF + y0R;

            orderNodes();
            
            setNodeCoords();
            setSelRect();
        }
        /// <summary>
        /// Mirror of setEndPoint for the start point.
        /// </summary>
        public void setStartPoint(double x, double y, double OxV, double OyV, double OxR, double OyR, double scale)
        {
            x1V = x;
            y1V = y;
            x1R = ((x1V - x0V) / scaleF) + OxR;
            y1R = -(y1V - y0V) / scaleF + y0R;
            orderNodes();
            setNodeCoords();
            setSelRect();
        }

        /// <summary>
        /// Rebuilds the arrows of selectedLoad along the beam and renders them into loadShow. With
        /// no selected load the list is emptied, so loadShow ends up holding an empty drawing. Does
        /// nothing once delete has set isVisible to false.
        /// </summary>
        private void drawSelectedLoad(Canvas c)
        {
            if (isVisible)
            {
                orderNodes();
                loadLineList.Clear();

                if (this.selectedLoad != null)
                {
                    // Beam direction from end to start, so subtracting steps along this angle
                    // walks from the start toward the end.
                    double loadDeltaAngle =  this.getAngle();
                    switch (selectedLoad.Type)
                    {
                        case refSystem.global:
                            {
                                // For global loads the arrow direction comes from the load
                                // components alone, with QY negated for the downward canvas y. For
                                // QX=0 and QY=-1 this is atan2(1,0)=π/2, and minus π/2 gives 0, an
                                // arrow pointing down onto the beam.
                                double loadDeltaAngle1 = Math.Atan2(-selectedLoad.QY, selectedLoad.QX);
                                double shiftStep = 14;
                                // Arrows sit about 14 px apart: the pixel length is split into a
                                // whole number of equal gaps. A 100 px beam gives floor(7.14)=7
                                // gaps of 14.29 px, so 6 inner arrows plus the two end arrows.
                                // Below 14 px the count is 0, the loop is skipped and only the end
                                // arrows remain.
                                int integerArrow = (int)Math.Floor(getRealLenght() * scaleF / shiftStep);
                                double shiftStepCurrent = getRealLenght() * scaleF / (integerArrow);

                                for (int i = 1; i < integerArrow; i++)
                                {
                                    addArrow(loadLineList, x1V - shiftStepCurrent * i * Math.Cos(loadDeltaAngle), y1V - shiftStepCurrent * i * Math.Sin(loadDeltaAngle), loadDeltaAngle1 - Math.PI / 2);
                                }
                                addArrow(loadLineList, x1V, y1V, loadDeltaAngle1 - Math.PI / 2);
                                addArrow(loadLineList, x2V, y2V, loadDeltaAngle1 - Math.PI / 2);                                
                            }
                            {
                                break;
                            }

                        case refSystem.local:
                            {
                                // Adding the beam angle makes local components turn with the
                                // member; the spacing below works like the global case but with 18
                                // px gaps.
                                double loadDeltaAngle1 = Math.Atan2(selectedLoad.QX, -selectedLoad.QY) + (this.getAngle()); //Angolo di rotazione che verrà applicato alle frecce rispetto alla orizzontale

                                int count = 1;
                                int step = 0;

                                // With step at 0 and the side offsets multiplied by 0, the arrow
                                // row starts and ends exactly at the beam's endpoints.
                                double x_start = x1V - step * Math.Cos(loadDeltaAngle) + (count - 1) * 0 * Math.Sin(loadDeltaAngle);
                                double y_start = y1V - step * Math.Sin(loadDeltaAngle) - (count - 1) * 0 * Math.Cos(loadDeltaAngle);

                                double x_end = x2V + step * Math.Cos(loadDeltaAngle) + (count - 1) * 0 * Math.Sin(loadDeltaAngle);
                                double y_end = y2V + step * Math.Sin(loadDeltaAngle) - (count - 1) * 0 * Math.Cos(loadDeltaAngle);

                                double shiftStep = 18;
                                int integerArrow = (int)Math.Floor(getRealLenght() * scaleF / shiftStep);
                                double shiftStepCurrent = getRealLenght() * scaleF / (integerArrow);

                                for (int i = 1; i < integerArrow; i++)
                                {
                                    addArrow(loadLineList, x_start - shiftStepCurrent * i * Math.Cos(loadDeltaAngle), y_start - shiftStepCurrent * i * Math.Sin(loadDeltaAngle), loadDeltaAngle1);
                                }
                                addArrow(loadLineList, x_start, y_start, loadDeltaAngle1);
                                addArrow(loadLineList, x_end, y_end, loadDeltaAngle1);
                            }
                            {
                                break;
                            }
                    }
                }                

                // The Line and Polygon templates are drawn into one DrawingVisual instead of being
                // added to the canvas one by one.
                DrawingVisual visual = new DrawingVisual();

                using (DrawingContext dc = visual.RenderOpen())
                {
                    foreach (var line in loadLineList.OfType<Line>())
                    {
                        dc.DrawLine(new Pen(line.Stroke, line.StrokeThickness), new Point(line.X1, line.Y1), new Point(line.X2, line.Y2));
                    }
                    // Each head is drawn as a closed triangle, filled and stroked with its stroke
                    // brush; addArrow always supplies three points.
                    foreach (var line in loadLineList.OfType<Polygon>())
                    {
                        Point startPoint = line.Points.ElementAt(0);

                        LineSegment[] segments = new LineSegment[] {
                            new LineSegment(line.Points.ElementAt(1),true),
                            new LineSegment(line.Points.ElementAt(2),true)
                        };

                        PathFigure figure = new PathFigure(startPoint, segments, true);

                        PathGeometry pathgeo = new PathGeometry(new PathFigure[] { figure });
                        dc.DrawGeometry(line.Stroke, new Pen(line.Stroke, line.StrokeThickness), pathgeo);
                    }
                }

                // Old arrows are dropped before the new visual is added.
                loadShow.Clear();
                this.loadShow.AddChildren(visual);
                Panel.SetZIndex(this.loadShow, 0);
                if (main.canvas1.Children.IndexOf(loadShow) == -1)
                {
                    main.canvas1.Children.Add(loadShow);
                }
                
            }
        }
        public void setSelectedLoad(LoadWrapper load)
        {
            selectedLoad = load;
        }

        /// <summary>
        /// Appends one arrow whose tip sits at (x, y): a triangular head with 6 px sides and a 12
        /// px stem. At angle 0 the head corners are (x-3, y-5.2) and (x+3, y-5.2) and the stem
        /// rises to (x, y-12), so the arrow points straight down onto the tip; larger angles turn
        /// it clockwise on screen.
        /// </summary>
        private void addArrow(List<Shape> list, double x, double y, double angle)
        {
            double l = 6; double h = 12;
            Polygon p = new Polygon();
            Point P1 = new Point(x, y);
            Point P2 = new Point(x + l * Math.Sin(angle - Math.PI / 6), y - l * Math.Cos(angle - Math.PI / 6));
            Point P3 = new Point(x + l * Math.Cos(angle - Math.PI / 3), y + l * Math.Sin(angle - Math.PI / 3));
            p.Points.Add(P1);
            p.Points.Add(P2);
            p.Points.Add(P3);
            p.Stroke = new SolidColorBrush(Color.FromRgb(255, 0, 150));
            list.Add(p);
            Line stemArrow = new Line();
            stemArrow.Stroke = new SolidColorBrush(Color.FromRgb(255, 0, 150));
            stemArrow.StrokeThickness = 1;
            stemArrow.X1 = x;
            stemArrow.Y1 = y;
            stemArrow.X2 = x - h * Math.Cos(angle + Math.PI / 2);
            stemArrow.Y2 = y - h * Math.Sin(angle + Math.PI / 2);
            list.Add(stemArrow);

        }

        /// <summary>
        /// Swaps the ends so the start has the smaller real x; ends at real x 5 and 2 are exchanged
        /// so that x1R becomes 2. The swap carries the nodes and hinge flags along, recomputes the
        /// view points and refreshes the markers and hit rectangle. Nothing happens while either
        /// node is unset or orderedNodes is false.
        /// </summary>
        public void orderNodes()
        {
            if(this.orderedNodes)
            {
                if (((x1R > x2R) & (nodo1 != null) & (nodo2 != null)))
                {
                    visualNode nodoAux = nodo2;
                    nodo2 = nodo1;
                    nodo1 = nodoAux;

                    bool aux = startHinge;
                    startHinge = endHinge;
                    endHinge = aux;

                    double xAux = x1R;
                    double yAux = y1R;

                    x1R = x2R;
                    y1R = y2R;

                    x2R = xAux;
                    y2R = yAux;

                    x1V = (x1R - x0R) * scaleF + x0V;
                    y1V = y0V - (y1R - y0R) * scaleF;
                    x2V = (x2R - x0R) * scaleF + x0V;
                    y2V = y0V - (y2R - y0R) * scaleF;
                    setNodeCoords();
                    setSelRect();
                }
                // Vertical member: the x values tie, so the ends are ordered by y instead. After
                // the first swap x1R is strictly below x2R, so the two branches never both fire in
                // one call.
                if (((x1R == x2R) & (y1R > y2R) & (nodo1 != null) & (nodo2 != null)))
                {
                    visualNode nodoAux = nodo2;
                    nodo2 = nodo1;
                    nodo1 = nodoAux;

                    bool aux = startHinge;
                    startHinge = endHinge;
                    endHinge = aux;

                    double xAux = x1R;
                    double yAux = y1R;

                    x1R = x2R;
                    y1R = y2R;

                    x2R = xAux;
                    y2R = yAux;

                    x1V = (x1R - x0R) * scaleF + x0V;
                    y1V = y0V - (y1R - y0R) * scaleF;
                    x2V = (x2R - x0R) * scaleF + x0V;
                    y2V = y0V - (y2R - y0R) * scaleF;
                    setNodeCoords();
                    setSelRect();
                }
            }
        }
        /// <summary>
        /// Positions the two end markers by their top-left margin. An end that is not hinged, or is
        /// flagged ALLhinged, gets a 4 px dot centred on the endpoint. A hinged end gets a 12 px
        /// circle whose centre sits 7 px (delta + radius) from the endpoint toward the other end,
        /// leaving a 1 px gap.
        /// </summary>
        public void setNodeCoords()
        {
            if (!startHinge || startALLhinged)
            {
                radius = 2;
                n1.Margin = new Thickness(x1V - radius, y1V - radius, 0, 0);
                n1.Width = n1.Height = 2 * radius;
            }
            else
            {
                // getAngle points from end to start, so adding π points from the start toward the
                // end.
                double angleM = Math.PI+ getAngle(); 
                double delta = 1; 
                radius = 6;

                n1.Margin = new Thickness(x1V + (delta + radius) * Math.Cos(angleM) - radius, y1V + (delta + radius) * Math.Sin(angleM) - radius, 0, 0);
                n1.Width = n1.Height = 2 * radius;
            }

            if (!endHinge  || endALLhinged)
            {
                radius = 2;
                n2.Margin = new Thickness(x2V - radius, y2V - radius, 0, 0);
                n2.Width = n2.Height = 2 * radius;
            }
            else
            {
                double angleM = getAngle(); double delta = 1; radius = 6;
                n2.Margin = new Thickness(x2V + (delta + radius) * Math.Cos(angleM) - radius, y2V + (delta + radius) * Math.Sin(angleM) - radius, 0, 0);
                n2.Width = n2.Height = 2 * radius;               
            }
        }
        /// <summary>
        /// Measured in view coordinates; for a horizontal beam ordered left to right the result is
        /// π.
        /// </summary>
        public double getAngle() //Angle of the segment wrt horizontal axis
        {
            return Math.Atan2( y1V - y2V, x1V - x2V );
        }
        /// <summary>
        /// Sizes and rotates the invisible hit rectangle over the line: 20 px tall, as long as the
        /// beam minus 10 px when the beam exceeds 20 px, pivoting on its left-middle point. For a
        /// 100 px horizontal beam starting at x=0, the angle π gives a 360° turn, left = 0 + 5 = 5
        /// and width 90, so the rectangle covers x 5 to 95.
        /// </summary>
        public void setSelRect()
        {
            double angle = this.getAngle();
            double l = this.getRealLenght() * scaleF;
            if (l > 2 * selRect.RadiusX)
            {
                l -= selRect.RadiusX;
            }
            Canvas.SetLeft(selRect, x1V - 5 * Math.Cos(angle));
            // Lifting the top by RadiusX, which is half the height, centres the rectangle on the
            // line before the rotation about its left-middle origin.
            Canvas.SetTop(selRect, y1V - 5 * Math.Sin(angle) - selRect.RadiusX);
            selRect.Width = l;
            selRect.Height = 2 * selRect.RadiusX;
            selRect.RenderTransformOrigin = new Point(0, 0.5);
            selRect.RenderTransform = new RotateTransform(angle * 180 / Math.PI + 180);
        }
        /// <summary>
        /// Returns [a, b, q] of the line a·x + b·y + q = 0 through both view endpoints. When the
        /// line misses the view origin q is 1; when it passes through the origin q is 0 and b (or
        /// a) is set to 1. A vertical line has b = 0 and a = -1/x1V. Throws when both endpoints
        /// coincide, since no line is then defined.
        /// </summary>
        private double[] getRectCoeff()
        {
            double a = 0;
            double b = 0;
            double q = 0;
            if (x1V != x2V)
            {
                // This product equals the y-intercept times (x1V - x2V), so it is zero exactly
                // when the line passes through the view origin, where q cannot be scaled to 1.
                if ((y1V * (x1V - x2V) - x1V * (y1V - y2V)) != 0)
                {
                    q = 1;
                    b = -q * ((x1V - x2V) / (y1V * (x1V - x2V) - x1V * (y1V - y2V)));
                    a = -b * ((y1V - y2V) / (x1V - x2V));
                }
                else
                {
                    q = 0;
                    b = 1;
                    a = -b * ((y1V - y2V) / (x1V - x2V));
                }
            }
            else
            {
                if (y1V != y2V)
                {
                    b = 0;
                    if (x1V != 0)
                    {
                        q = 1;
                        a = -q / (x1V);
                    }
                    else
                    {
                        q = 0;
                        a = 1;
                    }
                }
                else
                {
                    throw new Exception("Nodi coincidenti");
                }                
            }
            return new double[] { a, b, q };
        }
        /// <summary>
        /// Checks the range on one axis only: X within the x span, or Y within the y span when the
        /// segment is vertical. The point is assumed to already lie on the segment's line.
        /// </summary>
        private bool isPointBetweenTwoPoints(double x1, double y1, double x2, double y2, double X, double Y)
        {
            if (x1 != x2)
            {
                if ((X <= Math.Max(x1, x2)) && (X >= Math.Min(x1, x2)))
                {
                    return true;
                }
                else { return false; }
            }
            else
            {
                if ((Y <= Math.Max(y1, y2)) && (Y >= Math.Min(y1, y2)))
                {
                    return true;
                }
                else { return false; }
            }
        }
        /// <summary>
        /// Tests whether the beam crosses the horizontal side y = h between x1 and x2, all in view
        /// pixels. Solving the line for x at y = h gives X, and both the side and the beam must
        /// contain it. A horizontal beam (a = 0) counts only when it lies on y = h and its span
        /// contains one of the side's ends.
        /// </summary>
        public bool cutsHorizontalSide(double x1, double x2, double h)
        {
            double[] coeff = getRectCoeff();
            double a = coeff[0];
            double b = coeff[1];
            double q = coeff[2];

            double X; double Y = h;

            if (a != 0)
            {
                X = -q / a - (b / a) * h;
                if (isPointBetweenTwoPoints(x1, h, x2, h, X, Y) & isPointBetweenTwoPoints(x1V, y1V, x2V, y2V, X, Y))
                {
                    return true;
                }
                return false;
            }
            else
            {
                if ((-q / b) == h)
                {
                    if ((isPointBetweenTwoPoints(x1V, y1V, x2V, y2V, x1, h) || isPointBetweenTwoPoints(x1V, y1V, x2V, y2V, x2, h)))
                    {
                        return true;
                    }
                    return false;
                }
                return false;
            }
        }
        /// <summary>
        /// Same test against the vertical side x = k between y1 and y2. Y comes from the line at x
        /// = k, and a vertical beam (b = 0) counts only when it lies on x = k and its span contains
        /// one of the side's ends.
        /// </summary>
        public bool cutsVerticalSide(double y1, double y2, double k)
        {
            double[] coeff = getRectCoeff();
            double a = coeff[0];
            double b = coeff[1];
            double q = coeff[2];

            double X = k; double Y;

            if (b != 0)
            {
                Y = -q / b - (a / b) * k;
                if (isPointBetweenTwoPoints(k, y1, k, y2, X, Y) & isPointBetweenTwoPoints(x1V, y1V, x2V, y2V, X, Y))
                {
                    return true;
                }
                return false;
            }
            else
            {
                if ((-q / a) == k)
                {
                    if ((isPointBetweenTwoPoints(x1V, y1V, x2V, y2V, k, y1) || (isPointBetweenTwoPoints(x1V, y1V, x2V, y2V, k, y2))))
                    {
                        return true;
                    }
                    return false;
                }
                return false;
            }
        }

        private void mouseMove(Object sender, MouseEventArgs e) //Deprecata
        {
        }

        /// <summary>
        /// Hover highlighting is skipped for construction lines.
        /// </summary>
        private void mouseEnter(Object sender, MouseEventArgs e)
        {
            if (!this.isConstructionLine)
            {
                this.isHover = true;
                draw(main.canvas1);
            }
        }
        /// <summary>
        /// Also takes the two distance labels placed by snapRectAlongLine off the canvas.
        /// </summary>
        private void mouseLeave(Object sender, MouseEventArgs e)
        {

            this.isHover = false;
            draw(main.canvas1);
            main.canvas1.Children.Remove(main.p1);
            main.canvas1.Children.Remove(main.p2);
        }

        /// <summary>
        /// A single click selects the beam unless it is already selected or Shift is held; in those
        /// cases it deselects it. WPF raises MouseDown with ClickCount 1 before ClickCount 2, so a
        /// double click first passes through the single-click branch. The double-click branch makes
        /// sure the beam is selected and, once results exist, opens a diagram window.
        /// </summary>
        private void onClick(Object sender, MouseButtonEventArgs e)
        {
            if (e.ClickCount != 2)
            {
                if (!isSelected & (!Keyboard.IsKeyDown(Key.LeftShift)) & (!Keyboard.IsKeyDown(Key.RightShift)))
                {
                    isSelected = true;

                    // Index of this beam in the list box, or -1, meaning no row, if it is not
                    // listed.
                    int selChanged = -1;
                    foreach (visualBeam vB in main.listBox1.Items)
                    {
                        if (vB == this)
                        {
                            selChanged = main.listBox1.Items.IndexOf(vB);
                        }
                    }

                    main.addBeamToSelection(this);
                    main.setDisplayParameters();

                    main.listBox1.SelectedIndex = selChanged;
                    draw(main.canvas1);
                }
                else
                {
                    isSelected = false;
                    main.removeBeamFromSelection(this);
                    main.setDisplayParameters();
                    draw(main.canvas1);
                }
            }
            else
            {
                if (!isSelected) {
                    isSelected = true;

                    int selChanged = -1;
                    foreach (visualBeam vB in main.listBox1.Items)
                    {
                        if (vB == this)
                        {
                            selChanged = main.listBox1.Items.IndexOf(vB);
                        }
                    }
                    main.listBox1.SelectedIndex = selChanged;
                    main.addBeamToSelection(this);

                    draw(main.canvas1);
                }
                if (main.isComputed)
                {
                    main.diagWindow = new DiagramWindow();
                    main.diagWindow.Owner = main;
                    // Relies on the solver frame's beams being in the same order as main.vBeams.
                    main.diagWindow.setBeam(main.getPlaneFrame().beams.ElementAt(main.vBeams.IndexOf(this)));
                    main.diagWindow.Show();
                }
            }
        }

        /// <summary>
        /// Keeps only the digits of each node id, so ids "Nodo 3" and "Nodo 12" give "Asta 3-12".
        /// Both nodes must be set.
        /// </summary>
        public override string ToString()
        {
            string n1 = Regex.Replace(nodo1.id, @"\D", "");
            string n2 = Regex.Replace(nodo2.id, @"\D", "");
            return "Asta " + n1 + "-" + n2;
        }
        
        /// <summary>
        /// Pixel length to real length: 100 px at scale 50 gives 2 units.
        /// </summary>
        private static double getTrueMeasureFromPixelMeasure(int pixMeas,double scale)
        {
            return pixMeas / scale;
        }

        /// <summary>
        /// Projects the cursor (x, y) at a right angle onto the beam's line in view pixels. It
        /// shows the real distance from the projection to each node in main.p1 and main.p2, rounded
        /// to 2 decimals, and places each label halfway toward its node, turned with the beam. rect
        /// is then centred on the projection with a 10 px offset. Both nodes must be set.
        /// </summary>
        public void snapRectAlongLine(Rectangle rect, double x, double y)
        {
            double projX, projY;
            if ((x1V - x2V) != 0)
            {
                double m = 0;
                if ((y1V - y2V) != 0)
                {
                    m = (y1V - y2V) / (x1V - x2V);
                }
                double q = y1V - m * (x1V);

                if (m != 0)
                {
                    // The perpendicular through the cursor is y = -x/m + qPerp; intersecting it
                    // with y = m·x + q gives the projection. For the line y = x and the cursor (4,
                    // 0): qPerp = 4, projX = 4/2 = 2 and projY = 2.
                    double qPerp = y + x / m;
                    projX = ((qPerp - q) * m) / (m * m + 1);
                    projY = m * m * (qPerp - q) / (m * m + 1) + q;
                }
                else
                {
                    // Horizontal line: keep the cursor's x and take the line's y.
                    projX = x;
                    projY = q;
                }
            }
            else
            {
                // Vertical line: keep the cursor's y and take the line's x.
                projX = x1V;
                projY = y;
            }

            main.p1.Text = (Math.Round(Math.Sqrt(Math.Pow(projX - nodo1.xV, 2) + Math.Pow(projY - nodo1.yV, 2)) / scaleF,2)).ToString();
            main.p2.Text = (Math.Round(Math.Sqrt(Math.Pow(projX - nodo2.xV, 2) + Math.Pow(projY - nodo2.yV, 2)) / scaleF,2)).ToString();

            main.p1.Margin = new Thickness((projX + nodo1.xV) / 2 - main.p1.ActualWidth / 2, (projY + nodo1.yV) / 2 - main.p1.ActualHeight, 0, 0);
            main.p1.RenderTransformOrigin = new Point(0.5, 1);
            main.p1.RenderTransform = new RotateTransform(getAngle() * 180 / Math.PI + 180);

            main.p2.Margin = new Thickness((projX + nodo2.xV) / 2 - main.p2.ActualWidth / 2, (projY + nodo2.yV) / 2 - main.p2.ActualHeight, 0, 0);
            main.p2.RenderTransformOrigin = new Point(0.5, 1);
            main.p2.RenderTransform = new RotateTransform(getAngle() * 180 / Math.PI + 180);

            // Labels are added once and reused; mouseLeave removes them.
            if (main.canvas1.Children.IndexOf(main.p1) < 0)
            {
                main.canvas1.Children.Add(main.p1);
            }
            if (main.canvas1.Children.IndexOf(main.p2) < 0)
            {
                main.canvas1.Children.Add(main.p2);
            }
            rect.Margin = new Thickness(projX - 10, projY - 10, 0, 0);
        }

        /// <summary>
        /// Replaces this beam with two that meet at a new node at view point (x, y): start to new
        /// node, then new node to end. Both copy the material and section and receive the same
        /// LoadWrapper objects. The first keeps the start hinge and the second the end hinge.
        /// </summary>
        public void splitVisualBeam(double x, double y)
        {
            // The node name counts the items already in main.nodeList, so with 4 nodes listed the
            // new one is "Nodo 5".
            visualNode newNode = new visualNode(x, y, x0V, y0V, x0R, y0R, scaleF, main, nodeType.none, "Nodo " + (main.nodeList.Items.Count + 1));

            visualBeam newBeam1 = new visualBeam(x1V, y1V, x0V, y0V, x0R, y0R, scaleF, main, "");
            newBeam1.setEndPoint(newNode.xV, newNode.yV, x0V, y0V, x0R, y0R, scaleF);
            newBeam1.nodo1 = nodo1;
            newBeam1.nodo2 = newNode;

            visualBeam newBeam2 = new visualBeam(x, y, x0V, y0V, x0R, y0R, scaleF, main, "");
            newBeam2.setEndPoint(x2V, y2V, x0V, y0V, x0R, y0R, scaleF);
            newBeam2.nodo1 = newNode;
            newBeam2.nodo2 = nodo2;

            newBeam1.m = this.m;
            newBeam2.m = this.m;

            newBeam1.s = this.s;
            newBeam2.s = this.s;

            newBeam1.startHinge = this.startHinge;
            newBeam2.endHinge = this.endHinge;
            foreach (LoadWrapper lw in this.loads)
            {
                newBeam1.loads.Add(lw);
                newBeam2.loads.Add(lw);
            }

            // The nodes were assigned after setEndPoint, whose orderNodes call found them null, so
            // ordering runs here once they are set.
            newBeam1.orderNodes();
            newBeam2.orderNodes();

            // Removes this beam's shapes and hides it before the beam lists are updated.
            this.delete(main.canvas1);

            main.vBeams.Remove(this);
            main.vNodes.Add(newNode);
            main.vBeams.Add(newBeam1);
            main.vBeams.Add(newBeam2);
        }

        /// <summary>
        /// Draws the loads first, then the line and markers. The line is white, dashed 4-2 while
        /// material or section is missing (except for construction lines), red and 2 px when
        /// selected, and gray on hover. Markers get a white outline and the canvas background as
        /// fill, so hinge circles look hollow. Each shape is added to the canvas only if absent, so
        /// repeated calls restyle in place.
        /// </summary>
        public void draw(Canvas c)
        {
            drawSelectedLoad(c);
            if (isVisible)
            {
                SolidColorBrush b = new SolidColorBrush(Colors.White);
                l.StrokeThickness = 1;
                l.StrokeDashArray = null;

                this.checkDefinitionStatus();
                // incompleteLine is taken off the canvas on every draw.
                main.canvas1.Children.Remove(incompleteLine);

                if (!areMatSecDefined && !isConstructionLine)
                {
                    DoubleCollection dashes = new DoubleCollection
                            {
                                4,2
                            };
                    l.StrokeDashArray = dashes;
                }                

                if (isSelected)
                {
                    b.Color = Colors.Red;
                    l.StrokeThickness = 2;
                }
                else if (isHover)
                {
                    b.Color = Colors.Gray;
                }
                
                l.Stroke = b;
                Ellipse eN1 = n1; Ellipse eN2 = n2;
                Brush brN1; Brush brN2;

                brN1 = brN2 = new SolidColorBrush(Colors.White);
                eN2.Stroke = brN2; eN1.Stroke = brN1;
                eN1.StrokeThickness = eN2.StrokeThickness = 2;

                eN1.Fill = eN2.Fill = c.Background;

                setNodeCoords();

                setSelRect();

                if (c.Children.IndexOf(l) < 0)
                {
                    c.Children.Add(l);
                }
                if (c.Children.IndexOf(selRect) < 0)
                {
                    c.Children.Add(selRect);
                }
                if (c.Children.IndexOf(n1) < 0)
                {
                    c.Children.Add(n1);
                }
                if (c.Children.IndexOf(n2) < 0)
                {
                    c.Children.Add(n2);
                }

                l.X1 = x1V;
                l.Y1 = y1V;
                l.X2 = x2V;
                l.Y2 = y2V;
            }
        }

        /// <summary>
        /// Moves the start to real (xR, yR) and derives its view point; orderNodes may swap the
        /// ends before the redraw.
        /// </summary>
        public void changeNode1(double xR, double yR)
        {
            x1R = xR;
            y1R = yR;
            x1V = (x1R - x0R) * scaleF + x0V;
            y1V = y0V - (y1R - y0R) * scaleF;
            orderNodes();
            setNodeCoords();
            setSelRect();
            
            draw(main.canvas1);
        }

        /// <summary>
        /// Moves the end to real (xR, yR) and derives its view point; this path does not call
        /// orderNodes.
        /// </summary>
        public void changeNode2(double xR, double yR)
        {
            x2R = xR;
            y2R = yR;
            x2V = (x2R - x0R) * scaleF + x0V;
            y2V = y0V - (y2R - y0R) * scaleF;
            setNodeCoords();
            setSelRect();
            draw(main.canvas1);
        }

        /// <summary>
        /// Removes every shape of this beam from c and marks it invisible, so later draw calls
        /// leave the canvas untouched.
        /// </summary>
        public void delete(Canvas c)
        {
            c.Children.Remove(l);
            c.Children.Remove(n1);
            c.Children.Remove(n2);
            c.Children.Remove(selRect);
            foreach (Shape s in loadLineList)
            {
                c.Children.Remove(s);
            }
            c.Children.Remove(loadShow);
            isVisible = false;
        }

        /// <summary>
        /// Pans by (deltaX, deltaY) pixels. Both origins move by the same amount in their own
        /// units, y with opposite sign, so changeRef still maps each real point to the same pixel.
        /// With scaleF 50 and deltaX 100, x0V grows by 100 and x0R by 2, and (xR - x0R)*50 + x0V
        /// stays the same.
        /// </summary>
        public void moveVOrigin(double deltaX, double deltaY)
        {
            x0V += deltaX;
            y0V += deltaY;

            x0R += deltaX / scaleF;
            y0R -= deltaY / scaleF;

            changeRef(x0V, y0V, x0R, y0R, scaleF);
        }

        /// <summary>
        /// Sets areMatSecDefined only when both material and section are assigned; draw calls this
        /// to choose the dashed style.
        /// </summary>
        public void checkDefinitionStatus()
        {
            if (this.m != null && this.s != null)
            {
                this.areMatSecDefined = true;
            }
            else
            {
                this.areMatSecDefined = false;
            }
        }
        #endregion
    }
}
