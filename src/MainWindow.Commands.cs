/*
 * Event handlers for the main window's buttons and menu items. They export the canvas to PNG or
 * the results to xlsx, and assign material, section and hinges to the current selection. One
 * handler builds a PlaneFrame from the visual nodes and beams; others sample that solved frame
 * into diagram data and redraw. The handlers share window state: vNodes and vBeams hold the model,
 * and frame and isComputed hold the solve. drawDiag, deflectionList, maxDeflection and tBdValues
 * are what draw() renders. The diagram handlers read frame, which button34_Click assigns, and they
 * index its beams in the same order as vBeams.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Resources;
using System.Security.Principal;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;
using CarlosAg.ExcelXmlWriter;
using CommonDialog;
using MathNet.Numerics.LinearAlgebra;
using StructureSolver;
using VisualPrint;


namespace Ever
{
    /// <summary>
    /// Logica di interazione per MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window, INotifyPropertyChanged
    {

        private void button28_Click(object sender, RoutedEventArgs e)
        {
            // Hands off to openFile; this handler changes no window state itself.
            openFile();
        }

        private void button29_Click(object sender, RoutedEventArgs e)
        {
            // The result of ShowDialog is not read; the empty-FileName test below is what tells a
            // confirmed save from a cancel.
            Microsoft.Win32.SaveFileDialog saveDialog = new Microsoft.Win32.SaveFileDialog();

            // The filter label comes from the localized resource PngImage, followed by the
            // standard description|pattern pair that restricts the dialog to .png files.
            saveDialog.Filter = Application.Current.FindResource("PngImage").ToString() + " (*.png)|*.png";

            saveDialog.Title = Application.Current.FindResource("PngExport").ToString();
            saveDialog.OverwritePrompt = true;
            saveDialog.ShowDialog();

            if (saveDialog.FileName != "")
            {
                // The chosen path is wrapped as a Uri and canvas1 is passed whole, so the image
                // holds whatever is drawn at that moment, diagrams included.
                ExportToPng(new Uri(saveDialog.FileName), canvas1);
            }
        }

        private void button30_Click(object sender, RoutedEventArgs e)
        {
            //setta il materiale dei blocchi selezionati
            if (listBox2.SelectedIndex > -1)
            {
                // SelectedIndex is -1 when nothing is chosen, so the cast and assignment only run
                // with a real Material selected.
                selectionWrapper.Material = (Material)listBox2.SelectedItem;
            }
        }

        private void button31_Click(object sender, RoutedEventArgs e)
        {
            // Applies the section chosen in secListBox to the current selection through the
            // selectionWrapper Section setter, the same way the material handler above does.
            selectionWrapper.Section = (SectionProperties)secListBox.SelectedItem;
        }

        private void button32_Click(object sender, RoutedEventArgs e)
        {
            // The hinge flags are changed first, then the display mode, and only then draw(), so
            // the redraw already shows the new hinge state.
            selectionWrapper.setAllHinges(true);
            setDisplayModeHinges();
            draw();
        }

        private void button33_Click(object sender, RoutedEventArgs e)
        {
            // Same order as the handler above, with every hinge in the selection cleared instead
            // of set.
            selectionWrapper.setAllHinges(false);
            setDisplayModeHinges();
            draw();
        }

        private void button34_Click(object sender, RoutedEventArgs e)
        {
            //structural solver

            try
            {
                // Validation pass before any solver object is built. The first beam lacking
                // material or section shows its ID with the ErrNoMatSec text in bold red and ends
                // the handler. Each valid beam clears the tip text.
                foreach (visualBeam vB in vBeams)
                {
                    if (!vB.areMatSecDefined)
                    {
                        tipBlock.Text = vB.ID + " " + Application.Current.FindResource("ErrNoMatSec").ToString();
                        tipBlock.FontSize = 12;
                        tipBlock.FontWeight = FontWeights.Bold;
                        tipBlock.Foreground = new SolidColorBrush(System.Windows.Media.Colors.Red);
                        return;
                    }
                    else
                    {
                        tipBlock.Text = "";
                    }
                }

                // Requires at least one beam and two nodes. With zero beams the validation loop
                // above runs no times, so this is the check that stops an empty model.
                if (vBeams.Count == 0 | vNodes.Count < 2)
                {
                    tipBlock.Text = Application.Current.FindResource("ErrNoBeams").ToString();
                    tipBlock.FontSize = 12;
                    tipBlock.FontWeight = FontWeights.Bold;
                    tipBlock.Foreground = new SolidColorBrush(System.Windows.Media.Colors.Red);
                    return;
                }

                List<Beam> solverBeamList = new List<Beam>();
                List<Node> solverNodeList = new List<Node>();
                // Column vector with three rows per node, in vNodes order: row i*3 is fx, i*3+1 is
                // fy, i*3+2 is Mz. For example, the node at index 2 fills rows 6, 7 and 8.
                Matrice appliedNodalLoads = new Matrice(vNodes.Count * 3, 1);

                int i=0;
                Node solverNode;
                bool constrXdef, constrYdef, constrRotdef;
                Double fx, fy, Mz;

                foreach (visualNode vN in vNodes)
                {
                    // Solver node numbers are 1-based (i + 1), while i stays 0-based for the load
                    // rows. solverNodeList must keep the order of vNodes because beams look up
                    // their ends by vNodes.IndexOf.
                    solverNode = new Node(vN.xR, vN.yR, i + 1);
                    constrXdef = false; constrYdef=false; constrRotdef=false;

                    fx = vN.fx; fy = vN.fy; Mz = vN.Mz;

                    // Each support type fixes some directions and zeroes the applied load there.
                    // extHinge fixes X and Y; extRollerX fixes Y only; extRollerY fixes X only;
                    // extJoint fixes X, Y and rotation. Any other type leaves the node free with
                    // all of its loads.
                    if (vN.type == (nodeType.extHinge))
                        { constrXdef = constrYdef = true; fx = fy = 0; } 
                    if (vN.type == (nodeType.extRollerX))
                        { constrYdef = true;  fy = 0; }
                    if (vN.type == (nodeType.extRollerY))
                        { constrXdef = true; fx = 0;}
                    if (vN.type == nodeType.extJoint)
                        {constrRotdef = constrXdef = constrYdef = true; fx = fy = Mz = 0; }

                    // The constraint flags and the three load rows are written for every node,
                    // free or not, so the vector has no unset rows.
                    solverNode.setCostraints(constrXdef, constrYdef, constrRotdef);
                    appliedNodalLoads.setElement(fx, i * 3 ,0);
                    appliedNodalLoads.setElement(fy, i * 3 + 1,0);
                    appliedNodalLoads.setElement(Mz, i * 3 + 2,0);
                    i ++;
                    solverNodeList.Add(solverNode);
                }
                
               foreach (visualBeam vb in vBeams)
                   {
                       //controlla eventuali carichi applicati sulla trave
                       List<MemberLoadPattern> localLoads = new List<MemberLoadPattern>();
                       // Each LoadWrapper attached to the beam is turned into member load patterns
                       // for this beam by getBeamEquivalentLoadList, and all are collected into
                       // one list.
                       foreach (LoadWrapper loadW in vb.loads)
                       {
                           localLoads.AddRange( loadW.getBeamEquivalentLoadList(vb) );
                       }

                       // IsChecked is a nullable bool, so only a checked box adds the extra load;
                       // unchecked and indeterminate both skip it.
                       if (selfWeigth.IsChecked == true)
                       {
                           // Builds a global-reference load whose value is the negated product of
                           // vb.s.Area and vb.m.UnitVolumeWeigth. It is converted to member loads
                           // the same way as the user loads above.
                           LoadWrapper selfWeigth = new LoadWrapper(refSystem.global, 0,
                               -vb.s.Area * vb.m.UnitVolumeWeigth, "selfWeigth", 0, 0);
                           localLoads.AddRange(selfWeigth.getBeamEquivalentLoadList(vb));
                       }

                       // The ends are resolved by index through vNodes into solverNodeList, so
                       // beams that share a visual node get the same Node object. A node missing
                       // from vNodes gives index -1, ElementAt throws, and the catch below shows
                       // the message.
                       Beam solverBeam = new Beam(vb.m, vb.s, solverNodeList.ElementAt(vNodes.IndexOf(vb.nodo1))
                           , solverNodeList.ElementAt(vNodes.IndexOf(vb.nodo2)), localLoads);
                       solverBeam.startHinge = vb.startHinge;
                       solverBeam.endhinge = vb.endHinge;
                        
                       solverBeamList.Add(solverBeam);
                    }
                   // frame and isComputed are only replaced if the PlaneFrame constructor returns;
                   // an exception leaves both as they were before this click.
                   frame = new PlaneFrame(solverNodeList, solverBeamList, appliedNodalLoads);
                   isComputed = true;
                   // Refreshes the display parameters with the new solve before the green success
                   // message is shown.
                   setDisplayParameters();
                   
                   tipBlock.Text = Application.Current.FindResource("SolvingOk").ToString();
                   tipBlock.FontSize = 12;
                   tipBlock.FontWeight = FontWeights.Bold;
                   tipBlock.Foreground = new SolidColorBrush(System.Windows.Media.Colors.Green);
            }
            catch (Exception ex)
            {
                // When the exception text contains "Matrice Singolare", the localized
                // WarningLabile resource is shown instead; any other message is shown as it is, in
                // bold red.
                tipBlock.Text = ex.Message.Contains("Matrice Singolare") ? Application.Current.FindResource("WarningLabile").ToString() : ex.Message;
                tipBlock.FontSize = 12;
                tipBlock.FontWeight = FontWeights.Bold;
                tipBlock.Foreground = new SolidColorBrush(System.Windows.Media.Colors.Red);
            }
        }

        private void button37_Click(object sender, RoutedEventArgs e)
        {
            //disegna diagramma dei momenti
            drawDiag = drawDiagType.Moment;
            // Clears the data draw() renders so that only the moment diagram remains.
            // maxDeflection restarts at 0 and becomes the largest absolute value over all beams,
            // not per beam.
            deflectionList.Clear();
            maxDeflection = 0;
            tBdValues.Clear();
            
            // j indexes both vBeams and the frame's beams, which relies on the solver beam list
            // having been built in vBeams order.
            for (int j = 0; j < vBeams.Count; j++)
            {
                Double L = vBeams.ElementAt(j).getRealLenght();
                // The end points are stored as (x, value) pairs at x = 0 and x = L.
                Double[] diagInizio = { 0, frame.getBeamMomentAt(j, 0) };
                Double[] diagFine = { L , frame.getBeamMomentAt(j, L)};
                Double[] tBdMax = new Double[2];
                Double[] tBdMin = new Double[2];
                //controlla qual'è icordinata maggiore (asse y)
                if (diagInizio[1] < diagFine[1])
                {
                    // Seeds the extremes from the two ends: the larger end value becomes tBdMax
                    // and the smaller becomes tBdMin. On a tie the else branch makes the start the
                    // max and the end the min. For example, M(0) = 5 and M(L) = -3 gives max (0,
                    // 5) and min (L, -3).
                    tBdMax[0] = L;
                    tBdMax[1] = diagFine[1];
                    tBdMin[0] = diagInizio[0];
                    tBdMin[1] = diagInizio[1];
                }
                else
                {
                    tBdMin[0] = L;
                    tBdMin[1] = diagFine[1];
                    tBdMax[0] = diagInizio[0];
                    tBdMax[1] = diagInizio[1];
                }

                // Samples 150 intervals. Rows 0 to 149 sit at delta * i, and row 150 is set to
                // exactly L below. For example, L = 3 gives delta = 0.02, rows at 0 to 2.98, and
                // the last row at 3.
                int numSteps = 150;
                Double delta = vBeams.ElementAt(j).getRealLenght() / numSteps;
                Double[,] defl = new Double[numSteps + 1, 2];
                for (int i = 0; i < numSteps; i++)
                {
                    defl[i, 0] = delta * i;
                    defl[i, 1] = frame.getBeamMomentAt(j, delta * i);
                    Double val = Math.Abs(defl[i, 1]);
                    if (val > maxDeflection)
                    {
                        maxDeflection = val;
                    }
                    //trova la coordinata maggiore tra tutti quelli calcolati

                    if (defl[i, 1] > tBdMax[1])
                    {
                        tBdMax[0] = defl[i, 0];
                        tBdMax[1] = defl[i, 1];
                    }
                    if (defl[i, 1] < tBdMin[1])
                    {
                        tBdMin[0] = defl[i, 0];
                        tBdMin[1] = defl[i, 1];
                    }
                }
                // The end row is written outside the loop and counts toward maxDeflection, but not
                // toward tBdMax or tBdMin, which already hold the end value from the seeding.
                defl[numSteps, 0] = L;
                defl[numSteps,1] = frame.getBeamMomentAt(j, L);
                if (Math.Abs(defl[numSteps, 1]) > maxDeflection)
                {
                    maxDeflection = Math.Abs(defl[numSteps, 1]);
                }

                deflectionList.Add(defl);
                
                // A 4x2 block per beam with rows start, end, min and max, each as (x, value);
                // consumers read it by row position.
                Double[,] tBdVal = { {diagInizio[0], diagInizio[1] }, {diagFine[0], diagFine[1]}, 
                                {tBdMin[0], tBdMin[1]}, {tBdMax[0],tBdMax[1]} };
                tBdValues.Add(tBdVal);
            }

            // The redraw picks up drawDiag, deflectionList, maxDeflection and tBdValues as set
            // above.
            draw();
        }

        private void button36_Click(object sender, RoutedEventArgs e)
        {
            //disegna diagramma del taglio
            drawDiag = drawDiagType.Shear;
            // The shear diagram follows the same scheme as the moment handler, with getBeamShearAt
            // as the source. The shared results are cleared first so no moment data lingers.
            deflectionList.Clear();
            maxDeflection = 0;
            tBdValues.Clear();

            for (int j = 0; j < vBeams.Count; j++)
            {
                // L is the beam's real length, used as both the last sample position and the x of
                // the end point.
                Double L = vBeams.ElementAt(j).getRealLenght();
                Double[] diagInizio = { 0, frame.getBeamShearAt(j, 0) };
                Double[] diagFine = { L, frame.getBeamShearAt(j, L) };
                Double[] tBdMax = new Double[2];
                Double[] tBdMin = new Double[2];
                //controlla qual'è icordinata maggiore (asse y)
                if (diagInizio[1] < diagFine[1])
                {
                    // The ends seed the extremes as in the moment case: the larger end value
                    // becomes the max, and a tie makes the start the max.
                    tBdMax[0] = L;
                    tBdMax[1] = diagFine[1];
                    tBdMin[0] = diagInizio[0];
                    tBdMin[1] = diagInizio[1];
                }
                else
                {
                    tBdMin[0] = L;
                    tBdMin[1] = diagFine[1];
                    tBdMax[0] = diagInizio[0];
                    tBdMax[1] = diagInizio[1];
                }

                // Fixed at 150 intervals, independent of zoom; row 150 is reserved for x = L.
                int numSteps = 150;
                Double delta = vBeams.ElementAt(j).getRealLenght() / numSteps;
                Double[,] defl = new Double[numSteps + 1, 2];
                for (int i = 0; i < numSteps; i++)
                {
                    defl[i, 0] = delta * i;
                    defl[i, 1] = frame.getBeamShearAt(j, delta * i);
                    // The absolute shear is compared with the running maxDeflection, which
                    // collects the largest magnitude over every beam sampled so far.
                    Double val = Math.Abs(defl[i, 1]);
                    if (val > maxDeflection)
                    {
                        maxDeflection = val;
                    }
                    //trova la coordinata maggiore tra tutti quelli calcolati

                    if (defl[i, 1] > tBdMax[1])
                    {
                        tBdMax[0] = defl[i, 0];
                        tBdMax[1] = defl[i, 1];
                    }
                    if (defl[i, 1] < tBdMin[1])
                    {
                        tBdMin[0] = defl[i, 0];
                        tBdMin[1] = defl[i, 1];
                    }
                }
                // The exact end point is sampled separately, so the last row does not depend on
                // 150 * delta rounding to L.
                defl[numSteps, 0] = L;
                defl[numSteps, 1] = frame.getBeamShearAt(j, L);
                if (Math.Abs(defl[numSteps, 1]) > maxDeflection)
                {
                    maxDeflection = Math.Abs(defl[numSteps, 1]);
                }

                deflectionList.Add(defl);

                // Same 4x2 layout as the moment data: start, end, min, max.
                Double[,] tBdVal = { {diagInizio[0], diagInizio[1] }, {diagFine[0], diagFine[1]}, 
                                {tBdMin[0], tBdMin[1]}, {tBdMax[0],tBdMax[1]} };
                tBdValues.Add(tBdVal);
            }

            draw();
        }

        private void button35_Click(object sender, RoutedEventArgs e)
        {
            //disegna diagramma dello sforzo assiale
            drawDiag = drawDiagType.AxialForce;
            // The axial force diagram uses the same sampling and layout as the shear and moment
            // handlers, with getBeamAxialForceAt as the source.
            deflectionList.Clear();
            maxDeflection = 0;
            tBdValues.Clear();

            for (int j = 0; j < vBeams.Count; j++)
            {
                Double L = vBeams.ElementAt(j).getRealLenght();
                // Start and end values are read first so they can seed the extremes before any
                // interior sample.
                Double[] diagInizio = { 0, frame.getBeamAxialForceAt(j, 0) };
                Double[] diagFine = { L, frame.getBeamAxialForceAt(j, L) };
                Double[] tBdMax = new Double[2];
                Double[] tBdMin = new Double[2];
                //controlla qual'è icordinata maggiore (asse y)
                if (diagInizio[1] < diagFine[1])
                {
                    // The end with the larger axial value seeds tBdMax and the other seeds tBdMin;
                    // equal ends make the start the max.
                    tBdMax[0] = L;
                    tBdMax[1] = diagFine[1];
                    tBdMin[0] = diagInizio[0];
                    tBdMin[1] = diagInizio[1];
                }
                else
                {
                    tBdMin[0] = L;
                    tBdMin[1] = diagFine[1];
                    tBdMax[0] = diagInizio[0];
                    tBdMax[1] = diagInizio[1];
                }

                // 150 intervals plus a separate end row, for 151 rows per beam.
                int numSteps = 150;
                Double delta = vBeams.ElementAt(j).getRealLenght() / numSteps;
                Double[,] defl = new Double[numSteps + 1, 2];
                for (int i = 0; i < numSteps; i++)
                {
                    defl[i, 0] = delta * i;
                    defl[i, 1] = frame.getBeamAxialForceAt(j, delta * i);
                    // The absolute value feeds the shared maximum, while the signed value drives
                    // tBdMax and tBdMin below.
                    Double val = Math.Abs(defl[i, 1]);
                    if (val > maxDeflection)
                    {
                        maxDeflection = val;
                    }
                    //trova la coordinata maggiore tra tutti quelli calcolati

                    if (defl[i, 1] > tBdMax[1])
                    {
                        tBdMax[0] = defl[i, 0];
                        tBdMax[1] = defl[i, 1];
                    }
                    if (defl[i, 1] < tBdMin[1])
                    {
                        tBdMin[0] = defl[i, 0];
                        tBdMin[1] = defl[i, 1];
                    }
                }
                // The exact end value goes into row 150 and is checked against maxDeflection.
                defl[numSteps, 0] = L;
                defl[numSteps, 1] = frame.getBeamAxialForceAt(j, L);
                if (Math.Abs(defl[numSteps, 1]) > maxDeflection)
                {
                    maxDeflection = Math.Abs(defl[numSteps, 1]);
                }

                deflectionList.Add(defl);
                // Packed as start, end, min and max rows, the order draw() expects for force
                // diagrams.
                Double[,] tBdVal = { {diagInizio[0], diagInizio[1] }, {diagFine[0], diagFine[1]}, 
                                {tBdMin[0], tBdMin[1]}, {tBdMax[0],tBdMax[1]} };
                tBdValues.Add(tBdVal);
            }

            draw();
        }

        private void button38_Click(object sender, RoutedEventArgs e)
        {
            //disegna deformata della trave
            drawDiag = drawDiagType.Deformation;
            // Deformation data differs from the force diagrams: each sample holds two displacement
            // components, read from getBeamDeflection as [0] and [1], so the rows have three
            // columns (x, first component, second component).
            deflectionList.Clear();
            maxDeflection = 0;
            tBdValues.Clear();
            for (int j = 0; j < vBeams.Count; j++)
            {
                Double L = vBeams.ElementAt(j).getRealLenght();
                Double[] diagInizio = { 0, frame.getBeamDeflection(j, 0)[0], frame.getBeamDeflection(j, 0)[1] };
                Double[] diagFine = { L, frame.getBeamDeflection(j, L)[0], frame.getBeamDeflection(j, L)[1] };
                // L1 and L2 are the Euclidean lengths of the displacement at the start and at the
                // end. For example, (3, 4) gives 5.
                Double L1 = Math.Sqrt(Math.Pow(frame.getBeamDeflection(j, 0)[0], 2) + Math.Pow(frame.getBeamDeflection(j, 0)[1], 2));
                Double L2 = Math.Sqrt(Math.Pow(frame.getBeamDeflection(j, L)[0], 2) + Math.Pow(frame.getBeamDeflection(j, L)[1], 2));
                // Deformation keeps only a maximum, with no minimum: three columns holding x and
                // both components of the largest displacement found.
                Double[] tBdMax = new Double[3];
                //controlla qual'è icordinata maggiore (asse y)
                
                if (L2 < L1)
                {
                    // The larger end displacement seeds tBdMax; on a tie the else branch picks the
                    // end at x = L.
                    tBdMax[0] = 0;
                    tBdMax[1] = diagInizio[1];
                    tBdMax[2] = diagInizio[2];
                }
                else
                {
                    tBdMax[0] = L;
                    tBdMax[1] = diagFine[1];
                    tBdMax[2] = diagFine[2];
                }
                
                // The number of samples follows the current zoom, one interval per unit of L *
                // scale rounded down. For example, L = 4 at scale 50 gives 200 intervals with
                // delta = 0.02.
                int numSteps = (int)Math.Floor(vBeams.ElementAt(j).getRealLenght() * scale);
                Double delta = vBeams.ElementAt(j).getRealLenght() / numSteps;
                Double[,] defl = new Double[numSteps + 1, 3];
                
                for (int i = 0; i < numSteps; i++)
                {
                    defl[i, 0] = delta * i;
                    defl[i, 1] = frame.getBeamDeflection(j, delta * i)[0];
                    defl[i, 2] = frame.getBeamDeflection(j, delta * i)[1];
                    
                    // The candidate maximum is chosen by Euclidean length, but maxDeflection takes
                    // the larger absolute component. For example, (3, 4) has a length of 5 yet
                    // raises maxDeflection only to 4.
                    Double val = Math.Sqrt(Math.Pow(defl[i, 1],2) + Math.Pow(defl[i, 2], 2));
                    if (val > Math.Sqrt(Math.Pow(tBdMax[1], 2) + Math.Pow(tBdMax[2], 2)))
                    {
                        tBdMax[0] =  delta * i;
                        tBdMax[1] = defl[i, 1];
                        tBdMax[2] = defl[i, 2];
                    }
                    Double val3 = Math.Max(Math.Abs(defl[i, 1]), Math.Abs(defl[i, 2]));
                    if (val3 > maxDeflection)
                    {
                        maxDeflection = val3;
                    }

                }
                // The end row at x = L updates maxDeflection but not tBdMax, which was already
                // seeded with the end if it was the larger.
                defl[numSteps, 0] = L;
                defl[numSteps, 1] = frame.getBeamDeflection(j, L)[0];
                defl[numSteps, 2] = frame.getBeamDeflection(j, L)[1];
                Double val2 = Math.Max(Math.Abs(defl[numSteps, 1]), Math.Abs(defl[numSteps, 2]));
                if (val2 > maxDeflection)
                {
                    maxDeflection = val2;
                }

                deflectionList.Add(defl);
                
                // A 3x3 block per beam with rows start, end and maximum, each as (x, first
                // component, second component).
                Double[,] tBdVal = { {diagInizio[0], diagInizio[1], diagInizio[2] }, 
                                     {diagFine[0], diagFine[1], diagFine[2]}, 
                                     {tBdMax[0], tBdMax[1], tBdMax[2]}};
                tBdValues.Add(tBdVal);
            }

            draw();
        }
        
        /// <summary>
        /// Builds the same deformation data as button38_Click, but with a fixed 150 intervals per
        /// beam, so the sample count does not change with zoom.
        /// </summary>
        private void button38_Click_1(object sender, RoutedEventArgs e)
        {
            //disegna deformata della trave
            drawDiag = drawDiagType.Deformation;
            deflectionList.Clear();
            maxDeflection = 0;
            tBdValues.Clear();
            for (int j = 0; j < vBeams.Count; j++)
            {
                Double L = vBeams.ElementAt(j).getRealLenght();
                Double[] diagInizio = { 0, frame.getBeamDeflection(j, 0)[0], frame.getBeamDeflection(j, 0)[1] };
                Double[] diagFine = { L, frame.getBeamDeflection(j, L)[0], frame.getBeamDeflection(j, L)[1] };
                // End displacement lengths, compared to seed tBdMax; the larger wins, and a tie
                // picks the end.
                Double L1 = Math.Sqrt(Math.Pow(frame.getBeamDeflection(j, 0)[0], 2) + Math.Pow(frame.getBeamDeflection(j, 0)[1], 2));
                Double L2 = Math.Sqrt(Math.Pow(frame.getBeamDeflection(j, L)[0], 2) + Math.Pow(frame.getBeamDeflection(j, L)[1], 2));
                Double[] tBdMax = new Double[3];
                //controlla qual'è icordinata maggiore (asse y)

                if (L2 < L1)
                {
                    tBdMax[0] = 0;
                    tBdMax[1] = diagInizio[1];
                    tBdMax[2] = diagInizio[2];
                }
                else
                {
                    tBdMax[0] = L;
                    tBdMax[1] = diagFine[1];
                    tBdMax[2] = diagFine[2];
                }

                // A fixed count, unlike the scale-based count of the other deformation handler.
                int numSteps = 150;
                Double delta = vBeams.ElementAt(j).getRealLenght() / numSteps;
                Double[,] defl = new Double[numSteps + 1, 3];

                for (int i = 0; i < numSteps; i++)
                {
                    defl[i, 0] = delta * i;
                    defl[i, 1] = frame.getBeamDeflection(j, delta * i)[0];
                    defl[i, 2] = frame.getBeamDeflection(j, delta * i)[1];

                    // The Euclidean length is used to choose the maximum point, and the largest
                    // absolute component is used for maxDeflection.
                    Double val = Math.Sqrt(Math.Pow(defl[i, 1], 2) + Math.Pow(defl[i, 2], 2));
                    if (val > Math.Sqrt(Math.Pow(tBdMax[1], 2) + Math.Pow(tBdMax[2], 2)))
                    {
                        tBdMax[0] = delta * i;
                        tBdMax[1] = defl[i, 1];
                        tBdMax[2] = defl[i, 2];
                    }
                    Double val3 = Math.Max(Math.Abs(defl[i, 1]), Math.Abs(defl[i, 2]));
                    if (val3 > maxDeflection)
                    {
                        maxDeflection = val3;
                    }

                }
                // The exact end sample fills the last row and can raise maxDeflection.
                defl[numSteps, 0] = L;
                defl[numSteps, 1] = frame.getBeamDeflection(j, L)[0];
                defl[numSteps, 2] = frame.getBeamDeflection(j, L)[1];
                Double val2 = Math.Max(Math.Abs(defl[numSteps, 1]), Math.Abs(defl[numSteps, 2]));
                if (val2 > maxDeflection)
                {
                    maxDeflection = val2;
                }

                deflectionList.Add(defl);

                // Same start, end, maximum layout as the other deformation handler.
                Double[,] tBdVal = { {diagInizio[0], diagInizio[1], diagInizio[2] }, 
                                     {diagFine[0], diagFine[1], diagFine[2]}, 
                                     {tBdMax[0], tBdMax[1], tBdMax[2]}};
                tBdValues.Add(tBdVal);
            }

            draw();
        }

        private void button41_Click(object sender, RoutedEventArgs e)
        {
            if (nodeLoadBox.SelectedIndex > -1)
            {
                // Setting type to nodeType.none takes the node out of every support branch in the
                // solver handler, so the next solve treats it as free in X, Y and rotation with
                // its loads kept.
                visualNode selNode = (visualNode)nodeLoadBox.SelectedItem;
                selNode.type = nodeType.none;
                draw();
            }
        }

        private void button39_Click(object sender, RoutedEventArgs e)
        {
            //inserisci cerniere interne
            if (nodeLoadBox.SelectedIndex > -1)
            {
                // Every beam that starts at the chosen node gets a start hinge and every beam that
                // ends there gets an end hinge. A node shared by several beams is hinged on each
                // connected end.
                visualNode selNode = (visualNode)nodeLoadBox.SelectedItem;
                foreach (visualBeam vb in vBeams)
                {
                    if (vb.nodo1 == selNode)
                    { vb.startHinge = true; }
                    if (vb.nodo2 == selNode)
                    { vb.endHinge = true; }
                }
                setDisplayModeHinges();
                draw();
            }
        }

        private void button40_Click(object sender, RoutedEventArgs e)
        {
            //rimuovi cerniere interne
            if (nodeLoadBox.SelectedIndex > -1)
            {
                // Clears the hinge flags on every beam end attached to the chosen node, the
                // reverse of the handler above.
                visualNode selNode = (visualNode)nodeLoadBox.SelectedItem;
                foreach (visualBeam vb in vBeams)
                {
                    if (vb.nodo1 == selNode)
                    { vb.startHinge = false; }
                    if (vb.nodo2 == selNode)
                    { vb.endHinge = false; }
                }
                setDisplayModeHinges();
                draw();
            }
        }

        private void tabControl1_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // The style is reset to normal black first because the solver handler leaves tipBlock
            // bold and red or green. Tabs past index 3 keep the old text but still get the reset
            // style.
            tipBlock.FontSize = 12;
            tipBlock.FontWeight = FontWeights.Normal;
            tipBlock.Foreground = new SolidColorBrush(System.Windows.Media.Colors.Black);

            switch (tabControl1.SelectedIndex)
            {
                case 0: { tipBlock.Text = Application.Current.FindResource("PanelMatTip").ToString(); break; }
                case 1: { tipBlock.Text = Application.Current.FindResource("SectionTip").ToString(); break; }
                case 2: { tipBlock.Text = Application.Current.FindResource("LoadTip").ToString(); break; }
                case 3: { tipBlock.Text = Application.Current.FindResource("NodalLoadTip").ToString(); break; }
                default: break;
            }
        }

        private void profilario_Click(object sender, RoutedEventArgs e)
        {
            // Opened modally with this window as owner, so it stays above the main window and
            // blocks it until closed.
            Profilario prf = new Profilario();
            prf.Owner = this;
            prf.ShowDialog();
        }

        private void Window_KeyUp(object sender, KeyEventArgs e)
        {
            // Reads the live Shift state instead of e.Key, so releasing one Shift while the other
            // is still held keeps the sign shown.
            if (Keyboard.IsKeyDown(Key.LeftShift) | Keyboard.IsKeyDown(Key.RightShift))
            {
                // Places a short white horizontal line from 2 to 10 pixels right of selR's
                // bottom-right corner, 2 pixels below it.
                minusSign.X1 = selR.Margin.Left + selR.Width + 2;
                minusSign.Y1 = minusSign.Y2 = selR.Margin.Top + selR.Height + 2;
                minusSign.X2 = selR.Margin.Left + selR.Width + 10;
                minusSign.Stroke = new SolidColorBrush(System.Windows.Media.Colors.White);
                minusSign.StrokeThickness = 2;
                // The line is added only when it is not already a child, since WPF refuses to add
                // an element that already belongs to the panel.
                if (canvas1.Children.IndexOf(minusSign) == -1)
                { canvas1.Children.Add(minusSign); }
               }
            else
            { canvas1.Children.Remove(minusSign); }
        }

        private void autoFit()
        {
            //fai autoFit del disegno sul canvas
            double canvW = canvas1.ActualWidth-50, canvH = canvas1.ActualHeight-50;
            // The bounds start at opposite infinities so the first node sets them. With no nodes
            // they stay infinite, the width becomes infinite, and the method returns before
            // changing anything.
            double maxX = Double.NegativeInfinity, minX = Double.PositiveInfinity
                 , maxY = Double.NegativeInfinity, minY = Double.PositiveInfinity;

            foreach (visualNode vN in vNodes)
            {
                if (vN.xV < minX)
                    minX = vN.xV;
                if (vN.xV > maxX)
                    maxX = vN.xV;
                if (vN.yV < minY)
                    minY = vN.yV;
                if (vN.yV > maxY)
                    maxY = vN.yV;
            }

            // These extents are in view coordinates (xV, yV), which is why they are divided by
            // scale below to get real sizes.
            Double objectW = maxX - minX, objectH = maxY - minY;

            if (Double.IsInfinity(objectH) | Double.IsInfinity(objectW))
                return;

            // Pans so that the midpoint of the node bounding box lines up with the middle of the
            // canvas reduced by its 50-pixel margin, shifted by a further 25 pixels.
            pan(-25 + (maxX + minX - canvW) / 2, -25+ (maxY + minY - canvH) / 2);

            // Pixels per real unit that fit each axis, rounded down. For example, canvW = 750 and
            // objectW = 300 at scale 50 give a real width of 6 and partex = 125. A zero extent
            // divides by zero and gives positive infinity.
            Double partex = Math.Floor(canvW / (objectW / scale)),
                    partey = Math.Floor(canvH / (objectH / scale));
            // The smaller axis factor wins so that both dimensions fit.
            Double newScale = Math.Min(partex, partey);

            // Inside 10 to under 500, the origin moves to the canvas centre and the new scale is
            // adopted. Outside that range, scale is clamped to 10 or 500 and the origin stays
            // where it was. A single node makes newScale infinite and gives scale 500.
            if (newScale >= 10 & newScale < 500)
            {
                moveOrigin(canvas1.ActualWidth / 2 - x0, canvas1.ActualHeight / 2 - y0);
                scale = newScale;
            }
            else
            {
                if (newScale < 10)
                { scale = 10; }
                else
                { scale = 500; }
            }

            // The slider gets newScale as computed, not the clamped scale.
            slider1.Value = newScale;

            // Collapses both axis lines to zero length at the origin.
            xLine.X1 = xLine.X2 = yLine.X1 = yLine.X2 = 0;
            xLine.Y1 = xLine.Y2 = yLine.Y1 = yLine.Y2 = 0;

            // Every beam, every node and tempBeam are re-projected with the new origin and scale
            // before the grid and draw(), so the redraw uses the new coordinates.
            foreach (visualBeam vB in vBeams)
            { vB.changeRef(x0, y0, x0T, y0T, scale); }
            foreach (visualNode vN in vNodes)
            { vN.changeRef(x0, y0, x0T, y0T, scale); }
            tempBeam.changeRef(x0, y0, x0T, y0T, scale);
            setGriglia(passoGriglia);
            draw();
        }

        private void button15_Click_3(object sender, RoutedEventArgs e)
        {
            //esportazione excel
            Microsoft.Win32.SaveFileDialog saveFileDialog = new Microsoft.Win32.SaveFileDialog();
            // The filter lists only .xlsx, with the label taken from the XlsxDoc resource.
            saveFileDialog.Filter = Application.Current.FindResource("XlsxDoc").ToString() + " (*.xlsx)|*.xlsx";

            saveFileDialog.Title = Application.Current.FindResource("XlsxExport").ToString();
            saveFileDialog.OverwritePrompt = true;
            saveFileDialog.ShowDialog();

            if (saveFileDialog.FileName != "")
            {
                try
                {
                    // Any exception from writing is caught and shown in a warning dialog with the
                    // message as detail, so a failed export does not end the handler with an
                    // unhandled error.
                    writeXLSX(saveFileDialog.FileName);
                }
                catch (Exception ex)
                {
                    CustomDialog dialog = new CustomDialog(0);
                    dialog.Caption = Application.Current.FindResource("Error").ToString();
                    dialog.InstructionHeading = Application.Current.FindResource("ErrorSaving").ToString();
                    dialog.AdditionalDetailsText = "Error details:" + Environment.NewLine + ex.Message;
                    dialog.Buttons = CustomDialogButtons.OK;
                    dialog.InstructionIcon = CustomDialogIcons.Warning;
                    dialog.Show();
                }
            }
        }

        private void button16_Click_1(object sender, RoutedEventArgs e)
        {
            // Runs the same fit as the autoFit method, on demand.
            autoFit();
        }

        private void MenuItem_Click_2(object sender, RoutedEventArgs e)
        {
            // Menu entry for PNG export, following the same dialog and empty-FileName flow as the
            // toolbar PNG button.
            Microsoft.Win32.SaveFileDialog saveDialog = new Microsoft.Win32.SaveFileDialog();

            saveDialog.Filter = Application.Current.FindResource("PngImage").ToString() + " (*.png)|*.png";

            saveDialog.Title = Application.Current.FindResource("PngExport").ToString();
            saveDialog.OverwritePrompt = true;
            saveDialog.ShowDialog();

            if (saveDialog.FileName != "")
            {
                ExportToPng(new Uri(saveDialog.FileName), canvas1);
            }
        }

        private void MenuItem_Click_3(object sender, RoutedEventArgs e)
        {
            //esportazione excel
            Microsoft.Win32.SaveFileDialog saveFileDialog = new Microsoft.Win32.SaveFileDialog();

            // Menu entry for the Excel export; same save dialog, empty-name test and error dialog
            // as the toolbar handler.
            saveFileDialog.Filter = Application.Current.FindResource("XlsxDoc").ToString() + " (*.xlsx)|*.xlsx";

            saveFileDialog.Title = Application.Current.FindResource("XlsxExport").ToString();
            saveFileDialog.OverwritePrompt = true;
            saveFileDialog.ShowDialog();

            if (saveFileDialog.FileName != "")
            {
                try
                {
                    writeXLSX(saveFileDialog.FileName);
                }
                catch (Exception ex)
                {
                    CustomDialog dialog = new CustomDialog(0);
                    dialog.Caption = Application.Current.FindResource("Error").ToString();
                    dialog.InstructionHeading = Application.Current.FindResource("ErrorSaving").ToString();
                    dialog.AdditionalDetailsText = "Error details:" + Environment.NewLine + ex.Message;
                    dialog.Buttons = CustomDialogButtons.OK;
                    dialog.InstructionIcon = CustomDialogIcons.Warning;
                    dialog.Show();
                }
            }
        }

        private void MenuItem_Click_4(object sender, RoutedEventArgs e)
        {
            // Hands off to newFile to start an empty model.
            newFile();
        }

        private void MenuItem_Exit(object sender, RoutedEventArgs e)
        {
            // Closing goes through the window's normal Close path, so any closing handlers the
            // window has still run.
            this.Close();
        }

        private void button16_Click_2(object sender, RoutedEventArgs e)
        {
            // The current width of column 1 serves as the panel state: a positive width collapses
            // the tab panel to 0, and otherwise the panel is restored at 230 pixels and made
            // visible.
            if (grid2.ColumnDefinitions.ElementAt(1).Width.Value > 0)
            {
                tabControl1.Visibility = Visibility.Collapsed;
                grid2.ColumnDefinitions.ElementAt(1).Width = new GridLength(0);
            }
            else
            {
                tabControl1.Visibility = Visibility.Visible;
                grid2.ColumnDefinitions.ElementAt(1).Width = new GridLength(230);
            }
            
        }

        private void MenuItem_Click_5(object sender, RoutedEventArgs e)
        {
            // Shown modally and owned by this window, like the Profilario dialog.
            About aboutWin = new About();
            aboutWin.Owner = this;
            aboutWin.ShowDialog();
        }
    }
}
