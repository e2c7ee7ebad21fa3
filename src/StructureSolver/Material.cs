/*
 * Holds a material's Young's modulus, unit volume weight, display name and a selection flag. Each
 * public setter stores the value and then raises PropertyChanged with the property's own name, so
 * anything listening learns which value changed. The constructors write the fields directly and
 * raise no event.
 */
using System.ComponentModel;
namespace StructureSolver
{
    public class Material : INotifyPropertyChanged
    {
        private double YoungModulus;
        private double w;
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
            // With no subscribers the event is null, and skipping the call avoids a
            // NullReferenceException.
            if (this.PropertyChanged != null)
                this.PropertyChanged(this, new PropertyChangedEventArgs(prop));
        }
        /// <summary>
        /// The two-argument constructor keeps this default name, while the named constructor
        /// overwrites it.
        /// </summary>
        private string n = "StandardMaterial";

        /// <summary>
        /// UnitVolumeWeigth defaults to 0 when omitted.
        /// </summary>
        public Material(double E, double UnitVolumeWeigth = 0)
        {
            this.YoungModulus = E;
            this.w = UnitVolumeWeigth;
        }

        public Material(double E, string name, double UnitVolumeWeigth = 0)
        {
            this.n = name;
            this.YoungModulus = E;
            this.w = UnitVolumeWeigth;
        }
        public double E
        {
            get
            {
                return this.YoungModulus;
            }
            set
            {
                this.YoungModulus = value;
                // The string passed must match the property name exactly, or listeners cannot tell
                // which value changed.
                NotifyPropertyChanged("E");
            }
        }
        public double UnitVolumeWeigth
        {
            get
            {
                return this.w;
            }
            set
            {
                this.w = value;
                NotifyPropertyChanged("UnitVolumeWeigth");
            }
        }

        public string materialName
        {
            get
            {
                return this.n;
            }
            set
            {
                this.n = value;
                NotifyPropertyChanged("materialName");
            }
        }
        /// <summary>
        /// The text form is only the name, and it is null if a null name was set.
        /// </summary>
        public override string ToString()
        {
            return n;
        }
    }
}
