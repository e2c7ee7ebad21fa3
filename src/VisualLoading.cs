/*
 * Holds a uniform distributed load as properties that notify listeners when set, and turns it into
 * the solver's member load patterns for a given beam. The components are read as global axes or as
 * the beam's own axes depending on Type, and getBeamEquivalentLoadList resolves either case into
 * one normal and one parallel uniform load.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.ComponentModel;
namespace Ever
{
    public class LoadWrapper : INotifyPropertyChanged {
        public double qx;
        public double qy;
        public refSystem refSys;
        public string name = "";
        double a;
        double b;
        
        bool selected;

        public bool isSelected
        {
            get { return selected; }
            set { selected = value; NotifyPropertyChanged("isSelected"); }
        }

        public string loadName
        {
            get { return name; }
            set { name = value; NotifyPropertyChanged("loadName"); }
        }
        public double QY
        {
            get { return qy; }
            set { qy = value; NotifyPropertyChanged("QY"); }
        }
        public double QX
        {
            get { return qx; }
            set
            {
                qx = value; NotifyPropertyChanged("QX");
            }
        }
        public refSystem Type
        {
            get { return refSys; }
            // Unlike the other setters, this one notifies only when the value actually changes.
            set
            {
                if (value != this.refSys)
                {
                    refSys = value;
                    NotifyPropertyChanged("Type");
                }
            }
        }

        public LoadWrapper(refSystem sys, double xLoad, double yLoad, string n, double d1 = 0, double d2 = 0)
        {
            name = n;
            refSys = sys;
            qx = xLoad;
            qy = yLoad;
            a = d1; b = d2;
        }

        public List<StructureSolver.MemberLoadPattern> getBeamEquivalentLoadList(visualBeam b)
        {
            List<StructureSolver.MemberLoadPattern> loadList = new List<StructureSolver.MemberLoadPattern>();
            // A refSys value other than global or local falls through both cases and returns an
            // empty list.
            switch (refSys)
            {
                case refSystem.global:
                    // Beam angle measured from end 1 to end 2, so reversing the ends flips the
                    // local axes.
                    double t = Math.Atan2(b.y2R - b.y1R, b.x2R - b.x1R);
                    // Convert to beam local coordinates:
                    double qxC = qy * Math.Sin(t) + qx * Math.Cos(t);
                    // Example: a vertical beam pointing up has t = π/2; a global load qx = 5, qy =
                    // 0 gives qxC = 0 and qyC = -5.
                    double qyC = qy * Math.Cos(t) - qx * Math.Sin(t);
                    // The normal component is passed negated, so the vertical-beam example above
                    // yields a normal loading of +5.
                    loadList.Add(new StructureSolver.MemberLoadPattern(StructureSolver.TypeLoadPattern.uniformNormalLoading, -qyC));
                    loadList.Add(new StructureSolver.MemberLoadPattern(StructureSolver.TypeLoadPattern.uniformParallelLoading, qxC));
                    break;
                case refSystem.local:
                    loadList.Add(new StructureSolver.MemberLoadPattern(StructureSolver.TypeLoadPattern.uniformNormalLoading, -qy));
                    loadList.Add(new StructureSolver.MemberLoadPattern(StructureSolver.TypeLoadPattern.uniformParallelLoading, qx));
                    break;
            }
            return loadList;
        }
         
        /// <summary>
        /// The empty delegate means the event is never null, so NotifyPropertyChanged can invoke it
        /// without a check.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged = delegate { };
        void NotifyPropertyChanged(string prop) {
            PropertyChanged(this, new PropertyChangedEventArgs(prop));
        }
    }
}
