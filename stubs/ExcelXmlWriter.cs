// Stand-in for the CarlosAg.ExcelXmlWriter library, which no package registry serves.
// Written from this program's calls (MainWindow.writeXLS): a small Excel 2003 XML (SpreadsheetML) writer
// whose Workbook.Save writes the document properties, the styles, the worksheets with their columns,
// rows and cells.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Xml;

namespace CarlosAg.ExcelXmlWriter
{
    /// <summary>
    /// Like the other enums here, DataType keeps only the members this program uses; the library's
    /// DataType also has DateTime and Boolean, and its alignment enums have more values, such as
    /// Left and Right.
    /// </summary>
    public enum DataType { String, Number }
    public enum StyleHorizontalAlignment { Center }
    public enum StyleVerticalAlignment { Bottom }
    public enum StylePosition { Bottom, Left, Right, Top }
    public enum LineStyleOption { Continuous }
    public enum StyleInteriorPattern { Solid }
    public enum UnderlineStyle { Single }

    public class ExcelWorkbook { public int ActiveSheetIndex; }

    public class DocumentProperties
    {
        public string Author;
        public string Title;
        public DateTime Created;
    }

    public class StyleFont
    {
        public string FontName;
        public int Size;
        public bool Bold;
        public string Color;
        public UnderlineStyle? Underline;
    }

    public class StyleAlignment
    {
        public StyleHorizontalAlignment? Horizontal;
        public StyleVerticalAlignment? Vertical;
    }

    public class StyleInterior
    {
        public string Color;
        public StyleInteriorPattern? Pattern;
    }

    public class StyleBorderCollection : List<Tuple<StylePosition, LineStyleOption, int>>
    {
        public void Add(StylePosition position, LineStyleOption lineStyle, int weight)
        {
            Add(Tuple.Create(position, lineStyle, weight));
        }
    }

    public class WorksheetStyle
    {
        public string ID;
        public StyleFont Font = new StyleFont();
        public StyleAlignment Alignment = new StyleAlignment();
        public StyleInterior Interior = new StyleInterior();
        public StyleBorderCollection Borders = new StyleBorderCollection();
    }

    public class ItemList<T> : List<T>
    {
        protected T added(T item)
        {
            Add(item);
            return item;
        }
    }

    public class WorksheetStyleCollection : ItemList<WorksheetStyle>
    {
        public WorksheetStyle Add(string id) { return added(new WorksheetStyle { ID = id }); }
    }

    public class WorksheetColumn
    {
        public int Width;
        public WorksheetColumn(int width) { Width = width; }
    }

    public class CellData
    {
        public string Text = "";
        public DataType Type = DataType.String;
    }

    public class WorksheetCell
    {
        public CellData Data = new CellData();
        public string StyleID;
        public int MergeAcross;

        public WorksheetCell() { }
        public WorksheetCell(string text, string styleID) { Data.Text = text; StyleID = styleID; }
        public WorksheetCell(string text, DataType type) { Data.Text = text; Data.Type = type; }
    }

    public class WorksheetCellCollection : ItemList<WorksheetCell>
    {
        public WorksheetCell Add() { return added(new WorksheetCell()); }
    }

    public class WorksheetRow { public WorksheetCellCollection Cells = new WorksheetCellCollection(); }

    public class WorksheetRowCollection : ItemList<WorksheetRow>
    {
        public WorksheetRow Add() { return added(new WorksheetRow()); }
    }

    public class WorksheetTable
    {
        public List<WorksheetColumn> Columns = new List<WorksheetColumn>();
        public WorksheetRowCollection Rows = new WorksheetRowCollection();
    }

    public class Worksheet
    {
        public string Name;
        public WorksheetTable Table = new WorksheetTable();
    }

    public class WorksheetCollection : ItemList<Worksheet>
    {
        public Worksheet Add(string name) { return added(new Worksheet { Name = name }); }
    }

    public class Workbook
    {
        private const string ss = "urn:schemas-microsoft-com:office:spreadsheet";
        public ExcelWorkbook ExcelWorkbook = new ExcelWorkbook();
        public DocumentProperties Properties = new DocumentProperties();
        public WorksheetStyleCollection Styles = new WorksheetStyleCollection();
        public WorksheetCollection Worksheets = new WorksheetCollection();

        /// <summary>
        /// This stub saves only to a path; the library's Workbook.Save also accepts a Stream.
        /// </summary>
        public void Save(string path)
        {
            XmlWriterSettings settings = new XmlWriterSettings { Indent = true };
            using (XmlWriter w = XmlWriter.Create(path, settings))
            {
                w.WriteStartDocument();
                w.WriteProcessingInstruction("mso-application", "progid=\"Excel.Sheet\"");
                w.WriteStartElement("Workbook", ss);
                w.WriteAttributeString("xmlns", "ss", null, ss);

                w.WriteStartElement("DocumentProperties", "urn:schemas-microsoft-com:office:office");
                w.WriteElementString("Author", "urn:schemas-microsoft-com:office:office", Properties.Author ?? "");
                w.WriteElementString("Title", "urn:schemas-microsoft-com:office:office", Properties.Title ?? "");
                w.WriteElementString("Created", "urn:schemas-microsoft-com:office:office", Properties.Created.ToUniversalTime().ToString("yyyy-MM-ddTHH:mm:ssZ", CultureInfo.InvariantCulture));
                w.WriteEndElement();

                w.WriteStartElement("ExcelWorkbook", "urn:schemas-microsoft-com:office:excel");
                w.WriteElementString("ActiveSheet", "urn:schemas-microsoft-com:office:excel", ExcelWorkbook.ActiveSheetIndex.ToString(CultureInfo.InvariantCulture));
                w.WriteEndElement();

                w.WriteStartElement("Styles", ss);
                foreach (WorksheetStyle style in Styles)
                    writeStyle(w, style);
                w.WriteEndElement();

                foreach (Worksheet sheet in Worksheets)
                {
                    w.WriteStartElement("Worksheet", ss);
                    w.WriteAttributeString("Name", ss, sheet.Name);
                    w.WriteStartElement("Table", ss);
                    foreach (WorksheetColumn column in sheet.Table.Columns)
                    {
                        w.WriteStartElement("Column", ss);
                        w.WriteAttributeString("Width", ss, column.Width.ToString(CultureInfo.InvariantCulture));
                        w.WriteEndElement();
                    }
                    foreach (WorksheetRow row in sheet.Table.Rows)
                    {
                        w.WriteStartElement("Row", ss);
                        foreach (WorksheetCell cell in row.Cells)
                        {
                            w.WriteStartElement("Cell", ss);
                            if (cell.StyleID != null)
                                w.WriteAttributeString("StyleID", ss, cell.StyleID);
                            if (cell.MergeAcross > 0)
                                w.WriteAttributeString("MergeAcross", ss, cell.MergeAcross.ToString(CultureInfo.InvariantCulture));
                            w.WriteStartElement("Data", ss);
                            w.WriteAttributeString("Type", ss, cell.Data.Type.ToString());
                            w.WriteString(cell.Data.Text ?? "");
                            w.WriteEndElement();
                            w.WriteEndElement();
                        }
                        w.WriteEndElement();
                    }
                    w.WriteEndElement();
                    w.WriteEndElement();
                }
                w.WriteEndElement();
                w.WriteEndDocument();
            }
        }

        private static void writeStyle(XmlWriter w, WorksheetStyle style)
        {
            w.WriteStartElement("Style", ss);
            w.WriteAttributeString("ID", ss, style.ID);
            w.WriteStartElement("Alignment", ss);
            if (style.Alignment.Horizontal != null)
                w.WriteAttributeString("Horizontal", ss, style.Alignment.Horizontal.ToString());
            if (style.Alignment.Vertical != null)
                w.WriteAttributeString("Vertical", ss, style.Alignment.Vertical.ToString());
            w.WriteEndElement();
            w.WriteStartElement("Borders", ss);
            foreach (Tuple<StylePosition, LineStyleOption, int> border in style.Borders)
            {
                w.WriteStartElement("Border", ss);
                w.WriteAttributeString("Position", ss, border.Item1.ToString());
                w.WriteAttributeString("LineStyle", ss, border.Item2.ToString());
                w.WriteAttributeString("Weight", ss, border.Item3.ToString(CultureInfo.InvariantCulture));
                w.WriteEndElement();
            }
            w.WriteEndElement();
            w.WriteStartElement("Font", ss);
            if (style.Font.FontName != null)
                w.WriteAttributeString("FontName", ss, style.Font.FontName);
            if (style.Font.Size > 0)
                w.WriteAttributeString("Size", ss, style.Font.Size.ToString(CultureInfo.InvariantCulture));
            if (style.Font.Bold)
                w.WriteAttributeString("Bold", ss, "1");
            if (style.Font.Color != null)
                w.WriteAttributeString("Color", ss, hexColor(style.Font.Color));
            if (style.Font.Underline != null)
                w.WriteAttributeString("Underline", ss, style.Font.Underline.ToString());
            w.WriteEndElement();
            w.WriteStartElement("Interior", ss);
            if (style.Interior.Color != null)
                w.WriteAttributeString("Color", ss, hexColor(style.Interior.Color));
            if (style.Interior.Pattern != null)
                w.WriteAttributeString("Pattern", ss, style.Interior.Pattern.ToString());
            w.WriteEndElement();
            w.WriteEndElement();
        }

        // SpreadsheetML takes #RRGGBB colours: named colours ("White", "DarkBlue") are converted.
        private static string hexColor(string color)
        {
            System.Drawing.Color c = System.Drawing.ColorTranslator.FromHtml(color);
            return "#" + c.R.ToString("X2") + c.G.ToString("X2") + c.B.ToString("X2");
        }
    }
}
