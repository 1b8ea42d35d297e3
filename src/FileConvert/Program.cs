namespace FileConvert
{
    using System;
    using System.Collections.Generic;
    using System.IO;

    internal class Program
    {
        private static void Main(string[] args)
        {
            try
            {
                CommandArgs args2 = new CommandArgs(args);
                string str = args2.check("type");
                Type type = (Type) int.Parse(str);
                switch (type)
                {
                    case Type.emPdfToFile:
                        asposeToFile((AposePDF) int.Parse(args2.check("subType")), args2);
                        break;

                    case Type.emFileToPdf:
                          asposeToPdf((AposeFile)int.Parse(args2.check("subType")), args2);
                        break;

                    case Type.emPdfOperation:
                        asposePdfOperation((AposeOpera) int.Parse(args2.check("subType")), args2);
                        break;

                    case Type.emWriteToWord:
                        AsposeToWord((AposeDoc) int.Parse(args2.check("subType")), args2);
                        break;

                    case Type.emGetFileInfo:
                        GetFileCount(args2.check("input"),
                         args2.value("filePwd", null));
                        break;

                    case Type.emFileToWord:
                        License();
                        ToWord.FileToWord(args2.check("input"), args2.check("output"));
                        break;
                    default:
                        throw new Exception("不能识别的type类型");
                }
            }
            catch (Exception exception)
            {
                AsposeLog.error(exception.Message);
            }
        }

        private static void asposeToFile(AposePDF subtype, CommandArgs args)
        {
            AsposeLog.progress(2);
            License();
            switch (subtype)
            {
                case AposePDF.emPdfToWord:
                    new ToWord(args.check("input"), 
                        args.check("output"), 
                        args.value("pageRange", null), 
                        args.value("filePwd", null));
                    return;

                case AposePDF.emPdfToExcel:
                    new ToExcel(args.check("input"),
                         args.check("output"),
                          args.value("pageRange", null),
                         args.value("filePwd", null));
                    return;

                case AposePDF.emPdfToPPt:
                    new ToPpt(args.check("input"),
                         args.check("output"),
                          args.value("pageRange", null),
                         args.value("filePwd", null));
                    return;

                case AposePDF.emPdfToImage:
                    new ToImage(args.check("input"), //输入
                        args.check("output"),  //输出
                        args.value("fileExt", "png"), //图片格式
                        args.value("pageRange", null), //页码
                        args.value("filePwd", null), //口令
                        300);
                    return;

                case AposePDF.emPdfToHtml:
                    CToolPdf.PdfToHtml(args.check("input"), 
                        args.check("output"),
                        args.value("pageRange", null),
                        args.value("filePwd", null));
                    return;

                case AposePDF.emPdfToText:
                    CToolPdf.PdfToTxt(args.check("input"),
                        args.value("pageRange", null),
                         args.value("filePwd", null),
                         args.check("output"));
                    return;

                default:
                    throw new Exception("不能识别的subType类型");
            }
        }

        private static void asposeToPdf(AposeFile subtype, CommandArgs args)
        {
            AsposeLog.progress(2);
            License();
            switch (subtype)
            {
                case AposeFile.emWordToPDF:
                    new ToPdf(args.check("input"),
                         args.check("output"),
                          args.value("pageRange", null));
                    return;

                case AposeFile.emExcelToPDF:
                    new ToPdf(args.check("input"), 
                        args.check("output"), 
                        args.value("pageRange", null));
                    return;

                case AposeFile.emPPtToPDF:
                    new ToPdf(args.check("input"),
                         args.check("output"), 
                         args.value("pageRange", null));
                    return;

                case AposeFile.emImageToPDF:
                    ToPdf.ImageAddToPdf(
                        args.check("input"), args.check("output"));
                    return;

                case AposeFile.emImagesToPDF:
                    ImagesMergeToPDF(args.check("input"), 
                        args.check("output"));
                    return;
                default:
                    throw new Exception("不能识别的subType类型");
            }
        }

        private static void asposePdfOperation(AposeOpera subtype, CommandArgs args)
        {
            AsposeLog.progress(2);
            License();
            switch (subtype)
            {
                case AposeOpera.emMergePDF:
                    MergeToPdf(args.check("input"), args.check("output"));
                    return;

                case AposeOpera.emCompressPDF:
                    CToolPdf.Pdf_compress(args.check("input"),
                        args.check("output"),
                         args.value("pageRange", null),
                         args.value("filePwd", null),
                         int.Parse(args.value("quality","30")));
                    return;

                case AposeOpera.emSplitPDF:
                    CToolPdf.Split(args.check("input"),
                        args.check("output"),
                        args.value("pageRange", null),
                        args.value("filePwd", null));
                    return;

                case AposeOpera.emDecryptPDF:
                    CToolPdf.Decode(args.check("input"),
                       args.check("output"),
                        args.value("filePwd", null));
                    return;

                case AposeOpera.emPickPDF:
                    CToolPdf.Pdf_getimg(args.check("input"),
                        args.check("output"),
                        args.value("pageRange", null), 
                        args.value("fileExt", null),
                        args.value("filePwd", null));
                    return;

                default:
                    throw new Exception("不能识别的subType类型");
            }
        }

        private static void AsposeToWord(AposeDoc subType, CommandArgs args)
        {
            License();
            switch (subType)
            {
                case AposeDoc.emSaveToDoc:
                    SaveToDoc(args);
                    break;

                case AposeDoc.emMergeToDoc:
                    MergeToDoc(args);
                    break;
            }
        }

        private static void SaveToDoc(CommandArgs args)
        {
            string outPath = args.check("output");
            int pageWidth = int.Parse(args.check("width"));

            int flag = int.Parse(args.value("flag", "0"));
            int count = int.Parse(args.value("count","0"));
            List<FileTools.WordsLocation> wordsLocations = new List<FileTools.WordsLocation>();
            for (int i = 0; i < count; i++)
            {
                FileTools.WordsLocation location = new FileTools.WordsLocation();
                location.WordText = args.value(string.Format("{0}-{1}", "words", i), null);
                location.Left = int.Parse(args.value(string.Format("{0}-{1}", "left", i), null));
                location.Top = int.Parse(args.value(string.Format("{0}-{1}", "top", i), null));
                location.Width = int.Parse(args.value(string.Format("{0}-{1}", "width", i), null));
                location.Height = int.Parse(args.value(string.Format("{0}-{1}", "height", i), null));
                wordsLocations.Add(location);
            }
            
            FileTools.WriteWords.write(wordsLocations, outPath, pageWidth, flag);
        }

        private static void ImagesMergeToPDF(string files, string outputFile)
        {
            List<string> item = new List<string>(files.Split(new char[] { '|' }));
            ToPdf.ImageToPdf(outputFile, item);
            AsposeLog.success();
        }

        private static void MergeToDoc(CommandArgs args)
        {
            string outPath = args.value("output", null);
            string input = args.check("input");
          
            FileTools.WriteWords.merge(input.Split(new char[] { '|' }), outPath);
        }

        private static void MergeToPdf(string fileList, string outputFile)
        {
            string[] strArray = fileList.Split(new char[] { '*' }, StringSplitOptions.RemoveEmptyEntries);
            if (strArray.Length == 0)
            {
                throw new Exception("没有需要转换的文件！");
            }
            List<string> list = new List<string>();
            for (int i = 0; i < strArray.Length; i++)
            {
                list.Add(strArray[i]);
            }
            CToolPdf.Merge(outputFile, list);
        }

        private static void GetFileCount(string inputFile, string filePwd)
        {
            //是pdf 并且 有PDF口令，那就直接返回
            if (inputFile.EndsWith(".pdf",StringComparison.OrdinalIgnoreCase))
            {
                if (CToolPdf.IsPDFPasswordProtected(inputFile) > 0)
                {
                    AsposeLog.protect();
                    return;
                }
            }

            int pageCnt = CToolPage.GetPageCount(inputFile,filePwd,true);

            AsposeLog.count(pageCnt);
            
        }
        private static void License()
        {
            try
            {
                string license = FileTools.CIniFile.ReadLicense();
                Stream stream = new MemoryStream(Convert.FromBase64String(license));
                new Aspose.Pdf.License().SetLicense(stream);
                stream.Position = 0L;
                new Aspose.Words.License().SetLicense(stream);
                stream.Position = 0L;
                new Aspose.Cells.License().SetLicense(stream);
                stream.Position = 0L;
                new Aspose.Slides.License().SetLicense(stream);
            }
            catch (Exception exception)
            {
               throw new Exception(string.Format("加载证书失败：{0}",exception.Message));
            }

        }

        #region 枚举值
        private enum AposeDoc
        {
            emUnkown,
            //写入到word
            emSaveToDoc,

            //将多个word文档合并成一个word文档
            emMergeToDoc
        }

        private enum AposeFile
        {
            emUnkown,
            emWordToPDF,
            emExcelToPDF,
            emPPtToPDF,
            emImageToPDF,
            emImagesToPDF
        }

        private enum AposeOpera
        {
            emUnkown,
            emMergePDF,
            emCompressPDF,
            emSplitPDF,
            emDecryptPDF,
            emPickPDF
        }

        private enum AposePDF
        {
            emUnkown,
            emPdfToWord,
            emPdfToExcel,
            emPdfToPPt,
            emPdfToImage,
            emPdfToHtml,
            emPdfToText
        }

        private enum Type
        {
            emUnkown,
            emPdfToFile,
            emFileToPdf,
            emPdfOperation,
            emWriteToWord,
            emGetFileInfo,
            emFileToWord
        }
        #endregion
    }
}
