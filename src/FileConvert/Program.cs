/*
 * Command-line entry point. Main reads a numeric Type and, for most types, a numeric SubType, then
 * dispatches to the matching conversion, PDF operation, Word writer or page-count query. Every
 * branch except the file-info query loads the Aspose license through License before doing any
 * work. Results and errors are reported through AsposeLog, not through an exit code, and any
 * exception from parsing, licensing or conversion ends in Main's catch.
 */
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
                // CommandArgs holds the parsed switches; check is used where no default exists,
                // and value(key, default) where a fallback is given.
                CommandArgs commandArgs = new CommandArgs(args);
                // The integer maps to Type by declaration order, so 3 selects emPdfOperation. A
                // number outside the enum still casts without error and reaches the default
                // branch, while a non-numeric value makes int.Parse throw.
                Type type = (Type) int.Parse(commandArgs.check(CommandKey.Type));
                switch (type)
                {
                    case Type.emPdfToFile:
                        asposeToFile((AsposePDF) int.Parse(commandArgs.check(CommandKey.SubType)), commandArgs);
                        break;

                    case Type.emFileToPdf:
                          asposeToPdf((AsposeFile)int.Parse(commandArgs.check(CommandKey.SubType)), commandArgs);
                        break;

                    case Type.emPdfOperation:
                        asposePdfOperation((AsposeOpera) int.Parse(commandArgs.check(CommandKey.SubType)), commandArgs);
                        break;

                    case Type.emWriteToWord:
                        AsposeToWord((AsposeDoc) int.Parse(commandArgs.check(CommandKey.SubType)), commandArgs);
                        break;

                    case Type.emGetFileInfo:
                        // Only the input path is required here; the password defaults to null.
                        GetFileCount(commandArgs.check(CommandKey.Input),
                         commandArgs.value(CommandKey.FilePwd, null));
                        break;

                    case Type.emFileToWord:
                        // File-to-Word conversion has no sub-type handler, so it loads the license
                        // here directly.
                        License();
                        ToWord.FileToWord(commandArgs.check(CommandKey.Input), commandArgs.check(CommandKey.Output));
                        break;
                    default:
                        throw new Exception("不能识别的type类型");
                }
            }
            catch (Exception exception)
            {
                // Only the message is logged and Main returns normally, so the exit code does not
                // signal the failure.
                AsposeLog.error(exception.Message);
            }
        }

        private static void asposeToFile(AsposePDF subtype, CommandArgs args)
        {
            // Progress 2 is reported before the license load, so a client sees the task start even
            // if licensing fails.
            AsposeLog.progress(2);
            License();
            switch (subtype)
            {
                case AsposePDF.emPdfToWord:
                    // The conversion runs inside the constructor, and the object with its
                    // intResult is discarded.
                    new ToWord(args.check(CommandKey.Input), 
                        args.check(CommandKey.Output), 
                        args.value(CommandKey.PageRange, null), 
                        args.value(CommandKey.FilePwd, null));
                    return;

                case AsposePDF.emPdfToExcel:
                    new ToExcel(args.check(CommandKey.Input),
                         args.check(CommandKey.Output),
                          args.value(CommandKey.PageRange, null),
                         args.value(CommandKey.FilePwd, null));
                    return;

                case AsposePDF.emPdfToPPt:
                    new ToPpt(args.check(CommandKey.Input),
                         args.check(CommandKey.Output),
                          args.value(CommandKey.PageRange, null),
                         args.value(CommandKey.FilePwd, null));
                    return;

                case AsposePDF.emPdfToImage:
                    // The resolution is fixed at 300 DPI, and the format defaults to png.
                    new ToImage(args.check(CommandKey.Input), //输入
                        args.check(CommandKey.Output),  //输出
                        args.value(CommandKey.FileExt, "png"), //图片格式
                        args.value(CommandKey.PageRange, null), //页码
                        args.value(CommandKey.FilePwd, null), //口令
                        300);
                    return;

                case AsposePDF.emPdfToHtml:
                    CToolPdf.PdfToHtml(args.check(CommandKey.Input), 
                        args.check(CommandKey.Output),
                        args.value(CommandKey.PageRange, null),
                        args.value(CommandKey.FilePwd, null));
                    return;

                case AsposePDF.emPdfToText:
                    // PdfToTxt takes the output path last, after the range and password.
                    CToolPdf.PdfToTxt(args.check(CommandKey.Input),
                        args.value(CommandKey.PageRange, null),
                         args.value(CommandKey.FilePwd, null),
                         args.check(CommandKey.Output));
                    return;

                default:
                    throw new Exception("不能识别的subType类型");
            }
        }

        private static void asposeToPdf(AsposeFile subtype, CommandArgs args)
        {
            AsposeLog.progress(2);
            License();
            switch (subtype)
            {
                case AsposeFile.emWordToPDF:
                    // Word, Excel and PowerPoint sources all go through the same ToPdf
                    // constructor.
                    new ToPdf(args.check(CommandKey.Input),
                         args.check(CommandKey.Output),
                          args.value(CommandKey.PageRange, null));
                    return;

                case AsposeFile.emExcelToPDF:
                    new ToPdf(args.check(CommandKey.Input), 
                        args.check(CommandKey.Output), 
                        args.value(CommandKey.PageRange, null));
                    return;

                case AsposeFile.emPPtToPDF:
                    new ToPdf(args.check(CommandKey.Input),
                         args.check(CommandKey.Output), 
                         args.value(CommandKey.PageRange, null));
                    return;

                case AsposeFile.emImageToPDF:
                    ToPdf.ImageAddToPdf(
                        args.check(CommandKey.Input), args.check(CommandKey.Output));
                    return;

                case AsposeFile.emImagesToPDF:
                    // The input is a '|'-separated list of image paths combined into one PDF.
                    ImagesMergeToPDF(args.check(CommandKey.Input), 
                        args.check(CommandKey.Output));
                    return;
                default:
                    throw new Exception("不能识别的subType类型");
            }
        }

        private static void asposePdfOperation(AsposeOpera subtype, CommandArgs args)
        {
            AsposeLog.progress(2);
            License();
            switch (subtype)
            {
                case AsposeOpera.emMergePDF:
                    // The input here uses '*' between files, and each piece may carry its own
                    // password and range after '|'.
                    MergeToPdf(args.check(CommandKey.Input), args.check(CommandKey.Output));
                    return;

                case AsposeOpera.emCompressPDF:
                    // Quality defaults to 30 when absent; a non-numeric value makes int.Parse
                    // throw.
                    CToolPdf.Pdf_compress(args.check(CommandKey.Input),
                        args.check(CommandKey.Output),
                         args.value(CommandKey.PageRange, null),
                         args.value(CommandKey.FilePwd, null),
                         int.Parse(args.value(CommandKey.Quality,"30")));
                    return;

                case AsposeOpera.emSplitPDF:
                    CToolPdf.Split(args.check(CommandKey.Input),
                        args.check(CommandKey.Output),
                        args.value(CommandKey.PageRange, null),
                        args.value(CommandKey.FilePwd, null));
                    return;

                case AsposeOpera.emDecryptPDF:
                    CToolPdf.Decode(args.check(CommandKey.Input),
                       args.check(CommandKey.Output),
                        args.value(CommandKey.FilePwd, null));
                    return;

                case AsposeOpera.emPickPDF:
                    // FileExt has no default here, so without it Pdf_getimg matches no format and
                    // writes no images.
                    CToolPdf.Pdf_getimg(args.check(CommandKey.Input),
                        args.check(CommandKey.Output),
                        args.value(CommandKey.PageRange, null), 
                        args.value(CommandKey.FileExt, null),
                        args.value(CommandKey.FilePwd, null));
                    return;

                default:
                    throw new Exception("不能识别的subType类型");
            }
        }

        private static void AsposeToWord(AsposeDoc subType, CommandArgs args)
        {
            License();
            // Sub-types other than the two below fall through without any action or error.
            switch (subType)
            {
                case AsposeDoc.emSaveToDoc:
                    SaveToDoc(args);
                    break;

                case AsposeDoc.emMergeToDoc:
                    MergeToDoc(args);
                    break;
            }
        }

        private static void SaveToDoc(CommandArgs args)
        {
            string outPath = args.check(CommandKey.Output);
            int pageWidth = int.Parse(args.check(CommandKey.Width));

            // Flag and Count default to 0, and with Count 0 no word entries are read.
            int flag = int.Parse(args.value(CommandKey.Flag, "0"));
            int count = int.Parse(args.value(CommandKey.Count,"0"));
            List<FileTools.WordsLocation> wordsLocations = new List<FileTools.WordsLocation>();
            for (int i = 0; i < count; i++)
            {
                FileTools.WordsLocation location = new FileTools.WordsLocation();
                // Per-entry keys are the CommandKey name, a hyphen and the zero-based index. Left,
                // Top, Width and Height must each be present, because int.Parse throws on the null
                // default.
                location.WordText = args.value(string.Format("{0}-{1}", CommandKey.Words, i), null);
                location.Left = int.Parse(args.value(string.Format("{0}-{1}", CommandKey.Left, i), null));
                location.Top = int.Parse(args.value(string.Format("{0}-{1}", CommandKey.Top, i), null));
                location.Width = int.Parse(args.value(string.Format("{0}-{1}", CommandKey.Width, i), null));
                location.Height = int.Parse(args.value(string.Format("{0}-{1}", CommandKey.Height, i), null));
                wordsLocations.Add(location);
            }
            
            FileTools.WriteWords.write(wordsLocations, outPath, pageWidth, flag);
        }

        private static void ImagesMergeToPDF(string files, string outputFile)
        {
            // Splitting on '|' keeps empty pieces, so a trailing '|' passes an empty path on to
            // ToPdf.ImageToPdf.
            List<string> imageList = new List<string>(files.Split(new char[] { '|' }));
            ToPdf.ImageToPdf(outputFile, imageList);
            AsposeLog.success();
        }

        private static void MergeToDoc(CommandArgs args)
        {
            // Output is optional here and may be passed on as null.
            string outPath = args.value(CommandKey.Output, null);
            string input = args.check(CommandKey.Input);
          
            FileTools.WriteWords.merge(input.Split(new char[] { '|' }), outPath);
        }

        private static void MergeToPdf(string fileList, string outputFile)
        {
            // Empty pieces are dropped, so "a.pdf**b.pdf*" yields two entries; input with no
            // entries throws.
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
                // An encrypted PDF is reported as protected and not counted, even when a password
                // was supplied.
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
                // The license text is stored Base64-encoded, and decoding it gives the bytes each
                // product's License reads.
                string license = FileTools.CIniFile.ReadLicense();
                Stream stream = new MemoryStream(Convert.FromBase64String(license));
                new Aspose.Pdf.License().SetLicense(stream);
                // Each SetLicense reads the stream from its current position, so the stream is
                // rewound to 0 before the next product.
                stream.Position = 0L;
                new Aspose.Words.License().SetLicense(stream);
                stream.Position = 0L;
                new Aspose.Cells.License().SetLicense(stream);
                stream.Position = 0L;
                new Aspose.Slides.License().SetLicense(stream);
            }
            catch (Exception exception)
            {
               // The original exception is wrapped with a prefixed message, and that message is
               // what Main logs.
               throw new Exception(string.Format("加载证书失败：{0}",exception.Message));
            }

        }

        #region 枚举值
        /// <summary>
        /// Values are cast from command-line integers, so declaration order sets the numbers:
        /// emUnkown is 0, emSaveToDoc 1 and emMergeToDoc 2.
        /// </summary>
        private enum AsposeDoc
        {
            emUnkown,
            //写入到word
            emSaveToDoc,

            //将多个word文档合并成一个word文档
            emMergeToDoc
        }

        /// <summary>
        /// emUnkown is 0 and has no case, so a SubType of 0 reaches the default branch and throws.
        /// </summary>
        private enum AsposeFile
        {
            emUnkown,
            emWordToPDF,
            emExcelToPDF,
            emPPtToPDF,
            emImageToPDF,
            emImagesToPDF
        }

        /// <summary>
        /// Numbered by position, so a SubType of 2 selects emCompressPDF.
        /// </summary>
        private enum AsposeOpera
        {
            emUnkown,
            emMergePDF,
            emCompressPDF,
            emSplitPDF,
            emDecryptPDF,
            emPickPDF
        }

        /// <summary>
        /// Numbered by position from emUnkown at 0 up to emPdfToText at 6.
        /// </summary>
        private enum AsposePDF
        {
            emUnkown,
            emPdfToWord,
            emPdfToExcel,
            emPdfToPPt,
            emPdfToImage,
            emPdfToHtml,
            emPdfToText
        }

        /// <summary>
        /// The Type argument selects one of these by position, from emPdfToFile at 1 to
        /// emFileToWord at 6.
        /// </summary>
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
