/*
 * Holds a section's moment of inertia (Jz), area, name and a selection flag, and works like
 * Material. Its setters store the value and then raise PropertyChanged with the property name,
 * while the constructor fills the fields directly without events.
 */
using System.ComponentModel;
namespace StructureSolver
{
    public class SectionProperties : INotifyPropertyChanged
    {
        private bool selected;
        public bool isSelected
        {
            get { return this.selected; }
            set
            {
                this.selected = value;
                NotifyPropertyChanged("isSelected");
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;
        private void NotifyPropertyChanged(string prop)
        {
            if (this.PropertyChanged != null)
                this.PropertyChanged(this, new PropertyChangedEventArgs(prop));
        }
        /// <summary>
        /// Called with two arguments, the section is named "Sezione".
        /// </summary>
        public SectionProperties(double InertialMom, double SectionArea, string n = "Sezione")
        {
            this.J1 = InertialMom;
            this.A = SectionArea;
            this.name = n;
        }
        private double J1;
        private double A;
        /// <summary>
        /// This field is public, so writing it directly bypasses the Name setter and raises no
        /// change notification.
        /// </summary>
        public string name;
        public double Jz
        {
            get
            {
                return this.J1;
            }
            set
            {
                this.J1 = value;
                NotifyPropertyChanged("Jz");
            }
        }
        public double Area
        {
            get
            {
                return this.A;
            }
            set
            {
                this.A = value;
                NotifyPropertyChanged("Area");
            }
        }
        public string Name
        {
            get
            {
                return this.name;
            }
            set
            {
                this.name = value;
                NotifyPropertyChanged("Name");
            }
        }
        /// <summary>
        /// Returns the same name as the Name property, and returns null if no name was set.
        /// </summary>
        public override string ToString()
        {
            return name;
        }
    }
}
