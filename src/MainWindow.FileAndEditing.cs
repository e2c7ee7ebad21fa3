/*
 * Saves and loads a structure as a tab-separated text file, handles the main window's editing
 * events, and turns the drawn model into solver input. loadFromFile reads the file line by line,
 * and section header lines switch which list (vNodes, loads, sections, mats, vBeams) the next rows
 * are added to. saveToFile writes the same sections in the order the loader needs: nodes before
 * their loads, and load wrappers, sections and materials before the beams that point to them by
 * list position. Deleting a beam can delete its end nodes, and node names are renumbered so their
 * digits stay in sequence, because those digits are the node IDs written to the file.
 * button16_Click copies nodes, constraints, nodal loads and beams into StructureSolver objects and
 * builds the PlaneFrame.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.IO;
using StructureSolver;
using Microsoft.Win32;
using System.Windows.Threading;
using System.ComponentModel;
using System.Text.RegularExpressions;
using OfficeOpenXml;

namespace Ever
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : System.Windows.Window, System.ComponentModel.INotifyPropertyChanged
    {
        #region Private methods

        /// <summary>
        /// New items are appended to the existing collections, so callers clear them first, as
        /// Window_Loaded does. Any exception while reading or parsing shows one warning and stops
        /// the load. Items read before the failure stay in the lists, and the final draw is
        /// skipped.
        /// </summary>
        private void loadFromFile(string path)
        {
            try
            {
                // The whole file is read at once and handled in order, so the order of sections
                // matters. A beam row can only find the nodes, sections, materials and load
                // wrappers that were read before it.
                string[] allRows = System.IO.File.ReadAllLines(path);
                //Il programma ha tre sezioni:
                // definire i vari punti e i collegamenti.
                mode selectedMode = mode.node;
                foreach (string line in allRows)
                {
                    string riga = line;
                    //cerco la virgola
                    if (riga.Length > 0 & !riga.StartsWith("#"))
                    {
                        // Header lines must match exactly, with the same case and no extra spaces.
                        // A matching header only switches the mode and is not parsed as data.
                        if (riga.Equals("!---Nodal Data---!"))
                        {
                            selectedMode = mode.node;
                            continue;
                        }
                        else if (riga.Equals("!---Nodal Loads---!"))
                        {
                            selectedMode = mode.nodeloads;
                            continue;
                        }
                        else if (riga.Equals("!---Load Wrappers---!"))
                        {
                            selectedMode = mode.loads;
                            continue;
                        }
                        else if (riga.Equals("!---Sections List---!"))
                        {
                            selectedMode = mode.sections;
                            continue;
                        }
                        else if (riga.Equals("!---Materials List---!"))
                        {
                            selectedMode = mode.materials;
                            continue;
                        }
                        else if (riga.Equals("!---Beam list---!"))
                        {
                            selectedMode = mode.beams;
                            continue;
                        }

                        char tab = '\t';
                        int n = riga.IndexOf(tab);
                        switch (selectedMode)
                        {
                            // A node row is ID, X, Y and type. Each field is the text up to the
                            // next tab, and that text plus the tab is then removed. If a tab is
                            // missing, IndexOf gives -1, Substring throws, and the catch ends the
                            // load.
                            case mode.node:
                                {
                                    //ID
                                    n = riga.IndexOf(tab);

                                    int ID = Int32.Parse(riga.Substring(0, n));
                                    riga = riga.Remove(0, n + 1);
                                    //X
                                    n = riga.IndexOf(tab);

                                    double X = Double.Parse(riga.Substring(0, n));
                                    riga = riga.Remove(0, n + 1);
                                    //Y
                                    n = riga.IndexOf(tab);

                                    double Y = Double.Parse(riga.Substring(0, n));
                                    riga = riga.Remove(0, n + 1);

                                    //Type
                                    nodeType type = (nodeType)Int32.Parse(riga);

                                    // Model coordinates become canvas coordinates, with Y flipped
                                    // because canvas Y grows downward. With x0T=0, scale=50 and
                                    // x0=400, X=2 gives XS=500. With y0T=0, scale=50 and y0=300,
                                    // Y=2 gives YS=200.
                                    double XS = (X - x0T) * scale + x0;
                                    double YS = (y0T - Y) * scale + y0;
                                    // The file ID survives only as the digits in this name, the
                                    // "Node" resource plus a space plus the ID. Later steps get
                                    // the ID back by removing every non-digit character.
                                    visualNode vn = new visualNode(XS, YS, x0, y0, x0T, y0T, scale, this, type, (string)Application.Current.FindResource("Node") + " " + ID.ToString());
                                    vNodes.Add(vn);
                                    break;
                                }
                            // A nodal load row is ID, fx, fy and Mz. It is matched to a node by
                            // comparing the digits of the node's name with the parsed ID. Because
                            // the ID goes through Int32, a field "07" becomes "7". A row that
                            // matches no node is ignored.
                            case mode.nodeloads:
                                {
                                    //ID
                                    n = riga.IndexOf(tab);

                                    int ID = Int32.Parse(riga.Substring(0, n));
                                    riga = riga.Remove(0, n + 1);
                                    //FX
                                    n = riga.IndexOf(tab);

                                    double fx = Double.Parse(riga.Substring(0, n));
                                    riga = riga.Remove(0, n + 1);
                                    //FY
                                    n = riga.IndexOf(tab);

                                    double fy = Double.Parse(riga.Substring(0, n));
                                    riga = riga.Remove(0, n + 1);

                                    double Mz = Double.Parse(riga);

                                    foreach (visualNode vn in vNodes)
                                    {
                                        //This regex is used to recover the node number from the name.
                                        string num = Regex.Replace(vn.ID, @"\D", "");
                                        if (num.Equals(ID.ToString()))
                                        {
                                            vn.fx = fx;
                                            vn.fy = fy;
                                            vn.Mz = Mz;
                                        }
                                    }
                                    break;
                                }
                            // A load wrapper row is ID, name, reference-system type, Qx and Qy.
                            // The wrapper's position in loads comes from the order of the rows,
                            // and the LOADS lines of beams index into loads by that position.
                            case mode.loads:
                                {
                                    //ID
                                    n = riga.IndexOf(tab);

                                    int ID = Int32.Parse(riga.Substring(0, n));
                                    riga = riga.Remove(0, n + 1);
                                    //name
                                    n = riga.IndexOf(tab);

                                    string name = riga.Substring(0, n);
                                    riga = riga.Remove(0, n + 1);
                                    //type
                                    n = riga.IndexOf(tab);

                                    refSystem type = (refSystem)Int32.Parse(riga.Substring(0, n));
                                    riga = riga.Remove(0, n + 1);
                                    //Qx
                                    n = riga.IndexOf(tab);

                                    double Qx = Double.Parse(riga.Substring(0, n));
                                    riga = riga.Remove(0, n + 1);
                                    //Qy
                                    double Qy = Double.Parse(riga);
                                    LoadWrapper load = new LoadWrapper(type, Qx, Qy, name, 0, 0);
                                    loads.Add(load);
                                    break;
                                }
                            // A section row is ID, name, area and Jz. The SectionProperties
                            // constructor takes Jz before area, which is the reverse of the file
                            // order.
                            case mode.sections:
                                {
                                    //ID
                                    n = riga.IndexOf(tab);
                                    int ID = Int32.Parse(riga.Substring(0, n));
                                    riga = riga.Remove(0, n + 1);
                                    //name
                                    n = riga.IndexOf(tab);

                                    string name = riga.Substring(0, n);
                                    riga = riga.Remove(0, n + 1);
                                    //A
                                    n = riga.IndexOf(tab);

                                    double area = Double.Parse(riga.Substring(0, n));
                                    riga = riga.Remove(0, n + 1);
                                    //J
                                    double Jz = Double.Parse(riga);

                                    SectionProperties sect = new SectionProperties(Jz, area, name);
                                    sections.Add(sect);
                                    break;
                                }
                            // A material row is ID, name, E and, optionally, the unit volume
                            // weight. If no tab follows E, the rest of the line is E and the
                            // weight stays 0. A weight that does not parse also gives 0, because
                            // TryParse writes 0 on failure.
                            case mode.materials:
                                {
                                    //ID
                                    n = riga.IndexOf(tab);
                                    int ID = Int32.Parse(riga.Substring(0, n));
                                    riga = riga.Remove(0, n + 1);
                                    //name
                                    n = riga.IndexOf(tab);

                                    string name = riga.Substring(0, n);
                                    double unitVolumeWeigth = 0;
                                    riga = riga.Remove(0, n + 1);
                                    //Young
                                    n = riga.IndexOf(tab);

                                    double E = Double.Parse(n > -1 ? riga.Substring(0, n) : riga);
                                    if (n > -1)
                                    {
                                        riga = riga.Remove(0, n + 1);
                                        Double.TryParse(riga, out unitVolumeWeigth);
                                    }
                                    Material mat = new Material(E, name, unitVolumeWeigth);
                                    mats.Add(mat);
                                    break;
                                }
                            // Inside the beam section, a line starting with "LOADS-" plus the ID
                            // of the most recently added beam lists load wrapper indices for that
                            // beam. Any other line is parsed as a new beam.
                            case mode.beams:
                                {
                                    if (vBeams.Count >= 1 && riga.StartsWith("LOADS-" + vBeams.ElementAt(vBeams.Count - 1).ID))
                                    {
                                        // The label up to the first tab is dropped, and indices
                                        // are taken one by one. For "LOADS-Beam 1\t0\t2\t" the
                                        // rest is "0\t2\t": index 0 is read, then 2, then the
                                        // string is empty and the loop ends. A line with no
                                        // indices adds no loads.
                                        riga = riga.Remove(0, riga.IndexOf(tab) + 1);
                                        while (riga.Length > 0)
                                        {
                                            int k = riga.IndexOf(tab);
                                            int i;
                                            if (k != -1)
                                            {
                                                i = Int32.Parse(riga.Substring(0, k));
                                            }
                                            else
                                            {
                                                i = Int32.Parse(riga);
                                            }

                                            // When no tab is left, this was the last index, so the
                                            // string is emptied to end the loop.
                                            riga = k != -1 ? riga.Remove(0, k + 1) : "";
                                            // If the index is outside loads, ElementAt throws and
                                            // the catch ends the load.
                                            vBeams.ElementAt(vBeams.Count - 1).loads.Add(loads.ElementAt(i));
                                        }
                                        // The LOADS line is fully handled here, so the beam-row
                                        // parsing below is skipped.
                                        continue;
                                    }
                                    //ID
                                    n = riga.IndexOf(tab);

                                    // A beam row is name, start node ID, end node ID, section
                                    // index, material index, start hinge and end hinge.
                                    // Boolean.Parse accepts the "True" and "False" text that
                                    // saveToFile writes.
                                    string name = riga.Substring(0, n);
                                    riga = riga.Remove(0, n + 1);
                                    n = riga.IndexOf(tab);
                                    //ID N1
                                    int id1 = Int32.Parse(riga.Substring(0, n));
                                    riga = riga.Remove(0, n + 1);
                                    n = riga.IndexOf(tab);
                                    //ID N2
                                    int id2 = Int32.Parse(riga.Substring(0, n));
                                    riga = riga.Remove(0, n + 1);
                                    n = riga.IndexOf(tab);
                                    //ID _sez
                                    int idSez = Int32.Parse(riga.Substring(0, n));
                                    riga = riga.Remove(0, n + 1);
                                    n = riga.IndexOf(tab);
                                    //ID _mat
                                    int idMat = Int32.Parse(riga.Substring(0, n));
                                    riga = riga.Remove(0, n + 1);
                                    n = riga.IndexOf(tab);
                                    //startHinge
                                    bool sHinge = Boolean.Parse(riga.Substring(0, n));
                                    riga = riga.Remove(0, n + 1);
                                    //endHinge
                                    bool eHinge = Boolean.Parse(riga);

                                    visualNode n1 = null;
                                    visualNode n2 = null;

                                    // End nodes are found by comparing the digits of each node's
                                    // name with the two IDs, and the last match wins. If no node
                                    // matches, n1 or n2 stays null, the use below throws, and the
                                    // catch ends the load.
                                    foreach (visualNode vn in vNodes)
                                    {
                                        //This regex is used to recover the node number from the name.
                                        string num = Regex.Replace(vn.ID, @"\D", "");
                                        if (Int32.Parse(num) == id1)
                                        {
                                            n1 = vn;
                                        }
                                        if (Int32.Parse(num) == id2)
                                        {
                                            n2 = vn;
                                        }
                                    }

                                    // The new beam is named from the "Beam" resource and its
                                    // position in vBeams plus one, so beams are numbered in file
                                    // order. It starts at n1's canvas position, and its end is
                                    // then set at n2's.
                                    visualBeam b = new visualBeam(n1.xV, n1.yV, x0, y0, x0T, y0T, scale, this, Application.Current.FindResource("Beam") + " " + (vBeams.Count + 1).ToString());
                                    b.setEndPoint(n2.xV, n2.yV, x0, y0, x0T, y0T, scale);
                                    b.nodo1 = n1;
                                    b.nodo2 = n2;
                                    // ElementAtOrDefault gives null for an index outside the list,
                                    // including -1. saveToFile writes -1 when a beam's material or
                                    // section is not in the lists, so that state loads back as
                                    // null.
                                    b.m = this.mats.ElementAtOrDefault(idMat);
                                    b.s = this.sections.ElementAtOrDefault(idSez);
                                    vBeams.Add(b);
                                    b.startHinge = sHinge;
                                    b.endHinge = eHinge;
                                    break;
                                }
                        }                        
                    }
                }
                //ho caricato tutto. Preparo il disegno
                setDisplayModeHinges();
                // Drawing happens once, only after every row has been parsed and the hinge display
                // mode set.
                draw();
            }
            catch (Exception)
            {
                // Both the message and the caption come from application resources, so they follow
                // the loaded language.
                MessageBox.Show((string)Application.Current.FindResource("ErrReadFile"), (string)Application.Current.FindResource("Error"), MessageBoxButton.OK, MessageBoxImage.Warning);
            }
        }
        /// <summary>
        /// Writes the file format read by loadFromFile. The banner lines are blank or start with
        /// '#', so the loader skips them. Numbers are written with the current culture, and the
        /// loader parses with the current culture. File errors are not caught here and go to the
        /// caller.
        /// </summary>
        private void saveToFile(string path)
        {
            List<string> rows = new List<string>();
            rows.Add("##############---------------------EVER STRUCTURE SAVE FILE---------------------###############");
            rows.Add("");
            rows.Add("##############    Ever is a software developed by Giulia Sartorelli in 2012.    ###############");
            rows.Add("##############          It is provided 'as is', without any warranty.           ###############");
            rows.Add("############## The use of this software is only at user's discrection and risk. ###############");
            rows.Add("##############         There is no guarantee that results are correct.          ###############");
            rows.Add("");
            rows.Add("# It's user's responsability to use the software and accept and validate the output results.  #");
            rows.Add("# We will not be liable for any damages that you may suffer in connection with downloading,   #");
            rows.Add("# installing, using, modifying or distributing such software.                                 #");
            rows.Add("");  
            rows.Add("");
            rows.Add("");
            // Section headers are written in an order the loader can use: nodes, nodal loads, load
            // wrappers, sections, materials, then beams.
            rows.Add("!---Nodal Data---!");
            string tab = "\t";
            foreach (visualNode n in vNodes)
            {
                //This regex is used to recover the node number from the name.
                string num = Regex.Replace(n.ID, @"\D", "");
                // A node row is the digits of its name, the model coordinates xR and yR, and the
                // integer value of its type. The ID written is the name number, not the list
                // position, and deleteVNode keeps these numbers contiguous.
                rows.Add(num + tab + n.xR.ToString() + tab + n.yR.ToString() + tab + ((int)n.type).ToString());
            }
            rows.Add("");
            rows.Add("!---Nodal Loads---!");
            foreach (visualNode n in vNodes)
            {
                //This regex is used to recover the node number from the name.
                string num = Regex.Replace(n.ID, @"\D", "");
                // A load row is written for every node, even when all three values are zero.
                rows.Add(num + tab + n.fx + tab + n.fy + tab + n.Mz);
            }

            rows.Add("");
            rows.Add("!---Load Wrappers---!");
            foreach (LoadWrapper l in this.loads)
            {
                // The first field is the wrapper's position in loads. Beam LOADS lines refer to
                // that same position, and the loader rebuilds it by appending in row order.
                rows.Add(loads.IndexOf(l) + tab + l.name + tab + ((int)l.Type).ToString() + tab + l.QX.ToString() + tab + l.QY.ToString());
            }
            rows.Add("");
            rows.Add("!---Sections List---!");
            foreach (SectionProperties s in sections)
            {
                // Area is written before Jz, matching the field order that loadFromFile reads.
                rows.Add(sections.IndexOf(s).ToString() + tab + s.name + tab + s.Area + tab + s.Jz);
            }
            rows.Add("");
            rows.Add("!---Materials List---!");
            foreach (Material m in mats)
            {
                // The unit weight is written last, and the loader treats that field as optional.
                rows.Add(mats.IndexOf(m) + tab + m.materialName + tab + m.E + tab + m.UnitVolumeWeigth);
            }
            rows.Add("");
            rows.Add("!---Beam list---!");
            foreach (visualBeam b in vBeams)
            {
                //This regex is used to recover the node number from the name.
                string num = Regex.Replace(b.nodo1.ID, @"\D", "");
                string num2 = Regex.Replace(b.nodo2.ID, @"\D", "");
                // A beam's section and material are written as positions in sections and mats.
                // IndexOf gives -1 when one is not in its list, and the loader turns -1 back into
                // null.
                rows.Add(b.ID + tab + num + tab + num2 + tab + sections.IndexOf(b.s).ToString() + tab + mats.IndexOf(b.m).ToString() + tab + b.startHinge + tab + b.endHinge);
                // A LOADS line is written after every beam, even one with no loads. Each index is
                // followed by a tab, and the loader attaches the line to the beam just read by
                // matching the "LOADS-" prefix plus that beam's ID.
                string riga = "LOADS-" + b.ID + tab;
                foreach (LoadWrapper l in b.Loads)
                {
                    riga += loads.IndexOf(l) + tab;
                }
                rows.Add(riga);
            }
            // WriteAllLines replaces any existing file at the path.
            System.IO.File.WriteAllLines(path, rows.ToArray());
        }

        /// <summary>
        /// On load, the canvas centre becomes x0 and y0, and the splash screen is shown modally, so
        /// the code after ShowDialog runs only once the splash is closed. After that, the view is
        /// panned and the grid set again, and files named on the command line are opened.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            x0 = canvas1.ActualWidth / 2;
            y0 = canvas1.ActualHeight / 2;

            tempBeam.isVisible = false;
            setGriglia(passoGriglia);

            SplashScreenWindow w = new SplashScreenWindow();
            w.Owner = this;
            w.ShowDialog();

            pan(0, 0);
            setGriglia(passoGriglia);
            tempBeam.delete(canvas1);

            // GetCommandLineArgs includes the program path as its first element. That element
            // passes the extension test only if it also ends in "evr".
            string[] args = System.Environment.GetCommandLineArgs();
            foreach (string path in args)
            {
                // The last three characters are kept, so "C:\m\a.evr" gives "evr". The comparison
                // is case-sensitive.
                string pref = path.Remove(0, path.Length - 3);
                if (pref == "evr")
                {
                    // All lists are cleared before each matching file is loaded, so when several
                    // files are given, only the last one's content remains.
                    vBeams.Clear();
                    vNodes.Clear();
                    loads.Clear();
                    mats.Clear();
                    sections.Clear();
                    loadFromFile(path);
                    // After loading, the view is fitted to the loaded structure.
                    this.autoFit();
                }
            }
        }
        //questo metodo serve per cancellare un nodo all'interno della lista vNodes, mantenendo i nodi uno in sequenza rispetto ai nomi.
        private void deleteVNode(visualNode n)
        {
            // The flag becomes true once n is reached in the list, and every node after it has the
            // number in its name lowered by one. With nodes 1, 2, 3 and 4, deleting 2 renames 3 to
            // 2 and 4 to 3.
            bool remove = false;
            foreach (visualNode vn in vNodes)
            {
                if (vn == n)
                {
                    remove = true;
                }
                else if (remove)
                {
                    //This regex is used to recover the node number from the name.
                    string num = Regex.Replace(vn.id, @"\D", "");
                    int x = (Int32.Parse(num) - 1);
                    vn.id = Application.Current.FindResource("Node") + " " + x;
                }
            }
            // The node is removed from the canvas and from vNodes only after the renaming loop.
            // This way the list is not changed while it is being enumerated.
            n.delete(this.canvas1);
            vNodes.Remove(n);
            // Every beam is told to update its name after the node renumbering.
            foreach (visualBeam vb in vBeams)
            {
                vb.callNameUpdate();
            }
        }

        /// <summary>
        /// Deletes a beam and then deletes each of its end nodes that no other beam uses as either
        /// end. With beam A from node 1 to 2 and beam B from 2 to 3, deleting A also deletes node 1
        /// but keeps node 2.
        /// </summary>
        private void deleteVBeam(visualBeam b)
        {
            visualNode n1 = b.nodo1;
            visualNode n2 = b.nodo2;
            bool deleteN1 = true;
            bool deleteN2 = true;
            // Both end nodes are checked against both ends of every other beam, so a node shared
            // at any end is kept.
            foreach (visualBeam b2 in vBeams)
            {
                if (b2 != b)
                {
                    if (visualNode.isEqual(b2.nodo1, n1))
                    {
                        deleteN1 = false;
                    }
                    if (visualNode.isEqual(b2.nodo1, n2))
                    {
                        deleteN2 = false;
                    }
                    if (visualNode.isEqual(b2.nodo2, n1))
                    {
                        deleteN1 = false;
                    }
                    if (visualNode.isEqual(b2.nodo2, n2))
                    {
                        deleteN2 = false;
                    }
                }
            }
            // The beam is removed before its nodes. deleteVNode then renumbers the remaining nodes
            // and calls every remaining beam to update its name.
            b.delete(canvas1);
            this.vBeams.Remove(b);
            if (deleteN1)
            {
                // If both ends are deleted, deleting n1 first may renumber n2. deleteVNode finds
                // n2 by reference, not by name, so that still works.
                deleteVNode(n1);
            }
            if (deleteN2)
            {
                deleteVNode(n2);
            }
            updateNodeMatLists();
            draw();
        }

        public void updateNodeMatLists()
        {
        }
        /// <summary>
        /// Each time focus changes on the expander, its expanded state is toggled.
        /// </summary>
        protected void SelectCurrentExpItem(object sender, KeyboardFocusChangedEventArgs e)
        {
            Expander item = (Expander)sender;
            item.IsExpanded = !item.IsExpanded;
        }
        /// <summary>
        /// A list box item becomes selected when keyboard focus moves to it.
        /// </summary>
        protected void SelectCurrentItem(object sender, KeyboardFocusChangedEventArgs e)
        {
            ListBoxItem item = (ListBoxItem)sender;
            item.IsSelected = true;
        }

        /// <summary>
        /// Return marks the results stale and turns on drawing mode. Escape clears the selection
        /// and redraws, and in drawing mode it also cancels a beam being drawn, or leaves drawing
        /// mode if none is. Delete works only outside drawing mode. Afterwards the selR outline
        /// shows the mode, and holding Shift shows a minus mark beside it.
        /// </summary>
        private void Window_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                isComputed = false;
                setDisplayParameters();
                canDraw = true;
            }
            if (e.Key == Key.Escape)
            {
                //scorro la lista delle aste visive e deseleziono
                foreach (visualBeam vb in vBeams)
                {
                    vb.isSelected = false;
                }
                selectionWrapper.clear();
               
                setDisplayModeHinges();
                setDisplayParameters();
                draw();
            }
            if (canDraw)
            {
                // This check runs after the deselection above. The first Escape cancels a beam in
                // progress, and a further Escape turns drawing mode off.
                if (e.Key == Key.Escape)
                {
                    if (isDrawing)
                    {
                        this.isDrawing = false;
                        this.tempBeam.isVisible = false;
                        this.tempText.Visibility = Visibility.Hidden;
                        this.tempBeam.delete(canvas1);
                        draw();
                    }
                    else
                    {
                        this.canDraw = false;
                    }
                }
            }
            else if (e.Key == Key.Delete)
            {
                // For each beam in the selection, its index is reset and then looked up in vBeams.
                // The beam is deleted only if it is still in vBeams and still flagged as selected.
                int i = -1;
                //cancello tutti gli oggetti selezionati
                foreach (visualBeam b in selectionWrapper.beams)
                {
                    i = -1;
                    foreach (visualBeam y in vBeams)
                    {
                        if (y == b & y.isSelected)
                        {
                            i = vBeams.IndexOf(b);
                        }
                    }
                    if (i > -1)
                    {//se ci sta un elemento visivo che qualifica come l'oggetto selezionato
                        deleteVBeam(vBeams.ElementAt(i));
                        this.isComputed = false;
                    }
                }
                // The selection is cleared once, after all deletions, and the display is rebuilt.
                this.selectionWrapper.clear();
                this.setDisplayModeHinges();
                this.setDisplayParameters();
                this.draw();
            }
            if (canDraw)
            {
                // The selR outline is red in drawing mode and white otherwise.
                selR.Stroke = new SolidColorBrush(System.Windows.Media.Colors.Red);
            }
            else
            {
                selR.Stroke = new SolidColorBrush(System.Windows.Media.Colors.White);
            }
            // While either Shift key is held, a white horizontal mark is placed 2 px below and to
            // the right of selR's bottom-right corner, running from 2 to 10 px past its right
            // edge. It is added to the canvas only if it is not already there.
            if (Keyboard.IsKeyDown(Key.LeftShift) | Keyboard.IsKeyDown(Key.RightShift))
            {
                this.minusSign.X1 = selR.Margin.Left + selR.Width + 2;
                this.minusSign.Y1 = minusSign.Y2 = selR.Margin.Top + selR.Height + 2;
                this.minusSign.X2 = selR.Margin.Left + selR.Width + 10;
                this.minusSign.Stroke = new SolidColorBrush(System.Windows.Media.Colors.White);
                this.minusSign.StrokeThickness = 2;
                if (this.canvas1.Children.IndexOf(minusSign) == -1)
                {
                    this.canvas1.Children.Add(minusSign);
                }
            }
            else
            {
                this.canvas1.Children.Remove(this.minusSign);
            }
        }
        private void listBox2_SelectionChanged_1(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
        }

        private void ldNameBeamTxt_TextChanged(object sender, TextChangedEventArgs e)
        {

        }

        private void pBeamTxt_TextChanged(object sender, TextChangedEventArgs e)
        {

        }

        private void ldTypeBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {

        }

        private void button2_Click(object sender, RoutedEventArgs e)
        {//aggiunta del carico alla trave
            // When a pattern load is chosen, it is added to the current selection, and listBox3's
            // selection moves to its last item.
            if (patternLoadBox.SelectedIndex > -1)
            {
                LoadWrapper c = (LoadWrapper)patternLoadBox.SelectedItem;
                selectionWrapper.addLoad(c);
                listBox3.SelectedIndex = listBox3.Items.Count - 1;
            }
        }
        /// <summary>
        /// Cambia la selezione del carico.
        /// </summary>
        private void listBox3_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Every beam's highlighted load is cleared first, so at most the newly selected load
            // is drawn.
            foreach (visualBeam b in vBeams)
            {
                b.setSelectedLoad(null);
            }
            if (listBox3.SelectedIndex > -1)
            {
                // button5 is visible only while a load is selected in listBox3.
                button5.Visibility = Visibility.Visible;
                LoadWrapper l = (LoadWrapper)listBox3.SelectedItem;
                selectionWrapper.setLoadToBeDrawn(l);
                draw();
            }
            else
            {
                button5.Visibility = Visibility.Hidden;
                selectionWrapper.setLoadToBeDrawn(null);
                draw();
            }
        }

        /// <summary>
        /// fx is updated only when a node is selected and the text parses as a number. Partial
        /// input such as "-" leaves the previous value. This also runs when
        /// nodeLoadBox_SelectionChanged fills the box, and writes back the same value.
        /// </summary>
        private void textBox1_TextChanged(object sender, TextChangedEventArgs e)
        {
            double q;
            if (nodeLoadBox.SelectedIndex > -1 & Double.TryParse(fxTxt.Text, out q))
            {
                visualNode n = (visualNode)nodeLoadBox.SelectedItem;
                n.fx = q;
            }
        }

        private void fyTxt_TextChanged(object sender, TextChangedEventArgs e)
        {
            double q;
            // Same rule as for fx: fy changes only on text that parses while a node is selected.
            if (nodeLoadBox.SelectedIndex > -1 & Double.TryParse(fyTxt.Text, out q))
            {
                visualNode n = (visualNode)nodeLoadBox.SelectedItem;
                n.fy = q;
            }
        }

        private void mzTxt_TextChanged(object sender, TextChangedEventArgs e)
        {
            double q;
            // Same rule as for fx: Mz changes only on text that parses while a node is selected.
            if (nodeLoadBox.SelectedIndex > -1 & Double.TryParse(mzTxt.Text, out q))
            {
                visualNode n = (visualNode)nodeLoadBox.SelectedItem;
                n.Mz = q;
            }
        }

        /// <summary>
        /// Selecting a node shows the editing panel and buttons, fills in its loads and constraint,
        /// and marks it as the only selected node. Clearing the selection hides the panel and the
        /// buttons.
        /// </summary>
        private void nodeLoadBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (nodeLoadBox.SelectedIndex > -1)
            {
                if (this.border2.Visibility == System.Windows.Visibility.Hidden)
                {
                    this.border2.Visibility = Visibility.Visible;
                }
                visualNode n = (visualNode)nodeLoadBox.SelectedItem;
                fxTxt.Text = n.fx.ToString();
                fyTxt.Text = n.fy.ToString();
                mzTxt.Text = n.Mz.ToString();
                this.button9.Visibility = System.Windows.Visibility.Visible;
                button10.Visibility = System.Windows.Visibility.Visible;
                button11.Visibility = System.Windows.Visibility.Visible;
                button12.Visibility = System.Windows.Visibility.Visible;
                button39.Visibility = System.Windows.Visibility.Visible;
                button40.Visibility = System.Windows.Visibility.Visible;
                button41.Visibility = System.Windows.Visibility.Visible;
                // The combo box index is the nodeType value minus one, so type 1 selects the first
                // item.
                int i = (int)n.type;
                vincBox.SelectedIndex = i - 1;
                foreach (visualNode n2 in vNodes)
                {
                    if (!n.Equals(n2))
                    {
                        n2.isSelected = false;
                    }
                    else
                    {
                        n2.isSelected = true;
                    }
                }
                // startchanging is true only while xTxt and yTxt are filled from the node.
                // Coordinates are rounded to three decimals, so 1.23456 shows as 1.235.
                startchanging = true;
                xTxt.Text = Math.Round(n.xR, 3).ToString();
                yTxt.Text = Math.Round(n.yR, 3).ToString();
                startchanging = false;
            }
            else
            {
                this.border2.Visibility = Visibility.Hidden;
                this.button9.Visibility = System.Windows.Visibility.Hidden;
                this.button10.Visibility = System.Windows.Visibility.Hidden;
                this.button11.Visibility = System.Windows.Visibility.Hidden;
                this.button12.Visibility = System.Windows.Visibility.Hidden;
                this.button39.Visibility = System.Windows.Visibility.Hidden;
                this.button40.Visibility = System.Windows.Visibility.Hidden;
                this.button41.Visibility = System.Windows.Visibility.Hidden;
            }
            // The overlay windows are repositioned in both branches.
            setOverlayWindowsPosition();
        }

        /// <summary>
        /// The first beam without a material or section stops the build with a status message, and
        /// each beam that passes clears the status. At least one beam and two nodes are also
        /// required. Solver nodes are numbered from 1 in vNodes order, not by the digits in their
        /// names.
        /// </summary>
        private void button16_Click(object sender, RoutedEventArgs e)
        {
            //controllo che tutte le travi abbiano almeno un materiale e una sezione
            foreach (visualBeam b in vBeams)
            {
                if (!b.areMatSecDefined)
                {
                    Status.Text = b.ID + " " + (string)Application.Current.FindResource("ErrNoMatSec");
                    return;
                }
                else
                {
                    Status.Text = "";
                }
            }
            if (vBeams.Count == 0 | vNodes.Count < 2)
            {
                Status.Text = (string)Application.Current.FindResource("ErrNoBeams");
                return;
            }
            List<Beam> beams = new List<Beam>();
            List<StructureSolver.Node> nodes = new List<StructureSolver.Node>();
            Matrice nodalLoads = new Matrice(vNodes.Count * 3, 1);
            int i = 0;
            foreach (visualNode vn in vNodes)
            {
                StructureSolver.Node n = new StructureSolver.Node(vn.xR, vn.yR, i + 1);
                bool rX = false;
                bool rY = false;
                bool rZ = false;
                // extHinge fixes X and Y, extRollerX fixes Y only, extRollerY fixes X only, and
                // extJoint fixes all three. Any other type leaves the node free.
                if (vn.type == nodeType.extHinge)
                {
                    rX = rY = true;
                }
                if (vn.type == nodeType.extRollerX)
                {
                    rY = true;
                }
                if (vn.type == nodeType.extRollerY)
                {
                    rX = true;
                }
                if (vn.type == nodeType.extJoint)
                {
                    rZ = rY = rX = true;
                }
                n.setCostraints(rX, rY, rZ);
                // The load vector has three rows per node, in vNodes order: rows 3i, 3i+1 and 3i+2
                // hold fx, fy and Mz. The third node (i=2) uses rows 6, 7 and 8.
                nodalLoads.setElement(vn.fx, i * 3, 0);
                nodalLoads.setElement(vn.fy, i * 3 + 1, 0);
                nodalLoads.setElement(vn.Mz, i * 3 + 2, 0);
                i++;
                nodes.Add(n);
            }
            foreach (visualBeam vb in vBeams)
            {
                List<MemberLoadPattern> memberLoads = new List<MemberLoadPattern>();
                foreach (LoadWrapper lw in vb.loads)
                {
                    // Each load wrapper on the beam is expanded into member load patterns for this
                    // beam's geometry.
                    memberLoads.AddRange(lw.getBeamEquivalentLoadList(vb));
                }
                // End nodes are found by their position in vNodes. That is the position of the
                // matching solver node, because both lists are built in the same order.
                Beam beam = new Beam(vb.m, vb.s, nodes.ElementAt(vNodes.IndexOf(vb.nodo1)), nodes.ElementAt(vNodes.IndexOf(vb.nodo2)), memberLoads);
                beam.startHinge = vb.startHinge;
                beam.endhinge = vb.endHinge;
                beams.Add(beam);
            }
            //inizializzo la struttura
            frame = new PlaneFrame(nodes, beams, nodalLoads);
            // isComputed is set only after the frame has been built. Return and Delete set it back
            // to false.
            this.isComputed = true;
        }
        #endregion
    }
}
