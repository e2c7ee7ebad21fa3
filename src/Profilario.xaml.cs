/*
 * Shows section data in a WPF dialog. Loading the window starts the table worker; choosing an
 * entry in comboBox1 starts the section worker with that entry; choosing an entry in comboBox2
 * displays two values from the double array held in its Tag. Confirming adds a SectionProperties
 * built from those values to the owner window's list and closes the dialog.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Data.OleDb;
using System.ComponentModel;

namespace Ever
{
    /// <summary>
    /// Logica di interazione per Profilario.xaml
    /// </summary>
    public partial class Profilario : Window
    {
        List<string> tableNames = new List<string>();
        List<ComboBoxItem> sections = new List<ComboBoxItem>();
        List<string> sectionNames = new List<string>();
        List<double[]> sectionValues = new List<double[]>();

        BackgroundWorker bTables = new BackgroundWorker();
        BackgroundWorker bSections = new BackgroundWorker();

        public Profilario()
        {
            InitializeComponent();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // Both workers get their handlers before the table worker is started, so its
            // completion handler is in place when the work ends.
            bTables.DoWork += new DoWorkEventHandler(loadTableNames);
            bTables.RunWorkerCompleted += new RunWorkerCompletedEventHandler(updateTableNames);

            bSections.DoWork += new DoWorkEventHandler(loadSections);
            bSections.RunWorkerCompleted += new RunWorkerCompletedEventHandler(updateSections);

            bTables.RunWorkerAsync();
        }

        private void comboBox1_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // A selection made while the section worker is still running is ignored, because
            // starting a busy BackgroundWorker throws.
            if (comboBox1.SelectedIndex > -1 && !bSections.IsBusy)
                bSections.RunWorkerAsync(comboBox1.SelectedItem);
        }
        private void comboBox2_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (comboBox2.SelectedItem != null)
            {
                ComboBoxItem currentItem = (ComboBoxItem)comboBox2.SelectedItem;
                double[] values = (double[])currentItem.Tag;
                // Index 1 is shown rounded to whole mm2 and index 2 to whole mm4.
                this.label4.Content = Math.Round(values[1], 0) + " mm2";
                this.label6.Content = Math.Round(values[2], 0) + " mm4";
            }
            else
            {
                this.label4.Content = "";
                this.label6.Content = "";
            }
        }

        private void button2_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }
        private void button1_Click(object sender, RoutedEventArgs e)
        {
            ComboBoxItem currentItem = (ComboBoxItem)comboBox2.SelectedItem;
            // With nothing selected the dialog stays open and nothing is added.
            if (currentItem == null)
                return;
            double[] values = (double[])currentItem.Tag;
            MainWindow mw = (MainWindow)Owner;
            // Dividing by 1e12 and 1e6 turns mm4 into m4 and mm2 into m2; Owner must be a
            // MainWindow, or the cast throws.
            mw.sections.Add(new StructureSolver.SectionProperties(Math.Round(values[2], 0) / 1e12, Math.Round(values[1], 0) / 1e6, (string)currentItem.Content));
            Close();
        }
    }
}
