// Stand-in for GemBox.Spreadsheet written for this project: the members EltaNix calls, over NPOI,
// which reads and writes the workbooks (.xlsx, .xlsm, .xls) and evaluates their formulas.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using NPOI.SS.UserModel;
using NPOI.XSSF.UserModel;

namespace GemBox.Spreadsheet
{
    public static class SpreadsheetInfo
    {
        /// <summary>Accepts the call: NPOI needs no key.</summary>
        public static void SetLicense(string serialKey) { }
    }

    public sealed class ExcelFile
    {
        internal readonly IWorkbook Workbook;
        private ICellStyle dateStyle;

        /// <summary>A new empty workbook (Open XML; saved as .xlsx or .xlsm).</summary>
        public ExcelFile() : this(new XSSFWorkbook()) { }

        private ExcelFile(IWorkbook workbook)
        {
            Workbook = workbook;
            Worksheets = new ExcelWorksheetCollection(this);
        }

        public ExcelWorksheetCollection Worksheets { get; }

        /// <summary>Reads .xlsx, .xlsm or .xls; the format is taken from the content.</summary>
        public static ExcelFile Load(string fileName)
        {
            using (var stream = File.OpenRead(fileName))
                return new ExcelFile(WorkbookFactory.Create(stream));
        }

        /// <summary>Recalculates every formula of every worksheet, with one evaluator for the workbook.</summary>
        public void Calculate() => Workbook.GetCreationHelper().CreateFormulaEvaluator().EvaluateAll();

        /// <summary>Writes the workbook; Open XML workbooks become macro-enabled for .xlsm.</summary>
        public void Save(string fileName)
        {
            string ext = Path.GetExtension(fileName).ToLowerInvariant();
            if (Workbook is XSSFWorkbook xssf && ext != ".xls")
                xssf.WorkbookType = ext == ".xlsm" ? XSSFWorkbookType.XLSM : XSSFWorkbookType.XLSX;
            else if ((Workbook is XSSFWorkbook) != (ext != ".xls"))
                throw new NotSupportedException($"A {Workbook.GetType().Name} workbook can't be saved as {ext}.");
            using (var stream = File.Create(fileName))
                Workbook.Write(stream);
        }

        internal ICellStyle DateStyle
        {
            get
            {
                if (dateStyle == null)
                {
                    dateStyle = Workbook.CreateCellStyle();
                    dateStyle.DataFormat = 14; // built-in short date
                }
                return dateStyle;
            }
        }
    }

    public sealed class ExcelWorksheetCollection : IEnumerable<ExcelWorksheet>
    {
        private readonly ExcelFile file;

        internal ExcelWorksheetCollection(ExcelFile file) { this.file = file; }

        public ExcelWorksheet this[string name]
        {
            get
            {
                ISheet sheet = file.Workbook.GetSheet(name);
                if (sheet == null)
                    throw new ArgumentException($"Worksheet '{name}' does not exist.", nameof(name));
                return new ExcelWorksheet(file, sheet);
            }
        }

        public ExcelWorksheet Add(string name) => new ExcelWorksheet(file, file.Workbook.CreateSheet(name));

        public IEnumerator<ExcelWorksheet> GetEnumerator()
        {
            for (int i = 0; i < file.Workbook.NumberOfSheets; i++)
                yield return new ExcelWorksheet(file, file.Workbook.GetSheetAt(i));
        }

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
