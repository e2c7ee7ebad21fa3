/*
 * Draws one structural node on a WPF canvas: a small ellipse, a transparent square that takes
 * mouse input, an optional label, a support symbol chosen by type, and yellow arrows for the loads
 * fx, fy and Mz. Each node keeps a view position in canvas pixels, with y growing downward, and a
 * real position in model units, with y growing upward. The two are linked by a pair of origins and
 * a scale factor. changeRef and moveVOrigin recompute the view position from the real one, and
 * draw rebuilds every shape and puts it back on the canvas. The load setters, hover events and
 * clicks all call draw on main.canvas1, and clicks also sync the selection with main.nodeLoadBox
 * and main.nodeList.
 */
using System;

namespace Ever
{
    public class visualNode : System.ComponentModel.INotifyPropertyChanged
    {
        //Variabili di visualizzazione
        private System.Windows.Controls.Label lblName = new System.Windows.Controls.Label();
        /// <summary>
        /// Support-symbol shapes. setStyleByType removes them from main.canvas1 and rebuilds them
        /// on every call, and draw adds them back.
        /// </summary>
        private System.Collections.Generic.List<System.Windows.Shapes.Shape> vincLines = new System.Collections.Generic.List<System.Windows.Shapes.Shape>();
        private System.Windows.Shapes.Ellipse n1 = new System.Windows.Shapes.Ellipse();
        /// <summary>
        /// Ellipse radius in pixels. setStyleByType sets it per type, and setNodeCoords reads it
        /// afterwards, so the style must be applied before the ellipse is sized.
        /// </summary>
        private double radius = 2;
        /// <summary>
        /// Transparent 16-pixel square centred on the node. It, not the ellipse, receives the mouse
        /// events, and its z-index of 150 keeps it above the ellipse at 110.
        /// </summary>
        private System.Windows.Shapes.Rectangle selRect = new System.Windows.Shapes.Rectangle();
        private double selRectWidth = 16;
        public string id = "";
        public bool writeLabel = true;
        /// <summary>
        /// Load-arrow shapes. drawArrow regenerates them, and draw swaps them on the canvas.
        /// </summary>
        public System.Collections.Generic.List<System.Windows.Shapes.Shape> arrowsList = new System.Collections.Generic.List<System.Windows.Shapes.Shape>();
        public bool drawHinge = false;
        public nodeType type;
        /// <summary>
        /// View (canvas pixel) position of the node centre.
        /// </summary>
        public double xV, yV;
        /// <summary>
        /// Real (model) position. Conversion: xR = (xV - x0V) / scaleF + x0R and yR = -(yV - y0V) /
        /// scaleF + y0R, because canvas y points down.
        /// </summary>
        public double xR, yR;
        public bool isHover;
        private MainWindow main;

        //Variabili ausiliarie  
        private double x0R, y0R;
        private double x0V, y0V;
        private double scaleF;
        
        //ELEMENT 
        public double fx, fy, Mz;
        private bool selected;

        /// <summary>
        /// Takes a view position and derives the real one. Example: with x=150, OxV=100, OxR=0 and
        /// scale=50, xR = 1; with y=50, OyV=100 and OyR=0, yR = 1 because y is flipped. Shapes are
        /// prepared here, but nothing is added to a canvas until draw runs.
        /// </summary>
        public visualNode(double x, double y, double OxV, double OyV, double OxR, double OyR, double scale, MainWindow m, nodeType t, string idStr = "")
        {
            id = idStr;
            selRect.Stroke = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.Transparent);
            selRect.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.Transparent);
            selRect.StrokeThickness = 1;
            System.Windows.Controls.Panel.SetZIndex(selRect, 150);
            selRect.MouseDown += new System.Windows.Input.MouseButtonEventHandler(onClick);
            selRect.MouseEnter += new System.Windows.Input.MouseEventHandler(mouseEnter);
            selRect.MouseLeave += new System.Windows.Input.MouseEventHandler(mouseLeave);
            System.Windows.Controls.Panel.SetZIndex(n1, 110);
                x0V = OxV;
                y0V = OyV;
                x0R = OxR;
                y0R = OyR;
                scaleF = scale;
                xV = x;
                yV = y;
                xR = (xV - x0V) / scaleF + OxR;
                yR = -(yV - y0V) / scaleF + y0R;
                main = m;  
            type = t;
            setNodeCoords();
            setSelRect();
        }

        /// <summary>
        /// Sets the real position and derives the view one, the inverse of the constructor.
        /// Example: with xR=1, x0R=0, scale=50 and x0V=100, xV = 150. The shapes are not moved, so
        /// draw must be called afterwards.
        /// </summary>
        public void changeCoords(double x, double y) {
            xR = x;
            yR = y;

            xV = (xR - x0R) * scaleF + x0V;
            yV = y0V - (yR - y0R) * scaleF;
        }

        /// <summary>
        /// Replaces the origins and the scale, keeps the real position and recomputes the view
        /// position, then repositions the ellipse and the hit square. Arrows and the label follow
        /// only on the next draw.
        /// </summary>
        public void changeRef(double OxV, double OyV, double OxR, double OyR, double scale)
        {
            x0R = OxR;
            y0R = OyR;
            x0V = OxV;
            y0V = OyV;
            scaleF = scale;

            xV = (xR - x0R) * scaleF + x0V;
            yV = y0V - (yR - y0R) * scaleF;

            setNodeCoords();
            setSelRect();
        }

        /// <summary>
        /// Picks the stroke colour: white normally, orange when selected. It then rebuilds the
        /// support shapes for the current type at the current view position. Old support shapes are
        /// removed from main.canvas1 here, but new ones are only collected in vincLines; draw puts
        /// them on the canvas.
        /// </summary>
        private void setStyleByType() {
            System.Windows.Media.SolidColorBrush stroke = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.White);

            if (isSelected)
                stroke.Color = System.Windows.Media.Colors.Orange;

            n1.Stroke = stroke;

             // Removal must come before Clear, or the old shapes would stay on the canvas with no
             // reference left to remove them.
             foreach (System.Windows.Shapes.Shape s in vincLines)
                if (main.canvas1.Children.IndexOf(s) > -1)
                    main.canvas1.Children.Remove(s);
             vincLines.Clear();
            
            switch (type)
            {
                case nodeType.none:

                    // A plain node is a filled dot of radius 2.
                    radius = 2;
                    n1.Fill = stroke;
                    n1.StrokeThickness = 1;

                    break;
                case nodeType.hinge:

                    // A hinge is a larger, dark-filled circle.
                    radius = 5;
                    n1.StrokeThickness = 2;
                    n1.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromRgb(51, 51, 51));

                    break;
                case nodeType.extRollerX:

                    radius = 1;
                    n1.StrokeThickness = 2;
                    n1.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromRgb(51, 51, 51));

                    System.Windows.Shapes.Line l1 = new System.Windows.Shapes.Line();
                    System.Windows.Shapes.Line l2 = new System.Windows.Shapes.Line();
                    System.Windows.Shapes.Line l3 = new System.Windows.Shapes.Line();
                    l1.Stroke = l2.Stroke = l3.Stroke = stroke;
                    l1.StrokeThickness = l2.StrokeThickness = l3.StrokeThickness = 1;
                    // Triangle below the node with its apex on the node. Each side drops at 60°
                    // from horizontal, so the base is 20 px wide and 10·tan(60°) ≈ 17.32 px below
                    // the node (canvas y grows down). l3 closes the base.
                    l1.X1 = xV; l1.Y1 = yV; l1.X2 = xV - 10; l1.Y2 = yV + 10 * Math.Tan(Math.PI / 3);
                    l2.X1 = xV; l2.Y1 = yV; l2.X2 = xV + 10; l2.Y2 = yV + 10 * Math.Tan(Math.PI / 3);
                    l3.X1 = l1.X2;
                    l3.Y1 = l1.Y2;
                    l3.X2 = l2.X2;
                    l3.Y2 = l2.Y2;

                    vincLines.Add(l1);
                    vincLines.Add(l2);
                    vincLines.Add(l3);

                    // Roller wheels are 8-px circles placed by their top-left corner through
                    // Margin, like the main ellipse. Their tops sit on the triangle base, e1
                    // starting at xV-10 and e2 at xV+2, so they hang just below the base with a
                    // 4-px gap between them.
                    System.Windows.Shapes.Ellipse e1 = new System.Windows.Shapes.Ellipse();
                    double x = xV - 10;
                    double y = yV + 10 * Math.Tan(Math.PI / 3);
                    e1.Margin = new System.Windows.Thickness(x, y, 0, 0);
                    e1.Width = 8;
                    e1.Height = 8;
                    e1.Stroke = stroke;
                    e1.StrokeThickness = 1;
                    vincLines.Add(e1);

                    System.Windows.Shapes.Ellipse e2 = new System.Windows.Shapes.Ellipse();
                    x = xV + 2; 
                    y = yV + 10 * Math.Tan(Math.PI / 3);
                    e2.Margin = new System.Windows.Thickness(x, y, 0, 0);
                    e2.Width = 8;
                    e2.Height = 8;
                    e2.Stroke = stroke;
                    e2.StrokeThickness = 1;
                    vincLines.Add(e2);

                    break;
                case nodeType.extHinge:

                    // extHinge uses the same triangle as extRollerX, without wheels.
                    radius = 1;
                    n1.StrokeThickness = 2;
                    n1.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromRgb(51, 51, 51));

                    System.Windows.Shapes.Line ll1 = new System.Windows.Shapes.Line();
                    System.Windows.Shapes.Line ll2 = new System.Windows.Shapes.Line();
                    System.Windows.Shapes.Line ll3 = new System.Windows.Shapes.Line();
                    ll1.Stroke = ll2.Stroke = ll3.Stroke = stroke;
                    ll1.StrokeThickness = ll2.StrokeThickness = ll3.StrokeThickness = 1;
                    ll1.X1 = xV; ll1.Y1 = yV; ll1.X2 = xV - 10; ll1.Y2 = yV + 10 * Math.Tan(Math.PI / 3);
                    ll2.X1 = xV; ll2.Y1 = yV; ll2.X2 = xV + 10; ll2.Y2 = yV + 10 * Math.Tan(Math.PI / 3);
                    ll3.X1 = ll1.X2;
                    ll3.Y1 = ll1.Y2;
                    ll3.X2 = ll2.X2;
                    ll3.Y2 = ll2.Y2;

                    vincLines.Add(ll1);
                    vincLines.Add(ll2);
                    vincLines.Add(ll3);
                    break;
                case nodeType.extRollerY:

                    radius = 1;
                    n1.StrokeThickness = 2;
                    n1.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromRgb(51, 51, 51));

                    System.Windows.Shapes.Line l11 = new System.Windows.Shapes.Line();
                    System.Windows.Shapes.Line l21 = new System.Windows.Shapes.Line();
                    System.Windows.Shapes.Line l31 = new System.Windows.Shapes.Line();
                    l11.Stroke = l21.Stroke = l31.Stroke = stroke;
                    l11.StrokeThickness = l21.StrokeThickness = l31.StrokeThickness = 1;
                    // Same triangle rotated to lie left of the node. The apex is on the node, and
                    // the vertical base is at xV-17.32, running from yV-10 to yV+10.
                    l11.X1 = xV; l11.Y1 = yV; l11.X2 = xV - 10 * Math.Tan(Math.PI / 3); l11.Y2 = yV - 10;
                    l21.X1 = xV; l21.Y1 = yV; l21.X2 = xV - 10 * Math.Tan(Math.PI / 3); l21.Y2 = yV + 10;
                    l31.X1 = l11.X2;
                    l31.Y1 = l11.Y2;
                    l31.X2 = l21.X2;
                    l31.Y2 = l21.Y2;

                    vincLines.Add(l11);
                    vincLines.Add(l21);
                    vincLines.Add(l31);

                    System.Windows.Shapes.Ellipse e11 = new System.Windows.Shapes.Ellipse();
                    // Wheels sit left of the vertical base: 9 px back leaves a 1-px gap for an
                    // 8-px circle. The tops are at yV-10 and yV+2.
                    x = xV - 10 * Math.Tan(Math.PI / 3) - 9; y = yV - 10;
                    e11.Margin = new System.Windows.Thickness(x, y, 0, 0);
                    e11.Width = 8;
                    e11.Height = 8;
                    e11.Stroke = stroke;
                    e11.StrokeThickness = 1;
                    vincLines.Add(e11);

                    System.Windows.Shapes.Ellipse e21 = new System.Windows.Shapes.Ellipse();
                    x = xV - 10 * Math.Tan(Math.PI / 3) - 9; y = yV + 2;
                    e21.Margin = new System.Windows.Thickness(x, y, 0, 0);
                    e21.Width = 8;
                    e21.Height = 8;
                    e21.Stroke = stroke;
                    e21.StrokeThickness = 1;
                    vincLines.Add(e21);

                    break;
                case nodeType.extJoint:

                    radius = 2;
                    n1.Fill = stroke;
                    n1.StrokeThickness = 1;

                    // extJoint adds a 5-px thick horizontal bar 28 px long, centred on the node.
                    System.Windows.Shapes.Line line = new System.Windows.Shapes.Line();
                    line.StrokeThickness = 5;
                    line.Stroke = stroke;
                    line.X1 = xV - 14;
                    line.Y1 = yV;
                    line.X2 = xV + 14;
                    line.Y2 = yV;

                    vincLines.Add(line);
                    break;
                default:
                break;
            }

            // Applied after the switch, so it overrides the radius and fill of any type while
            // keeping that type's support shapes.
            if (drawHinge)
            {
                radius = 6;
                n1.StrokeThickness = 2;
                n1.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromRgb(51, 51, 51));
            }
        }

        /// <summary>
        /// Style first, so that radius is current. The margin puts the ellipse's top-left corner
        /// one radius up and left of the centre, so it stays centred.
        /// </summary>
        private void setNodeCoords()
        {
            setStyleByType();
            n1.Margin = new System.Windows.Thickness(xV - radius, yV - radius, 0, 0);
            n1.Width = 2*radius; n1.Height = 2*radius;
        }

        /// <summary>
        /// Centres the hit square on the view position, through Canvas attached properties rather
        /// than Margin.
        /// </summary>
        private void setSelRect()
        {
            System.Windows.Controls.Canvas.SetLeft(selRect, xV - selRectWidth / 2);
            System.Windows.Controls.Canvas.SetTop(selRect, yV - selRectWidth / 2);
            selRect.Width = selRectWidth; selRect.Height = selRectWidth;
        }

        /// <summary>
        /// Adds a head whose tip is on the node and a 30-px shaft whose tail is opposite the
        /// pointing direction. Example: angle=-π/2 gives a tail at (x-30, y) and head points at
        /// (x-8.66, y±5), so the arrow points right. angle=0 gives a tail at (x, y-30), so it
        /// points down.
        /// </summary>
        private void addArrow(
            System.Collections.Generic.List<System.Windows.Shapes.Shape> list,
            double x, double y, double angle) 
        {
            System.Windows.Shapes.Polygon arrow = new System.Windows.Shapes.Polygon();
            System.Windows.Point p1 = new System.Windows.Point(x, y);
            System.Windows.Point p2 = new System.Windows.Point(x + 10 * Math.Sin(angle - Math.PI / 6), y - 10 * Math.Cos(angle - Math.PI / 6));
            System.Windows.Point p3 = new System.Windows.Point(x + 10 * Math.Cos(angle - Math.PI / 3), y + 10 * Math.Sin(angle - Math.PI / 3));
            arrow.Points.Add(p1);
            arrow.Points.Add(p2);
            arrow.Points.Add(p3);
            arrow.Stroke = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.Yellow);
            list.Add(arrow);

            System.Windows.Shapes.Line l = new System.Windows.Shapes.Line();
            l.Stroke = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.Yellow);
            l.StrokeThickness = 1;
            l.X1 = x;
            l.Y1 = y;
            l.X2 = x - 30 * Math.Cos(angle + Math.PI / 2);
            l.Y2 = y - 30 * Math.Sin(angle + Math.PI / 2);
            list.Add(l);

        }

        /// <summary>
        /// Moment symbol: an arc of radius 20 that starts 20 px above the node, with a head at its
        /// end. Negative direction ends at (x-20, y) going clockwise, and positive ends at (x+20,
        /// y) going counterclockwise. Both heads point upward. Zero adds nothing.
        /// </summary>
        public void addCurveArrow(System.Collections.Generic.List<System.Windows.Shapes.Shape> list, double x, double y, int direction) {
            if (direction < 0) {

                System.Windows.Shapes.Path p = new System.Windows.Shapes.Path();
                System.Windows.Media.PathGeometry pg = new System.Windows.Media.PathGeometry();
                System.Windows.Media.PathFigure pf = new System.Windows.Media.PathFigure();
                pf.StartPoint = new System.Windows.Point(x, y - 20);
                // Size 20×20 makes the arc circular, so the rotation angle argument does not
                // change its shape.
                System.Windows.Media.ArcSegment ars = new System.Windows.Media.ArcSegment(new System.Windows.Point(x - 20, y), new System.Windows.Size(20, 20), 270, true, System.Windows.Media.SweepDirection.Clockwise, true);
                pf.Segments.Add(ars);
                pg.Figures.Add(pf);

                p.Data = pg;
                p.Stroke = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.Yellow);

                list.Add(p);

                System.Windows.Shapes.Polygon arrow = new System.Windows.Shapes.Polygon();
                System.Windows.Point p1 = new System.Windows.Point(x - 20, y - 10);
                System.Windows.Point p2 = new System.Windows.Point(x - 25, y);
                System.Windows.Point p3 = new System.Windows.Point(x - 15, y);
                arrow.Points.Add(p1);
                arrow.Points.Add(p2);
                arrow.Points.Add(p3);
                arrow.Stroke = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.Yellow);
                list.Add(arrow);
            }
            if (direction > 0)
            {

                System.Windows.Shapes.Path p = new System.Windows.Shapes.Path();
                System.Windows.Media.PathGeometry pg = new System.Windows.Media.PathGeometry();
                System.Windows.Media.PathFigure pf = new System.Windows.Media.PathFigure();
                pf.StartPoint = new System.Windows.Point(x, y - 20);
                System.Windows.Media.ArcSegment ars = new System.Windows.Media.ArcSegment(new System.Windows.Point(x + 20, y), new System.Windows.Size(20, 20), 275, true, System.Windows.Media.SweepDirection.Counterclockwise, true);
                pf.Segments.Add(ars);
                pg.Figures.Add(pf);

                p.Data = pg;
                p.Stroke = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.Yellow);

                list.Add(p);

                System.Windows.Shapes.Polygon arrow = new System.Windows.Shapes.Polygon();
                System.Windows.Point p1 = new System.Windows.Point(x + 15, y);
                System.Windows.Point p2 = new System.Windows.Point(x + 25, y);
                System.Windows.Point p3 = new System.Windows.Point(x + 20, y - 10);
                arrow.Points.Add(p1);
                arrow.Points.Add(p2);
                arrow.Points.Add(p3);
                arrow.Stroke = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.Yellow);
                list.Add(arrow);
            }
        }

        /// <summary>
        /// Hover only sets the flag and redraws on main.canvas1.
        /// </summary>
        private void mouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            isHover = true;
            this.draw(main.canvas1);
        }

        private void mouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            isHover = false;
            this.draw(main.canvas1);
        }

        /// <summary>
        /// Only the sign of each load matters; magnitude is ignored and zero draws nothing.
        /// Example: fx=-3 gives angle π/2, tail at x+30, arrow pointing left. fy&gt;0 gives angle
        /// π, tail below, arrow pointing up on screen, matching the upward real y axis. The list is
        /// cleared without touching the canvas, so callers must remove the old shapes first, as
        /// draw does.
        /// </summary>
        public void drawArrow() {
            arrowsList.Clear();

            if (fx > 0)
                addArrow(arrowsList, xV, yV, -Math.PI / 2);
            else if (fx < 0)
                addArrow(arrowsList, xV, yV, Math.PI / 2);
            if (fy > 0)
                addArrow(arrowsList, xV, yV, Math.PI);
            else if (fy < 0)
                addArrow(arrowsList, xV, yV, 0);

            if (Mz > 0)
                addCurveArrow(arrowsList, xV, yV, 1);
            else if (Mz < 0)
                addCurveArrow(arrowsList, xV, yV, -1);
        }

        /// <summary>
        /// Toggles selection. On select, it looks the node up by reference in nodeLoadBox; if
        /// absent, the index stays -1, which clears that box's selection. It also selects the node
        /// in nodeList. Deselecting clears nodeLoadBox only. The redraw turns the stroke orange or
        /// white.
        /// </summary>
        public void onClick(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            if (!isSelected)
            {
                isSelected = true;
                int i = -1;
                foreach (visualNode n in main.nodeLoadBox.Items)
                {
                    if (n == this)
                        i = main.nodeLoadBox.Items.IndexOf(n);
                }
                main.nodeLoadBox.SelectedIndex = i;
                main.nodeList.SelectedItem = this;
            }
            else
            {
                isSelected = false;
                main.nodeLoadBox.SelectedIndex = -1;
            }

            draw(main.canvas1);
        }

        /// <summary>
        /// Raises PropertyChanged on every set, even when the value is unchanged.
        /// </summary>
        public bool isSelected
        {
            get { return selected; }
            set
            {
                selected = value;
                this.NotifyPropertyChanged("isSelected");
            }
        }

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Load setters raise the change and then redraw on main.canvas1, so arrows follow the new
        /// sign at once.
        /// </summary>
        public double FX {
            get { return fx; }
            set
            {
                fx = value;
                this.NotifyPropertyChanged("FX");
                this.draw(main.canvas1);
            }
        }

        public double FY
        {
            get { return fy; }
            set
            {
                fy = value;
                this.NotifyPropertyChanged("FY");
                this.draw(main.canvas1);
            }
        }

        public double MZ
        {
            get { return Mz; }
            set
            {
                Mz = value;
                this.NotifyPropertyChanged("MZ");
                this.draw(main.canvas1);
            }
        }

        /// <summary>
        /// Changing ID does not redraw; the label shows the new value on the next draw.
        /// </summary>
        public string ID { get { return id; } set { id = value; this.NotifyPropertyChanged("ID"); } }

        /// <summary>
        /// Copies nothing and checks only for no subscribers before raising the event.
        /// </summary>
        private void NotifyPropertyChanged(string prop)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(prop));
            }
        }

        /// <summary>
        /// Removes every shape of this node from the given canvas. The hit square is removed only
        /// when the ellipse is present, since draw adds the two together. The lists are kept, so a
        /// later draw recreates everything.
        /// </summary>
        public void delete(System.Windows.Controls.Canvas c)
        {
           
            foreach (System.Windows.Shapes.Shape s in vincLines)
                if (c.Children.IndexOf(s) > -1)
                    c.Children.Remove(s);

            foreach( System.Windows.Shapes.Shape s in arrowsList)
                if (c.Children.IndexOf(s) > -1)
                    c.Children.Remove(s);

            if (c.Children.IndexOf(n1) > -1)
            {
                c.Children.Remove(n1);
                c.Children.Remove(selRect);
            }

            c.Children.Remove(lblName);
        }

        /// <summary>
        /// Order matters: positions and style are rebuilt first so that arrows, label and supports
        /// use the current view position. Each shape is removed before it is added again, because a
        /// WPF element can be the child of only one panel, and adding it twice throws.
        /// </summary>
        public void draw(System.Windows.Controls.Canvas c)
        {
            setNodeCoords();
            setSelRect();

            setStyleByType();

            c.Children.Remove(lblName);

            if (writeLabel)
            {
                // The label keeps only the digits of id. Example: "N12" shows as "12", and an id
                // with no digits shows empty text.
                lblName.Content = System.Text.RegularExpressions.Regex.Replace(id, @"\D", "");
                lblName.Margin = new System.Windows.Thickness(xV, yV, 0, 0);
                lblName.Foreground = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.White);
                c.Children.Add(lblName);
            }

            // Old arrows must leave the canvas before drawArrow clears the list, or they would be
            // left behind.
            foreach (System.Windows.Shapes.Shape p in arrowsList)
                c.Children.Remove(p);
            
            drawArrow();
            foreach (System.Windows.Shapes.Shape p in arrowsList)
                c.Children.Add(p);

            foreach (System.Windows.Shapes.Shape s in vincLines)
                if (c.Children.IndexOf(s) > -1)
                    c.Children.Remove(s);

            // The ellipse and hit square are added once and then only moved, so their mouse
            // handlers and z-order persist.
            if (c.Children.IndexOf(n1) == -1)
            {
                c.Children.Add(n1);
                c.Children.Add(selRect);
            }


            foreach (System.Windows.Shapes.Shape s in vincLines)
                c.Children.Add(s);

        }

        /// <summary>
        /// Compares real positions, not view positions. The nodes count as equal when they are less
        /// than 0.01 real units apart. Example: (0,0) and (0.006,0.007) are about 0.0092 apart, so
        /// they are equal.
        /// </summary>
        public static bool isEqual(visualNode n1, visualNode n2) {
            double distanza = Math.Sqrt(Math.Pow(n1.xR - n2.xR, 2) + Math.Pow(n1.yR - n2.yR, 2));
            if (distanza < 0.01) 
                return true;
            return false;
        }

        /// <summary>
        /// Shifts the view origin by delta pixels and the real origin by delta/scaleF; y is
        /// subtracted because the axes are flipped. Tracing changeRef, xV becomes (xR - x0R -
        /// dx/s)·s + x0V + dx, which equals the old xV. The pixel position therefore stays the
        /// same, and what changes is the real point that the view origin maps to.
        /// </summary>
        public void moveVOrigin(double deltaX, double deltaY) {
            
        
            x0V += deltaX;
            y0V += deltaY;
            x0R += deltaX / scaleF;
            y0R -= deltaY / scaleF;
            this.changeRef(x0V, y0V, x0R, y0R, scaleF);

        }

    }
}
