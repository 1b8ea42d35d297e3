using System;
using Aspose.Pdf;
using Aspose.Words;
using Aspose.Slides;
using System.Drawing.Imaging;
using System.IO;


partial class ToPpt
{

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



    public static int PdfToPpt(string files, string outFile, string pageRange, string filePwd)
    {

        return pdfCpptPage(files, outFile, pageRange, filePwd);
    }


    //pdf转PPT by Aspose

    private static bool todoctoppt(Aspose.Pdf.Page entity, MemoryStream stream)
    {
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
            doc1.Save(stream, Aspose.Pdf.SaveFormat.Pptx);
            pdfStream.Close();
            pdfStream.Dispose();
            doc1.FreeMemory();
            doc1.Dispose();
            pdfms.Close();
            pdfms.Dispose();
            System.GC.Collect();
            return true;
        }
        catch (Exception)
        {
            return false;
        }
    }

}
