// Stand-in for Aspose.Cells (a paid library no registry serves): a workbook wraps an NPOI workbook (.xls, .xlsx,
// .et). Saving to PDF is a layout stand-in: a page a visible sheet, its rows as text lines, through the Aspose.Pdf stand-in.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;
using NPOI.XSSF.UserModel;
using PdfSharpCore.Drawing;

namespace Aspose.Cells
{
    public class License
    {
        // No key exists for the stand-in: the program's licence check stays in force.
        public void SetLicense(Stream stream) { throw new InvalidOperationException("The Aspose stand-in accepts no licence."); }
    }

    public enum SaveFormat { Xlsx, Excel97To2003, Pdf }

    // OptimizationType changes nothing in the layout stand-in and is kept unused.
    public class PdfSaveOptions
    {
        public PdfSaveOptions(SaveFormat format) { }
        public bool OnePagePerSheet { get; set; }
        public Rendering.PdfOptimizationType OptimizationType { get; set; }
        public bool AllColumnsInOnePagePerSheet { get; set; }
    }

    public class Workbook : IDisposable
    {
        readonly IWorkbook book;

        public Workbook() : this(new XSSFWorkbook()) { }

        public Workbook(string file) : this(WorkbookFactory.Create(new MemoryStream(File.ReadAllBytes(file)))) { }

        public Workbook(Stream stream) : this(WorkbookFactory.Create(new MemoryStream(Pdf.PdfText.ReadAll(stream)))) { }

        Workbook(IWorkbook book)
        {
            this.book = book;
            Worksheets = new WorksheetCollection(book);
        }

        public WorksheetCollection Worksheets { get; private set; }

        // Cell values are copied into the other NPOI workbook type where the format asks for it.
        public void Save(string file, SaveFormat format)
        {
            // SaveFormat.Pdf takes the second branch here and writes an .xls workbook, whereas
            // Aspose writes a PDF for that format.
            IWorkbook target = format == SaveFormat.Xlsx ? (IWorkbook)(book as XSSFWorkbook) : book as HSSFWorkbook;
            if (target == null)
            {
                target = format == SaveFormat.Xlsx ? (IWorkbook)new XSSFWorkbook() : new HSSFWorkbook();
                foreach (Worksheet sheet in Worksheets)
                {
                    Worksheet.CopyCells(sheet.Sheet, target.CreateSheet(sheet.Sheet.SheetName));
                }
            }
            using (FileStream stream = File.Create(file))
            {
                target.Write(stream);
            }
        }

        public void Save(Stream stream, PdfSaveOptions options)
        {
            Pdf.Document pdf = new Pdf.Document();
            XFont font = Pdf.PdfText.Font(12);
            XGraphics measure = XGraphics.CreateMeasureContext(new XSize(1, 1), XGraphicsUnit.Point, XPageDirection.Downwards);
            foreach (Worksheet sheet in Worksheets.Where(sheet => sheet.IsVisible))
            {
                List<string> rows = Enumerable.Range(0, sheet.Sheet.LastRowNum + 1).Select(sheet.Sheet.GetRow)
                    .Select(row => row == null ? "" : string.Join("  ", row.Cells.Select(cell => cell.ToString()))).ToList();
                Pdf.Page page = pdf.Pages.Add();
                Pdf.MarginInfo margin = page.PageInfo.Margin;
                // With OnePagePerSheet the page grows to hold all of the sheet's rows, and with AllColumnsInOnePagePerSheet its widest row.
                if (options.OnePagePerSheet)
                {
                    double width = options.AllColumnsInOnePagePerSheet ? rows.Select(row => measure.MeasureString(row, font).Width).DefaultIfEmpty(0).Max() : 0;
                    page.SetPageSize(Math.Max(page.Width, width + margin.Left + margin.Right + 1), Math.Max(page.Height, rows.Count * font.GetHeight() + margin.Top + margin.Bottom + 1));
                }
                page.Paragraphs.Add(new Pdf.Text.TextFragment(string.Join("\n", rows)));
            }
            Pdf.PdfText.Write(stream, pdf.ToPdf());
        }

        public void Dispose() { }
    }

    public class WorksheetCollection : IEnumerable<Worksheet>
    {
        readonly IWorkbook book;
        readonly List<Worksheet> sheets;

        internal WorksheetCollection(IWorkbook book)
        {
            this.book = book;
            sheets = Enumerable.Range(0, book.NumberOfSheets).Select(i => new Worksheet(book.GetSheetAt(i))).ToList();
        }

        public int Count { get { return sheets.Count; } }

        // Worksheets count from 0, as in Aspose.
        public Worksheet this[int index] { get { return sheets[index]; } }

        public Worksheet Add(string name)
        {
            Worksheet sheet = new Worksheet(book.CreateSheet(name));
            sheets.Add(sheet);
            return sheet;
        }

        public void Clear()
        {
            while (book.NumberOfSheets > 0)
            {
                book.RemoveSheetAt(0);
            }
            sheets.Clear();
        }

        public IEnumerator<Worksheet> GetEnumerator() { return sheets.GetEnumerator(); }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }

    public class Worksheet
    {
        internal readonly ISheet Sheet;

        internal Worksheet(ISheet sheet) { Sheet = sheet; }

        /// <summary>
        /// This flag is read only by the PDF save and is never written to the NPOI sheet, so a
        /// sheet marked hidden stays visible in a saved workbook, unlike Aspose.
        /// </summary>
        public bool IsVisible { get; set; } = true;

        public void Copy(Worksheet source) { CopyCells(source.Sheet, Sheet); }

        /// <summary>
        /// Only values are copied: numbers stay numeric and every other cell becomes its text.
        /// Styles, merged regions and column widths are not copied, unlike the Aspose copy and
        /// conversion.
        /// </summary>
        internal static void CopyCells(ISheet from, ISheet to)
        {
            for (int r = 0; r <= from.LastRowNum; r++)
            {
                IRow row = from.GetRow(r);
                if (row == null)
                {
                    continue;
                }
                IRow copy = to.CreateRow(r);
                foreach (ICell cell in row.Cells)
                {
                    ICell target = copy.CreateCell(cell.ColumnIndex);
                    if (cell.CellType == CellType.Numeric)
                    {
                        target.SetCellValue(cell.NumericCellValue);
                    }
                    else
                    {
                        target.SetCellValue(cell.ToString());
                    }
                }
            }
        }
    }
}

namespace Aspose.Cells.Rendering
{
    public enum PdfOptimizationType { Standard }
}
