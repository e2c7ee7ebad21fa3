/*
 * Presents the beams currently selected in the main window as one editable object. Material and
 * section can be read as a common value or written to every selected beam, and loads can be added,
 * removed or highlighted across the selection. The wrapper also sets hinges on all selected beams.
 * Each change to the selection calls main.setDisplayParameters and raises PropertyChanged for
 * Material, Section and Length, so bound controls re-read the shared values. The public loads
 * collection is rebuilt from the selected beams after every selection or load change.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Collections.ObjectModel;
using System.ComponentModel;
using StructureSolver;

namespace Ever
{
    public class multiVisualBeamWrapper: INotifyPropertyChanged
    {
        /// <summary>
        /// Needed for setDisplayParameters, setFastBeamBox and canvas1, so it must not be null once
        /// the selection changes.
        /// </summary>
        public MainWindow main;
        public event PropertyChangedEventHandler PropertyChanged;


        private void NotifyPropertyChanged(String prop)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(prop));
        }

        /// <summary>
        /// Every Add, Remove and Clear on this collection triggers
        /// collectionChangedUpdateMainWindow through the handler hooked in the constructor.
        /// </summary>
        private ObservableCollection<visualBeam> selectedBeams = new ObservableCollection<visualBeam>();
        /// <summary>
        /// Union of the selected beams' loads with no repeats, rebuilt by updateLoads rather than
        /// edited directly.
        /// </summary>
        public ObservableCollection<LoadWrapper> loads = new ObservableCollection<LoadWrapper>();

        public bool contains(visualBeam b) { return selectedBeams.Contains(b); }

        /// <summary>
        /// Fires as soon as the selection changes. In addBeam this happens before updateLoads, so
        /// the window is refreshed while loads still holds the old union.
        /// </summary>
        public void collectionChangedUpdateMainWindow(Object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            main.setDisplayParameters();
        }

        public multiVisualBeamWrapper(MainWindow m)
        {
            main = m;
            selectedBeams.CollectionChanged += new System.Collections.Specialized.NotifyCollectionChangedEventHandler(collectionChangedUpdateMainWindow);
        }

        public int Count { get { return selectedBeams.Count; } }

        public void addBeam(visualBeam b)
        {
            // A beam already selected is not added twice, but loads are still rebuilt and the
            // notifications still raised.
            if (!contains(b))
                selectedBeams.Add(b);
            updateLoads();
            NotifyPropertyChanged("Material");
            NotifyPropertyChanged("Section");
            NotifyPropertyChanged("Length");
        }

        public void removeBeam(visualBeam b)
        {
            // Removing a beam that is not selected changes nothing and raises no collection event,
            // but the property notifications still go out.
            selectedBeams.Remove(b);
            NotifyPropertyChanged("Material");
            NotifyPropertyChanged("Section");
            NotifyPropertyChanged("Length");
            updateLoads();
        }

        public void clear()
        {
            selectedBeams.Clear();
            NotifyPropertyChanged("Material");
            NotifyPropertyChanged("Section");
            NotifyPropertyChanged("Length");
            updateLoads();
        }

        /// <summary>
        /// Loads are gathered in selection order, and a load shared by several beams appears once.
        /// </summary>
        private void updateLoads()
        {
            loads.Clear();
            foreach (visualBeam b in selectedBeams)
            {
                foreach (LoadWrapper l in b.loads)
                {
                    if (!loads.Contains(l))
                        loads.Add(l);
                }
            }
        }

        /// <summary>
        /// Reads null when nothing is selected or the beams differ. Setting null changes no beam
        /// but still refreshes the beam box and notifies.
        /// </summary>
        public StructureSolver.Material Material
        {
            get { return commonMaterial(); }
            set
            {
                setMaterial(value);
                main.setFastBeamBox();
                NotifyPropertyChanged("Material");
            }
        }
        public StructureSolver.SectionProperties Section
        {
            get { return commonSection(); }
            set
            {
                setSection(value);
                main.setFastBeamBox();
                NotifyPropertyChanged("Section");
            }
        }
        public string Length
        {
            get { return commonLength(); }
        }

        /// <summary>
        /// A null load is ignored, but loads is still rebuilt.
        /// </summary>
        public void addLoad(LoadWrapper load)
        {
            if (load != null)
            {
                foreach (visualBeam b in selectedBeams)
                {
                    if (b.loads.IndexOf(load) < 0)
                        b.loads.Add(load);
                }
            }
            updateLoads();
        }

        public void removeLoad(LoadWrapper load)
        {
            if (load != null)
            {
                foreach (visualBeam b in selectedBeams)
                {
                    if (b.loads.IndexOf(load) > -1)
                        b.loads.Remove(load);
                }
            }
            updateLoads();
        }

        public void setLoadToBeDrawn(LoadWrapper load)
        {
            foreach (visualBeam b in selectedBeams)
            {
                // Only beams that actually carry the load are told to draw it as selected.
                if (b.loads.Contains(load))
                    b.setSelectedLoad(load);
            }
        }

        /// <summary>
        /// The hinge setters raise no notification and redraw nothing.
        /// </summary>
        public void setStartHinge(bool value)
        {
            foreach (visualBeam b in selectedBeams)
            {
                b.startHinge = value;
            }
        }
        public void setEndHinge(bool value)
        {
            foreach (visualBeam b in selectedBeams)
            {
                b.endHinge = value;
            }
        }
        public void setAllHinges(bool value)
        {
            foreach (visualBeam b in selectedBeams)
            {
                b.startHinge = value;
                b.endHinge = value;
            }
        }
        /// <summary>
        /// Returns a copy, so changing the returned list does not change the selection.
        /// </summary>
        public List<visualBeam> beams { get { return selectedBeams.ToList(); } }

        #region background methods

        private string commonLength()
        {
            string s = "N/A";
            if (selectedBeams.Count > 0)
            {
                // Lengths are compared after rounding to 3 decimals, so 4.0004 and 3.9996 both
                // show as "4m", while 4.0004 and 4.0006 give 4 and 4.001 and show the
                // multiple-values text.
                Double l = selectedBeams.ElementAt(0).getRealLenght();
                // The number is formatted with the current culture.
                s = Math.Round(l, 3).ToString() + "m";
                foreach (visualBeam b in selectedBeams)
                {
                    if (Math.Round(b.getRealLenght(), 3) != Math.Round(l, 3))
                        s = "(valori multipli)";
                }
            }
            return s;
        }

        private StructureSolver.Material commonMaterial()
        {
            StructureSolver.Material mat = null;
            if (selectedBeams.Count > 0)
            {
                // The loop also checks the first beam against itself, which leaves mat unchanged.
                mat = selectedBeams.ElementAt(0).m;
                foreach (visualBeam b in selectedBeams)
                {
                    // Once mat is null it stays null, because later beams are compared against
                    // null.
                    if (b.m != mat)
                        mat = null;
                }
            }
            return mat;
        }

        private void setMaterial(StructureSolver.Material mat)
        {
            if (mat != null)
            {
                foreach (visualBeam b in selectedBeams)
                {
                    b.m = mat;
                    // Each beam re-checks its definition and is redrawn on the main canvas right
                    // after the change.
                    b.checkDefinitionStatus();
                    b.draw(main.canvas1);
                }
            }
        }
        /// <summary>
        /// Works the same way as commonMaterial: it returns null for an empty selection or mixed
        /// sections.
        /// </summary>
        private StructureSolver.SectionProperties commonSection()
        {
            StructureSolver.SectionProperties sec = null;
            if (selectedBeams.Count > 0)
            {
                sec = selectedBeams.ElementAt(0).s;
                foreach (visualBeam b in selectedBeams)
                {
                    if (b.s != sec)
                        sec = null;
                }
            }
            return sec;
        }

        /// <summary>
        /// Does nothing for a null section; otherwise it updates, re-checks and redraws each
        /// selected beam.
        /// </summary>
        private void setSection(StructureSolver.SectionProperties sec)
        {
            if (sec != null)
            {
                foreach (visualBeam b in selectedBeams)
                {
                    b.s = sec;
                    b.checkDefinitionStatus();
                    b.draw(main.canvas1);
                }
            }
        }

        #endregion
    }
}
