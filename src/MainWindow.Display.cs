/*
 * Draws the structural model on canvas1 and keeps the side-panel controls in step with what is
 * selected. The elements are a background grid, beams, nodes, a temporary beam, the origin arrows
 * and, once a result is computed, a diagram. View state sits in shared fields: x0/y0 place the
 * origin on screen in pixels, x0T/y0T hold an offset in model units, and scale turns model units
 * into pixels. moveOrigin, pan and the zoom slider change this state and pass it to every visual
 * beam and node, and most paths end in draw, which re-adds the overlays so they stay on top. The
 * selection handlers show or hide buttons and write edits back to selectionWrapper or to the
 * selected node.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;

namespace Ever {

    public partial class MainWindow : Window, System.ComponentModel.INotifyPropertyChanged {

        /// <summary>
        /// Rebuilds the background grid with one line every passo model units. The lines start from
        /// the screen position of the model origin, x0 - x0T*scale across and y0 + y0T*scale down,
        /// and spread out until they leave the canvas.
        /// </summary>
        private void setGriglia(double passo) {
            double originX = x0;
            double originY = y0;
            // Turns the spacing into pixels; for example, passo 1 at scale 50 gives a 50-pixel
            // gap.
            passo *= scale;
            // Drops the previous grid's shapes from the canvas before the list is cleared and
            // refilled.
            foreach (Line line in griglia) {
                canvas1.Children.Remove(line);
            }
            griglia.Clear();
            double width = canvas1.ActualWidth;
            double height = canvas1.ActualHeight;

            Func<double, double, double, double, int, Line> makeLine = (x1, y1, x2, y2, index) => {
                Line line = new Line();
                line.X1 = x1;
                line.Y1 = y1;
                line.X2 = x2;
                line.Y2 = y2;
                // h counts outward from the origin line, and its count picks the colour. Every
                // 10th line, h = 0, 10, 20…, gets the brightest colour. The other multiples of 5,
                // such as h = 5 or 15, get the middle colour. All other lines get the dimmest one;
                // for example, h = 3 gives (39,45,56).
                if (index % 5 > 0) {
                    line.Stroke = new SolidColorBrush(Color.FromRgb(39, 45, 56));
                } else if (index % 10 == 0) {
                    line.Stroke = new SolidColorBrush(Color.FromRgb(51, 57, 73));
                } else {
                    line.Stroke = new SolidColorBrush(Color.FromRgb(44, 50, 63));
                }
                line.StrokeThickness = 1d;
                // Aliased edges together with the Ceiling(...) + 0.5 coordinates centre each
                // 1-pixel line on a pixel column or row, so it shows as one sharp pixel and not
                // two blurred ones.
                line.SetValue(RenderOptions.EdgeModeProperty, EdgeMode.Aliased);
                return line;
            };

            int h = 0;
            // Walks left from the origin line until x reaches 0. With the origin line at 130 px
            // and a 50 px step, this draws at 130, 80 and 30.
            for (double x = originX - x0T * scale; x > 0d; x -= passo) {
                griglia.Add(makeLine(Math.Ceiling(x) + 0.5, 0d, Math.Ceiling(x) + 0.5, Math.Ceiling(height) + 0.5, h));
                h++;
            }
            h = 0;
            // Walks right from the same starting line to the canvas width, with h restarting at 0
            // so the colour count begins at the origin line.
            for (double x = originX - x0T * scale; x < width; x += passo) {
                griglia.Add(makeLine(Math.Ceiling(x) + 0.5, 0d, Math.Ceiling(x) + 0.5, Math.Ceiling(height) + 0.5, h));
                h++;
            }
            h = 0;
            // Model y is added here, not subtracted, because screen y grows downward. This loop
            // draws downward, and the next one draws upward from the same starting row.
            for (double y = originY + y0T * scale; y < height; y += passo) {
                griglia.Add(makeLine(0d, Math.Ceiling(y) + 0.5, Math.Ceiling(width) + 0.5, Math.Ceiling(y) + 0.5, h));
                h++;
            }
            h = 0;
            for (double y = originY + y0T * scale; y > 0d; y -= passo) {
                griglia.Add(makeLine(0d, Math.Ceiling(y) + 0.5, Math.Ceiling(width) + 0.5, Math.Ceiling(y) + 0.5, h));
                h++;
            }

            // The Line objects are never put on the canvas themselves. They are painted into one
            // DrawingVisual, so the grid is a single element, and griglia keeps them only as data
            // for the next rebuild.
            DrawingVisual visual = new DrawingVisual();
            using (DrawingContext dc = visual.RenderOpen()) {
                foreach (Line line in griglia) {
                    dc.DrawLine(new Pen(line.Stroke, line.StrokeThickness), new Point(line.X1, line.Y1), new Point(line.X2, line.Y2));
                }
            }
            content.Clear();
            content.AddChildren(visual);
            // A ZIndex of -1 keeps the grid behind the model. Removing the element before adding
            // it stops content from appearing twice.
            Panel.SetZIndex(content, -1);
            canvas1.Children.Remove(content);
            canvas1.Children.Add(content);
        }

        /// <summary>
        /// Moves the screen origin by a pixel delta and changes x0T/y0T by the same amount in model
        /// units. The sign is flipped for y. Because of this, the grid start x0 - x0T*scale stays
        /// where it is. For example, with dXV = 100 and scale = 50, x0 grows by 100 and x0T by 2,
        /// which leaves x0 - x0T*50 unchanged. The delta uses the current scale, so callers must
        /// move the origin before they change scale.
        /// </summary>
        private void moveOrigin(double dXV, double dYV) {
            x0 += dXV;
            y0 += dYV;
            x0T += dXV / scale;
            y0T -= dYV / scale;
            foreach (visualBeam beam in vBeams) {
                beam.moveVOrigin(dXV, dYV);
            }
            foreach (visualNode node in vNodes) {
                node.moveVOrigin(dXV, dYV);
            }
            tempBeam.moveVOrigin(dXV, dYV);
            setOriginArrows();
        }

        /// <summary>
        /// Redraws in a fixed order: selection box, beams, hover markers, nodes, temporary beam,
        /// diagram, then origin arrows. Later items are added to the canvas after earlier ones.
        /// </summary>
        private void draw() {
            drawSelectionBox();
            bool anyHover = false;
            foreach (visualBeam beam in vBeams) {
                beam.draw(canvas1);
                if (beam.isHover) {
                    anyHover = true;
                }
            }
            // p1 and p2 are removed on every pass and added back only when drawing is on and at
            // least one beam is hovered, so each appears at most once.
            canvas1.Children.Remove(p1);
            canvas1.Children.Remove(p2);
            if (canDraw & anyHover) {
                canvas1.Children.Add(p1);
                canvas1.Children.Add(p2);
            }
            foreach (visualNode node in vNodes) {
                node.draw(canvas1);
            }
            // An exception from drawing the temporary beam is caught and ignored, so the diagram
            // and the origin arrows are still drawn.
            try {
                tempBeam.draw(canvas1);
            } catch (Exception) {
            }
            // Diagrams are drawn only for a computed result. Without one, the mode is reset to
            // None and any diagram left on the canvas is removed.
            if (isComputed) {
                switch (drawDiag) {
                    case drawDiagType.None:
                        canvas1.Children.Remove(diagram);
                        break;
                    case drawDiagType.AxialForce:
                        drawShear();
                        break;
                    case drawDiagType.Shear:
                        drawShear();
                        break;
                    case drawDiagType.Moment:
                        drawMoments();
                        break;
                    case drawDiagType.Deformation:
                        drawDeflections();
                        break;
                }
            } else {
                drawDiag = drawDiagType.None;
                if (canvas1.Children.IndexOf(diagram) > -1) {
                    canvas1.Children.Remove(diagram);
                }
            }
            // The arrows are added last so they come after every element added above.
            setOriginArrows();
            canvas1.Children.Remove(originArrows);
            canvas1.Children.Add(originArrows);
        }

        /// <summary>
        /// Shifts the screen origin by the drag amount; a positive x moves everything left. x0T and
        /// y0T stay the same. Beams, nodes and the temporary beam get the full reference through
        /// changeRef rather than a delta. The axis lines and the selection rectangle are moved by
        /// the same pixels so they stay aligned with the model.
        /// </summary>
        private void pan(double x, double y) {
            x0 -= x;
            y0 -= y;
            foreach (visualBeam beam in vBeams) {
                beam.changeRef(x0, y0, x0T, y0T, scale);
            }
            foreach (visualNode node in vNodes) {
                node.changeRef(x0, y0, x0T, y0T, scale);
            }
            tempBeam.changeRef(x0, y0, x0T, y0T, scale);
            xLine.X1 -= x;
            xLine.Y1 -= y;
            xLine.X2 -= x;
            xLine.Y2 -= y;
            yLine.X1 -= x;
            yLine.Y1 -= y;
            yLine.X2 -= x;
            yLine.Y2 -= y;
            // Only the left and top margins move, which shifts the rectangle without resizing it.
            selR.Margin = new Thickness(selR.Margin.Left - x, selR.Margin.Top - y, selR.Margin.Right, selR.Margin.Bottom);
            draw();
        }

        private void button4_Click(object sender, RoutedEventArgs e) {
        }

        private void button1_Click(object sender, RoutedEventArgs e) {
        }

        private void tempText_TextChanged(object sender, TextChangedEventArgs e) {
        }

        /// <summary>
        /// Marks the result as not computed, so setDisplayParameters hides the diagram controls and
        /// draw removes any diagram. It then turns drawing back on.
        /// </summary>
        private void button1_Click_1(object sender, RoutedEventArgs e) {
            isComputed = false;
            setDisplayParameters();
            canDraw = true;
            draw();
        }

        /// <summary>
        /// Sets which controls are shown or enabled, based on three things: whether a result
        /// exists, whether a node is selected, and whether selectionWrapper holds any beam.
        /// </summary>
        public void setDisplayParameters() {
            Visibility diagramButtons = isComputed ? Visibility.Visible : Visibility.Collapsed;
            button35.Visibility = diagramButtons;
            button36.Visibility = diagramButtons;
            button37.Visibility = diagramButtons;
            button38.Visibility = diagramButtons;
            slider2.Visibility = diagramButtons;

            // The node edit buttons appear only while nodeLoadBox has a selection.
            Visibility nodeButtons = nodeLoadBox.SelectedIndex < 0 ? Visibility.Collapsed : Visibility.Visible;
            button9.Visibility = nodeButtons;
            button10.Visibility = nodeButtons;
            button11.Visibility = nodeButtons;
            button12.Visibility = nodeButtons;
            button39.Visibility = nodeButtons;
            button40.Visibility = nodeButtons;
            button41.Visibility = nodeButtons;

            // When this branch runs, button31 and button30 are only ever shown, depending on their
            // own lists; they are hidden only in the else branch.
            if (selectionWrapper.Count > 0) {
                if (secListBox.SelectedIndex > -1) {
                    button31.Visibility = Visibility.Visible;
                }
                if (listBox2.SelectedIndex > -1) {
                    button30.Visibility = Visibility.Visible;
                }
                button22.Visibility = Visibility.Visible;
                button23.Visibility = Visibility.Visible;
                button32.Visibility = Visibility.Visible;
                button33.Visibility = Visibility.Visible;
                // button2 is shown only when a load pattern is also selected, though it is enabled
                // whenever beams are selected.
                button2.Visibility = patternLoadBox.SelectedIndex > -1 ? Visibility.Visible : Visibility.Collapsed;
                loadPanel.Visibility = Visibility.Visible;
                border1.Visibility = Visibility.Visible;
                setOverlayWindowsPosition();
                eraseButton.Visibility = Visibility.Visible;
                loadBeamBox.IsEnabled = true;
                matBox.IsEnabled = true;
                secBox.IsEnabled = true;
                button2.IsEnabled = true;
                button5.IsEnabled = true;
            } else {
                button22.Visibility = Visibility.Collapsed;
                button23.Visibility = Visibility.Collapsed;
                button32.Visibility = Visibility.Collapsed;
                button33.Visibility = Visibility.Collapsed;
                button31.Visibility = Visibility.Collapsed;
                button30.Visibility = Visibility.Collapsed;
                button2.Visibility = Visibility.Collapsed;
                loadPanel.Visibility = Visibility.Collapsed;
                eraseButton.Visibility = Visibility.Collapsed;
                loadBeamBox.IsEnabled = false;
                matBox.IsEnabled = false;
                secBox.IsEnabled = false;
                button2.IsEnabled = false;
                button5.IsEnabled = false;
                lenghtLabel.Content = "";
                // Hidden keeps border1's layout space. setFastBeamBox, called at the end, then
                // sets border1 again from selectionWrapper.Count.
                border1.Visibility = Visibility.Hidden;
                setOverlayWindowsPosition();
            }
            setFastBeamBox();
        }

        /// <summary>
        /// Applies the same beam-panel toggles as setDisplayParameters, but based on listBox1's
        /// selection instead of selectionWrapper. button30 and button31 are left unchanged.
        /// </summary>
        private void listBox1_SelectionChanged(object sender, SelectionChangedEventArgs e) {
            enableDisableBeamLists();
            if (listBox1.SelectedIndex >= 0) {
                button22.Visibility = Visibility.Visible;
                button23.Visibility = Visibility.Visible;
                button32.Visibility = Visibility.Visible;
                button33.Visibility = Visibility.Visible;
                button2.Visibility = patternLoadBox.SelectedIndex > -1 ? Visibility.Visible : Visibility.Collapsed;
                loadPanel.Visibility = Visibility.Visible;
                border1.Visibility = Visibility.Visible;
                setOverlayWindowsPosition();
                eraseButton.Visibility = Visibility.Visible;
                loadBeamBox.IsEnabled = true;
                matBox.IsEnabled = true;
                secBox.IsEnabled = true;
                button2.IsEnabled = true;
                button5.IsEnabled = true;
                return;
            }
            button22.Visibility = Visibility.Collapsed;
            button23.Visibility = Visibility.Collapsed;
            button32.Visibility = Visibility.Collapsed;
            button33.Visibility = Visibility.Collapsed;
            button2.Visibility = Visibility.Collapsed;
            loadPanel.Visibility = Visibility.Collapsed;
            eraseButton.Visibility = Visibility.Collapsed;
            loadBeamBox.IsEnabled = false;
            matBox.IsEnabled = false;
            secBox.IsEnabled = false;
            button2.IsEnabled = false;
            button5.IsEnabled = false;
            lenghtLabel.Content = "";
            border1.Visibility = Visibility.Hidden;
            setOverlayWindowsPosition();
        }

        /// <summary>
        /// Shows the selection's length and puts matBox and secBox on the selection's material and
        /// section. Items are matched by object identity, not by equal values. If the value is not
        /// null but no item matches, the current selection stays as it is. If the same object is
        /// listed twice, the last match wins.
        /// </summary>
        public void setFastBeamBox() {
            border1.Visibility = selectionWrapper.Count == 0 ? Visibility.Collapsed : Visibility.Visible;
            lenghtLabel.Content = selectionWrapper.Length;
            StructureSolver.Material material = selectionWrapper.Material;
            StructureSolver.SectionProperties section = selectionWrapper.Section;
            if (material != null) {
                foreach (StructureSolver.Material item in matBox.Items) {
                    if (ReferenceEquals(item, material)) {
                        matBox.SelectedIndex = matBox.Items.IndexOf(item);
                    }
                }
            } else {
                // Setting -1 raises matBox_SelectionChanged, and that handler ignores -1, so
                // clearing the box does not write null back into selectionWrapper.
                matBox.SelectedIndex = -1;
            }
            if (section != null) {
                foreach (StructureSolver.SectionProperties item in secBox.Items) {
                    if (ReferenceEquals(item, section)) {
                        secBox.SelectedIndex = secBox.Items.IndexOf(item);
                    }
                }
            } else {
                secBox.SelectedIndex = -1;
            }
        }

        public void enableDisableBeamLists() {
            bool enabled = listBox1.SelectedIndex > -1;
            matBox.IsEnabled = enabled;
            secBox.IsEnabled = enabled;
        }

        /// <summary>
        /// Rebuilds the load combo with one item per load. The item shows the load's name, and its
        /// Tag holds the LoadWrapper itself.
        /// </summary>
        private void updateLoadList() {
            loadBeamBox.Items.Clear();
            foreach (LoadWrapper load in loads) {
                ComboBoxItem item = new ComboBoxItem();
                item.Content = load.name;
                item.Tag = load;
                loadBeamBox.Items.Add(item);
            }
        }

        /// <summary>
        /// Zooms around the canvas centre. The origin first moves to the centre at the old scale,
        /// then the axis lines collapse to a point and the new scale is applied. Finally the new
        /// reference goes to every element, and the grid is rebuilt at the new pixel spacing.
        /// Example: on an 800-pixel-wide canvas with x0 = 300, the origin moves by 100 pixels to
        /// 400.
        /// </summary>
        private void slider1_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e) {
            moveOrigin(canvas1.ActualWidth / 2d - x0, canvas1.ActualHeight / 2d - y0);
            xLine.X1 = xLine.X2 = 0d;
            xLine.Y1 = xLine.Y2 = 0d;
            yLine.X1 = yLine.X2 = 0d;
            yLine.Y1 = yLine.Y2 = 0d;
            scale = slider1.Value;
            foreach (visualBeam beam in vBeams) {
                beam.changeRef(x0, y0, x0T, y0T, scale);
            }
            foreach (visualNode node in vNodes) {
                node.changeRef(x0, y0, x0T, y0T, scale);
            }
            tempBeam.changeRef(x0, y0, x0T, y0T, scale);
            setGriglia(passoGriglia);
            draw();
        }

        private void secList_SelectionChanged(object sender, SelectionChangedEventArgs e) {
        }

        /// <summary>
        /// Writes the picked material to every beam in the selection wrapper. Index -1, which comes
        /// from setFastBeamBox clearing the box, is ignored.
        /// </summary>
        private void matBox_SelectionChanged(object sender, SelectionChangedEventArgs e) {
            if (matBox.SelectedIndex > -1) {
                selectionWrapper.Material = (StructureSolver.Material)matBox.SelectedItem;
            }
        }

        private void secBox_SelectionChanged(object sender, SelectionChangedEventArgs e) {
            if (secBox.SelectedIndex > -1) {
                selectionWrapper.Section = (StructureSolver.SectionProperties)secBox.SelectedItem;
            }
        }

        /// <summary>
        /// This handler reads nodeLoadBox, not listBox2. With a node picked, it shows the node
        /// buttons and sets the support type in vincBox. It marks that node as the only selected
        /// one and fills the coordinate boxes.
        /// </summary>
        private void listBox2_SelectionChanged(object sender, SelectionChangedEventArgs e) {
            if (nodeLoadBox.SelectedIndex > -1) {
                button9.Visibility = Visibility.Visible;
                button10.Visibility = Visibility.Visible;
                button11.Visibility = Visibility.Visible;
                button12.Visibility = Visibility.Visible;
                button39.Visibility = Visibility.Visible;
                button40.Visibility = Visibility.Visible;
                button41.Visibility = Visibility.Visible;
                ListBoxItem item = (ListBoxItem)nodeLoadBox.SelectedItem;
                visualNode selected = (visualNode)item.Tag;
                int type = (int)selected.type;
                // Node type values start at 1 while combo indexes start at 0, so type 1 maps to
                // index 0. comboBox2_SelectionChanged adds the 1 back.
                vincBox.SelectedIndex = type - 1;
                foreach (visualNode node in vNodes) {
                    node.isSelected = Equals(selected, node);
                }
                // startchanging stays set while the boxes are filled, so the TextChanged handlers
                // below do not treat this as a user edit and move the node. Values are rounded to
                // three places; for example, 2.34567 is shown as "2.346".
                startchanging = true;
                xTxt.Text = Math.Round(selected.xR, 3).ToString();
                yTxt.Text = Math.Round(selected.yR, 3).ToString();
                startchanging = false;
            } else {
                // These use Hidden, which keeps their layout space, while setDisplayParameters
                // collapses the same buttons.
                button9.Visibility = Visibility.Hidden;
                button10.Visibility = Visibility.Hidden;
                button11.Visibility = Visibility.Hidden;
                button12.Visibility = Visibility.Hidden;
                button39.Visibility = Visibility.Hidden;
                button40.Visibility = Visibility.Hidden;
                button41.Visibility = Visibility.Hidden;
            }
            nodeLoadBox.SelectedIndex = nodeLoadBox.SelectedIndex;
            draw();
        }

        private void comboBox2_SelectionChanged(object sender, SelectionChangedEventArgs e) {
            if (vincBox.SelectedIndex > -1 && nodeLoadBox.SelectedIndex > -1) {
                visualNode node = (visualNode)nodeLoadBox.SelectedItem;
                node.type = (nodeType)(vincBox.SelectedIndex + 1);
                draw();
            }
        }

        /// <summary>
        /// Moves the node, then moves the matching end of each beam that uses it. Nodes are
        /// compared with visualNode.isEqual, and nodo1 is checked first. Because of the else-if, a
        /// beam whose two ends both match moves only its first end.
        /// </summary>
        private void setVisualNodeCoord(visualNode n, double x, double y) {
            n.changeCoords(x, y);
            foreach (visualBeam beam in vBeams) {
                if (visualNode.isEqual(beam.nodo1, n)) {
                    beam.changeNode1(x, y);
                } else if (visualNode.isEqual(beam.nodo2, n)) {
                    beam.changeNode2(x, y);
                }
            }
            draw();
        }

        /// <summary>
        /// Acts only on typing in a focused box, while no programmatic fill is running and a node
        /// is selected. Both boxes must parse because both coordinates are applied together. The
        /// single &amp; runs both TryParse calls, and the text is then parsed again for the values
        /// passed on.
        /// </summary>
        private void xTxt_TextChanged(object sender, TextChangedEventArgs e) {
            if (xTxt.IsKeyboardFocused & !startchanging && nodeLoadBox.SelectedIndex > -1) {
                double parsed;
                visualNode node = (visualNode)nodeLoadBox.SelectedItem;
                if (double.TryParse(xTxt.Text, out parsed) & double.TryParse(yTxt.Text, out parsed)) {
                    setVisualNodeCoord(node, double.Parse(xTxt.Text), double.Parse(yTxt.Text));
                }
            }
        }

        /// <summary>
        /// Same as the x handler, but fires on edits to the y box.
        /// </summary>
        private void yTxt_TextChanged(object sender, TextChangedEventArgs e) {
            if (yTxt.IsKeyboardFocused & !startchanging && nodeLoadBox.SelectedIndex > -1) {
                double parsed;
                visualNode node = (visualNode)nodeLoadBox.SelectedItem;
                if (double.TryParse(xTxt.Text, out parsed) & double.TryParse(yTxt.Text, out parsed)) {
                    setVisualNodeCoord(node, double.Parse(xTxt.Text), double.Parse(yTxt.Text));
                }
            }
        }
    }
}
