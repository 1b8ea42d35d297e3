/*
 * Converts word-processing, spreadsheet, presentation and XPS files to PDF with the Aspose
 * libraries, and builds PDFs from images or plain text. The constructor picks a converter by file
 * extension and stores its return value in intResult. Document and XPS inputs are rendered whole
 * and handed to CToolPdf.Split along with the page range. Workbook and presentation inputs apply
 * the range themselves through Util.ParsePage and render one sheet or slide at a time. The
 * document and image converters report progress through AsposeLog, and every converter rethrows
 * any exception to its caller.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Aspose.Words;
using Aspose.Cells;
using Aspose.Slides;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using FileConvert;



class ToPdf
{

    /// <summary>
    /// Result of the converter the constructor chose: 1 after a successful conversion. It keeps its
    /// default of 0 when the source file is missing or the extension matches no case; exceptions
    /// from a converter leave the constructor instead.
    /// </summary>
    public int intResult;

    public ToPdf(string files, string outFile, string pageRange)
    {
        // A missing source only prints a console message. Nothing is thrown and intResult stays 0,
        // unlike the ToWord and ToPpt constructors, which throw.
        if (!File.Exists(files))
        {
            Console.WriteLine("源文件不存在！");
        }
        else
        {
            // The extension is lowercased before matching, so ".DOCX" and ".docx" take the same
            // branch. .wps, .et and .dps are sent to the Words, Cells and Slides converters along
            // with the formats listed beside them.
            switch (Path.GetExtension(files).ToLower())
            {
                case ".doc": case ".docx": case ".rtf": case ".wps":
                    intResult = docToPdf(files, outFile, pageRange);
                    break;
                case ".xlsx": case ".et": case ".xls":
                    intResult = ExcelToPdf(files, outFile, pageRange);
                    break;
                case ".ppt": case ".pptx": case ".dps":
                    intResult = PptToPdf(files, outFile, pageRange);
                    break;
                case ".xps":
                    intResult = XpsToPdf(files, outFile, pageRange);
                    break;
            }
        }
    
    }
    /// <summary>
    /// Renders the whole document with Aspose.Words into an in-memory PDF, then reopens it as an
    /// Aspose.Pdf document so CToolPdf.Split can write the output with the page range and source
    /// path. Returns 1 or throws.
    /// </summary>
    public static int docToPdf(string sInFile, string sOutFile,string pageRange)
    {
        try
        {

            AsposeLog.progress(10);
           Aspose.Words.Saving.PdfSaveOptions pdfSaveOption = new Aspose.Words.Saving.PdfSaveOptions()
                                                 {
                                                     JpegQuality = 100,
                                                     Compliance = Aspose.Words.Saving.PdfCompliance.PdfA1a,
                                                     CreateNoteHyperlinks = true,
                                                     ExportDocumentStructure = true,
                                                     FontEmbeddingMode = Aspose.Words.Saving.PdfFontEmbeddingMode.EmbedAll,
                                                     ImageCompression = Aspose.Words.Saving.PdfImageCompression.Jpeg,
                                                     TextCompression = Aspose.Words.Saving.PdfTextCompression.None,
                                                     SaveFormat = Aspose.Words.SaveFormat.Pdf
                                                 };
            AsposeLog.progress(20);
            MemoryStream pdfStream = new MemoryStream();
            Document doc = new Document(sInFile);
            // Every page is rendered here whatever pageRange says; page selection is left to the
            // Split call below.
            doc.Save(pdfStream, pdfSaveOption);
            AsposeLog.progress(30);
            pdfStream.Flush();
            AsposeLog.progress(40);
            // The in-memory PDF is loaded by Aspose.Pdf rather than saved to disk, so the only
            // file this method writes comes from CToolPdf.Split.
            var pdfDoc = new Aspose.Pdf.Document(pdfStream);
            AsposeLog.progress(50);
            CToolPdf.Split(pdfDoc, sOutFile, pageRange, sInFile,"");
            AsposeLog.progress(80);
       


            pdfStream.Close();
            pdfStream.Dispose();

            pdfDoc.FreeMemory();
            pdfDoc.Dispose();



            AsposeLog.progress(100);
            AsposeLog.success();
            return 1;
        }
        catch (Exception ex){

            throw ex;
        
        }
   }

    /// <summary>
    /// Converts a workbook sheet by sheet. Each requested sheet number (1-based) is made the only
    /// visible sheet, and the workbook is rendered to an in-memory PDF. The resulting pages are
    /// appended to one output document in request order.
    /// </summary>
    public static int ExcelToPdf(string sInFile, string sOutFile, string pageRange)
    {
        try
        {

            AsposeLog.progress(10);
            Workbook wk = new Workbook(sInFile);

            int count = wk.Worksheets.Count;

            // Here the range counts worksheets, not printed pages. Numbers above the sheet count
            // are dropped, and a null or empty result is replaced by every sheet from 1 to count.
            List<int> pages = Util.ParsePage(pageRange, count, sInFile, "");

            if (pages == null || pages.Count < 1)
            {
                pages = new List<int>();
                for (int i = 1; i <= count; i++)
                {
                    pages.Add(i);
                }
            }

            int countPages = pages.Count;
            int indexPage = 0;

            // OnePagePerSheet, with all columns on that page, makes each visible sheet render as a
            // single PDF page.
            Aspose.Cells.PdfSaveOptions pdfSaveOptions = new Aspose.Cells.PdfSaveOptions(Aspose.Cells.SaveFormat.Pdf)
            {
                OnePagePerSheet = true,
                OptimizationType = Aspose.Cells.Rendering.PdfOptimizationType.Standard,
                AllColumnsInOnePagePerSheet = true
            };
            //  if backSheetIndex >-1 not set it visible false
            int backSheetIndex = 0;
            // Hides every sheet except index 0. That sheet is left visible and recorded in
            // backSheetIndex, so the loop hides it when another sheet is shown first.
            for (int i = 1; i < count; i++)
            {
                wk.Worksheets[i].IsVisible = false;
            }
            Aspose.Pdf.Document doc = new Aspose.Pdf.Document();

            foreach (var item in pages)
            {
                // Example with requested sheets 3 then 1. The first pass shows index 2 and hides
                // index 0, leaving only index 2 visible. The second pass shows index 0 and hides
                // index 2. When the first request is sheet 1, index 0 equals backSheetIndex and
                // nothing is hidden.
                int nowIndex = item - 1;
                wk.Worksheets[nowIndex].IsVisible = true;
                // set back page false
                if (backSheetIndex > -1 && backSheetIndex != nowIndex)
                {
                    wk.Worksheets[backSheetIndex].IsVisible = false;
                }
                backSheetIndex = nowIndex;
            
                try
                {
                MemoryStream ms = new MemoryStream();
                // Only the currently visible sheet is rendered, so this save holds the pages of
                // one sheet.
                wk.Save(ms, pdfSaveOptions);
                doc.Pages.Add(new Aspose.Pdf.Document(ms).Pages);
                indexPage++;
                // Progress runs from 10 to 90. With 4 requested sheets it reports 30, 50, 70 and
                // 90 as each one finishes.
                AsposeLog.progress(indexPage * 80 / countPages + 10);
                }
                catch    
                {
                    // A sheet that fails to render is replaced by one blank page. The loop goes
                    // on, and later sheets keep their positions in the output.
                    doc.Pages.Add(new Aspose.Pdf.Document().Pages.Add());
                    indexPage++;
                    AsposeLog.progress(indexPage * 80 / countPages + 10);

                }
            }

            AsposeLog.progress(countPages, countPages);
            // Nothing is written to sOutFile until every requested sheet has been processed.
            doc.Save(sOutFile);

            AsposeLog.progress(100);
            doc.FreeMemory();
            doc.Dispose();
            wk.Dispose();
            AsposeLog.success();
            return 1;
        }
        catch (Exception e)
        {
            throw e;
        }

    }

    /// <summary>
    /// Puts one image on a single zero-margin PDF page sized to the image and saves it in a fresh
    /// temporary folder. That file is passed to CToolPdf.MergeToPdf with "1" and outFile, and
    /// MergeToPdf's return value is the result.
    /// </summary>
    public static int ImageAddToPdf(string imageFile, string outFile)
    {

        // The folder name is a new GUID in its 32-digit "N" form, so each call gets its own
        // folder.
        string tempPath = Path.Combine(Path.GetTempPath(), string.Format("{0:N}", Guid.NewGuid()));

        if (!Directory.Exists(tempPath))
        {
            Directory.CreateDirectory(tempPath);
        }
        try
        {

            AsposeLog.progress(10);
            Image image = Image.FromFile(imageFile);
            int width = image.Width;

            int height = image.Height;
            long pix = width * height;
            long maxImagePix = 100000000;

            // Images over 100,000,000 pixels are shrunk on both axes by the square root of the
            // excess, bringing the area to about the limit. Example: 20000×10000 gives scale √2 ≈
            // 1.414 and a 14142×7071 bitmap of 99,998,082 pixels.
            if (pix > maxImagePix)
            {
                double scale = Math.Sqrt((pix) * 1.0 / maxImagePix);
                width = (int)(width / scale);
                height = (int)(height / scale);
                Bitmap newImg = new Bitmap(width, height, PixelFormat.Format32bppArgb);
                Graphics g = Graphics.FromImage(newImg);
                g.DrawImage(image, new System.Drawing.Rectangle(0, 0, width, height));
                g.Dispose();
                image.Dispose();
                image = newImg;
            }
            AsposeLog.progress(30);
            MemoryStream ms = new MemoryStream();
            // Encoded as PNG into memory. The stream is handed to the PDF image below and is not
            // closed in this method.
            image.Save(ms, ImageFormat.Png);

            Aspose.Pdf.Document destDoc = new Aspose.Pdf.Document();
            // Zero margins, plus a page size and crop box taken from the image's pixel width and
            // height, make the page match the image.
            Aspose.Pdf.Page newPage = destDoc.Pages.Add();
            newPage.PageInfo.Margin.Bottom = 0;
            newPage.PageInfo.Margin.Top = 0;
            newPage.PageInfo.Margin.Left = 0;
            newPage.PageInfo.Margin.Right = 0;
            newPage.SetPageSize(image.Width, image.Height);
            newPage.CropBox = new Aspose.Pdf.Rectangle(0, 0, image.Width, image.Height);
            // The size has already been read, so the bitmap can be disposed; only the PNG stream
            // is used from here on.
            image.Dispose();
            AsposeLog.progress(50);
            Aspose.Pdf.Image image2 = new Aspose.Pdf.Image();
            image2.ImageStream = ms;

            newPage.Paragraphs.Add(image2);
            string tempFile = Path.Combine(tempPath, string.Format("{0}.pdf", Guid.NewGuid()));
            destDoc.Save(tempFile);
            AsposeLog.progress(80);
            destDoc.FreeMemory();
            destDoc.Dispose();

            int iResult = CToolPdf.MergeToPdf(tempFile,"1","", outFile);

            AsposeLog.progress(100);
            if (File.Exists(tempFile))
            {
                File.Delete(tempFile);
            }
            // Directory.Delete without recursion only removes an empty folder, which is why the
            // temp file is deleted first. On failure, the catch block deletes the folder
            // recursively before rethrowing.
            Directory.Delete(tempPath);
            AsposeLog.success();
            return iResult;
        }
        catch (Exception e)
        {
            Directory.Delete(tempPath, true);
            throw e;
        }
    }




    /// <summary>
    /// Builds one PDF page per image the same way as ImageAddToPdf, saving them as 0.pdf, 1.pdf and
    /// so on in a temporary folder. They are then merged in list order with CToolPdf.Merge, whose
    /// result is returned.
    /// </summary>
    public static int ImageToPdf(string outFile, List<string> imageList)
    {
        AsposeLog.progress(10);
        string tempPath = Path.Combine(Path.GetTempPath(), string.Format("{0:N}", Guid.NewGuid()));

        if (!Directory.Exists(tempPath))
        {
            Directory.CreateDirectory(tempPath);
        }
        List<string> pdfList = new List<string>();
        int ResultInt = 0;
        int countF = imageList.Count;
        try
        {
            for (int i = 0; i < imageList.Count; i++)
            {
                Image image = Image.FromFile(imageList[i]);
                int width = image.Width;

                int height = image.Height;
                long pix = width * height;
                long maxImagePix = 100000000;
                // Same 100,000,000-pixel cap and square-root scaling as ImageAddToPdf.
                if (pix > maxImagePix)
                {
                    double scale = Math.Sqrt((pix) * 1.0 / maxImagePix);
                    width = (int)(width / scale);
                    height = (int)(height / scale);
                    Bitmap newImg = new Bitmap(width, height, PixelFormat.Format32bppArgb);
                    Graphics g = Graphics.FromImage(newImg);
                    g.DrawImage(image, new System.Drawing.Rectangle(0, 0, width, height));
                    g.Dispose();
                    image.Dispose();
                    image = newImg;
                }


                MemoryStream ms = new MemoryStream();
                image.Save(ms, ImageFormat.Png);

                Aspose.Pdf.Document destDoc = new Aspose.Pdf.Document();
                Aspose.Pdf.Page newPage = destDoc.Pages.Add();
                newPage.PageInfo.Margin.Bottom = 0;
                newPage.PageInfo.Margin.Top = 0;
                newPage.PageInfo.Margin.Left = 0;
                newPage.PageInfo.Margin.Right = 0;
                newPage.SetPageSize(image.Width, image.Height);
                newPage.CropBox = new Aspose.Pdf.Rectangle(0, 0, image.Width, image.Height);
                image.Dispose();

                Aspose.Pdf.Image image2 = new Aspose.Pdf.Image();
                image2.ImageStream = ms;

                newPage.Paragraphs.Add(image2);
                // File names follow the list index, so pdfList keeps the input order for the
                // merge.
                string tempFile = string.Format("{0}\\{1}.pdf", tempPath, i);
                pdfList.Add(tempFile);
                destDoc.Save(tempFile);
                destDoc.FreeMemory();
                destDoc.Dispose();

                // Progress after each image: with 5 images it reports 26, 42, 58, 74 and 90.
                AsposeLog.progress((i + 1) * 80 / countF + 10);
            }
            ResultInt = CToolPdf.Merge(outFile, pdfList);
        }
        catch (Exception e)
        {
            throw e;
        }
        finally
        {
            // Runs on success and failure alike. Each temp PDF created so far is deleted, then the
            // emptied folder.
            foreach (string s in pdfList)
            {
                if (File.Exists(s))
                {
                    File.Delete(s);
                }
            }
            Directory.Delete(tempPath);
        }
        AsposeLog.progress(100);
        return ResultInt;
    }




  /// <summary>
  /// Converts a presentation slide by slide. Each requested slide is exported alone to an in-memory
  /// PDF and its pages are appended in request order; a slide that fails to export becomes one
  /// blank page.
  /// </summary>
  public static int PptToPdf(string sInFile, string sOutFile, string pageRange)
  {
      try {

          AsposeLog.progress(10);
          Presentation ppt = new Presentation(sInFile);

          int count = ppt.Slides.Count;

          // Slide numbers are 1-based and capped by the slide count. A null or empty result
          // selects every slide.
          List<int> pages = Util.ParsePage(pageRange, count, sInFile, "");
          if (pages == null || pages.Count < 1)
          {
              pages = new List<int>();
              for (int i = 1; i <= count; i++)
              {
                  pages.Add(i);
              }
          }
          int countPages = pages.Count;
          int indexPage = 0;
          Aspose.Pdf.Document AsOutDoc = new Aspose.Pdf.Document();
          foreach (var item in pages)
          {
              try
              {
              MemoryStream ms = new MemoryStream();
              // The number from the list is passed unchanged in a one-element array, so each save
              // covers a single slide.
              ppt.Save(ms, new int[] { item}, Aspose.Slides.Export.SaveFormat.Pdf);
              AsOutDoc.Pages.Add(new Aspose.Pdf.Document(ms).Pages);
              indexPage++;
              AsposeLog.progress(indexPage * 80 / countPages + 10);
              }
              catch
              {
                  AsOutDoc.Pages.Add(new Aspose.Pdf.Document().Pages.Add());
                  indexPage++;
                  AsposeLog.progress(indexPage * 80 / countPages + 10);

              }
          }
          AsOutDoc.Save(sOutFile);



          AsposeLog.progress(100);


          AsOutDoc.FreeMemory();
          AsOutDoc.Dispose();
          ppt.Dispose();
          AsposeLog.success();
          return 1;
      }
      catch (Exception e)
      {
          throw e;
      }

  }

  /// <summary>
  /// Loads the XPS file with Aspose.Pdf's XPS loader. Like docToPdf, it leaves page selection and
  /// writing to CToolPdf.Split, and returns 1 on success.
  /// </summary>
  public static int XpsToPdf(string sInFile, string sOutFile, string pageRange)
  {
      int result = 0;
      try
      {
          AsposeLog.progress(10);
          Aspose.Pdf.Document xpsDoc = new Aspose.Pdf.Document(sInFile, new Aspose.Pdf.XpsLoadOptions());
          AsposeLog.progress(50);
          CToolPdf.Split(xpsDoc, sOutFile, pageRange, sInFile, "");
          AsposeLog.progress(80);

          xpsDoc.FreeMemory();
          xpsDoc.Dispose();

          AsposeLog.progress(100);
          AsposeLog.success();
          result = 1;
      }
      catch (Exception ex)
      {
          throw ex;
      }
      return result;
  }

    // txt -> Pdf
    public static int txtToPdf(string sInFile, string sOutFile)
    {
    // Puts the whole text file into one TextFragment on a new page and saves it. No progress is
    // reported; returns 1 or rethrows.
    try
        {
            TextReader readText = new StreamReader(sInFile);

            Aspose.Pdf.Document doc = new Aspose.Pdf.Document();

            Aspose.Pdf.Page page = doc.Pages.Add();

            Aspose.Pdf.Text.TextFragment textFragment = new Aspose.Pdf.Text.TextFragment(readText.ReadToEnd());
            // The reader is closed once the text is in memory, before layout and saving.
            readText.Close();

            page.Paragraphs.Add(textFragment);

            doc.Save(sOutFile);

            return 1;

        }
        catch (Exception e)
        {
            throw e;
        }
    }


 




}
