/*
 * Exports the current model to a spreadsheet in one of two formats. writeXLSX uses EPPlus to build
 * a single-sheet .xlsx file. The sheet holds a title row, a beam geometry table taken from vBeams
 * and, when isComputed is set, per-beam minimum and maximum axial force, shear and moment sampled
 * along frame.beams, followed by section and material tables. writeXLS uses CarlosAg
 * ExcelXmlWriter to write an XML spreadsheet with the geometry, material and section tables on one
 * sheet and no analysis results. Both read the same MainWindow state (vBeams, mats, sections). The
 * XLSX result columns are placed by position, so the k-th beam of frame.beams lands on the same
 * row as the k-th entry of vBeams.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using StructureSolver;
using System.Windows.Threading;
using Microsoft.Win32;
using System.IO;
using System.Globalization;
using OfficeOpenXml;
namespace Ever
{
    /// <summary>
    /// Salvataggio. Interfaccia utente grafica di EVER
    /// </summary>
    /// 
    public partial class MainWindow
    {

        // __ S A V I N G ( E x c e l   r e p o r t   ) ___________________________
        private void writeXLSX(string filePath)
        {
            //setup excel library
            System.IO.FileInfo info = new System.IO.FileInfo(@filePath);
            // An existing file is deleted first so the package starts from an empty workbook
            // instead of loading the old file's sheets, where adding a sheet with the same name
            // would collide.
            if (info.Exists)
            {
                info.Delete();
                // A fresh FileInfo is created because FileInfo caches its state, and the old
                // instance would still report the deleted file as existing.
                info = new System.IO.FileInfo(@filePath);
            }

            // The using block disposes the package; nothing reaches disk until pck.Save at the end
            // of the block, so an exception before that leaves no file at the path.
            using (ExcelPackage pck = new ExcelPackage(info))
            {
                //add a new worksheet to the empty workbook
                ExcelWorksheet worksheet = pck.Workbook.Worksheets.Add("EVER - structure report");


                // Title width: 8 columns (A–H) for geometry only, 14 (A–N) when the result columns
                // I–N are also written.
                int toColumn = 8;
                if (isComputed) { toColumn = 14; }
                //First add the headers
                worksheet.Cells[1, 1].Value = "Ever Structural Analysis Report";
                // The title occupies row 1 merged across the full table width, so all styling
                // below targets the same merged range.
                worksheet.Cells[1, 1, 1, toColumn].Merge = true;
                worksheet.Cells[1, 1, 1, toColumn].Style.Fill.PatternType = OfficeOpenXml.Style.ExcelFillStyle.Solid;
                worksheet.Cells[1, 1, 1, toColumn].Style.Fill.BackgroundColor.SetColor(System.Drawing.Color.FromArgb(54, 96, 146));
                worksheet.Cells[1, 1, 1, toColumn].Style.Font.Color.SetColor(System.Drawing.Color.White);
                worksheet.Cells[1, 1, 1, toColumn].Style.HorizontalAlignment = OfficeOpenXml.Style.ExcelHorizontalAlignment.Center;
                worksheet.Cells[1, 1, 1, toColumn].Style.VerticalAlignment = OfficeOpenXml.Style.ExcelVerticalAlignment.Center;
                worksheet.Cells[1, 1, 1, toColumn].Style.Font.Bold = true;
                worksheet.Row(1).Height = 25;

                // Column headers go on row 3, leaving row 2 blank; that spacer is removed by
                // DeleteRow near the end, so in the saved file the headers end up on row 2.
                // FindResource looks up localized text from application resources, and it throws
                // if a key is missing.
                worksheet.Cells["A3"].Value = "ID " + (string)System.Windows.Application.Current.FindResource("Beam");
                worksheet.Cells["B3"].Value = "X1 (m)";
                worksheet.Cells["C3"].Value = "Y1 (m)";
                worksheet.Cells["D3"].Value = "X2 (m)";
                worksheet.Cells["E3"].Value = "Y2 (m)";
                worksheet.Cells["F3"].Value = (string)System.Windows.Application.Current.FindResource("Length") + " (m)";
                worksheet.Cells["G3"].Value = (string)System.Windows.Application.Current.FindResource("Material");
                worksheet.Cells["H3"].Value = (string)System.Windows.Application.Current.FindResource("Section");

                // Header styling for A–H only; the result headers I–N get their own styling, with
                // orange text, inside the isComputed branch.
                worksheet.Cells[3, 1, 3, 8].Style.Font.Bold = true;
                worksheet.Cells[3, 1, 3, 8].Style.Fill.PatternType = OfficeOpenXml.Style.ExcelFillStyle.Solid;
                worksheet.Cells[3, 1, 3, 8].Style.Fill.BackgroundColor.SetColor(System.Drawing.Color.FromArgb(242, 242, 242));
                worksheet.Cells[3, 1, 3, 8].Style.Font.Color.SetColor(System.Drawing.Color.Black);
                worksheet.Cells[3, 1, 3, 8].Style.Border.BorderAround(OfficeOpenXml.Style.ExcelBorderStyle.Thin, System.Drawing.Color.Black);
                worksheet.Cells[3, 1, 3, 8].Style.HorizontalAlignment = OfficeOpenXml.Style.ExcelHorizontalAlignment.Center;


                // Data rows start at 4, one row per visual beam in vBeams order. Coordinates and
                // lengths are in metres, rounded to 3 decimals (millimetre precision), e.g.
                // 2.34567 becomes 2.346.
                int i = 4;
                foreach (visualBeam vb in vBeams)
                {
                    worksheet.Cells[i, 1].Value = vb.ID;
                    worksheet.Cells[i, 2].Value = Math.Round(vb.nodo1.xR, 3);
                    worksheet.Cells[i, 3].Value = Math.Round(vb.nodo1.yR, 3);
                    worksheet.Cells[i, 4].Value = Math.Round(vb.nodo2.xR, 3);
                    worksheet.Cells[i, 5].Value = Math.Round(vb.nodo2.yR, 3);
                    // getRealLenght is the beam length in metres; its value is rounded the same
                    // way as the coordinates.
                    worksheet.Cells[i, 6].Value = Math.Round(vb.getRealLenght(), 3);
                    worksheet.Cells[i, 7].Value = vb.m.materialName;
                    worksheet.Cells[i, 8].Value = vb.s.Name;

                    worksheet.Cells[i, 1, i, 8].Style.HorizontalAlignment = OfficeOpenXml.Style.ExcelHorizontalAlignment.Center;
                    i++;
                }


                // Result columns are written only after an analysis has been run, matching the
                // 14-column title width chosen above.
                if (isComputed)
                {
                    worksheet.Cells["I3"].Value = (string)System.Windows.Application.Current.FindResource("AxialForce") + " MIN (kN)";
                    worksheet.Cells["J3"].Value = (string)System.Windows.Application.Current.FindResource("AxialForce") + " MAX (kN)";
                    worksheet.Cells["K3"].Value = (string)System.Windows.Application.Current.FindResource("Shear") + " MIN (kN)";
                    worksheet.Cells["L3"].Value = (string)System.Windows.Application.Current.FindResource("Shear") + " MAX (kN)";
                    worksheet.Cells["M3"].Value = (string)System.Windows.Application.Current.FindResource("Moment") + " MIN (kNm)";
                    worksheet.Cells["N3"].Value = (string)System.Windows.Application.Current.FindResource("Moment") + " MAX (kNm)";

                    worksheet.Cells[3, 9, 3, 14].Style.Font.Bold = true;
                    worksheet.Cells[3, 9, 3, 14].Style.Fill.PatternType = OfficeOpenXml.Style.ExcelFillStyle.Solid;
                    worksheet.Cells[3, 9, 3, 14].Style.Fill.BackgroundColor.SetColor(System.Drawing.Color.FromArgb(242, 242, 242));
                    worksheet.Cells[3, 9, 3, 14].Style.Border.BorderAround(OfficeOpenXml.Style.ExcelBorderStyle.Thin, System.Drawing.Color.Black);
                    worksheet.Cells[3, 9, 3, 14].Style.Font.Color.SetColor(System.Drawing.Color.DarkOrange);
                    worksheet.Cells[3, 9, 3, 14].Style.HorizontalAlignment = OfficeOpenXml.Style.ExcelHorizontalAlignment.Center;

                    // The row counter restarts at 4 so each beam's results sit beside its geometry
                    // row. After this loop, i equals 4 plus the number of beams in frame.beams,
                    // and the later tables are positioned from that value.
                    i = 4;
                    foreach (Beam b in frame.beams)
                    {
                        // The infinities act as seeds so the first sample always replaces both the
                        // minimum and the maximum.
                        double minAxial = Double.PositiveInfinity;
                        double maxAxial = Double.NegativeInfinity;
                        double minShear = Double.PositiveInfinity;
                        double maxShear = Double.NegativeInfinity;
                        double minMoment = Double.PositiveInfinity;
                        double maxMoment = Double.NegativeInfinity;

                        // 151 samples, from k = 0 to 150 inclusive, cover both beam ends. For a 3
                        // m beam the step is 0.02 m, giving x = 0, 0.02, …, 3.0. An extreme lying
                        // between two samples is reported as the nearest sampled value.
                        for (int k = 0; k <= 150; k++)
                        {
                            // Position along the beam measured from its first end, in the same
                            // length units as b.lenght.
                            double x = k * b.lenght / 150;
                            double tempAxial = b.getAxialForce(x);
                            if (tempAxial < minAxial) { minAxial = tempAxial; }
                            if (tempAxial > maxAxial) { maxAxial = tempAxial; }

                            double tempShear = b.getShear(x);
                            if (tempShear < minShear) { minShear = tempShear; }
                            if (tempShear > maxShear) { maxShear = tempShear; }
                            double tempMoment = b.getMoment(x);
                            if (tempMoment < minMoment) { minMoment = tempMoment; }
                            if (tempMoment > maxMoment) { maxMoment = tempMoment; }
                        }

                        // Forces are in kN and moments in kNm, as the headers state, rounded to 3
                        // decimals.
                        worksheet.Cells[i, 9].Value = Math.Round(minAxial, 3);
                        worksheet.Cells[i, 10].Value = Math.Round(maxAxial, 3);
                        worksheet.Cells[i, 11].Value = Math.Round(minShear, 3);
                        worksheet.Cells[i, 12].Value = Math.Round(maxShear, 3);
                        worksheet.Cells[i, 13].Value = Math.Round(minMoment, 3);
                        worksheet.Cells[i, 14].Value = Math.Round(maxMoment, 3);
                        worksheet.Cells[i, 9, i, 14].Style.HorizontalAlignment = OfficeOpenXml.Style.ExcelHorizontalAlignment.Center;
                        i++;
                    }
                }






                // i is one past the last data row, so placing this header at i + 2 leaves two
                // blank rows. For example, with 3 beams the data fill rows 4–6, i is 7 and the
                // header lands on row 9, with rows 7 and 8 empty (all of this shifts up one row
                // after DeleteRow).
                worksheet.Cells[i + 2, 1].Value = "ID " + (string)System.Windows.Application.Current.FindResource("Section");
                worksheet.Cells[i + 2, 2].Value = "Area (mm2)";
                worksheet.Cells[i + 2, 3].Value = "Mom. In.(mm4)";
                worksheet.Cells[i + 2, 1, i + 2, 3].Style.Font.Bold = true;
                worksheet.Cells[i + 2, 1, i + 2, 3].Style.Fill.PatternType = OfficeOpenXml.Style.ExcelFillStyle.Solid;
                worksheet.Cells[i + 2, 1, i + 2, 3].Style.Fill.BackgroundColor.SetColor(System.Drawing.Color.FromArgb(242, 242, 242));
                worksheet.Cells[i + 2, 1, i + 2, 3].Style.Font.Color.SetColor(System.Drawing.Color.Black);
                worksheet.Cells[i + 2, 1, i + 2, 3].Style.Border.BorderAround(OfficeOpenXml.Style.ExcelBorderStyle.Thin, System.Drawing.Color.Black);
                worksheet.Cells[i + 2, 1, i + 2, 3].Style.HorizontalAlignment = OfficeOpenXml.Style.ExcelHorizontalAlignment.Center;


                // i is incremented before writing, so the first section lands directly under the
                // header at row i + 2.
                foreach (SectionProperties s in this.sections)
                {
                    i++;
                    worksheet.Cells[i + 2, 1].Value = s.Name;
                    // Area is multiplied by 1e6 to match the mm² header (e.g. 0.01 becomes 10000),
                    // and Jz is multiplied by 1e12 for mm⁴; both are rounded to whole numbers.
                    worksheet.Cells[i + 2, 2].Value = Math.Round(s.Area * 1000000.0, 0);
                    worksheet.Cells[i + 2, 3].Value = Math.Round(s.Jz * 1000000000000.0, 0);
                    worksheet.Cells[i + 2, 1, i + 2, 2].Style.HorizontalAlignment = OfficeOpenXml.Style.ExcelHorizontalAlignment.Center;
                }


                // Skipping two rows places the material header at i + 4 relative to the last
                // section row, which leaves one blank row. For example, a section header on row 9
                // with two sections on rows 10–11 gives a material header on row 13.
                i = i + 2;
                worksheet.Cells[i + 2, 1].Value = "ID " + (string)System.Windows.Application.Current.FindResource("Material");
                worksheet.Cells[i + 2, 2].Value = "Mod. El. (N/mm2)";

                worksheet.Cells[i + 2, 1, i + 2, 2].Style.Font.Bold = true;
                worksheet.Cells[i + 2, 1, i + 2, 2].Style.Fill.PatternType = OfficeOpenXml.Style.ExcelFillStyle.Solid;
                worksheet.Cells[i + 2, 1, i + 2, 2].Style.Fill.BackgroundColor.SetColor(System.Drawing.Color.FromArgb(242, 242, 242));
                worksheet.Cells[i + 2, 1, i + 2, 2].Style.Font.Color.SetColor(System.Drawing.Color.Black);
                worksheet.Cells[i + 2, 1, i + 2, 2].Style.Border.BorderAround(OfficeOpenXml.Style.ExcelBorderStyle.Thin, System.Drawing.Color.Black);
                worksheet.Cells[i + 2, 1, i + 2, 2].Style.HorizontalAlignment = OfficeOpenXml.Style.ExcelHorizontalAlignment.Center;


                // Same pattern as the sections: increment first, then write one row per material
                // beneath the header.
                foreach (Material m in mats)
                {
                    i++;
                    worksheet.Cells[i + 2, 1].Value = m.materialName;
                    // Dividing E by 1000 gives the N/mm² value shown in the header, e.g. 210000000
                    // becomes 210000, rounded to a whole number.
                    worksheet.Cells[i + 2, 2].Value = Math.Round(m.E / 1000.0, 0);
                    worksheet.Cells[i + 2, 1, i + 2, 2].Style.HorizontalAlignment = OfficeOpenXml.Style.ExcelHorizontalAlignment.Center;
                }

                // Removes the blank spacer row 2, shifting every table up by one row. It has to
                // run after all rows are written, because every row index above assumes the spacer
                // is still there.
                worksheet.DeleteRow(2, 1);

                // Each column is sized to its content. Columns 9–14 are fitted even when no
                // results were written.
                worksheet.Column(1).AutoFit();
                worksheet.Column(2).AutoFit();
                worksheet.Column(3).AutoFit();
                worksheet.Column(4).AutoFit();
                worksheet.Column(5).AutoFit();
                worksheet.Column(6).AutoFit();
                worksheet.Column(7).AutoFit();
                worksheet.Column(8).AutoFit();
                worksheet.Column(9).AutoFit();
                worksheet.Column(10).AutoFit();
                worksheet.Column(11).AutoFit();
                worksheet.Column(12).AutoFit();
                worksheet.Column(13).AutoFit();
                worksheet.Column(14).AutoFit();

                // Writes the workbook to the file path given when the package was constructed.
                pck.Save();
            }
        }


        /// <summary>
        /// Builds an XML spreadsheet with geometry, material and section tables on one worksheet
        /// and no analysis results. The header texts here are fixed strings, not localized
        /// resources.
        /// </summary>
        private void writeXLS(string filename)
        {
            // The workbook opens on the first sheet. Author and creation time come from the
            // logged-on user name and the local clock.
            CarlosAg.ExcelXmlWriter.Workbook wb = new CarlosAg.ExcelXmlWriter.Workbook();
            wb.ExcelWorkbook.ActiveSheetIndex = 0;
            wb.Properties.Author = System.Environment.UserName;
            wb.Properties.Title = "Ever analysis report";
            wb.Properties.Created = DateTime.Now;

            // Named styles are referenced by cells through their ID strings, so "HeaderStyle" and
            // "Title" must match the StyleID values used below exactly.
            CarlosAg.ExcelXmlWriter.WorksheetStyle headerStyle = wb.Styles.Add("HeaderStyle");
            headerStyle.Font.FontName = "Arial";
            headerStyle.Font.Size = 10;
            headerStyle.Font.Bold = true;
            headerStyle.Alignment.Horizontal = CarlosAg.ExcelXmlWriter.StyleHorizontalAlignment.Center;
            headerStyle.Alignment.Vertical = CarlosAg.ExcelXmlWriter.StyleVerticalAlignment.Bottom;
            headerStyle.Font.Color = "White";
            headerStyle.Interior.Color = "#538ed5";
            // A thin continuous border on all four sides outlines each header cell.
            headerStyle.Borders.Add(CarlosAg.ExcelXmlWriter.StylePosition.Bottom, CarlosAg.ExcelXmlWriter.LineStyleOption.Continuous, 1);
            headerStyle.Borders.Add(CarlosAg.ExcelXmlWriter.StylePosition.Left, CarlosAg.ExcelXmlWriter.LineStyleOption.Continuous, 1);
            headerStyle.Borders.Add(CarlosAg.ExcelXmlWriter.StylePosition.Right, CarlosAg.ExcelXmlWriter.LineStyleOption.Continuous, 1);
            headerStyle.Borders.Add(CarlosAg.ExcelXmlWriter.StylePosition.Top, CarlosAg.ExcelXmlWriter.LineStyleOption.Continuous, 1);
            headerStyle.Interior.Pattern = CarlosAg.ExcelXmlWriter.StyleInteriorPattern.Solid;

            CarlosAg.ExcelXmlWriter.WorksheetStyle titleStyle = wb.Styles.Add("Title");
            titleStyle.Font.FontName = "Arial";
            titleStyle.Font.Size = 10;
            titleStyle.Font.Bold = true;
            titleStyle.Alignment.Horizontal = CarlosAg.ExcelXmlWriter.StyleHorizontalAlignment.Center;
            titleStyle.Alignment.Vertical = CarlosAg.ExcelXmlWriter.StyleVerticalAlignment.Bottom;
            titleStyle.Font.Color = "White";
            titleStyle.Interior.Color = "DarkBlue";
            titleStyle.Borders.Add(CarlosAg.ExcelXmlWriter.StylePosition.Bottom, CarlosAg.ExcelXmlWriter.LineStyleOption.Continuous, 1);
            titleStyle.Borders.Add(CarlosAg.ExcelXmlWriter.StylePosition.Left, CarlosAg.ExcelXmlWriter.LineStyleOption.Continuous, 1);
            titleStyle.Borders.Add(CarlosAg.ExcelXmlWriter.StylePosition.Right, CarlosAg.ExcelXmlWriter.LineStyleOption.Continuous, 1);
            titleStyle.Borders.Add(CarlosAg.ExcelXmlWriter.StylePosition.Top, CarlosAg.ExcelXmlWriter.LineStyleOption.Continuous, 1);
            titleStyle.Interior.Pattern = CarlosAg.ExcelXmlWriter.StyleInteriorPattern.Solid;

            // The style is named "Default", which SpreadsheetML treats as the base style for cells
            // without a StyleID, so data cells get Arial 10, centred.
            CarlosAg.ExcelXmlWriter.WorksheetStyle defaultStyle = wb.Styles.Add("Default");
            defaultStyle.Font.FontName = "Arial";
            defaultStyle.Font.Size = 10;
            defaultStyle.Alignment.Horizontal = CarlosAg.ExcelXmlWriter.StyleHorizontalAlignment.Center;

            CarlosAg.ExcelXmlWriter.WorksheetStyle linkStyle = wb.Styles.Add("link");
            linkStyle.Font.FontName = "Arial";
            linkStyle.Font.Size = 10;
            linkStyle.Alignment.Horizontal = CarlosAg.ExcelXmlWriter.StyleHorizontalAlignment.Center;
            linkStyle.Font.Color = "blue";
            linkStyle.Font.Underline = CarlosAg.ExcelXmlWriter.UnderlineStyle.Single;

            #region Geometry Sheet ==================================================================
            CarlosAg.ExcelXmlWriter.Worksheet sheet1 = wb.Worksheets.Add("Structure Geometry");
            // Nine column widths are defined, matching the nine columns spanned by the merged
            // title. The header and data rows use eight of them.
            sheet1.Table.Columns.Add(new CarlosAg.ExcelXmlWriter.WorksheetColumn(50));
            sheet1.Table.Columns.Add(new CarlosAg.ExcelXmlWriter.WorksheetColumn(70));
            sheet1.Table.Columns.Add(new CarlosAg.ExcelXmlWriter.WorksheetColumn(70));
            sheet1.Table.Columns.Add(new CarlosAg.ExcelXmlWriter.WorksheetColumn(100));
            sheet1.Table.Columns.Add(new CarlosAg.ExcelXmlWriter.WorksheetColumn(100));
            sheet1.Table.Columns.Add(new CarlosAg.ExcelXmlWriter.WorksheetColumn(100));
            sheet1.Table.Columns.Add(new CarlosAg.ExcelXmlWriter.WorksheetColumn(100));
            sheet1.Table.Columns.Add(new CarlosAg.ExcelXmlWriter.WorksheetColumn(100));
            sheet1.Table.Columns.Add(new CarlosAg.ExcelXmlWriter.WorksheetColumn(100));


            // Title row: MergeAcross = 8 spans this cell plus eight more to its right, nine
            // columns in all. The empty row added after it serves as a spacer.
            CarlosAg.ExcelXmlWriter.WorksheetRow row = sheet1.Table.Rows.Add();
            CarlosAg.ExcelXmlWriter.WorksheetCell cell = row.Cells.Add();
            cell.Data.Text = "Ever - structure geometry report";
            cell.StyleID = "Title";
            cell.MergeAcross = 8;
            sheet1.Table.Rows.Add();

            // One geometry header row, then one row per beam in vBeams order.
            row = sheet1.Table.Rows.Add();
            row.Cells.Add(new CarlosAg.ExcelXmlWriter.WorksheetCell("ID Asta", "HeaderStyle"));
            row.Cells.Add(new CarlosAg.ExcelXmlWriter.WorksheetCell("X1 (m)", "HeaderStyle"));
            row.Cells.Add(new CarlosAg.ExcelXmlWriter.WorksheetCell("Y1 (m)", "HeaderStyle"));
            row.Cells.Add(new CarlosAg.ExcelXmlWriter.WorksheetCell("X2 (m)", "HeaderStyle"));
            row.Cells.Add(new CarlosAg.ExcelXmlWriter.WorksheetCell("Y2 (m)", "HeaderStyle"));
            row.Cells.Add(new CarlosAg.ExcelXmlWriter.WorksheetCell("Lunghezza (m)", "HeaderStyle"));
            row.Cells.Add(new CarlosAg.ExcelXmlWriter.WorksheetCell("Materiale", "HeaderStyle"));
            row.Cells.Add(new CarlosAg.ExcelXmlWriter.WorksheetCell("Sezione", "HeaderStyle"));

            foreach (visualBeam vb in this.vBeams)
            {

                row = sheet1.Table.Rows.Add();
                // Numbers are passed as strings formatted with the invariant culture and typed as
                // Number. The decimal separator is therefore always '.', whatever the user's
                // locale (an Italian locale would otherwise produce "2,5"). Unlike the XLSX
                // export, values are not rounded.
                row.Cells.Add(new CarlosAg.ExcelXmlWriter.WorksheetCell(vb.ID, CarlosAg.ExcelXmlWriter.DataType.String));
                row.Cells.Add(new CarlosAg.ExcelXmlWriter.WorksheetCell(vb.nodo1.xR.ToString(CultureInfo.InvariantCulture), CarlosAg.ExcelXmlWriter.DataType.Number));
                row.Cells.Add(new CarlosAg.ExcelXmlWriter.WorksheetCell(vb.nodo1.yR.ToString(CultureInfo.InvariantCulture), CarlosAg.ExcelXmlWriter.DataType.Number));
                row.Cells.Add(new CarlosAg.ExcelXmlWriter.WorksheetCell(vb.nodo2.xR.ToString(CultureInfo.InvariantCulture), CarlosAg.ExcelXmlWriter.DataType.Number));
                row.Cells.Add(new CarlosAg.ExcelXmlWriter.WorksheetCell(vb.nodo2.yR.ToString(CultureInfo.InvariantCulture), CarlosAg.ExcelXmlWriter.DataType.Number));
                row.Cells.Add(new CarlosAg.ExcelXmlWriter.WorksheetCell(vb.getRealLenght().ToString(CultureInfo.InvariantCulture), CarlosAg.ExcelXmlWriter.DataType.Number));
                row.Cells.Add(new CarlosAg.ExcelXmlWriter.WorksheetCell(vb.m.materialName, CarlosAg.ExcelXmlWriter.DataType.String));
                row.Cells.Add(new CarlosAg.ExcelXmlWriter.WorksheetCell(vb.s.Name, CarlosAg.ExcelXmlWriter.DataType.String));

            }
            #endregion

            #region Material And Sections Sheet---------------------------------------------------------------
            // Two rows are added: the first stays empty as a spacer after the geometry table, and
            // the second carries the material headers.
            row = sheet1.Table.Rows.Add();
            row = sheet1.Table.Rows.Add();
            row.Cells.Add(new CarlosAg.ExcelXmlWriter.WorksheetCell("Nome Materiale", "HeaderStyle"));
            row.Cells.Add(new CarlosAg.ExcelXmlWriter.WorksheetCell("Modulo Elastico (MPa)", "HeaderStyle"));

            foreach (Material m in this.mats)
            {

                row = sheet1.Table.Rows.Add();
                row.Cells.Add(new CarlosAg.ExcelXmlWriter.WorksheetCell(m.materialName, CarlosAg.ExcelXmlWriter.DataType.String));
                // E is divided by 1000 to match the MPa header, the same conversion as the N/mm²
                // column in the XLSX export.
                row.Cells.Add(new CarlosAg.ExcelXmlWriter.WorksheetCell((m.E / 1000).ToString(CultureInfo.InvariantCulture), CarlosAg.ExcelXmlWriter.DataType.Number));

            }
            // The section header follows the last material row directly, with no spacer row
            // between the two tables.
            row = sheet1.Table.Rows.Add();
            row.Cells.Add(new CarlosAg.ExcelXmlWriter.WorksheetCell("Nome Sezione", "HeaderStyle"));
            row.Cells.Add(new CarlosAg.ExcelXmlWriter.WorksheetCell("Area (mm2)", "HeaderStyle"));
            row.Cells.Add(new CarlosAg.ExcelXmlWriter.WorksheetCell("Mom. Inerzia (mm4)", "HeaderStyle"));
            foreach (SectionProperties s in this.sections)
            {

                row = sheet1.Table.Rows.Add();
                row.Cells.Add(new CarlosAg.ExcelXmlWriter.WorksheetCell(s.Name, CarlosAg.ExcelXmlWriter.DataType.String));
                // Area is converted to mm² with a factor of 1e6 and Jz to mm⁴ with 1e12, as in the
                // XLSX export, but here the values are not rounded.
                row.Cells.Add(new CarlosAg.ExcelXmlWriter.WorksheetCell((s.Area * 1000000).ToString(CultureInfo.InvariantCulture), CarlosAg.ExcelXmlWriter.DataType.Number));
                row.Cells.Add(new CarlosAg.ExcelXmlWriter.WorksheetCell((s.Jz * 1000000000000).ToString(CultureInfo.InvariantCulture), CarlosAg.ExcelXmlWriter.DataType.Number));

            }
            #endregion
            // Serializes the whole workbook, including styles and the single worksheet, to the
            // given file name.
            wb.Save(filename);
        }

    }
}
