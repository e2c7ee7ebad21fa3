using System;
using System.Collections.ObjectModel;
using System.Reflection;
using System.Runtime.CompilerServices;
using Xunit;

namespace Ever.Tests
{
    // The beam box shows the selected beams' common length (multiVisualBeamWrapper.Length);
    // the wrapper's window part cannot load here, so the selection is handed in as addBeam keeps it.
    public class BeamSelectionTests
    {
        /// <summary>
        /// No constructor runs, so only the end abscissas set here hold values; every other field
        /// keeps its zero or null default.
        /// </summary>
        static visualBeam horizontalBeam(double x1, double x2)
        {
            visualBeam b = (visualBeam)RuntimeHelpers.GetUninitializedObject(typeof(visualBeam));
            b.x1R = x1;
            b.x2R = x2;
            return b;
        }

        [Fact]
        public void BeamsOfOneLengthToTheShownDigitsShowThatLength()
        {
            multiVisualBeamWrapper selection = (multiVisualBeamWrapper)RuntimeHelpers.GetUninitializedObject(typeof(multiVisualBeamWrapper));
            // 0.4 - 0.1 is 0.30000000000000004
            ObservableCollection<visualBeam> beams = new ObservableCollection<visualBeam> { horizontalBeam(0, 0.3), horizontalBeam(0.1, 0.4) };
            // Reflection by field name, so renaming selectedBeams breaks this test at run time
            // rather than at compile time.
            typeof(multiVisualBeamWrapper).GetField("selectedBeams", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(selection, beams);
            // The expected text is built by rounding and concatenation, so it follows the current
            // culture's decimal separator.
            Assert.Equal(Math.Round(0.3, 3) + "m", selection.Length);

            // A beam of length 0.5 differs from the other two, so the single length gives way to
            // the multiple-values text.
            beams.Add(horizontalBeam(0, 0.5));
            Assert.Equal("(valori multipli)", selection.Length);
        }
    }
}
