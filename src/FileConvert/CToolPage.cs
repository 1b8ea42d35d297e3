/*
 * Returns how many pages a file has, choosing an Aspose library by the file's extension: PDF
 * pages, Word-family pages, worksheets of a spreadsheet, or slides of a presentation. A PDF is
 * opened with the given password, or with an empty one when none is given. An extension not in the
 * list gives 0 without opening the file. The count is returned and also kept in the static
 * intResult, and any exception from opening or reading the file reaches the caller.
 */
using Aspose.Slides;
using System;
using System.IO;
using Aspose.Pdf.Facades;
using Aspose.Cells;
using Aspose.Words;
using Aspose.Words.Saving;
using Aspose.Pdf;
using Aspose.Pdf.Text;
using Color = System.Drawing.Color;
using SaveFormat = Aspose.Cells.SaveFormat;
using System.Drawing;
using System.Drawing.Imaging;
using System.Net.NetworkInformation;
using Aspose.Words.Drawing;
using Image = System.Drawing.Image;
using Aspose.Slides.Export;

namespace FileConvert
{
    class CToolPage
    {
        /// <summary>
        /// 获取总页数
        /// </summary>
        public static int intResult;
        public static int GetPageCount(string files, string filePwd,bool bWriteRet = true)
        {
            // Lowercasing lets ".PDF" or ".Docx" match the cases below; a path with no extension
            // gives an empty string and falls to the default, so the result is 0.
            string ext = Path.GetExtension(files).ToLower();
            try
            {
                int pageCount = 0;
                switch (ext.ToLower())
                {
                    case ".pdf":
                        Aspose.Pdf.Document pdfDoc = new Aspose.Pdf.Document(files, string.IsNullOrEmpty(filePwd) ? "" : filePwd);
                        pageCount = pdfDoc.Pages.Count;
                        pdfDoc.FreeMemory();
                        pdfDoc.Dispose();
                        break;
                    case ".doc":
                    case ".docx":
                    case ".rtf":
                    case ".wps":
                        Aspose.Words.Document doc = new Aspose.Words.Document(files);
                        pageCount = doc.PageCount;
                        break;

                    case ".xlsx":
                    case ".et":
                    case ".xls":
                        Aspose.Cells.Workbook book = new Aspose.Cells.Workbook(files);
                        // For spreadsheets the count is worksheets, not printed pages: a workbook
                        // with three sheets gives 3 however long each sheet prints.
                        pageCount = book.Worksheets.Count;
                       book.Dispose();
                        break;
                    case ".ppt":
                    case ".pptx":
                    case ".dps":
                        Presentation pptx = new Presentation(files);
                        pageCount = pptx.Slides.Count;
                       pptx.Dispose();
                        break;
                    default:
                        break;
                }
                // The static value is overwritten on every call that succeeds, with 0 for an
                // unknown type, and keeps the previous value when a call throws.
                intResult = pageCount;
                return pageCount;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
    }
}
