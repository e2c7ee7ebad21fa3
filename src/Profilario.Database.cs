using System;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Data ;
using System.Data.OleDb ;
using System.ComponentModel;

namespace Ever
{
    public partial class Profilario : Window
    {
        /// <summary>
        /// Runs on the BackgroundWorker thread; updateTableNames shows tableNames once it finishes.
        /// </summary>
        private void loadTableNames(object sender, DoWorkEventArgs e)
        {
            string databasePath = System.AppDomain.CurrentDomain.BaseDirectory;
            // Cleared before opening, so a failed open leaves the list empty rather than stale.
            tableNames.Clear();
            OleDbConnection oleDbConnection = new OleDbConnection("Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + databasePath + "pData.evrdb");
            try
            {
                oleDbConnection.Open();
            }
            catch (Exception ex)
            {
                System.Windows.MessageBox.Show(ex.Message);
                return;
            }
            // The four restrictions are catalog, schema, table name and table type; "TABLE" keeps
            // only user tables. Column 2 of each schema row is the table name.
            System.Data.DataTable schemaTable = oleDbConnection.GetSchema("Tables", new string[4] { null, null, null, "TABLE" });
            for (int i = 0; i < schemaTable.Rows.Count; i++)
            {
                tableNames.Add(schemaTable.Rows[i][2].ToString());
            }
            oleDbConnection.Close();
        }
        private void loadSections(object sender, DoWorkEventArgs e)
        {
            string dbName = (string)e.Argument;
            // Set first so updateSections can compare it with the current selection even when the
            // open fails.
            e.Result = dbName;
            string databasePath = System.AppDomain.CurrentDomain.BaseDirectory;
            OleDbConnection oleDbConnection = new OleDbConnection("Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + databasePath + @"\pData.evrdb");
            sectionNames.Clear();
            sectionValues.Clear();
            try
            {
                oleDbConnection.Open();
            }
            catch (Exception ex)
            {
                System.Windows.MessageBox.Show(ex.Message);
                return;
            }
            // The brackets quote the name as one identifier; a "]" inside is doubled so it cannot
            // end the quote, and null becomes "[]".
            string tableName = "[" + (dbName ?? "").Replace("]", "]]") + "]";
            OleDbCommand count = new OleDbCommand("SELECT COUNT([Designazione]) FROM " + tableName, oleDbConnection);
            OleDbCommand cmd = new OleDbCommand("SELECT [Designazione],[G],[A],[Iy],[Iz] FROM " + tableName, oleDbConnection);
            OleDbDataReader reader = cmd.ExecuteReader();
            // The reader is advanced exactly this many times.
            int i = Convert.ToInt32(count.ExecuteScalar());
            if (i > 0) //se ha almeno 1 elemento
            {
                for (int j = 0; j < i; j++)
                {
                    reader.Read();
                    double[] doubles = new double[4];
                    // GetDouble throws on a null or non-double field, and such a row is skipped
                    // whole. A name and its values are only added together, so sectionNames and
                    // sectionValues stay aligned by index.
                    try
                    {
                        // Order in doubles: 0 G, 1 A, 2 Iy, 3 Iz.
                        doubles[0] = reader.GetDouble(1); //g
                        doubles[1] = reader.GetDouble(2); //A
                        doubles[2] = reader.GetDouble(3); //Iy
                        doubles[3] = reader.GetDouble(4); //Iz

                        sectionNames.Add(reader.GetString(0)); //Designazione
                        sectionValues.Add(doubles);
                    }
                    catch (Exception)
                    {
                    }
                }
            }
            oleDbConnection.Close();
        }

        private void updateTableNames(object sender, RunWorkerCompletedEventArgs e)
        {
            comboBox1.Items.Clear();
            foreach (string s in tableNames)
            {
                comboBox1.Items.Add(s);
            }
            // Selecting the first table fires comboBox1_SelectionChanged, which starts the section
            // load.
            if (comboBox1.Items.Count > 0)
                comboBox1.SelectedIndex = 0;
        }
        /// <summary>
        /// Error is tested before Result because reading Result after DoWork threw raises an
        /// exception.
        /// </summary>
        private void updateSections(object sender, RunWorkerCompletedEventArgs e)
        {
            // another table was picked while this one loaded: load that one instead
            if (e.Error == null && (string)e.Result != (string)comboBox1.SelectedItem)
            {
                bSections.RunWorkerAsync(comboBox1.SelectedItem);
                return;
            }
            comboBox2.Items.Clear();
            foreach (string s in sectionNames)
            {
                ComboBoxItem cbi = new ComboBoxItem();
                cbi.Content = s;
                // IndexOf finds the first match, so duplicate section names all get the values of
                // the first one.
                cbi.Tag = sectionValues.ElementAt(sectionNames.IndexOf(s));
                comboBox2.Items.Add(cbi);
            }
            if (comboBox2.Items.Count > 0)
                comboBox2.SelectedIndex = 0;
        }
    }
}
