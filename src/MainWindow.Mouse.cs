/*
 * Handles the mouse on the drawing canvas of a beam-and-node editor. A right-button drag pans the
 * view and the wheel zooms. Left clicks select nodes, start or apply a selection box, or start and
 * finish a new beam. The handlers share window state (isDrawing, canDraw, isSelecting, the
 * tempBeam preview, the selR cursor square and selectionBox), so the position mouseMove leaves in
 * selR is what the next mouseDown reads. Drawing takes two clicks: the first, with canDraw already
 * set, anchors tempBeam, and the second commits a visualBeam, splitting beams and reusing nodes at
 * matching endpoints. Box selection is also two clicks: one starts the box, mouseMove sizes it,
 * and the next applies it.
 */
namespace Ever {
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using System.Windows.Media;
    using System.Windows.Media.Animation;
    using System.Windows.Shapes;
    using System.Windows.Threading;
    
    
    public partial class MainWindow : System.Windows.Window, System.ComponentModel.INotifyPropertyChanged {

        /// <summary>
        /// Takes one of three paths: right button stores the pan anchor; left button with no beam
        /// in progress does node selection, box selection or starts a beam; left button while
        /// isDrawing commits tempBeam as a real beam. The Shift indicator and display parameters
        /// are refreshed on every path.
        /// </summary>
        private void mouseDown(object sender, MouseEventArgs e) {
            if ((e.RightButton == MouseButtonState.Pressed)) {
                // Pan anchor in canvas pixels; mouseMove pans by the difference from it and then
                // moves it, so each move pans only by its own step.
                this.oldXpan = e.GetPosition(this.canvas1).X;
                this.oldYpan = e.GetPosition(this.canvas1).Y;
                Mouse.OverrideCursor = Cursors.ScrollAll;
            }
            else {
                Mouse.OverrideCursor = Cursors.Arrow;
                // Not in the middle of a beam, so this click is a selection click or the first
                // click of a new beam.
                if ((this.isDrawing == false)) {
                    bool nodeClicked = false;
                    bool noBeamHovered = true;
                    // While any beam is hovered, node selection is left untouched.
                    foreach (visualBeam beam in vBeams) {
                        if (beam.isHover) {
                            noBeamHovered = false;
                            break;
                        }

                    }
                    bool noNodeHovered = true;
                    if (noBeamHovered) {
                        // Every node that is not hovered loses its selection, and hovered nodes
                        // keep theirs. Each node is redrawn so the change shows at once.
                        foreach (visualNode node in vNodes) {
                            if (node.isHover) {
                                noNodeHovered = false;
                            } else {
                                node.isSelected = false;
                            }
                            node.draw(this.canvas1);
                        }
                        if (!noNodeHovered) {
                            setOverlayWindowsPosition();
                            nodeClicked = true;
                        }
                        else {
                            // Clicking empty space with no beam or node hovered clears the node
                            // load box.
                            nodeLoadBox.SelectedIndex = -1;
                        }
                    }
                    // border2 is shown only if some node is still selected. This check runs even
                    // when a beam was hovered.
                    border2.Visibility = System.Windows.Visibility.Collapsed;                    
                    foreach (visualNode node in vNodes) {
                        if (node.isSelected) {
                            border2.Visibility = System.Windows.Visibility.Visible;
                            break;
                        }
                    }
                    // All three flags false means idle, so a click on empty space starts a box.
                    // Otherwise this is either the click that ends a box or a click in draw mode.
                    if (!isSelecting &
                        !canDraw &
                        !isDrawing) {
                        // A box starts only when neither a beam nor a node is under the cursor;
                        // startX/startY become the fixed corner that mouseMove sizes from.
                        if (!nodeClicked) {
                            bool nothingHovered = true;
                            foreach (visualBeam beam in vBeams) {
                                if (beam.isHover) {
                                    nothingHovered = false;
                                    break;
                                }

                            }
                            if (nothingHovered) {
                                foreach (visualNode node in vNodes) {
                                    if (node.isHover) {
                                        nothingHovered = false;
                                        break;
                                    }
                                }
                                if (nothingHovered) {
                                    this.isSelecting = true;
                                    this.startX = e.GetPosition(this.canvas1).X;
                                    this.startY = e.GetPosition(this.canvas1).Y;
                                    this.selectionBox.Margin = new Thickness(e.GetPosition(this.canvas1).X, e.GetPosition(this.canvas1).Y, 0, 0);
                                }
                            }
                        }
                    } else {
                        // Second click of a box selection. The selection is applied before
                        // drawSelectionBox removes the box, because setBoxSelection returns at
                        // once when the box is not on the canvas.
                        this.isSelecting = false;
                        // mouseMove clears the dash array when the drag goes rightward. A null
                        // array means only beams fully inside are picked; a dashed box also picks
                        // beams crossing a side. Holding either Shift deselects instead.
                        if ((selectionBox.StrokeDashArray == null)){
                            if (Keyboard.IsKeyDown(Key.LeftShift) |
                                Keyboard.IsKeyDown(Key.RightShift)) {
                                this.DEselectSelectedBeams();
                            } else {
                                this.selectSelectedBeams();
                            }
                        }
                        else {
                            if (Keyboard.IsKeyDown(Key.LeftShift)
                                | Keyboard.IsKeyDown(Key.RightShift)) {
                                this.DEselectCuttedAndSelectedBeams();
                            }
                            else {
                                selectCuttedAndSelectedBeams();
                            }
                        }
                        
                        this.drawSelectionBox();
                    }
                    // Any exception from removing the preview is swallowed, so the rest of the
                    // click still runs.
                    try {
                        this.tempBeam.delete(this.canvas1);
                    }
                    catch (Exception) {
                    }
                    if (this.canDraw) {
                        // The +10 undoes the −10 mouseMove uses to centre the 20-pixel selR on the
                        // snapped point. The beam therefore starts exactly where the cursor square
                        // sits.
                        tempBeam.setStartPoint(selR.Margin.Left+10, selR.Margin.Top+10,
                            x0, y0, x0T, y0T, scale);
                        this.tempBeam.isVisible = true;
                        this.isDrawing = true;
                    }
                }
                else {
                    // Second drawing click: leave draw mode and commit the preview.
                    this.isDrawing = false;
                    this.canDraw = false;
                    this.tempBeam.isVisible = false;
                    double xT2 = e.GetPosition(this.canvas1).X;
                    double yT2 = e.GetPosition(this.canvas1).Y;
                    draw();
                    foreach (visualBeam beam in vBeams) {
                        //snap del punto alle linee guida
                        int snap = 10;
                        if (xT2 > beam.x1V - snap & xT2 < beam.x1V + snap) {
                            xT2 = beam.x1V;
                        } else if (xT2 > beam.x2V - snap & xT2 < beam.x2V + snap) {
                            xT2 = beam.x2V;
                        }
                        if (yT2 > beam.y1V - snap & yT2 < beam.y1V + snap) {
                            yT2 = beam.y1V;
                        } else if (yT2 > beam.y2V - snap & yT2 < beam.y2V + snap) {
                            yT2 = beam.y2V;
                        }
                    }
                    // The end point is the centre of selR, that is, the position left by the last
                    // mouseMove after grid, endpoint, guide and along-beam snapping.
                    tempBeam.setEndPoint(selR.Margin.Left + 10, selR.Margin.Top + 10 , x0, y0, x0T, y0T, scale);
                    //append beam to group
                    if ((this.tempBeam.x1V != this.tempBeam.x2V |
                        this.tempBeam.y1V != this.tempBeam.y2V)) {
                        // Zero-length beams are dropped. The name is the localized "Beam" resource
                        // plus the next count, so with 3 beams the new one is number 4.
                        visualBeam vB = new visualBeam(this.tempBeam.x1V, this.tempBeam.y1V, x0, y0, x0T, y0T, scale, this, (string)Application.Current.FindResource("Beam") + " " + (vBeams.Count + 1).ToString());
                        vB.setEndPoint(this.tempBeam.x2V, this.tempBeam.y2V, x0, y0, x0T, y0T, scale);
                        // Provisional node names; if a node is actually added below, its ID is
                        // renumbered from the list length.
                        visualNode nodo1 = new visualNode(this.tempBeam.x1V, this.tempBeam.y1V, x0, y0, x0T, y0T, scale, this, nodeType.none, (string)Application.Current.FindResource("Node") + " " + (vNodes.Count + 1).ToString());
                        visualNode nodo2 = new visualNode(this.tempBeam.x2V, this.tempBeam.y2V, x0, y0, x0T, y0T, scale, this, nodeType.none, (string)Application.Current.FindResource("Node") + " " + (vNodes.Count + 2).ToString());                
                        // Existing beams whose interior the new start and end points fall on;
                        // these get split at that point.
                        visualBeam beamTaglia1 = null;
                        visualBeam beamTaglia2 = null;
                        // taglia le aste esistenti alle quali il nodo appartiene
                        foreach (visualBeam beam in vBeams) {
                            // For a non-vertical beam, the line is y = m·x + q, and an endpoint
                            // lies on it when the residual rounds to zero at 5 decimals. Example:
                            // beam (0,0)-(10,20) gives m = 2 and q = 0, so point (5,10) gives
                            // 5·2+0−10 = 0 and is on the line.
                            if (beam.x1V - beam.x2V != 0) {
                                double coefficiente = (beam.y1V - beam.y2V) / (beam.x1V - beam.x2V);
                                double q = beam.y1V - coefficiente * beam.x1V;
                                if ((Math.Round((this.tempBeam.x1V * coefficiente + q) - (this.tempBeam.y1V), 5) == 0)) {
                                    // Interior test: x strictly between x1V and x2V, or y strictly
                                    // between y2V and y1V. A point equal to an endpoint never
                                    // qualifies. If several beams match, the last one in vBeams
                                    // wins.
                                    if ((((tempBeam.x1V > beam.x1V) & (tempBeam.x1V < beam.x2V)) | ((tempBeam.y1V < beam.y1V) & (tempBeam.y1V > beam.y2V)))) {
                                        beamTaglia1 = beam;
                                    }
                                }

                                if ((Math.Round((this.tempBeam.x2V * coefficiente + q) - (this.tempBeam.y2V), 5) == 0)) {
                                    if (((this.tempBeam.x2V > beam.x1V & this.tempBeam.x2V < beam.x2V) |
                                        (this.tempBeam.y2V < beam.y1V & this.tempBeam.y2V > beam.y2V))) {
                                        beamTaglia2 = beam;
                                    }
                                }
                            } else {
                                // Vertical beam: the slope is undefined, so the point is on the
                                // line when its x equals the beam's x to 5 decimals.
                                if ((Math.Round((this.tempBeam.x1V - beam.x1V), 5) == 0)) {
                                    if ((((tempBeam.x1V > beam.x1V) & (tempBeam.x1V < beam.x2V)) | ((tempBeam.y1V < beam.y1V) & (tempBeam.y1V > beam.y2V)))) {
                                        beamTaglia1 = beam;
                                    }
                                }
                                if ((Math.Round((this.tempBeam.x2V - beam.x1V), 5) == 0)) {
                                    if (((this.tempBeam.x2V > beam.x1V & this.tempBeam.x2V < beam.x2V) |
                                        (this.tempBeam.y2V > beam.y2V & this.tempBeam.y2V < beam.y1V))) {
                                        beamTaglia2 = beam;
                                    }
                                }
                            }

                        }
                        // Unnamed temporary nodes used only to compare positions against existing
                        // nodes.
                        visualNode nodo1T = new visualNode(this.tempBeam.x1V, this.tempBeam.y1V, x0, y0, x0T, y0T, scale, this, nodeType.none, "");
                        visualNode nodo2T = new visualNode(this.tempBeam.x2V, this.tempBeam.y2V, x0, y0, x0T, y0T, scale, this, nodeType.none, "");
                        bool firstNodeIsNew = true;
                        bool lastNodeIsNew = true;
                        // If a node already sits at an endpoint, that point is already a joint and
                        // the beam under it is not split.
                        foreach (visualNode node in vNodes) {
                            if (visualNode.isEqual(node, nodo1T)) {
                                firstNodeIsNew = false;
                            }
                            if (visualNode.isEqual(node, nodo2T)) {
                                lastNodeIsNew = false;
                            }
                        }
                        // Splitting runs before the lookup below, so the lookup sees vNodes as it
                        // stands after any split.
                        if ((beamTaglia1 != null & firstNodeIsNew)) {
                            beamTaglia1.splitVisualBeam(this.tempBeam.x1V, this.tempBeam.y1V);
                        }
                        if ((beamTaglia2 != null & lastNodeIsNew)) {
                            beamTaglia2.splitVisualBeam(this.tempBeam.x2V, this.tempBeam.y2V);
                        }
                        // Index of an existing node equal to each provisional end node, or −1 if
                        // none matches. The last match wins.
                        int n1 = -1;
                        int n2 = -1;
                        foreach (visualNode node in vNodes) {
                            if (visualNode.isEqual(node, nodo1)) {
                                n1 = vNodes.IndexOf(node);
                            }
                            if (visualNode.isEqual(node, nodo2)) {
                                n2 = vNodes.IndexOf(node);
                            }
                        }
                        // New node: it is appended and named by the new list length, so going from
                        // 4 to 5 nodes gives number 5.
                        if (n1 == -1) {
                            vB.nodo1 = nodo1;                            
                            vNodes.Add(nodo1);
                            nodo1.ID = (string)Application.Current.FindResource("Node") + " " + vNodes.Count.ToString();
                        } else {
                            // Existing node: the beam attaches to it and copies its view and real
                            // coordinates, so the beam's end matches the node exactly.
                            vB.nodo1 = vNodes.ElementAt(n1);
                            vB.x1V = vNodes.ElementAt(n1).xV;
                            vB.y1V = vNodes.ElementAt(n1).yV;
                            vB.x1R = vNodes.ElementAt(n1).xR;
                            vB.y1R = vNodes.ElementAt(n1).yR;
                        }
                        if (n2 == -1) {
                            vB.nodo2 = nodo2;
                            vNodes.Add(nodo2);
                            nodo2.ID = (string)Application.Current.FindResource("Node") + " " + vNodes.Count.ToString();
                        } else {
                            vB.nodo2 = vNodes.ElementAt(n2);
                            vB.x2V = vNodes.ElementAt(n2).xV;
                            vB.y2V = vNodes.ElementAt(n2).yV;
                            vB.x2R = vNodes.ElementAt(n2).xR;
                            vB.y2R = vNodes.ElementAt(n2).yR;
                        }
                        // Nodes are ordered before the beam is added, then lists, hinges and the
                        // canvas are refreshed to include it.
                        vB.orderNodes();
                        vBeams.Add(vB);
                        tempText.Visibility = System.Windows.Visibility.Hidden;
                        tempBeam.isVisible = false;
                        tempBeam.delete(this.canvas1);
                        this.updateNodeMatLists();
                        setDisplayModeHinges();
                        draw();
                    }
                }
            }
            // While Shift is held, a short white minus sign sits at the lower right of the cursor
            // square to show deselect mode. The IndexOf check keeps it from being added to the
            // canvas twice.
            if (Keyboard.IsKeyDown(Key.LeftShift) |
                Keyboard.IsKeyDown(Key.RightShift)) {
                minusSign.X1 = selR.Margin.Left + selR.Width + 2;
                minusSign.Y1 = minusSign.Y2 =selR.Margin.Top + selR.Height + 2;
                minusSign.X2 = selR.Margin.Left + selR.Width + 10;
                minusSign.Stroke = new SolidColorBrush(Colors.White);
                minusSign.StrokeThickness = 2;
                if (this.canvas1.Children.IndexOf(minusSign) == -1) {
                    this.canvas1.Children.Add(minusSign);
                }
            }
            else {
                this.canvas1.Children.Remove(minusSign);
            }
            setDisplayParameters();
        }

        /// <summary>
        /// Adds the beam to selectionWrapper and refreshes the fast beam box. setBoxSelection calls
        /// this once per beam it picks.
        /// </summary>
        public void addBeamToSelection(visualBeam b) {
            this.selectionWrapper.addBeam(b);
            setFastBeamBox();
        }

        /// <summary>
        /// Mirror of addBeamToSelection for removal.
        /// </summary>
        public void removeBeamFromSelection(visualBeam b) {
            this.selectionWrapper.removeBeam(b);
            setFastBeamBox();
        }

        /// <summary>
        /// Keeps the box's presence on the canvas in line with isSelecting. Adding an element that
        /// is already a child of the canvas would throw, so the box is added only when absent.
        /// </summary>
        private void drawSelectionBox() {
            if (isSelecting) {
                if ((this.canvas1.Children.IndexOf(this.selectionBox) < 0)) {
                    this.canvas1.Children.Add(this.selectionBox);
                }
            }
            else {
                this.canvas1.Children.Remove(this.selectionBox);
            }
        }

        /// <summary>
        /// The four wrappers map window or crossing mode (cutted) and select or deselect onto
        /// setBoxSelection.
        /// </summary>
        private void selectSelectedBeams() {
            this.setBoxSelection(false, true);
        }

        private void DEselectSelectedBeams() {
            this.setBoxSelection(false, false);
        }

        private void selectCuttedAndSelectedBeams() {
            this.setBoxSelection(true, true);
        }

        private void DEselectCuttedAndSelectedBeams() {
            this.setBoxSelection(true, false);
        }

        // seleziona (o deseleziona) le aste interne al riquadro e, se cutted, anche quelle che ne tagliano un lato
        private void setBoxSelection(bool cutted, bool select) {
            // No box on the canvas means no drag happened, so there is nothing to apply.
            if (this.canvas1.Children.IndexOf(this.selectionBox) < 0) {
                return;
            }
            // Box bounds in canvas pixels. Example: margin (100,50) with size 200×100 gives left
            // 100, right 300, top 50, bottom 150. A beam from (120,60) to (280,140) is inside.
            double left = this.selectionBox.Margin.Left;
            double top = this.selectionBox.Margin.Top;
            double right = left + this.selectionBox.Width;
            double bottom = top + this.selectionBox.Height;
            foreach (visualBeam beam in vBeams) {
                // Inclusive on all four sides, and both endpoints must pass.
                bool inside = beam.x1V >= left & beam.x1V <= right & beam.y1V >= top & beam.y1V <= bottom &
                    beam.x2V >= left & beam.x2V <= right & beam.y2V >= top & beam.y2V <= bottom;
                if (inside || (cutted && (beam.cutsHorizontalSide(left, right, top) || beam.cutsHorizontalSide(left, right, bottom) ||
                    beam.cutsVerticalSide(top, bottom, left) || beam.cutsVerticalSide(top, bottom, right)))) {
                    beam.isSelected = select;
                    if (select) {
                        this.addBeamToSelection(beam);
                        // Each picked beam becomes the list box's selected item in turn, so the
                        // last one picked stays selected there.
                        this.listBox1.SelectedItem = beam;
                    } else {
                        this.removeBeamFromSelection(beam);
                    }
                }
            }
            // One redraw after all beams are updated.
            this.draw();
        }

        /// <summary>
        /// Right-drag pans. Otherwise it sizes the selection box, snaps the cursor point, moves
        /// selR and its crosshair, and updates the beam preview, its length label and the
        /// coordinate readout.
        /// </summary>
        private void mouseMove(object sender, MouseEventArgs e) {
            double xT = e.GetPosition(this.canvas1).X;
            double yT = e.GetPosition(this.canvas1).Y;
            if ((e.RightButton == MouseButtonState.Pressed)) {
                // Pans by the step since the last event, then moves the anchor. Example: anchor x
                // 100 and cursor 120 gives pan(−20); the grid is redrawn for the new offset.
                this.pan((this.oldXpan - xT), (this.oldYpan - yT));
                this.oldXpan = xT;
                this.oldYpan = yT;
                this.setGriglia(this.passoGriglia);
            }
            else {
                // The box always runs from its fixed corner to the cursor, with Margin as the
                // top-left and non-negative sizes. Example: start (200,150) and cursor (120,180)
                // give margin (120,150), width 80 and height 30. A leftward drag makes it dashed
                // green (crossing mode); a rightward drag makes it solid blue (window mode).
                if (this.isSelecting) {
                    if ((xT < this.startX)) {
                        if ((yT < this.startY)) {
                            this.selectionBox.Margin = new Thickness(xT, yT, 0, 0);
                            this.selectionBox.Width = (this.startX - xT);
                            this.selectionBox.Height = (this.startY - yT);
                        }
                        else {
                            this.selectionBox.Margin = new Thickness(xT, this.startY, 0, 0);
                            this.selectionBox.Width = (this.startX - xT);
                            this.selectionBox.Height = (yT - this.startY);
                        }
                        DoubleCollection doubleCollection = new DoubleCollection();
                        doubleCollection.Add(2);
                        doubleCollection.Add(4);
                        selectionBox.StrokeDashArray = doubleCollection;
                        this.selectionBox.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(80, 0, 200, 50));
                    }
                    else {
                        this.selectionBox.StrokeDashArray = null;
                        if ((yT < this.startY)) {
                            this.selectionBox.Margin = new Thickness(this.startX, yT, 0, 0);
                            this.selectionBox.Width = (xT - this.startX);
                            this.selectionBox.Height = (this.startY - yT);
                        }
                        else {
                            this.selectionBox.Margin = new Thickness(this.startX, this.startY, 0, 0);
                            this.selectionBox.Width = (xT - this.startX);
                            this.selectionBox.Height = (yT - this.startY);
                        }

                        this.selectionBox.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(80, 0, 112, 187));
                    }
                    this.drawSelectionBox();
                }
                // Outside the plain arrow state the system pointer is hidden, and selR with its
                // crosshair serves as the pointer.
                if (this.Cursor != Cursors.Arrow) {
                    Mouse.OverrideCursor = Cursors.None;
                }
                double xT2 = 0;
                double yT2 = 0;
                // Start of the preview, used for the Shift constraint. If reading it throws, the
                // values stay 0.
                try { xT2 = this.tempBeam.x1V; yT2 = this.tempBeam.y1V; } catch (Exception) { }
                // Left Shift while drawing locks the beam horizontal or vertical along the larger
                // offset from the start. Example: offsets 50 and 20 keep the start's y, giving a
                // horizontal beam.
                if (Keyboard.IsKeyDown(Key.LeftShift) & isDrawing) {
                    if (Math.Abs(xT - xT2) >= Math.Abs(yT - yT2)) {
                        yT = yT2;
                    }
                    else {
                        xT = xT2;
                    }
                }
                //put the rectangle point in the middle of the diagonal
                this.selR.Margin = new Thickness((xT - 10), (yT - 10), this.selR.Margin.Right, this.selR.Margin.Bottom);

                //cattura su punto temporaneo Tem
                try { this.tempBeam.x2V = xT; this.tempBeam.y2V = yT; } catch (Exception) { }

                // snap to grid
                if (this.canDraw & snapToGrid.IsChecked == true) {
                    // Grid snap. The grid origin in pixels is (x0 − x0T·scale, y0 + y0T·scale) and
                    // its step is passoGriglia·scale. Example: step 50, origin 100 and xT 170 give
                    // i = 1 and a remainder of 20 ≤ 25, so xT becomes 150; xT 180 has a remainder
                    // of 30, so it becomes 200.
                    double passatot2 = passoGriglia * scale;
                    double i = Math.Floor((xT - (x0 - x0T * scale)) / passatot2);
                    double k = Math.Floor((yT - (y0 + y0T * scale)) / passatot2);
                    if ((xT - i * passatot2 - (x0 - x0T * scale)) <= (passatot2 / 2)) { xT = (x0 - x0T * scale) + i * passatot2; } else { xT = (x0 - x0T * scale) + (i + 1) * passatot2; }
                    if ((yT - k * passatot2 - (y0 + y0T * scale)) <= (passatot2 / 2)) { yT = (y0 + y0T * scale) + k * passatot2; } else { yT = (y0 + y0T * scale) + (k + 1) * passatot2; }
                }
                // A red cursor square signals draw mode.
                if (this.canDraw) {
                    selR.Stroke = new SolidColorBrush(Colors.Red);
                } else {
                    selR.Stroke = new SolidColorBrush(Colors.White);
                }
                bool noVerticalGuide = true;
                bool noHorizontalGuide = true;

                // Within 10 pixels on both axes of any beam endpoint, the point jumps onto that
                // endpoint. Later beams in the list override earlier ones.
                foreach (visualBeam beam in this.vBeams) {
                    //snap del punto alle linee guida
                    int snap = 10;
                    if (xT > beam.x1V - snap & xT < beam.x1V + snap &
                        yT > beam.y1V - snap & yT < beam.y1V + snap) {
                        xT = beam.x1V;
                        yT = beam.y1V;
                    }
                    else if (xT > beam.x2V - snap & xT < beam.x2V + snap &
                        yT > beam.y2V - snap & yT < beam.y2V + snap) {
                        xT = beam.x2V;
                        yT = beam.y2V;
                    }
                }
                // Projection guides in draw mode: x and y snap separately to any endpoint
                // coordinate within 10 pixels, and xLine/yLine run from that endpoint to the
                // point.
                if (proiettaCheck.IsChecked == true & this.canDraw) {
                    foreach (visualBeam beam in this.vBeams) {
                        //snap del punto alle linee guida
                        int snap = 10;

                        if (xT > beam.x1V - snap & xT < beam.x1V + snap) {
                            xT = beam.x1V;
                            xLine.X1 = beam.x1V;
                            xLine.Y1 = beam.y1V;
                            xLine.X2 = xT;
                            xLine.Y2 = yT;
                            noVerticalGuide = false;
                        }
                        else if (xT > beam.x2V - snap & xT < beam.x2V + snap) {
                            xT = beam.x2V;
                            xLine.X1 = beam.x2V;
                            xLine.Y1 = beam.y2V;
                            xLine.X2 = xT;
                            xLine.Y2 = yT;
                            noVerticalGuide = false;
                        }
                        if (yT > beam.y1V - snap & yT < beam.y1V + snap) {
                            yT = beam.y1V;
                            yLine.X1 = beam.x1V;
                            yLine.Y1 = beam.y1V;
                            yLine.X2 = xT;
                            yLine.Y2 = yT;
                            noHorizontalGuide = false;
                        }
                        else if (yT > beam.y2V - snap & yT < beam.y2V + snap) {
                            yT = beam.y2V;
                            yLine.X1 = beam.x2V;
                            yLine.Y1 = beam.y2V;
                            yLine.X2 = xT;
                            yLine.Y2 = yT;
                            noHorizontalGuide = false;
                        }
                    }
                }
                // An unused guide collapses to a zero-length line at the origin instead of being
                // removed.
                if (noVerticalGuide) {
                    xLine.X1 = 0;
                    xLine.Y1 = 0;
                    xLine.X2 = 0;
                    xLine.Y2 = 0;
                }
                if (noHorizontalGuide) {
                    yLine.X1 = 0;
                    yLine.Y1 = 0;
                    yLine.X2 = 0;
                    yLine.Y2 = 0;
                }
                // Centres the 20-pixel square on the snapped point; the +10 reads elsewhere
                // recover this point.
                selR.Margin = new Thickness(xT - 10, yT - 10, this.selR.Margin.Right, this.selR.Margin.Bottom);

                // For a hovered beam in draw mode, snapRectAlongLine gets the raw mouse position
                // and has the last say on where selR sits.
                if (this.canDraw) {
                    foreach (visualBeam beam in vBeams) {
                        if (beam.isHover) {
                            beam.snapRectAlongLine(this.selR, e.GetPosition(this.canvas1).X, e.GetPosition(this.canvas1).Y);
                        }
                    }
                }
                //draw line
                if (this.isDrawing) {
                    // The preview end follows the centre of selR.
                    Mouse.OverrideCursor = Cursors.None;
                    this.tempBeam.setEndPoint(this.selR.Margin.Left + 10, this.selR.Margin.Top + 10, x0, y0, x0T, y0T, scale);
                    // Beam angle converted from radians to degrees and shifted by 180 for the
                    // label rotation.
                    double Ua = this.tempBeam.getAngle() * (180 / Math.PI) - 180;
                    tempText.Visibility = Visibility.Visible;
                    tempText.RenderTransformOrigin = new Point(.5, 0);
                    // The label sits 60 pixels past the end along the beam direction and is
                    // centred on that point. The angle is negated because canvas y grows downward.
                    tempText.Margin = new Thickness(this.tempBeam.x2V + 60 * Math.Cos(-this.tempBeam.getAngle())
                                                    - tempText.ActualWidth / 2,
                                                    this.tempBeam.y2V - 60 * Math.Sin(-this.tempBeam.getAngle()),
                                                    tempMeasure.Margin.Right,
                                                    tempMeasure.Margin.Bottom);
                    // Real length rounded to 3 decimals.
                    tempText.Text = Math.Round(this.tempBeam.getRealLenght(), 3).ToString();
                    // Keeps the text from reading upside down. Example: Ua −150 gives 210, which
                    // is in range, so Ua becomes −330, the same as 30; Ua −60 gives 300 and is
                    // left unchanged.
                    if (((Ua + 360) > 90) & ((Ua + 360) < 270)) {
                        Ua -= 180;
                    }
                    tempText.RenderTransform = new RotateTransform(Ua);
                    this.draw();
                }
                // Inverse of the view transform, in metres. Example: x0 100, scale 50, x0T 0 and a
                // centre at x 200 give 2m. Y is negated because screen y grows downward.
                xLabel.Content = Math.Round((((this.selR.Margin.Left + 10) - x0) / this.scale) + x0T,2).ToString() + "m";
                yLabel.Content = Math.Round((-((this.selR.Margin.Top + 10) - y0) / this.scale) + y0T,2).ToString() + "m";
            }
            // The point marker and two crosshair lines run through the centre of selR and extend
            // 30 pixels beyond it. Floor plus 0.5 puts one-pixel lines on pixel centres so they
            // draw sharp.
            this.point.Margin = new Thickness(this.selR.Margin.Left + 9, this.selR.Margin.Top + 9, 0, 0);
            double margine = 30;
            this.l1.X1 = Math.Floor(this.selR.Margin.Left - margine) + .5;
            this.l1.Y1 = Math.Floor(this.selR.Margin.Top + this.selR.Height / 2) + .5;
            this.l1.X2 = Math.Floor(this.selR.Margin.Left + this.selR.Width + margine) + .5;
            this.l1.Y2 = Math.Floor(this.selR.Margin.Top + this.selR.Height / 2) + .5;
            this.l2.X1 = Math.Floor(this.selR.Margin.Left + this.selR.Width / 2) + .5;
            this.l2.Y1 = Math.Floor(this.selR.Margin.Top - margine) + .5;
            this.l2.X2 = Math.Floor(this.selR.Margin.Left + this.selR.Width / 2) + .5;
            this.l2.Y2 = Math.Floor(this.selR.Margin.Top + this.selR.Height + margine) + .5;
            // Same Shift indicator as in mouseDown, so it follows the cursor and appears or
            // disappears as Shift changes.
            if (Keyboard.IsKeyDown(Key.LeftShift) |
                Keyboard.IsKeyDown(Key.RightShift)) {
                minusSign.X1 = selR.Margin.Left + selR.Width + 2;
                minusSign.Y1 = minusSign.Y2 = selR.Margin.Top + selR.Height + 2;
                minusSign.X2 = selR.Margin.Left + selR.Width + 10;
                minusSign.Stroke = new SolidColorBrush(Colors.White);
                minusSign.StrokeThickness = 2;
                if (this.canvas1.Children.IndexOf(minusSign) == -1) {
                    this.canvas1.Children.Add(minusSign);
                }
            }
            else {
                this.canvas1.Children.Remove(minusSign);
            }
        }

        /// <summary>
        /// Zooms about the cursor. It first moves the origin by the cursor's offset from (x0,y0),
        /// then scales by Delta·0.01: one 120-step notch gives ×1.2 in or ÷1.2 out. Zooming in is
        /// applied only while the result stays under 1000, and zooming out only while it stays
        /// above 10. Example: 50 goes to 60 in, or to about 41.7 out.
        /// </summary>
        private void mouseWheel(object sender, MouseWheelEventArgs e) {
            this.moveOrigin((e.GetPosition(this.canvas1).X - this.x0), (e.GetPosition(this.canvas1).Y - this.y0));
            // Guide lines are cleared because their pixel positions would be stale after
            // rescaling.
            this.xLine.X1 = this.xLine.X2 = 0;
            this.xLine.Y1 = this.xLine.Y2 = 0;
            this.yLine.X1 = this.yLine.X2 = 0;
            this.yLine.Y1 = this.yLine.Y2 = 0;
            if ((e.Delta > 0)) {
                if (scale * (Convert.ToSingle(e.Delta * 0.01)) < 1000) {
                    this.scale = (this.scale * Convert.ToSingle(e.Delta * 0.01));
                }
            }
            else if (scale / Math.Abs(Convert.ToSingle(e.Delta * 0.01)) > 10) {
                this.scale = (this.scale / Math.Abs(Convert.ToSingle(e.Delta * 0.01)));
            }
            // Every beam, every node and the preview are re-projected with the new origin and
            // scale; the slider, grid and canvas are then synced to it.
            foreach (visualBeam beam in this.vBeams) {
                beam.changeRef(x0, y0, x0T, y0T, scale);
            }
            foreach (visualNode node in this.vNodes) {
                node.changeRef(x0, y0, x0T, y0T, scale);
            }
            this.tempBeam.changeRef(x0, y0, x0T, y0T, scale);
            this.slider1.Value = scale;
            this.setGriglia(this.passoGriglia);
            this.draw();
            
        }
    }
}
