// Stand-in for FlexFramework.Excel: a workbook read from xlsx bytes through ExcelDataReader, with
// sheets by name, their rows, and each cell's text.
namespace FlexFramework.Excel
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.IO;
    using ExcelDataReader;

    public class Cell
    {
        public string Text { get; }
        internal Cell(string text) { Text = text; }
    }

    public class Row
    {
        readonly List<Cell> m_Cells = new List<Cell>();
        internal Row(IEnumerable<Cell> cells) { m_Cells.AddRange(cells); }

        // A cell past the row's end is blank.
        public Cell this[int index] { get { return index < m_Cells.Count ? m_Cells[index] : new Cell(""); } }
    }

    public class WorkSheet
    {
        public string Name { get; }
        public List<Row> Rows { get; } = new List<Row>();
        internal WorkSheet(string name) { Name = name; }
    }

    public class WorkBook
    {
        readonly Dictionary<string, WorkSheet> m_Sheets = new Dictionary<string, WorkSheet>();

        static WorkBook()
        {
            // ExcelDataReader asks for code page 1252 even for xlsx.
            System.Text.Encoding.RegisterProvider(System.Text.CodePagesEncodingProvider.Instance);
        }

        public WorkBook(byte[] data)
        {
            using (var stream = new MemoryStream(data))
            using (var reader = ExcelReaderFactory.CreateReader(stream))
            {
                do
                {
                    var sheet = new WorkSheet(reader.Name);
                    while (reader.Read())
                    {
                        var cells = new List<Cell>();
                        for (int i = 0; i < reader.FieldCount; i++)
                            cells.Add(new Cell(Convert.ToString(reader.GetValue(i), CultureInfo.InvariantCulture) ?? ""));
                        sheet.Rows.Add(new Row(cells));
                    }
                    m_Sheets[sheet.Name] = sheet;
                } while (reader.NextResult());
            }
        }

        public WorkSheet this[string sheetName] { get { return m_Sheets[sheetName]; } }
    }
}
