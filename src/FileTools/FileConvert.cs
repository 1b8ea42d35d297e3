/*
 * Exposes the conversion operations to COM callers as one class whose methods forward to
 * CToolPage, CToolPdf and ToPdf and return their Int32 results unchanged. setLicense registers one
 * license with the PDF, Words, Cells and Slides libraries, so it belongs before any conversion.
 * Several PDF methods reset the public totalPage and curPage fields before forwarding, and the
 * decode and compress methods set them to mark a one-step job as done. The Ex variants accept a
 * '*'-separated string in place of a List and split it themselves.
 */
using System;  
using System.Collections.Generic;
using System.IO;  
using FileConvert;
namespace FileTools
{
    [System.Runtime.InteropServices.ComVisible(true)]
    public class FileConvert
    {
        /// <summary>
        /// Progress counters readable by callers; only some PDF methods below write them, and
        /// methods such as FileToPdf, PdfEncrypt and the merges leave them unchanged.
        /// </summary>
        public Int32 totalPage = 0;
        public Int32 curPage = 0; 
        public FileConvert()
        { 
        }
        /// <summary>
        /// 设置证书
        /// </summary>
        /// <returns></returns>
        public static bool setLicense(string license)
        {

            bool _setLicense = true;
            try
            {
                // The license arrives as Base64 text; an invalid string throws FormatException
                // here, which the catch turns into a printed message and a false result.
                byte[] b = System.Convert.FromBase64String(license);
                System.IO.Stream fileStream = new MemoryStream(b);
                new Aspose.Pdf.License().SetLicense(fileStream);
                // Each SetLicense reads from the stream's current position, so it is rewound to 0
                // before the same bytes go to the next library.
                fileStream.Position = 0;
                new Aspose.Words.License().SetLicense(fileStream);
                fileStream.Position = 0;
                new Aspose.Cells.License().SetLicense(fileStream);
                fileStream.Position = 0;
                new Aspose.Slides.License().SetLicense(fileStream);

            }
            catch (Exception ex)
            {
                // Libraries whose SetLicense already ran before the failure are not undone here;
                // false only says that some step threw.
                _setLicense = false;
                Console.WriteLine(string.Format("加载证书失败：{0}{1}", ex.Message, ex.StackTrace));
            }
            return _setLicense;
        }
        public static void License()
        {
            try
            {
            }
            catch (Exception e)
            { 
                Console.WriteLine(string.Format("加载证书失败：{0}{1}", e.Message, e.StackTrace)); 
            }
        }
        /// <summary>
        /// 获取文件的页数
        /// </summary>
        /// <param name="fileName"></param>
        /// <returns></returns>
        public Int32 GetPageCount(string fileName,string filePwd)
        { 
            // Same call as the static GetFilePages below, reachable through an instance.
            return CToolPage.GetPageCount(fileName, filePwd, true);
        }

        public static int GetFilePages(string fileName, string filePwd)
        {
            return CToolPage.GetPageCount(fileName, filePwd, true);
        }
        /// <summary>
        /// 获取Pdf文件是否具有密码
        /// </summary>
        /// <param name="fileName"></param>
        /// <returns></returns>
        public Int32 IsPDFPasswordProtected(string fileName)
        {
            return CToolPdf.IsPDFPasswordProtected(fileName);
        }
        /// <summary>
        /// 验证Pdf文件密码
        /// </summary>
        /// <param name="fileName"></param>
        /// <param name="filePwd"></param>
        /// <returns></returns>
        public Int32 CheckPdfPwd(string fileName,string filePwd)
        {
            return CToolPdf.CheckPdfPwd(fileName,filePwd);
        }
        /// <summary>
        /// Pdf文件转化成文本
        /// </summary>
        /// <param name="inputFile"></param>
        /// <param name="pageRange"></param>
        /// <param name="filePwd"></param>
        /// <param name="outputFile"></param>
        /// <returns></returns>
        public Int32 PdfToText(string inputFile, string pageRange, string filePwd, string outputFile)
        {
            totalPage = 0;
            curPage = 0;
            return CToolPdf.PdfToTxt(inputFile, pageRange, filePwd, outputFile);
        }
        /// <summary>
        /// Pdf文件转化成Html文件
        /// </summary>
        /// <param name="inputFile"></param>
        /// <param name="pageRange"></param>
        /// <param name="filePwd"></param>
        /// <param name="outputFile"></param>
        /// <returns></returns>
        public Int32 PdfToHtml(string inputFile, string pageRange, string filePwd, string outputFile)
        {
            totalPage = 0;
            curPage = 0;
            // The argument order changes here: CToolPdf.PdfToHtml takes the output file second,
            // before pageRange and filePwd.
            return CToolPdf.PdfToHtml(inputFile, outputFile, pageRange, filePwd);
        }
        /// <summary>
        /// Pdf文件提取图片
        /// </summary>
        /// <param name="inputFile"></param>
        /// <param name="pageRange"></param>
        /// <param name="filePwd"></param>
        /// <param name="outPath"></param>
        /// <param name="fileExt"></param>
        /// <returns></returns>
        public Int32 PdfPickImage(string inputFile, string pageRange, string filePwd, string outPath, string fileExt)
        {
            totalPage = 0;
            curPage = 0;
            // Pdf_getimg takes outPath second and fileExt before filePwd, unlike this method's own
            // parameter order.
            return CToolPdf.Pdf_getimg(inputFile, outPath, pageRange, fileExt, filePwd);
        }
        /// <summary>
        /// 将文件转换为Pdf文件，支持Word(doc,docx)、Excel(xls,xlsx)、Ppt(ppt)
        /// </summary>
        /// <param name="inputFile"></param>
        /// <param name="outputFile"></param>
        /// <param name="pageRange"></param>
        /// <returns></returns>
        public Int32 FileToPdf(string inputFile, string outputFile, string pageRange)
        {
            // The result is read from intResult right after construction, so the ToPdf constructor
            // is what sets it.
            return new ToPdf(inputFile, outputFile, pageRange).intResult;
        }
        /// <summary>
        /// 文本文件转换为Pdf文件
        /// </summary>
        /// <param name="inputFile"></param>
        /// <param name="outputFile"></param>
        /// <returns></returns>
        public Int32 TextToPdf(string inputFile, string outputFile)
        {
            return ToPdf.txtToPdf(inputFile, outputFile);
        }
        public Int32 ImageToPdf(string inputFile, string outputFile)
        {
            return ToPdf.ImageAddToPdf(inputFile, outputFile);
        }
        public Int32 ImageListToPdf(List<string> imageList, string outputFile)
        { 
            // ToPdf.ImageToPdf takes the output file first and then the image list, the reverse of
            // this method's order.
            return ToPdf.ImageToPdf(outputFile, imageList);
        } 
        public Int32 ImageListToPdfEx(string imageList, string outputFile)
        {
            // Each '*'-separated entry becomes one path in order: "a.jpg*b.png" gives two paths,
            // "a.jpg**b.png" keeps an empty entry between them, and an empty string gives a single
            // empty path.
            string[] arr = imageList.Split('*');
            if(arr.Length > 0)
            {
                List<string> list = new List<string>();
                foreach (string f in arr)
                {
                    list.Add(f);
                }
                return ToPdf.ImageToPdf(outputFile, list);
            }
            return 0;
        }
        /// <summary>
        /// 分割Pdf文件
        /// </summary>
        /// <param name="inputFile"></param>
        /// <param name="outputFile"></param>
        /// <param name="pageRange"></param>
        /// <param name="filePwd"></param>
        /// <returns></returns>
        public Int32 PdfSplit(string inputFile, string outputFile, string pageRange, string filePwd)
        {
            totalPage = 0;
            curPage = 0;
            return CToolPdf.Split(inputFile, outputFile, pageRange, filePwd);
        }
        /// <summary>
        /// 将具有密码的Pdf解密
        /// </summary>
        /// <param name="inputFile"></param>
        /// <param name="outputFile"></param>
        /// <param name="filePwd"></param>
        /// <returns></returns>
        public Int32 PdfDecode(string inputFile, string outputFile, string filePwd)
        {
            // Treats decoding as a single step: totalPage is 1, and curPage goes from 0 to 1 after
            // the call returns, whatever result it returned.
            curPage = 0;
            totalPage = 1;
            int rel = CToolPdf.Decode(inputFile, outputFile, filePwd);
            curPage++;
            return rel;
        }
        /// <summary>
        /// 将Pdf加密
        /// </summary>
        /// <param name="inputFile"></param>
        /// <param name="outputFile"></param>
        /// <param name="filePwd"></param>
        /// <returns></returns>
        public Int32 PdfEncrypt(string inputFile, string outputFile, String filePwd)
        {
            // No counters are touched, so totalPage and curPage keep the values from the last call
            // that set them.
            return CToolPdf.Encrypt(inputFile, outputFile, filePwd);
        }
        /// <summary>
        /// 合并Pdf文件
        /// </summary>
        /// <param name="inputFile"></param>
        /// <param name="pageRange"></param>
        /// <param name="filePwd"></param>
        /// <param name="outputFile"></param>
        /// <returns></returns>
        public Int32 MergePdf(string inputFile, string pageRange, string filePwd, string outputFile)
        {
            // Merges from a single inputFile string with pageRange and filePwd, whereas
            // MergePdfList hands over a ready list of paths with the output file first.
            return CToolPdf.MergeToPdf(inputFile, pageRange, filePwd, outputFile);
        }
        public Int32 MergePdfList(List<string> fileList, string outputFile)
        {  
            return CToolPdf.Merge(outputFile, fileList);
        } 
        public Int32 MergePdfListEx(string fileList, string outputFile)
        {
            // Splits the same way as ImageListToPdfEx: each '*'-separated entry, empty ones
            // included, becomes one path in order.
            string[] arr = fileList.Split('*');
            if (arr.Length > 0)
            {
                List<string> list = new List<string>();
                foreach (string f in arr)
                {
                    list.Add(f);
                }
                return CToolPdf.Merge(outputFile, list);
            } 
            return 0;
        }
        /// <summary>
        /// 压缩Pdf文件
        /// </summary>
        /// <param name="inputFile"></param>
        /// <param name="outputFile"></param>
        /// <param name="pageRange"></param>
        /// <param name="filePwd"></param>
        /// <param name="quality"></param>
        /// <returns></returns>
        public Int32 PdfCompress(string inputFile, string outputFile, string pageRange, string filePwd, int quality = 30)
        {
            // One-step progress: curPage becomes 1 only when the compression call returns 1, and
            // any other result leaves it at 0. quality defaults to 30 when omitted.
            totalPage = 1;
            curPage = 0;
            int res = CToolPdf.Pdf_compress(inputFile, outputFile, pageRange, filePwd, quality);
            if (1 == res)
                curPage = 1;
            return res;
        }

        /// <summary>
        /// Same as PdfCompress except that quality has no default and must be supplied.
        /// </summary>
        public Int32 PdfCompressEx(string inputFile, string outputFile, string pageRange, string filePwd,int quality)
        {
            totalPage = 1;
            curPage = 0;
            int res = CToolPdf.Pdf_compress(inputFile, outputFile, pageRange, filePwd,quality);
            if (1 == res)
                curPage = 1;
            return res;
        }
    }
}
