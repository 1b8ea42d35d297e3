/*
 * Converts PDFs and word-processing files to Word output, and swaps between legacy and Open XML
 * Office formats. PDF pages are converted one at a time to DOCX with Aspose.Pdf flow recognition,
 * then appended into one Aspose.Words document. That document is saved in a format chosen by the
 * output file's extension. Word-processing sources first go through ToPdf into a temporary PDF,
 * then take the same PDF path. The constructor throws for a missing source and leaves intResult at
 * 0 for extensions it does not handle.
 */
using System;
using System.Collections.Generic;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using Aspose.Cells;
using Aspose.Pdf;
using Aspose.Slides;
using Aspose.Words;
using Aspose.Words.Drawing;
using Aspose.Words.Saving;
using FileConvert;
using Document = Aspose.Pdf.Document;
using Page = Aspose.Pdf.Page;
using SaveFormat = Aspose.Words.SaveFormat;

class ToWord
{
      
    /// <summary>
    /// 1 after a successful conversion; 0 when the extension is not handled.
    /// </summary>
    public int intResult;
    
    public ToWord(string files, string outFile, string pageRange, string filePwd)
    {
        if (!File.Exists(files))
        {
            throw new Exception(string.Format("源文件不存在：{0}", files));
        }

        // The lowercased extension decides the route: .pdf goes straight to PdfToWord, and
        // word-processing types go through DocToWord.
        switch (Path.GetExtension(files).ToLower())
        {
            case ".pdf":
                if (intResult == 0)
                {
                    Util.LogDebug("Start PdfToWord！");

                    intResult = PdfToWord(files, outFile, pageRange, filePwd);
                }
                break;
            case ".doc": case ".docx": case ".rtf": case ".wps":
                intResult = DocToWord(files, outFile, pageRange);
                break;
        }
    }
    
    /// <summary>
    /// Swaps formats by source extension: .doc to DOCX (falling back to DOCM if that save throws),
    /// .ppt to PPTX (falling back to PPTM), .docx to DOC and .pptx to PPT. The output path's
    /// extension is not consulted, and any other source extension throws.
    /// </summary>
    public static void FileToWord(string files, string outFile)
    {
        AsposeLog.progress(2);

        string ext = Path.GetExtension(files).ToLower();

        switch (ext)
        {
            case ".doc":
                Aspose.Words.Document awdoc = new Aspose.Words.Document(files);
                try
                {
                    awdoc.Save(outFile, Aspose.Words.SaveFormat.Docx);
                }
                catch
                {

                    awdoc.Save(outFile, SaveFormat.Docm);
                }

                break;
            case ".ppt":
                Aspose.Slides.Presentation aspptdoc = new Aspose.Slides.Presentation(files);
                try
                {
                    aspptdoc.Save(outFile, Aspose.Slides.Export.SaveFormat.Pptx);
                }
                catch
                {
                    aspptdoc.Save(outFile, Aspose.Slides.Export.SaveFormat.Pptm);
                }
                aspptdoc.Dispose();
                break;
            case ".docx":
                Aspose.Words.Document aswordsdoc = new Aspose.Words.Document(files);
                aswordsdoc.Save(outFile, Aspose.Words.SaveFormat.Doc);
                break;
            case ".pptx":
                Aspose.Slides.Presentation aspptsdoc = new Aspose.Slides.Presentation(files);
                aspptsdoc.Save(outFile, Aspose.Slides.Export.SaveFormat.Ppt);
                aspptsdoc.Dispose();
                break;
            default:
                throw new Exception(string.Format("不支持该格式文件：{0}", files));
        }

        AsposeLog.progress(100);
        AsposeLog.success();
        return;
    }

    /// <summary>
    /// Renders the source via ToPdf to a GUID-named temporary PDF, applying pageRange at that
    /// stage. It then converts all of that PDF. Returns 0 without converting when ToPdf does not
    /// report 1.
    /// </summary>
    public int DocToWord(string files, string outFile,string pageRange)
    {
        try
        {
            string tempfile = Path.Combine(Path.GetTempPath(), string.Format("temp{0:N}.pdf", Guid.NewGuid()));
             int returnCode = new ToPdf(files, tempfile, pageRange).intResult;
             if (returnCode == 1)
             {
                 // An empty range makes ParsePage return null, so every page of the temporary PDF
                 // is converted.
                 int result = PdfToWord(tempfile, outFile, "", null);
                 File.Delete(tempfile);
                 return result;
             }
             return 0;
         }
        catch(Exception ex)
        {
            throw ex;
        
        }
    }

    /// <summary>
    /// Builds one Word document page by page. Each selected PDF page is saved alone as DOCX in
    /// memory, loaded with Aspose.Words and appended with its own formatting. A page whose DOCX
    /// save throws is replaced by an empty document, and the loop continues.
    /// </summary>
    public int PdfToWord(string files, string outFile, string pageRange, string filePwd)
    {
        try
        {
            AsposeLog.progress(10);
            // Flow recognition, no bullet detection, a return at each line end and 300 dpi images.
            var pdfSo = new Aspose.Pdf.DocSaveOptions { Format = Aspose.Pdf.DocSaveOptions.DocFormat.DocX, RecognizeBullets = false, AddReturnToLineEnd = true, TryMergeAdjacentSameBackgroundImages = false, Mode = Aspose.Pdf.DocSaveOptions.RecognitionMode.Flow, ImageResolutionX = 300, ImageResolutionY = 300 };
            
            Aspose.Words.Document outDoc = new Aspose.Words.Document();

            // Removes the new document's initial content so the appended pages make up the whole
            // output.
            foreach (Node node in outDoc.ChildNodes)
            {

                node.Remove();
            
            }
            Document doc = new Document(files, string.IsNullOrEmpty(filePwd) ? "" : filePwd);

            List<int> pages = Util.ParsePage(pageRange, doc.Pages.Count, files, filePwd);


            // 为0时，转换所有页码
            if (pages == null || pages.Count < 1)
            {
                pages = new List<int>();
                for (int i = 1; i <= doc.Pages.Count; i++)
                {
                    pages.Add(i);
                }
            }


            int countPages = pages.Count;
            int indexPage = 0;
            foreach (int page in pages) {

                Document  hdoc = new Document();

                // Clears hdoc's pages before adding the single page, so each save holds exactly
                // that page.
                hdoc.Pages.Delete();
                Page entity = doc.Pages[page];
                hdoc.Pages.Add(entity);
             
                // Starts with 8 MB (8,388,608 bytes) of capacity for the page's DOCX.
                MemoryStream memStream = new MemoryStream(1024 * 1024 * 8);
                try
                {

                    hdoc.Save(memStream, pdfSo);
                    hdoc.FreeMemory();

                }
                catch
                {

                    // Truncates anything the failed save wrote before writing an empty DOCX in its
                    // place.
                    memStream.SetLength(0);
                    new Aspose.Words.Document().Save(memStream, SaveFormat.Docx);

                }
                hdoc.Dispose();

                Aspose.Words.Document tempdoc = new Aspose.Words.Document(memStream);
    
                outDoc.AppendDocument(tempdoc, ImportFormatMode.KeepSourceFormatting);
      
                memStream.Close();
                memStream.Dispose();
                entity.FreeMemory();
                entity.Dispose();
                 indexPage++;
                AsposeLog.progress(80 * indexPage / countPages + 10);
               
            }
            doc.FreeMemory();
            doc.Dispose();

            FileStream  fileOut = new FileStream(outFile, FileMode.Create, FileAccess.ReadWrite);

            // An output name ending in .doc or .wps gives binary DOC; anything else gives DOCX.
            // FileMode.Create overwrites an existing file.
            if (outFile.ToLower().EndsWith(".doc") || outFile.ToLower().EndsWith(".wps"))
            {
                outDoc.Save(fileOut, SaveFormat.Doc);
            }
            else
            {
                outDoc.Save(fileOut, SaveFormat.Docx);
            }
            AsposeLog.progress(100);

            fileOut.Flush();
            fileOut.Close();
            fileOut.Dispose();


            AsposeLog.success();
            return 1;
        }
        catch (Exception e)
        {

            throw e;

        }


    }

    /// <summary>
    /// Uses the same page selection as PdfToWord, but converts all selected pages at once in
    /// Textbox recognition mode and saves straight to outFile. It reports no progress. On failure
    /// it logs and prints the error and returns 0 instead of throwing.
    /// </summary>
    public int PdfToWordTextbox(string files, string outFile, string pageRange, string filePwd)
    { 
      try
        {
            Document item = new Document(files, string.IsNullOrEmpty(filePwd) ? "" : filePwd);

            List<int> pages = Util.ParsePage(pageRange, item.Pages.Count, files, filePwd);

            // 为0时，转换所有页码
            if (pages == null || pages.Count < 1)
            {
                pages = new List<int>();
                for (int i = 1; i <= item.Pages.Count; i++)
                {
                    pages.Add(i);
                }
            }

            Aspose.Pdf.DocSaveOptions pdfSo = new Aspose.Pdf.DocSaveOptions { Format = Aspose.Pdf.DocSaveOptions.DocFormat.DocX, RecognizeBullets = false, AddReturnToLineEnd = true, TryMergeAdjacentSameBackgroundImages = false, Mode = Aspose.Pdf.DocSaveOptions.RecognitionMode.Textbox, ImageResolutionX = 300, ImageResolutionY = 300 };

            Aspose.Pdf.Document newDoc = new Aspose.Pdf.Document();
            // Clears the new document's pages so only the selected ones, in list order, are saved.
            newDoc.Pages.Delete();
            foreach (int page in pages)
            {
                newDoc.Pages.Add(item.Pages[page]);
            }
            
            newDoc.Save(outFile, pdfSo);
            newDoc.FreeMemory();
            newDoc.Dispose();
            item.FreeMemory();
            item.Dispose();
            return 1;

        }
        catch (Exception e)
        {
            Util.LogDebug(string.Format("转换失败：{0}{1}",e.Message, e.StackTrace));

            Console.WriteLine(string.Format("转换失败：{0}{1}", e.Message,e.StackTrace));
            return 0;
        }
    }

   

}
