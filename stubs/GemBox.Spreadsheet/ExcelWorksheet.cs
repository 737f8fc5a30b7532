// Stand-in for GemBox.Spreadsheet written for this project: worksheets, rows and cells over NPOI sheets.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using NPOI.SS.UserModel;
using NPOI.SS.Util;

namespace GemBox.Spreadsheet
{
    public enum ColumnTypeResolution
    {
        /// <summary>A column whose values share one type gets that type, else text in the current culture.</summary>
        AutoPreferStringCurrentCulture,
        /// <summary>A column whose values share one type gets that type, else text in the invariant culture.</summary>
        AutoPreferStringInvariantCulture
    }

    public sealed class CreateDataTableOptions
    {
        /// <summary>The first row (StartRow) holds the column names.</summary>
        public bool ColumnHeaders { get; set; }
        public int StartRow { get; set; }
        public int NumberOfColumns { get; set; }
        /// <summary>Rows read from StartRow on, the header row included; rows past the sheet's last one don't exist.</summary>
        public int NumberOfRows { get; set; }
        public ColumnTypeResolution Resolution { get; set; }
    }

    public sealed class ExcelWorksheet
    {
        internal readonly ExcelFile File;
        internal readonly ISheet Sheet;

        internal ExcelWorksheet(ExcelFile file, ISheet sheet)
        {
            File = file;
            Sheet = sheet;
        }

        public string Name => Sheet.SheetName;

        public CellRange Cells => new CellRange(this);

        public ExcelRowCollection Rows => new ExcelRowCollection(this);

        /// <summary>Evaluates every formula of the sheet and keeps the results as the cells' values.</summary>
        public void Calculate()
        {
            var evaluator = File.Workbook.GetCreationHelper().CreateFormulaEvaluator();
            foreach (IRow row in Sheet)
                foreach (ICell cell in row)
                    if (cell.CellType == CellType.Formula)
                        evaluator.EvaluateFormulaCell(cell);
        }

        public DataTable CreateDataTable(CreateDataTableOptions options)
        {
            var culture = options.Resolution == ColumnTypeResolution.AutoPreferStringInvariantCulture ? CultureInfo.InvariantCulture : CultureInfo.CurrentCulture;
            int end = Math.Min(options.StartRow + options.NumberOfRows, Rows.Count);
            var rows = new List<object[]>();
            for (int r = options.StartRow + (options.ColumnHeaders ? 1 : 0); r < end; r++)
                rows.Add(Enumerable.Range(0, options.NumberOfColumns).Select(c => Cells[r, c].Value).ToArray());

            var table = new DataTable(Name);
            for (int c = 0; c < options.NumberOfColumns; c++)
            {
                string name = options.ColumnHeaders ? Convert.ToString(Cells[options.StartRow, c].Value, culture) : null;
                if (string.IsNullOrEmpty(name) || table.Columns.Contains(name))
                    name = "Column" + (c + 1);
                var types = rows.Select(v => v[c]).Where(v => v != null).Select(v => v.GetType()).Distinct().ToList();
                table.Columns.Add(name, types.Count == 1 ? types[0] : typeof(string));
            }
            foreach (var values in rows)
                table.Rows.Add(values.Select((v, c) => v == null ? DBNull.Value
                    : table.Columns[c].DataType == typeof(string) ? Convert.ToString(v, culture) : v).ToArray());
            return table;
        }
    }

    /// <summary>The cells of a worksheet, addressed by zero-based row and column.</summary>
    public sealed class CellRange
    {
        private readonly ExcelWorksheet worksheet;

        internal CellRange(ExcelWorksheet worksheet) { this.worksheet = worksheet; }

        public ExcelCell this[int row, int column] => new ExcelCell(worksheet, row, column);
    }

    public sealed class ExcelRowCollection : IEnumerable<ExcelRow>
    {
        private readonly ExcelWorksheet worksheet;

        internal ExcelRowCollection(ExcelWorksheet worksheet) { this.worksheet = worksheet; }

        /// <summary>Rows up to the last one that holds anything.</summary>
        public int Count => worksheet.Sheet.PhysicalNumberOfRows == 0 ? 0 : worksheet.Sheet.LastRowNum + 1;

        public IEnumerator<ExcelRow> GetEnumerator()
        {
            for (int r = 0, n = Count; r < n; r++)
                yield return new ExcelRow(worksheet, r);
        }

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public sealed class ExcelRow
    {
        private readonly ExcelWorksheet worksheet;
        private readonly int index;

        internal ExcelRow(ExcelWorksheet worksheet, int index)
        {
            this.worksheet = worksheet;
            this.index = index;
        }

        /// <summary>The cells of the row that exist in the file.</summary>
        public IEnumerable<ExcelCell> AllocatedCells
        {
            get
            {
                IRow row = worksheet.Sheet.GetRow(index);
                return row == null ? Enumerable.Empty<ExcelCell>() : row.Cells.Select(c => new ExcelCell(worksheet, index, c.ColumnIndex)).ToList();
            }
        }
    }

    public sealed class ExcelCell
    {
        private readonly ExcelWorksheet worksheet;
        private readonly int row, column;

        internal ExcelCell(ExcelWorksheet worksheet, int row, int column)
        {
            this.worksheet = worksheet;
            this.row = row;
            this.column = column;
        }

        /// <summary>The cell's address, e.g. "K1".</summary>
        public string Name => new CellReference(row, column).FormatAsString();

        private ICell Existing => worksheet.Sheet.GetRow(row)?.GetCell(column);

        private ICell Allocate()
        {
            IRow r = worksheet.Sheet.GetRow(row) ?? worksheet.Sheet.CreateRow(row);
            return r.GetCell(column) ?? r.CreateCell(column);
        }

        /// <summary>
        /// Text, a number (double), a DateTime for date-formatted numbers, a bool, or null for an
        /// empty cell; a formula cell gives its last calculated result.
        /// </summary>
        public object Value
        {
            get
            {
                ICell cell = Existing;
                return cell == null ? null : ValueOf(cell, cell.CellType);
            }
            set
            {
                if (value == null || value is DBNull)
                {
                    Existing?.SetBlank();
                    return;
                }
                ICell cell = Allocate();
                switch (value)
                {
                    case string s: cell.SetCellValue(s); break;
                    case bool b: cell.SetCellValue(b); break;
                    case DateTime d:
                        cell.SetCellValue(d);
                        if (!DateUtil.IsCellDateFormatted(cell)) cell.CellStyle = worksheet.File.DateStyle;
                        break;
                    default: cell.SetCellValue(Convert.ToDouble(value, CultureInfo.InvariantCulture)); break;
                }
            }
        }

        /// <summary>The formula with a leading '=', or null when the cell holds none.</summary>
        public string Formula
        {
            get
            {
                ICell cell = Existing;
                return cell != null && cell.CellType == CellType.Formula ? "=" + cell.CellFormula : null;
            }
            set => Allocate().SetCellFormula(value.StartsWith("=") ? value.Substring(1) : value);
        }

        private static object ValueOf(ICell cell, CellType type)
        {
            switch (type)
            {
                case CellType.Numeric: return DateUtil.IsCellDateFormatted(cell) ? (object)cell.DateCellValue : cell.NumericCellValue;
                case CellType.String: return cell.StringCellValue;
                case CellType.Boolean: return cell.BooleanCellValue;
                case CellType.Error: return FormulaError.ForInt(cell.ErrorCellValue).String;
                case CellType.Formula: return ValueOf(cell, cell.CachedFormulaResultType);
                default: return null;
            }
        }
    }
}
