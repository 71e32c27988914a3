// Stands in for Aspose.Cells (Workbook, Worksheets, Cells.ExportDataTable): reads .xls workbooks through NPOI with Aspose's zero-based Max* meaning.
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;

namespace Aspose.Cells
{
    public enum FileFormatType { Excel2003 }

    public class Workbook
    {
        public WorksheetCollection Worksheets { get; } = new WorksheetCollection();

        /// <summary>Opens a BIFF8 (.xls) file.</summary>
        public void Open(string fileName)
        {
            using (Stream s = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            {
                HSSFWorkbook book = new HSSFWorkbook(s);
                for (int i = 0; i < book.NumberOfSheets; i++) Worksheets.Add(new Worksheet(book.GetSheetAt(i), i));
            }
        }

        public void Open(string fileName, FileFormatType fileFormatType) { Open(fileName); }
    }

    public class WorksheetCollection : List<Worksheet>
    {
        /// <summary>The sheet with that name, or null.</summary>
        public Worksheet this[string sheetName] { get { return Find(w => w.Name == sheetName); } }
    }

    public class Worksheet
    {
        internal Worksheet(ISheet sheet, int index) { Name = sheet.SheetName; Index = index; Cells = new Cells(sheet); }

        public string Name { get; private set; }
        public int Index { get; private set; }
        public Cells Cells { get; private set; }
    }

    public class Cells
    {
        readonly ISheet sheet;

        internal Cells(ISheet sheet)
        {
            this.sheet = sheet;
            MaxDataRow = MaxDataColumn = -1;
            foreach (IRow row in sheet)
                foreach (ICell c in row)
                {
                    Count++;
                    if (Value(c) == null) continue;
                    MaxDataRow = Math.Max(MaxDataRow, c.RowIndex);
                    MaxDataColumn = Math.Max(MaxDataColumn, c.ColumnIndex);
                }
        }

        /// <summary>Number of cells present in the sheet (blank formatted cells included).</summary>
        public int Count { get; private set; }
        /// <summary>Zero-based index of the last row holding data; -1 when there is none.</summary>
        public int MaxDataRow { get; private set; }
        /// <summary>Zero-based index of the last column holding data; -1 when there is none.</summary>
        public int MaxDataColumn { get; private set; }

        object Value(int r, int c)
        {
            IRow row = sheet.GetRow(r);
            return row == null ? null : Value(row.GetCell(c));
        }

        static object Value(ICell c)
        {
            if (c == null) return null;
            CellType t = c.CellType == CellType.Formula ? c.CachedFormulaResultType : c.CellType;
            switch (t)
            {
                case CellType.Numeric: return DateUtil.IsCellDateFormatted(c) ? (object)c.DateCellValue : c.NumericCellValue;
                case CellType.String: return c.StringCellValue == "" ? null : c.StringCellValue;
                case CellType.Boolean: return c.BooleanCellValue;
                default: return null;
            }
        }

        /// <summary>Copies totalRows x totalColumns cells into a table; with exportColumnName the first of those rows names the columns.
        /// A column takes the type of its values, or string when they differ.</summary>
        public DataTable ExportDataTable(int firstRow, int firstColumn, int totalRows, int totalColumns, bool exportColumnName)
        {
            DataTable table = new DataTable();
            int dataRow = exportColumnName ? firstRow + 1 : firstRow, end = firstRow + totalRows;
            for (int j = 0; j < totalColumns; j++)
            {
                int c = firstColumn + j;
                string name = exportColumnName ? Convert.ToString(Value(firstRow, c)) : "";
                if (name == "") name = "Column" + (j + 1);
                while (table.Columns.Contains(name)) name += "_";
                Type type = null;
                for (int r = dataRow; r < end; r++)
                {
                    object v = Value(r, c);
                    if (v != null) type = type == null || type == v.GetType() ? v.GetType() : typeof(string);
                }
                table.Columns.Add(name, type ?? typeof(string));
            }
            for (int r = dataRow; r < end; r++)
            {
                DataRow row = table.NewRow();
                for (int j = 0; j < totalColumns; j++) row[j] = Value(r, firstColumn + j) ?? DBNull.Value;
                table.Rows.Add(row);
            }
            return table;
        }
    }
}
