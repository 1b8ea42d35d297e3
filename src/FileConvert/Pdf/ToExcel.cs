using Aspose.Slides;
using System;
using System.IO;
using Aspose.Pdf.Facades;
using System.Collections.Generic;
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
using System.Runtime.InteropServices;
using Document = Aspose.Pdf.Document;

namespace FileConvert
{
    /// <summary>
    /// The conversion runs in the constructor; callers construct the object and may read intResult
    /// afterwards.
    /// </summary>
    class ToExcel
    {

        /// <summary>
        /// Holds 1 after a successful PDF conversion and stays 0 for any other extension, since
        /// nothing is converted then.
        /// </summary>
        public int intResult;
        /// <summary>
        /// 文件转换为Excel
        /// </summary>
        /// <param name="pageRange">转换页</param>
        /// <returns></returns>
        public ToExcel(string files, string outFile, string pageRange, string filePwd)
        {
            // A missing source throws instead of returning a code, and Program's Main catches and
            // logs it.
            if (!File.Exists(files))
            {
                throw new Exception(string.Format("源文件不存在：{0}", files));
            }
            // The extension check ignores case, so "A.PDF" counts as .pdf.
            string ext = Path.GetExtension(files).ToLower();
            if (ext == ".pdf")
            {
                intResult = PdfToExcel(files, outFile, pageRange, filePwd);
            }
        }
        /// <summary>
        /// 将PDF转成Excel
        /// </summary>
        /// <param name="files"></param>
        /// <param name="outFile"></param>
        /// <param name="pageRange"></param>
        /// <param name="filePwd"></param>
        /// <returns></returns>
        public static int PdfToExcel(string files, string outFile, string pageRange, string filePwd)
        {
            try
            {
                AsposeLog.progress(10);
                Document pdfDoc = new Document(files, string.IsNullOrEmpty(filePwd) ? "" : filePwd);
                List<int> p_arr = Util.ParsePage(pageRange, pdfDoc.Pages.Count, files, filePwd);
                if (p_arr == null || p_arr.Count < 1)
                {
                    p_arr = new List<int>();
                    for (int i = 1; i <= pdfDoc.Pages.Count; i++)
                    {
                        p_arr.Add(i);
                    }
                }
                int allNum = p_arr.Count;
                int convNum = 0;
                // XLSX export with UniformWorksheets on and MinimizeTheNumberOfWorksheets off.
                ExcelSaveOptions saveOptions = new ExcelSaveOptions()
                {
                    Format = ExcelSaveOptions.ExcelFormat.XLSX,
                    UniformWorksheets = true,//统一行数
                    MinimizeTheNumberOfWorksheets = false//不只生成一个工作表
                };
                Workbook workbook = new Workbook();
                // Clearing the new workbook's sheets leaves only the per-page sheets added below.
                workbook.Worksheets.Clear();
                foreach (int page in p_arr)
                {
                    try
                    {
                        MemoryStream tempms = new MemoryStream();

                        // A single-page document isolates the page, so one page that fails to
                        // export is handled alone without stopping the rest.
                        Document newPdfDoc = new Document() { Pages = { pdfDoc.Pages[page] } };

                        newPdfDoc.Save(tempms, saveOptions);

                        Workbook workbookTemp = new Workbook(tempms);
                        // Only the first sheet of the temporary workbook is kept, copied into a
                        // sheet named by page number, such as "7" for page 7.
                        workbook.Worksheets.Add(page.ToString()).Copy(workbookTemp.Worksheets[0]);
                        workbookTemp.Dispose();
                        newPdfDoc.FreeMemory(); //清除缓存
                        newPdfDoc.Dispose(); //销毁对象
                        tempms.Close();
                        tempms.Dispose();
                        convNum++;
                        AsposeLog.progress(convNum * 80 / allNum + 10);
                    }
                    catch (Exception tempexc)
                    {

                        Console.WriteLine(string.Format("{0}页转换失败：{1}", page, tempexc.Message));
                        MemoryStream tempms = new MemoryStream();
                        // If the Word round trip also fails, an empty sheet stands in for the
                        // page, so sheet names still match the selected pages.
                        if (!todoctoexcel(pdfDoc.Pages[page], tempms))
                        {
                            workbook.Worksheets.Add(page.ToString());
                        }
                        else
                        {
                            Workbook workbookTemp = new Workbook(tempms);
                            workbook.Worksheets.Add(page.ToString()).Copy(workbookTemp.Worksheets[0]);
                            workbookTemp.Dispose();
                        }
                        tempms.Close();
                        tempms.Dispose();
                        convNum++;
                        AsposeLog.progress(convNum * 80 / allNum + 10);
                    }
                    // Collecting after each page limits memory held by the temporary documents and
                    // workbooks.
                    System.GC.Collect();
                }
                // Only a .xlsx output name gets Xlsx. Any other extension, including .xls or none,
                // is saved as Excel 97-2003.
                Aspose.Cells.SaveFormat cellformat = Path.GetExtension(outFile).ToLower() == ".xlsx" ? SaveFormat.Xlsx : SaveFormat.Excel97To2003;
                workbook.Save(outFile, cellformat);
                AsposeLog.progress(100);
                pdfDoc.FreeMemory(); //清除缓存
                pdfDoc.Dispose();
                AsposeLog.success();
                return 1;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// 先pdf到doc再到excel
        /// </summary>
        /// <param name="entity"></param>
        /// <param name="stream"></param>
        /// <returns></returns>
        private static bool todoctoexcel(Aspose.Pdf.Page entity, MemoryStream stream)
        {
            // Returns true only when every step completes and stream holds the Excel data; any
            // exception gives false.
            bool b = false;
            string satmp = System.IO.Path.GetTempPath();
            // GUID-based names under the temp folder keep calls apart, and each Delete clears any
            // leftover file with the same name.
            string outputpdfFile = Path.Combine(satmp, string.Format("temp{0:N}.pdf", Guid.NewGuid()));
            System.IO.File.Delete(outputpdfFile);
            string outputdocFile = Path.Combine(satmp, string.Format("temp{0:N}.doc", Guid.NewGuid()));
            System.IO.File.Delete(outputdocFile);
            try
            {
                Aspose.Pdf.Document newPdfDoc = new Aspose.Pdf.Document();
                newPdfDoc.Pages.Add(entity);
                newPdfDoc.Save(outputpdfFile);
                System.GC.Collect();

                // ToWord converts page "1" of the one-page file with no password, and a nonzero
                // intResult is taken as success.
                if (new ToWord(outputpdfFile, outputdocFile, "1", "").intResult != 0)
                {
                    // Word renders the document back to PDF 1.7 with all fonts embedded, JPEG
                    // images at quality 100 and uncompressed text.
                    Aspose.Words.Saving.PdfSaveOptions soptions = new Aspose.Words.Saving.PdfSaveOptions()
                    {
                        SaveFormat = Aspose.Words.SaveFormat.Pdf,
                        JpegQuality = 100, // 图像压缩时用到的 JPEG 图像质量
                        Compliance = Aspose.Words.Saving.PdfCompliance.Pdf17,  //PDF 版本号
                        CreateNoteHyperlinks = true,
                        ExportDocumentStructure = true,
                        FontEmbeddingMode = Aspose.Words.Saving.PdfFontEmbeddingMode.EmbedAll,
                        ImageCompression = Aspose.Words.Saving.PdfImageCompression.Jpeg,
                        TextCompression = Aspose.Words.Saving.PdfTextCompression.None
                    };
                    MemoryStream pdfstream = new MemoryStream();
                    Aspose.Words.Document doc = new Aspose.Words.Document(outputdocFile);
                    doc.Save(pdfstream, soptions);
                    pdfstream.Flush();

                    // The regenerated PDF is exported in Aspose.Pdf's Excel format into the
                    // caller's stream, which PdfToExcel then opens as a Workbook.
                    Aspose.Pdf.Document pdfdoc = new Aspose.Pdf.Document(pdfstream);
                    pdfdoc.Save(stream, Aspose.Pdf.SaveFormat.Excel);
                    pdfstream.Close();
                    pdfstream.Dispose();
                    pdfdoc.FreeMemory(); //清除缓存
                    pdfdoc.Dispose(); //销毁对象
                    System.GC.Collect();
                    b = true;
                }
            }
            catch (Exception)
            {
                b = false;
            }
            // Both temp files are removed on the success path and the failure path alike.
            System.IO.File.Delete(outputpdfFile);
            System.IO.File.Delete(outputdocFile);
            return b;
        }

    }
}
