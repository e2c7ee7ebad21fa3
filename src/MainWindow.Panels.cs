/*
 * These handlers edit the structural model held by the window and turn solver results into screen
 * data. The deformation and moment buttons sample `frame` at evenly spaced points along each beam
 * in `vBeams`. They fill `deflectionList` with the sampled rows and `tBdValues` with a few
 * labelled rows, and keep the largest magnitude in `maxDeflection`. `drawDeflections` then reads
 * these lists by the same beam index, so they must stay aligned with `vBeams`. The other handlers
 * set node restraint types, manage materials, sections and load patterns and assign them to beams,
 * change the grid step, and position overlay panels. Most model edits reset `isComputed` and then
 * call `setDisplayParameters` and/or `draw`.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Ever {
    public partial class MainWindow : System.Windows.Window {
        /// <summary>
        /// Builds one light-blue polyline and a set of value labels per beam, then rebuilds
        /// `diagram` from the polylines. Beam k in `vBeams` is paired with entry k of
        /// `deflectionList` and `tBdValues`. Each entry must have at least three columns, because
        /// columns 1 and 2 are read as two displacement components. It must also have at least one
        /// row, because the first polyline point is read unconditionally.
        /// </summary>
        private void drawDeflections() {
            // cancello disegni deformata precedenti
            foreach (System.Windows.Shapes.Polyline pl in this.deformedDrawings) {
                this.canvas1.Children.Remove(pl);
            }
            deformedDrawings.Clear();
            
            // `beamIndex` advances once per beam, at the end of the loop body, to keep the three
            // lists in step.
            int beamIndex = 0;
            // cancello le labels precedenti
            foreach (System.Windows.Controls.Label lb in valueLabels) {
                this.canvas1.Children.Remove(lb);
            }
            valueLabels.Clear();
            
            foreach (visualBeam vb in vBeams) {                
                int pts = deflectionList.ElementAt(beamIndex).GetLength(0);
                System.Windows.Media.PointCollection pc = new System.Windows.Media.PointCollection();
                System.Windows.Shapes.Polyline pl = new System.Windows.Shapes.Polyline();
                // The along-beam offset x is placed at (cos ang, -sin ang) from node 1; the minus
                // is there because canvas y grows downward. For example, if `getAngle()` returns
                // PI, then ang is 0 and the points run straight to the right of node 1.
                double ang = Math.PI-vb.getAngle();
                double xa = vb.nodo1.xV;
                double ya = vb.nodo1.yV;
                double zoom = 0;
                
                // Rounding to 8 decimals treats a near-zero peak as zero. This leaves zoom at 0,
                // so the curve lies on the undeformed axis instead of dividing by a tiny number.
                if (Math.Round(maxDeflection, 8) != 0)
                {
                // With this zoom, a displacement d is drawn as d*zoomCoeff/maxDeflection canvas
                // units, so the largest value across all beams always spans zoomCoeff. For
                // example, with maxDeflection 0.02 and zoomCoeff 40, a 0.01 displacement is drawn
                // 20 units long.
                zoom = zoomCoeff/(maxDeflection*this.scale);
                }
                
                for (int j = 0; j < pts; j++) {
                    
                    double x = deflectionList.ElementAt(beamIndex)[j, 0];
                    double wy = deflectionList.ElementAt(beamIndex)[j, 1];
                    double wx = deflectionList.ElementAt(beamIndex)[j, 2];
                    // The first component shifts the point horizontally and the second shifts it
                    // upward on screen. Both are applied in screen axes and are not rotated with
                    // the beam; only x follows the beam direction.
                    System.Windows.Point pt = new System.Windows.Point(wy * this.scale * zoom + (xa + x * this.scale * Math.Cos(ang)), ya - x * this.scale * Math.Sin(ang) - wx * this.scale * zoom);
                    pc.Add(pt);
                }
                pl.Points = pc;
                pl.Stroke = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.LightBlue);
                deformedDrawings.Add(pl);

                // Places one label per row of the beam's `tBdValues` entry, using the same point
                // mapping as the polyline, so each label sits at its point on the drawn curve.
                for (int j = 0; j < tBdValues.ElementAt(beamIndex).GetLength(0); j++) {
                    System.Windows.Controls.Label lb = new System.Windows.Controls.Label();
                    double xv = tBdValues.ElementAt(beamIndex)[j, 0];
                    double wyv = tBdValues.ElementAt(beamIndex)[j, 1];
                    double wxv = tBdValues.ElementAt(beamIndex)[j, 2];
                    double xc = wyv * this.scale * zoom + (xa + xv * this.scale * Math.Cos(ang));
                    double yc = ya - xv * this.scale * Math.Sin(ang) - wxv * this.scale * zoom;
                    // Rows whose computed position is NaN get no label; both checks are evaluated
                    // because `&` does not short-circuit.
                    if (!double.IsNaN(xc) & !double.IsNaN(yc)) {
                        // The label shows the vector length of the two components times 1000,
                        // rounded to 2 decimals. For example, 0.003 and 0.004 give 0.005, which is
                        // shown as "5mm".
                        lb.Content = (Math.Round(Math.Sqrt(wyv * wyv + wxv * wxv) * 1000, 2).ToString() + "mm");
                        lb.Margin = new System.Windows.Thickness(xc, yc, 0, 0);
                        lb.Foreground = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.LightBlue);
                        lb.FontSize = 10;
                        // The label is rotated by ang converted to degrees, so its text lines up
                        // with the beam axis.
                        lb.RenderTransform = new System.Windows.Media.RotateTransform(ang * 180 / Math.PI);
                        valueLabels.Add(lb);
                    }
                }
                ++beamIndex;
            }
            // `diagram` is removed from the canvas before it is cleared and refilled, and added
            // back at the end, so it appears in `Children` once. Adding a visual that is already a
            // child of a panel would throw.
            this.canvas1.Children.Remove(diagram);
            diagram.Clear();
            // Each polyline is copied into a `DrawingVisual` as an open path with the same pen.
            // The fill brush has alpha 0, so only the stroke is visible.
            foreach (System.Windows.Shapes.Polyline pl in deformedDrawings.OfType<System.Windows.Shapes.Polyline>()) {
                System.Windows.Media.DrawingVisual dv = new System.Windows.Media.DrawingVisual();
                using (System.Windows.Media.DrawingContext dc = dv.RenderOpen()) {
                    System.Windows.Point pt = pl.Points.ElementAt (0);
                    System.Collections.Generic.List<System.Windows.Media.LineSegment> lineSegList = new System.Collections.Generic.List<System.Windows.Media.LineSegment>();
                    for (int j = 1; j < pl.Points.Count; j++) {
                        lineSegList.Add(new System.Windows.Media.LineSegment(pl.Points.ElementAt(j), true));
                    }
                    System.Windows.Media.PathFigure pth = new System.Windows.Media.PathFigure(pt, lineSegList, false);
                    System.Windows.Media.PathGeometry pathGeo = new System.Windows.Media.PathGeometry(new System.Windows.Media.PathFigure[] { pth });
                    dc.DrawGeometry(new System.Windows.Media.SolidColorBrush (System.Windows.Media.Color.FromArgb (0, 0, 0, 0)), new System.Windows.Media.Pen(pl.Stroke, pl.StrokeThickness), pathGeo);
                    diagram.AddChildren(dv);
                }
            }
            this.canvas1.Children.Add(this.diagram);
        }
        
        /// <summary>
        /// Switches to the deformation diagram and recomputes all per-beam data from scratch. The
        /// lists and `maxDeflection` are cleared first, so values from an earlier run or from the
        /// moment diagram cannot leak in.
        /// </summary>
        private void button17_Click(object sender, System.Windows.RoutedEventArgs e) {
            drawDiag = drawDiagType.Deformation;
            this.deflectionList.Clear();
            this.maxDeflection = 0;
            this.tBdValues.Clear();
            for (int ix = 0; ix < vBeams.Count; ++ix) {
                double lunghezza = this.vBeams.ElementAt(ix).getRealLenght();
                // `rifUno` and `rifDue` hold (position, first component, second component) at the
                // two beam ends; they become the first two label rows.
                double[] rifUno = { 0,
                    frame.getBeamDeflection(ix, 0)[0],
                    frame.getBeamDeflection(ix, 0)[1]
                };
                double[] rifDue = { lunghezza,
                    frame.getBeamDeflection(ix, lunghezza)[0],
                    frame.getBeamDeflection(ix, lunghezza)[1]
                };
                double wo = Math.Sqrt(Math.Pow(frame.getBeamDeflection(ix, 0)[0], 2) + Math.Pow(frame.getBeamDeflection(ix, 0)[1], 2));
                double wl = Math.Sqrt(Math.Pow(frame.getBeamDeflection(ix, lunghezza)[0], 2) + Math.Pow(frame.getBeamDeflection(ix, lunghezza)[1], 2));
                double[] maxDeformedValue = new double[3];
                // The running peak starts at whichever end has the larger vector magnitude; on a
                // tie, the far end is chosen.
                if (wl < wo) {
                    maxDeformedValue[0] = 0;
                    maxDeformedValue[1] = rifUno[1];
                    maxDeformedValue[2] = rifUno[2];
                } else {
                    maxDeformedValue[0] = lunghezza;
                    maxDeformedValue[1] = rifDue[1];
                    maxDeformedValue[2] = rifDue[2];
                }
                // `punti` is the number of sampling intervals, roughly one per canvas unit of beam
                // length. For example, a length of 3 at scale 50 gives 150 intervals with passo
                // 0.02: rows 0 to 149 cover positions 0 to 2.98, and row 150 is set below to
                // exactly 3. If length*scale is below 1, `punti` is 0, the loop is skipped, and
                // the only row is the far end.
                int punti = (int)Math.Floor(this.vBeams.ElementAt(ix).getRealLenght() * this.scale);
                double passo = this.vBeams.ElementAt(ix).getRealLenght() / punti;
                double[,] valori = new double[punti + 1, 3];
                for (int i = 0; i < punti; ++i) {
                    valori[i, 0] = passo * i;
                    valori[i, 1] = frame.getBeamDeflection(ix, passo * i)[0];
                    valori[i, 2] = frame.getBeamDeflection(ix, passo * i)[1];
                    double valAbs = Math.Sqrt(Math.Pow(valori[i, 1], 2) + Math.Pow(valori[i, 2], 2));
                    // The peak point is replaced only by a strictly larger vector magnitude, so
                    // the first occurrence of the maximum is kept.
                    if (valAbs > Math.Sqrt(Math.Pow(maxDeformedValue[1], 2) + Math.Pow(maxDeformedValue[2], 2))) {
                        maxDeformedValue[0] = passo * i;
                        maxDeformedValue[1] = valori[i, 1];
                        maxDeformedValue[2] = valori[i, 2];
                    }
                    // `maxDeflection` tracks the largest single absolute component, not the vector
                    // magnitude, across every beam. This value sets the drawing zoom.
                    double val = Math.Max(Math.Abs(valori[i, 1]), Math.Abs(valori[i, 2]));
                    if (val > this.maxDeflection) this.maxDeflection = val;
                }
                // The last row is sampled at the exact length instead of passo*punti, which avoids
                // rounding short of the beam end.
                valori[punti, 0] = lunghezza;
                valori[punti, 1] = frame.getBeamDeflection( ix, lunghezza)[0];
                valori[punti, 2] = frame.getBeamDeflection(ix, lunghezza)[1];
                double valMax = Math.Max(Math.Abs(valori[punti, 1]), Math.Abs(valori[punti, 2]));
                if (valMax > this.maxDeflection) {
                    this.maxDeflection = valMax;
                }
                deflectionList.Add(valori);
                // Label rows are ordered start, end, largest-magnitude point, which is three rows
                // of three columns each.
                double[,] tempGr = {
                    {rifUno[0], rifUno[1], rifUno[2]},
                    {rifDue[0], rifDue[1], rifDue[2]},
                    {maxDeformedValue[0], maxDeformedValue[1], maxDeformedValue[2]}
                };
                tBdValues.Add(tempGr);
            }
            draw();
        }
        
        private void button3_Click(object sender, System.Windows.RoutedEventArgs e) {
        }
        
        /// <summary>
        /// Sets the restraint type of the node selected in `nodeLoadBox` and redraws; nothing
        /// happens when no node is selected. The three handlers below follow the same pattern with
        /// other restraint types. Each one casts the selected item to `visualNode`, so that list
        /// must hold `visualNode` items.
        /// </summary>
        private void button9_Click(object sender, System.Windows.RoutedEventArgs e) {
            if (this.nodeLoadBox.SelectedIndex > -1) {
                visualNode vn = (visualNode)this.nodeLoadBox.SelectedItem;
                vn.type = nodeType.extJoint;
                draw();
            }

        }
        
        private void button12_Click(object sender, System.Windows.RoutedEventArgs e) {
            if (this.nodeLoadBox.SelectedIndex > -1) {
                visualNode vn = (visualNode)this.nodeLoadBox.SelectedItem;
                vn.type = nodeType.extRollerY;
                draw();
            }
        }
        
        private void button10_Click(object sender, System.Windows.RoutedEventArgs e) {
            if (this.nodeLoadBox.SelectedIndex > -1) {
                visualNode vn = (visualNode)this.nodeLoadBox.SelectedItem;
                vn.type = nodeType.extRollerX;
                draw();
            }
        }
        
        private void button11_Click(object sender, System.Windows.RoutedEventArgs e) {
            if (this.nodeLoadBox.SelectedIndex > -1) {
                visualNode vn = (visualNode)this.nodeLoadBox.SelectedItem;
                vn.type = nodeType.extHinge;
                draw();
            }
        }
        
        /// <summary>
        /// Anchors `border1` and `border2` 6 units above the bottom of the canvas, each according
        /// to its own frame's height. This reads `canvas1.ActualHeight`, so it only gives correct
        /// positions after layout, which is why it runs on resize.
        /// </summary>
        private void setOverlayWindowsPosition() {
            this.border1.Margin = this.border2.Margin = new System.Windows.Thickness (10, 0, 0, 10);
            Canvas.SetTop(this.border1, this.canvas1.ActualHeight - this.frame1.Height - 6);
            Canvas.SetTop(this.border2, this.canvas1.ActualHeight - this.frame2.Height - 6);
            // When `border1` is hidden or collapsed, `border2` moves into its slot at the left
            // edge; otherwise `border2` is offset 195 units to sit beside it.
            if (this.border1.Visibility == System.Windows.Visibility.Hidden | this.border1.Visibility == System.Windows.Visibility.Collapsed) {
                this.border2.Margin = new System.Windows.Thickness (10, 0, 0, 10);
            } else {
                this.border2.Margin = new System.Windows.Thickness (195, 0, 0, 10);
            }
        }
        
        /// <summary>
        /// Redraws the grid with the current step and repositions the overlays whenever the window
        /// size changes.
        /// </summary>
        private void Window_SizeChanged(object sender, System.Windows.SizeChangedEventArgs e) {
            setGriglia(this.passoGriglia);
            setOverlayWindowsPosition();
        }
        
        private void button5_Click(object sender, System.Windows.RoutedEventArgs e) {
        }
        
        /// <summary>
        /// Removes the load selected in `listBox3` from the beam selected in `listBox1`, and clears
        /// that beam's highlighted load. Both selections are required. `isComputed` is reset even
        /// when nothing was removed.
        /// </summary>
        private void button5_Click_1(object sender, System.Windows.RoutedEventArgs e) {
            this.isComputed = false;
            if (this.listBox3.SelectedIndex > -1 & this.listBox1.SelectedIndex > - 1) {
                visualBeam vb = (visualBeam)this.listBox1.SelectedItem;
                LoadWrapper lw = (LoadWrapper)this.listBox3.SelectedItem;
                vb.loads.Remove(lw);
                vb.selectedLoad = null;
            }
            setDisplayParameters();
        }
        
        /// <summary>
        /// Deletes selected beams, but only while `canDraw` is false. For each beam in the
        /// selection wrapper, the inner scan looks for the same instance in `vBeams` that is still
        /// flagged `isSelected`. `deleteVBeam` is called after that scan finishes, so `vBeams` is
        /// never changed while it is being enumerated. Changing a `List` during `foreach` would
        /// throw.
        /// </summary>
        private void button19_Click(object sender, System.Windows.RoutedEventArgs e) {
            this.isComputed = false;
            if (!this.canDraw) {
                int bmRemove = -1;
                foreach (visualBeam vb in this.selectionWrapper.beams) {
                    bmRemove = -1;
                    foreach (visualBeam vbMain in this.vBeams) {
                        if (vbMain == vb & vbMain.isSelected) {
                            bmRemove = this.vBeams.IndexOf(vb);
                        }
                    }
                    if (bmRemove > -1) {
                        deleteVBeam(this.vBeams.ElementAt(bmRemove));
                        this.isComputed = false;
                    }
                }
                // The selection wrapper is emptied afterwards, so it no longer refers to beams
                // that were just deleted.
                this.selectionWrapper.clear();
            }
            setDisplayModeHinges();
            setDisplayParameters();
            draw();
        }
        
        private void etx_TextChanged(object sender, System.Windows.Controls.TextChangedEventArgs e) {
        }
        
        private void atx_TextChanged(object sender, System.Windows.Controls.TextChangedEventArgs e) {
        }
        
        private void Etxt_TextChanged(object sender, System.Windows.Controls.TextChangedEventArgs e) {
        }
        
        private void expander8_Expanded(object sender, System.Windows.RoutedEventArgs e) {
        }
        
        private void expander9_Expanded(object sender, System.Windows.RoutedEventArgs e) {
        }
        
        private void frame2_MouseMove(object sender, System.Windows.Input.MouseEventArgs e) {
            this.frame2.Focus();
        }
        
        private void button19_Click_1(object sender, System.Windows.RoutedEventArgs e) {
            // Adds a material with default constructor values, named from the localized "Material"
            // resource plus the current item count + 1. The new material then becomes the only one
            // marked selected.
            this.mats.Add(new StructureSolver.Material(2e8, (string) Application.Current.FindResource("Material") + " " + (this.listBox2.Items.Count + 1).ToString(), 0));
            for (int i = 0; i < this.mats.Count - 1; ++i) {
                this.mats.ElementAt(i).isSelected = false;
            }
            this.mats.ElementAt(this.mats.Count - 1).isSelected = true;
        }
        
        /// <summary>
        /// Assigns the selected material to every beam in `vBeams`, not only the selected ones.
        /// Each beam then re-evaluates its definition status and redraws itself on `canvas1`.
        /// </summary>
        private void button20_Click(object sender, System.Windows.RoutedEventArgs e) {
            if (this.listBox2.SelectedIndex > -1) {
                foreach (visualBeam vb in this.vBeams) {
                    vb.m = (StructureSolver.Material)this.listBox2.SelectedItem;
                    vb.checkDefinitionStatus();
                    vb.draw(this.canvas1);
                }
            }

        }
        
        /// <summary>
        /// Beams that reference the selected material (same instance) are cleared first. This way,
        /// no beam keeps a material that is no longer in `mats`.
        /// </summary>
        private void button21_Click(object sender, System.Windows.RoutedEventArgs e) {
            this.isComputed = false;
            if (this.listBox2.SelectedIndex > -1) {
                foreach (visualBeam vb in this.vBeams) {
                    if (vb.m == (StructureSolver.Material)this.listBox2.SelectedItem) {
                        vb.m = null;
                    }
                }
                mats.Remove((StructureSolver.Material)this.listBox2.SelectedItem);
            }
            setDisplayParameters();
            draw();
        }
        
        private void button3_Click_1(object sender, System.Windows.RoutedEventArgs e) {
            // Adds a section with default values named from the "Section" resource. The new one is
            // flagged selected before the loop, which is safe because the loop stops one short of
            // the last item.
            sections.Add(new StructureSolver.SectionProperties(0.001, 0.1, (string) Application.Current.FindResource("Section") + " " + (this.secListBox.Items.Count+1).ToString()));
            this.sections.ElementAt(this.sections.Count - 1).isSelected = true;
            for (int i = 0; i < this.sections.Count - 1; ++i) {
                this.sections.ElementAt(i).isSelected = false;
            }
        }
        
        /// <summary>
        /// Assigns the selected section to every beam in `vBeams`, then rechecks and redraws each
        /// beam.
        /// </summary>
        private void button4_Click_1(object sender, System.Windows.RoutedEventArgs e) {
            if (this.secListBox.SelectedIndex > -1) {
                foreach (visualBeam vb in this.vBeams) {
                    vb.s = (StructureSolver.SectionProperties)this.secListBox.SelectedItem;
                    vb.checkDefinitionStatus();
                    vb.draw(this.canvas1);
                }
            }
        }
        
        /// <summary>
        /// Detaches the selected section from every beam using it before removing it from
        /// `sections`, as the material delete does.
        /// </summary>
        private void button18_Click(object sender, System.Windows.RoutedEventArgs e) {
            this.isComputed = false;
            if (this.secListBox.SelectedIndex > -1) {
                foreach (visualBeam vb in this.vBeams) {
                    if (vb.s == (StructureSolver.SectionProperties)this.secListBox.SelectedItem) {
                        vb.s = null;
                    }
                }
                this.sections.Remove((StructureSolver.SectionProperties)this.secListBox.SelectedItem);
            }
            setDisplayParameters();
            draw();
        }
        
        /// <summary>
        /// While a load pattern is selected, its add and remove buttons are shown. `button2` is
        /// shown only if a beam is also selected in `listBox1`.
        /// </summary>
        private void patternLoadBox_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e) {
            if (this.patternLoadBox.SelectedIndex > -1) {
                this.button7.Visibility = System.Windows.Visibility.Visible;
                this.button8.Visibility = System.Windows.Visibility.Visible;
                if (this.listBox1.SelectedIndex > -1 && this.patternLoadBox.SelectedIndex > -1) {
                    this.button2.Visibility = System.Windows.Visibility.Visible;
                } else {
                    this.button2.Visibility = System.Windows.Visibility.Hidden;
                }
                // Each beam highlights the chosen pattern only if that pattern is in its own
                // `loads`. Other beams get null, so `draw` marks just the beams that carry it.
                foreach (visualBeam vb in this.vBeams) {
                    if (vb.loads.Contains(this.patternLoadBox.SelectedItem)) {
                        vb.selectedLoad = (LoadWrapper)this.patternLoadBox.SelectedItem;
                    } else {
                        vb.selectedLoad = null;
                    }
                }
                draw();
            } else {
                foreach (visualBeam vb in this.vBeams) {
                    vb.selectedLoad = null;
                }
                this.button8.Visibility = System.Windows.Visibility.Hidden;
                this.button7.Visibility = System.Windows.Visibility.Hidden;
                this.button2.Visibility = System.Windows.Visibility.Hidden;
                this.button5.Visibility = System.Windows.Visibility.Hidden;
                this.draw();
            }
        }
        
        private void button6_Click(object sender, System.Windows.RoutedEventArgs e) {
            // Adds a load pattern in the global reference system with zero values, named from the
            // "Load" resource plus count + 1. It becomes the only selected load.
            this.loads.Add(new LoadWrapper(refSystem.@global, 0, 0, (string) Application.Current.FindResource ("Load") + " " + (this.loads.Count + 1).ToString(), 0, 0));
            for (int i = 0; i < this.loads.Count-1; ++i) {
                this.loads.ElementAt(i).isSelected = false;
            }
            this.loads.ElementAt(this.loads.Count - 1).isSelected = true;
        }
        
        private void frame1_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e) {
            System.Windows.Input.Mouse.OverrideCursor = System.Windows.Input.Cursors.Arrow;
        }
        
        private void frame1_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e) {
        }
        
        private void loadBeamBox_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e) {
        }
        
        private void snapToGrid_Checked(object sender, System.Windows.RoutedEventArgs e) {
        }
        
        /// <summary>
        /// Grows the grid step by 0.1, but only while the step is below 5. The text box and the
        /// grid are updated together.
        /// </summary>
        private void button13_Click(object sender, System.Windows.RoutedEventArgs e) {
            if (this.passoGriglia < 5) {
                this.passoGriglia += 0.1;
                this.gridScaleBox.Text = this.passoGriglia.ToString() + " m";
                setGriglia(this.passoGriglia);
            }
        }
        
        /// <summary>
        /// Shrinks the grid step by 0.1, but only while it is above 0.2.
        /// </summary>
        private void button14_Click(object sender, System.Windows.RoutedEventArgs e) {
            if (this.passoGriglia > 0.2) {
                this.passoGriglia -= 0.1;
                this.gridScaleBox.Text = this.passoGriglia.ToString() + " m";
                setGriglia(this.passoGriglia);
            }
        }
        
        /// <summary>
        /// Adds the selected pattern to every beam. The `IndexOf` check skips beams that already
        /// hold it, so a pattern is never listed twice on one beam.
        /// </summary>
        private void button7_Click(object sender, System.Windows.RoutedEventArgs e) {
            if (this.patternLoadBox.SelectedIndex > -1) {
                foreach (visualBeam vb in this.vBeams) {
                    if (vb.loads.IndexOf((LoadWrapper)this.patternLoadBox.SelectedItem) < 0) {
                        vb.loads.Add((LoadWrapper)this.patternLoadBox.SelectedItem);
                    }
                }
            }
        }
        
        /// <summary>
        /// Depth-first search of the visual tree. Each child is tested before its own subtree is
        /// searched, and the first match found is returned. The method returns null when no
        /// descendant has the requested type.
        /// </summary>
        private childItem FindVisualChild<childItem>(DependencyObject obj) where childItem : DependencyObject {
            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(obj); i++) {
                DependencyObject child = VisualTreeHelper.GetChild(obj, i);
                if (child != null && child is childItem) {
                    return (childItem)child;
                }
                else {
                    childItem childOfChild = FindVisualChild<childItem>(child);
                    if (childOfChild != null)
                        return childOfChild;
                }
            }
            return null;
        }
        
        /// <summary>
        /// Collapses the Expander named "expnd" inside each list item's data template. Items
        /// without a generated container are skipped. For every other item, the search assumes the
        /// template contains a `ContentPresenter` and an element with that name.
        /// </summary>
        private void setListboxItemsBorderVisibility(System.Windows.Controls.ListBox lst) {
            foreach (object element in lst.Items) {
                System.Windows.Controls.ListBoxItem itm = (System.Windows.Controls.ListBoxItem)lst.ItemContainerGenerator.ContainerFromItem(element);
                if (itm != null) {
                    System.Windows.Controls.ContentPresenter cntPres = FindVisualChild<System.Windows.Controls.ContentPresenter>(itm);
                    DataTemplate dt = cntPres.ContentTemplate;
                    System.Windows.Controls.Expander ep = (System.Windows.Controls.Expander)dt.FindName("expnd", cntPres);
                    ep.IsExpanded = false;
                }
            }
        }
        
        /// <summary>
        /// The material assign and delete buttons are shown only while a material is selected, and
        /// the parameter panel is refreshed either way.
        /// </summary>
        private void listBox2_SelectionChanged_2(object sender, System.Windows.Controls.SelectionChangedEventArgs e) {
            if (this.listBox2.SelectedIndex > -1) {
                this.button20.Visibility = System.Windows.Visibility.Visible;
                this.button21.Visibility = System.Windows.Visibility.Visible;
            } else {
                this.button20.Visibility = System.Windows.Visibility.Hidden;
                this.button21.Visibility = System.Windows.Visibility.Hidden;
            }
            setDisplayParameters();
        }
        
        /// <summary>
        /// A left click that reaches this list-box handler clears the selection, which hides the
        /// related buttons through `SelectionChanged`. The same pattern is used for the section,
        /// pattern and node lists below.
        /// </summary>
        private void listBox2_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e) {
            this.listBox2.SelectedIndex = -1;
        }
        
        private void secListBox_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e) {
            this.secListBox.SelectedIndex = -1;
        }
        
        private void patternLoadBox_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e) {
            this.patternLoadBox.SelectedIndex = -1;
        }
        
        /// <summary>
        /// The section assign and delete buttons are shown only while a section is selected.
        /// </summary>
        private void secListBox_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e) {
            if (this.secListBox.SelectedIndex > -1) {
                this.button4.Visibility = System.Windows.Visibility.Visible;
                this.button18.Visibility = System.Windows.Visibility.Visible;
            } else {
                this.button4.Visibility = System.Windows.Visibility.Hidden;
                this.button18.Visibility = System.Windows.Visibility.Hidden;
            }
            setDisplayParameters();
        }
        
        private void nodeList_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e) {
            this.nodeList.SelectedIndex = -1;
        }
        
        private void nodeList_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e) {
        }
        
        /// <summary>
        /// Switches to the moment diagram and fills the same shared lists, using the same sampling
        /// as the deformation handler but with one scalar value per point. `maxDeflection` here
        /// holds the largest absolute moment. Rows have only two columns, while `drawDeflections`
        /// reads a third column, so that method cannot consume these arrays.
        /// </summary>
        private void button15_Click(object sender, System.Windows.RoutedEventArgs e) {
            drawDiag = drawDiagType.Moment;
            this.deflectionList.Clear();
            this.maxDeflection = 0;
            this.tBdValues.Clear();
            for (int i = 0; i < this.vBeams.Count; ++i) {
                double lunghezza = vBeams.ElementAt (i).getRealLenght();
                double[] rifUno = { 0,
                    frame.getBeamMomentAt(i, 0)
                };
                double[] rifDue = { lunghezza,
                    frame.getBeamMomentAt(i, lunghezza)
                };
                double[] maxValue = new double[2];
                double[] minValue = new double[2];

                // Min and max are seeded from the two ends. If the start value is smaller, max is
                // the end and min is the start; otherwise it is the reverse. On a tie, min is the
                // end and max is the start.
                if (rifUno[1] < (rifDue[1])) {
                    maxValue[0] = lunghezza;
                    maxValue[1] = rifDue[1];
                    minValue[0] = rifUno[0];
                    minValue[1] = rifUno[1];
                } else {
                    minValue[0] = lunghezza;
                    minValue[1] = rifDue[1];
                    maxValue[0] = rifUno[0];
                    maxValue[1] = rifUno[1];
                }

                int punti = (int)Math.Floor(this.vBeams.ElementAt(i).getRealLenght() * this.scale);
                double passo = this.vBeams.ElementAt(i).getRealLenght() / punti;
                double[,] valori = new double[punti + 1, 2];
                for (int j = 0; j < punti; ++j) {
                    valori[j, 0] = passo * j;
                    valori[j, 1] = frame.getBeamMomentAt (i, passo*j);
                    double val = Math.Abs(valori[j, 1]);
                    if(val > maxDeflection) maxDeflection = val;
                    // Sampled points replace the seeds only when strictly greater or smaller, so
                    // an interior extreme equal to an end value keeps the end's position.
                    if (valori[j, 1] > maxValue[1]) {
                        maxValue[0] = valori[j, 0];
                        maxValue[1] = valori[j, 1];
                    }
                    if (valori[j, 1] < minValue[1]) {
                        minValue[0] = valori[j, 0];
                        minValue[1] = valori[j, 1];
                    }
                }
                // The final row is sampled at the exact beam length, as in the deformation
                // handler.
                valori[punti, 0] = lunghezza;
                valori[punti, 1] = frame.getBeamMomentAt (i, lunghezza);
                if (Math.Abs(valori[punti, 1]) > maxDeflection) {
                    maxDeflection = Math.Abs(valori[punti, 1]);
                }
                deflectionList.Add(valori);
                // Label rows are ordered start, end, minimum, maximum, which is four rows of two
                // columns each.
                double[,] tempGr = {
                 {rifUno[0], rifUno[1]},
                 {rifDue[0], rifDue[1]},
                 {minValue[0], minValue[1]},
                 {maxValue[0], maxValue[1]}
                 };
                tBdValues.Add(tempGr);
            }
            draw();
        }
    }
}
