/*
 * Converts a PDF to a PowerPoint file by copying the requested pages into a new Aspose.Pdf
 * document and saving it as PPTX. The constructor throws when the source is missing, acts only on
 * .pdf sources and leaves intResult at 0 for other extensions. A separate helper converts one page
 * through DOCX and a re-rendered PDF into a caller's stream. It reports failure by returning false
 * rather than throwing.
 */
using System;
using Aspose.Pdf;
using Aspose.Words;
using Aspose.Slides;
using System.Drawing.Imaging;
using System.IO;
using System.Collections.Generic;
using FileConvert;


partial class ToPpt
{

    /// <summary>
    /// 1 after a successful PDF conversion; otherwise the default 0.
    /// </summary>
    public int intResult;

    public ToPpt(string files, string outFile, string pageRange, string filePwd)
    {
        if (!File.Exists(files))
        {
            throw new Exception(string.Format("源文件不存在：{0}", files));
        }

        if ( Path.GetExtension(files).ToLower() ==".pdf")
        {
            intResult = PdfToPpt(files, outFile, pageRange, filePwd);

        }
 

    }



    /// <summary>
    /// Forwards every argument unchanged to pdfCpptPage.
    /// </summary>
    public static int PdfToPpt(string files, string outFile, string pageRange, string filePwd)
    {

        return pdfCpptPage(files, outFile, pageRange, filePwd);
    }


    //pdf转PPT，按页码
    private static int pdfCpptPage(string files, string outFile, string pageRange, string filePwd)
    {
        try
        {
            AsposeLog.progress(10);
            // A null or empty password is passed as an empty string.
            Aspose.Pdf.Document pdfDoc = new Aspose.Pdf.Document(files, string.IsNullOrEmpty(filePwd) ? "" : filePwd);
            // Page numbers are 1-based, as in Aspose.Pdf page collections. A null or empty result
            // falls back to every page.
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
            Aspose.Pdf.Document pptDoc = new Aspose.Pdf.Document();
            foreach (int page in p_arr)
            {
                // Pages are added in list order, so a range of "3,1" puts page 3 first.
                pptDoc.Pages.Add(pdfDoc.Pages[page]);
                convNum++;
                // Progress runs from 10 to 90 across the pages, then 100 after the save.
                AsposeLog.progress(convNum * 80 / allNum + 10);
            }
            pptDoc.Save(outFile, Aspose.Pdf.SaveFormat.Pptx);
            AsposeLog.progress(100);
            pptDoc.FreeMemory(); //清除缓存
            pptDoc.Dispose();
            pdfDoc.FreeMemory();
            pdfDoc.Dispose();
            AsposeLog.success();
            return 1;
        }
        catch (Exception ex)
        {
            throw ex;
        }
    }

    //pdf转PPT by Aspose

    private static bool todoctoppt(Aspose.Pdf.Page entity, MemoryStream stream)
    {
        // Converts one page to DOCX with flow recognition, re-renders it to PDF/A-1a with
        // Aspose.Words, loads that into Aspose.Pdf and writes it as PPTX into stream. Returns
        // true, or false on any exception.
        try
        {
            DocSaveOptions saveOptions = new DocSaveOptions
                                             {
                                                 Format = DocSaveOptions.DocFormat.DocX,
                                                 RecognizeBullets = false,
                                                 AddReturnToLineEnd = true,
                                                 TryMergeAdjacentSameBackgroundImages = false,
                                                 Mode = DocSaveOptions.RecognitionMode.Flow,
                                                 ImageResolutionX = 300,
                                                 ImageResolutionY = 300
                                             };
                
            // The collection initializer calls Pages.Add(entity), giving a document that holds
            // just this page.
            Aspose.Pdf.Document doc = new Aspose.Pdf.Document { Pages = { entity } };
            MemoryStream pdfms = new MemoryStream();
            doc.Save(pdfms, saveOptions);
            doc.FreeMemory();
            doc.Dispose();

            Aspose.Words.Saving.PdfSaveOptions pdfSaveOption = new Aspose.Words.Saving.PdfSaveOptions()
                                                                   {
                                                                       JpegQuality = 100,
                                                                       Compliance = Aspose.Words.Saving.PdfCompliance.PdfA1a,
                                                                       CreateNoteHyperlinks = true,
                                                                       ExportDocumentStructure = true,
                                                                       FontEmbeddingMode =
                                                                           Aspose.Words.Saving.PdfFontEmbeddingMode.EmbedAll,
                                                                       ImageCompression =
                                                                           Aspose.Words.Saving.PdfImageCompression.Jpeg,
                                                                       TextCompression =
                                                                           Aspose.Words.Saving.PdfTextCompression.None,
                                                                       SaveFormat = Aspose.Words.SaveFormat.Pdf
                                                                   };
            MemoryStream pdfStream = new MemoryStream();
            new Aspose.Words.Document(pdfms).Save(pdfStream, pdfSaveOption);
            pdfStream.Flush();
            Aspose.Pdf.Document doc1 = new Aspose.Pdf.Document(pdfStream);
            // The caller's stream receives the PPTX and is not closed here.
            doc1.Save(stream, Aspose.Pdf.SaveFormat.Pptx);
            pdfStream.Close();
            pdfStream.Dispose();
            doc1.FreeMemory();
            doc1.Dispose();
            pdfms.Close();
            pdfms.Dispose();
            // Forces a full garbage collection after the intermediate streams and documents have
            // been disposed.
            System.GC.Collect();
            return true;
        }
        catch (Exception)
        {
            return false;
        }
    }

}
