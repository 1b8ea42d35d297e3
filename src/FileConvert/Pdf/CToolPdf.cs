/*
 * Static PDF helpers built on Aspose.Pdf that check passwords, compress, decrypt, encrypt, merge
 * and extract pages, pull out embedded images, and convert pages to HTML or text. Most entry
 * points follow the same steps. They open the source with the given password, where null becomes
 * an empty string. They turn a page-range string into 1-based page numbers through Util.ParsePage,
 * and take every page when that yields nothing. They then copy the chosen pages into a fresh
 * Document before saving. Progress goes to AsposeLog as 10 at the start, a share of 80 per item,
 * 100 after saving, then success. Compress first optimizes the whole document and, on error, falls
 * back to a page-by-page pass whose temp files are joined through Merge.
 */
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
    /// Holds only static members, so callers use it without creating an instance.
    /// </summary>
    class CToolPdf
    {
        #region pdf处理相关
        /// <summary>
        /// 检查文件是否有密码及密码是否正确
        /// </summary>
        /// <param name="pdfFile">文件路径</param>
        /// <returns>1正确，0错误</returns>
        public static int CheckPdfPwd(string pdfFile, string filePwd)
        {
            // A missing file and a failed open both give 0, so the result alone cannot tell the
            // two cases apart.
            if (!File.Exists(pdfFile))
            {
                Console.WriteLine("源文件不存在！");
                return 0;
            }
            try
            {
                // A wrong password makes this constructor throw, and the catch turns that into 0.
                Aspose.Pdf.Document pdfDoc = new Aspose.Pdf.Document(pdfFile, string.IsNullOrEmpty(filePwd) ? "" : filePwd); //loading pdf
                // The check also needs Decrypt to succeed; if Decrypt throws, the result is 0 as
                // well.
                pdfDoc.Decrypt(); //have update permission
                pdfDoc.FreeMemory();
                pdfDoc.Dispose();
                // The result is also written to standard output, not only returned.
                Console.WriteLine("1");
                return 1;
            }
            catch (Exception ex)
            {
                Console.WriteLine(string.Format("检测密码失败：{0}{1}", ex.Message, ex.StackTrace));
            }
            return 0;
        }
        /// <summary>
        /// pdf压缩
        /// </summary>
        /// <param name="pdfFile"></param>
        /// <param name="outFile"></param>
        /// <param name="Quality"></param>
        /// <param name="filePwd"></param>
        /// <param name="waterTxt"></param>
        /// <param name="waterPageNum"></param>
        /// <returns></returns>
        /// 1是成功，0是失败，2是压缩后的文件比源文件大
        public static int Compress(string pdfFile, string outFile, int Quality, string filePwd, string waterTxt, int waterPageNum)
        {
            // CompressWhole returns 1 for a smaller file, 2 when the output was not smaller, and 0
            // on a missing source or an exception. Only 0 triggers the page-by-page attempt; a 2
            // is returned unchanged.
            int retint = CompressWhole(pdfFile, outFile, Quality, filePwd, waterTxt, waterPageNum);
            // Forces a collection so memory from the first attempt can be reclaimed before the
            // second attempt loads the file again.
            System.GC.Collect();
            if (retint == 0)
            {
                retint = CompressByPage(pdfFile, outFile, Quality, filePwd, waterTxt, waterPageNum);
            }
            return retint;
        }
        /// <summary>
        /// pdf压缩
        /// </summary>
        /// <param name="files"></param>
        /// <param name="outPath"></param>
        /// <param name="pageRange"></param>
        /// <param name="filePwd"></param>
        /// <param name="quality"></param>
        /// <returns></returns>
        /// 1是成功
        public static int Pdf_compress(string files, string outPath,string pageRange, string filePwd, int quality = 30)
        {
            try
            {
                AsposeLog.progress(10);
                // No existence check is made here; a load failure propagates to the caller as an
                // exception.
                Document pdfDoc = new Document(files, string.IsNullOrEmpty(filePwd) ? "" : filePwd); //loading pdf

                // Util.ParsePage turns the range string into 1-based page numbers. A null or empty
                // result means every page, so a 5-page file gives 1, 2, 3, 4, 5.
                List<int> p_arr = Util.ParsePage(pageRange, pdfDoc.Pages.Count, files, filePwd);
                if (p_arr == null || p_arr.Count < 1)
                {
                    p_arr = new List<int>();
                    for (int i = 1; i <= pdfDoc.Pages.Count; i++)
                    {
                        p_arr.Add(i);
                    }
                }
                AsposeLog.progress(20);
                // The selected pages are copied into a new document, so pages outside the range
                // are left out of the output entirely.
                Aspose.Pdf.Document temppdfDoc = new Aspose.Pdf.Document();
                //合并总页码
                foreach (int page in p_arr)
                {
                    temppdfDoc.Pages.Add(pdfDoc.Pages[page]);

                }
                AsposeLog.progress(40);
                // Image quality comes from the caller, and Program passes 30 when no Quality
                // argument is given. Fonts stay embedded, so text keeps its look.
                Aspose.Pdf.Optimization.OptimizationOptions op = new Aspose.Pdf.Optimization.OptimizationOptions()
                {
                    LinkDuplcateStreams = true,//数据流去重
                    RemoveUnusedObjects = true,//数据对象去重
                    RemoveUnusedStreams = true,//数据流去重
                    AllowReusePageContent = true,//优化页面操作符的使用像素。如果被使用两次，那么就使用共同的像素
                    UnembedFonts = false,//上嵌入不统一的字体
                    ImageCompressionOptions =
                    {
                        CompressImages = true,//超高
                        ImageQuality = quality//运行压缩每幅图像已指定的质量设置
                    }
                };
                AsposeLog.progress(70);
                // Optimization runs on the copy only, and the source file on disk is not written.
                temppdfDoc.OptimizeResources(op);//优化比能够降低资源池dpf的大小
                // No size comparison is made, so the output is kept whatever its size relative to
                // the source.
                temppdfDoc.Save(outPath);
                AsposeLog.progress(100);
                // The copy is released before the source, and both are released only after saving.
                temppdfDoc.FreeMemory(); //清除缓存
                temppdfDoc.Dispose(); //销毁对象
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
        /// <summary>
        /// Loads the whole PDF, optionally stamps a diagonal watermark on the first pages,
        /// optimizes and saves. The output is kept only if it is strictly smaller than the source.
        /// Returns 1 when smaller, 2 when not (the output is deleted), and 0 on a missing source or
        /// any exception.
        /// </summary>
        public static int CompressWhole(string pdfFile, string outFile, int Quality,string filePwd, string waterTxt, int waterPageNum)
        {
            if (!File.Exists(pdfFile))
            {
                Console.WriteLine("源文件不存在！");
                return 0;
            }
            int retint = 0;
            try
            {
                Aspose.Pdf.Document pdfDoc = new Aspose.Pdf.Document(pdfFile, string.IsNullOrEmpty(filePwd) ? "" : filePwd); //loading pdf

                //设置水印
                TextStamp mywatermark = null;
                // A watermark is built only when text is given and at least one page is requested;
                // otherwise no page is stamped.
                if (!string.IsNullOrEmpty(waterTxt) && waterPageNum > 0)
                {
                    // Blue Helvetica at 50 points on a transparent background with Macroman
                    // encoding. The same stamp object is added to each page.
                    TextStamp textStamp = new TextStamp(new Aspose.Pdf.Facades.FormattedText(waterTxt, Color.Blue, Color.Transparent, Aspose.Pdf.Facades.FontStyle.Helvetica, Aspose.Pdf.Facades.EncodingType.Macroman, true, 50f));
                    //设置不透明度 
                    textStamp.Opacity = 0.5;
                    // Turned 45 degrees and centered both ways on the page, at half opacity.
                    textStamp.RotateAngle = 45;
                    textStamp.HorizontalAlignment = Aspose.Pdf.HorizontalAlignment.Center;
                    textStamp.VerticalAlignment = Aspose.Pdf.VerticalAlignment.Center;
                    mywatermark = textStamp;
                }


                //===========压缩===========
                Aspose.Pdf.Optimization.OptimizationOptions op = new Aspose.Pdf.Optimization.OptimizationOptions()
                {
                    LinkDuplcateStreams = true,//数据流去重
                    RemoveUnusedObjects = true,//数据对象去重
                    RemoveUnusedStreams = true,//数据流去重
                    AllowReusePageContent = true,//优化页面操作符的使用像素。如果被使用两次，那么就使用共同的像素
                    UnembedFonts = false,//上嵌入不统一的字体
                };
                // Images are recompressed at the caller's Quality; the same setting is used by
                // CompressByPage.
                op.ImageCompressionOptions.CompressImages = true;//超高
                op.ImageCompressionOptions.ImageQuality = Quality;//运行压缩每幅图像已指定的质量设置                 

                if (mywatermark != null)
                {
                    // Pages are 1-based. If waterPageNum exceeds the page count, the indexer
                    // throws for the missing pages and continue skips them. For example, a 3-page
                    // file with waterPageNum 5 stamps pages 1 to 3 and skips 4 and 5.
                    for (int j = 1; j <= waterPageNum; j++)
                    {
                        try
                        {
                            pdfDoc.Pages[j].AddStamp(mywatermark);
                        }
                        catch
                        {
                            continue;
                        }
                        System.GC.Collect();
                    }
                }
                // Collects once more after stamping so the optimizer starts with as little garbage
                // as possible.
                System.GC.Collect();
                pdfDoc.OptimizeResources(op);//优化比能够降低资源池dpf的大小
                // Saved before the size check, because the comparison is made on file lengths on
                // disk.
                pdfDoc.Save(outFile);
                pdfDoc.FreeMemory(); //清除缓存
                pdfDoc.Dispose(); //销毁对象

                FileInfo fileL = new FileInfo(pdfFile);
                // Strictly smaller wins, so an output of exactly the source size counts as not
                // compressed.
                if ((new FileInfo(outFile)).Length < fileL.Length)
                {
                    return 1;
                }
                else
                {
                    // The output that was not smaller is removed, leaving no file at outFile.
                    File.Delete(outFile);
                    Console.WriteLine("无法压缩，请改变压缩质量。");
                    return 2;
                }
            }
            catch (Exception ex)
            {
                // Errors are only printed; the 0 makes Compress fall through to CompressByPage.
                Console.WriteLine(string.Format("压缩失败1：{0}{1}", ex.Message, ex.StackTrace));
                retint = 0;
            }
            return retint;
        }
        /// <summary>
        /// Fallback compression that works one page at a time. Each page becomes its own temp PDF,
        /// which is reopened, optimized and saved, and all temp files are then joined with Merge.
        /// Returns 1, 2 or 0 with the same meaning as CompressWhole.
        /// </summary>
        public static int CompressByPage(string pdfFile, string outFile, int Quality, string filePwd, string waterTxt, int waterPageNum)
        {
            if (!File.Exists(pdfFile))
            {
                Console.WriteLine("源文件不存在！");
                return 0;
            }
            // A fresh GUID-named folder under the system temp path keeps separate runs apart. The
            // "N" format gives 32 hex digits without hyphens.
            string csSameParentDir = Path.Combine(Path.GetTempPath(), string.Format("{0:N}", Guid.NewGuid()));
            if (!Directory.Exists(csSameParentDir))
            {
                Directory.CreateDirectory(csSameParentDir);
            }
            // Records every temp file written, so the cleanup after the try can delete them
            // whether or not compression succeeded.
            List<string> tempfiles = new List<string>();
            int retint = 0;
            try
            {
                Aspose.Pdf.Document pdfDoc = new Aspose.Pdf.Document(pdfFile, string.IsNullOrEmpty(filePwd) ? "" : filePwd); //loading pdf

                Aspose.Pdf.Optimization.OptimizationOptions op = new Aspose.Pdf.Optimization.OptimizationOptions()
                {
                    LinkDuplcateStreams = true,//数据流去重
                    RemoveUnusedObjects = true,//数据对象去重
                    RemoveUnusedStreams = true,//数据流去重
                    AllowReusePageContent = true,//优化页面操作符的使用像素。如果被使用两次，那么就使用共同的像素
                    UnembedFonts = false,//上嵌入不统一的字体
                };
                op.ImageCompressionOptions.CompressImages = true;//超高
                op.ImageCompressionOptions.ImageQuality = Quality;//运行压缩每幅图像已指定的质量设置

                //设置水印
                TextStamp mywatermark = null;
                if (!string.IsNullOrEmpty(waterTxt) && waterPageNum > 0)
                {
                    TextStamp textStamp = new TextStamp(new Aspose.Pdf.Facades.FormattedText(waterTxt, Color.Blue, Color.Transparent, Aspose.Pdf.Facades.FontStyle.Helvetica, Aspose.Pdf.Facades.EncodingType.Macroman, true, 50f));
                    //设置不透明度 
                    textStamp.Opacity = 0.5;
                    textStamp.RotateAngle = 45;
                    textStamp.HorizontalAlignment = Aspose.Pdf.HorizontalAlignment.Center;
                    textStamp.VerticalAlignment = Aspose.Pdf.VerticalAlignment.Center;
                    mywatermark = textStamp;
                }

                // Every page is processed, while only pages 1 to waterPageNum are stamped.
                for (int j = 1; j <= pdfDoc.Pages.Count; j++)
                {
                    if (mywatermark != null && j <= waterPageNum)
                    {
                        // The stamp is added to the source page before it is copied out, so the
                        // copy carries it.
                        pdfDoc.Pages[j].AddStamp(mywatermark);
                    }
                    Aspose.Pdf.Document pdfDoct = new Aspose.Pdf.Document();//每页一个pdf文档
                    pdfDoct.Pages.Add(pdfDoc.Pages[j]);//添加添加到文档
                    // Files are named by page number, so page 3 becomes 3.pdf. They are listed in
                    // page order, which is the order Merge joins them.
                    string tempFile = string.Format("{0}\\{1}.pdf", csSameParentDir, j);//临时文件命名
                    pdfDoct.Save(tempFile);//保存文件
                    tempfiles.Add(tempFile);//添加到压缩列表
                    pdfDoct.FreeMemory(); //清除缓存
                    pdfDoct.Dispose(); //销毁对象

                    // The single-page file is reopened from disk and optimized on its own, then
                    // written back over the same path.
                    Aspose.Pdf.Document pdfDocP = new Aspose.Pdf.Document(tempFile);//加载生成的临时文件
                    //开始压缩
                    pdfDocP.OptimizeResources(op);//优化比能够降低资源池dpf的大小
                    pdfDocP.Save(tempFile);//保存文件到文促临时文件路径
                    pdfDocP.FreeMemory(); //清除缓存
                    pdfDocP.Dispose(); //销毁对象
                    // Collecting after each page keeps memory from growing with the page count.
                    System.GC.Collect();
                }
                System.GC.Collect();
                //开始合并
                pdfDoc.FreeMemory(); //清除缓存
                pdfDoc.Dispose(); //销毁对象
                // Merge reads each entry as path|password|range. These temp paths carry no '|', so
                // each file is taken whole with no password. Merge also reports progress and
                // success to AsposeLog, and any exception it throws is caught below and gives 0.
                if (Merge(outFile, tempfiles) == 1)
                {
                    FileInfo fileL = new FileInfo(pdfFile);
                    // Uses the same strictly-smaller rule as CompressWhole; an output that is not
                    // smaller is deleted and 2 returned.
                    if ((new FileInfo(outFile)).Length < fileL.Length)
                    {
                        retint = 1;
                    }
                    else
                    {
                        File.Delete(outFile);
                        Console.WriteLine("无法压缩，请改变压缩质量。");
                        retint = 2;
                    }
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(string.Format("压缩失败2：{0}{1}", ex.Message, ex.StackTrace));
                retint = 0;
            }
            //删除临时文件
            foreach (string tempFile in tempfiles)
            {
                // Cleanup runs after both success and failure. The files go first because
                // Directory.Delete without the recursive flag removes only an empty folder.
                File.Delete(tempFile);
            }
            //删除临时文件夹
            Directory.Delete(csSameParentDir);
            return retint;
        }

        /// <summary>
        ///pdf解密
        /// </summary>
        /// <param name="pdfFile"></param>
        /// <param name="outFile"></param>
        /// <param name="filePwd"></param>
        /// <returns> 0失败，1正确</returns>
        public static int Decode(string pdfFile, string outFile, string filePwd)
        {
            if (!File.Exists(pdfFile))
            {
                Console.WriteLine("源文件不存在！");
                return 0;
            }
            try
            {
                AsposeLog.progress(10);
                // The password opens the file; Decrypt then removes the encryption, so the saved
                // copy needs no password.
                Document pdfDoc = new Document(pdfFile, string.IsNullOrEmpty(filePwd) ? "" : filePwd);

                pdfDoc.Decrypt();
                // The output is written to a separate path, leaving the encrypted source in place.
                pdfDoc.Save(outFile);//保存文件
                AsposeLog.progress(100);
                pdfDoc.FreeMemory();
                pdfDoc.Dispose(); //销毁对象
                AsposeLog.success();
                return 1;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        ///加密pdf
        /// </summary>
        /// <param name="pdfFile"></param>
        /// <param name="outFile"></param>
        /// <param name="filePwd"></param>
        /// <returns> 0失败，1成功</returns>
        public static int Encrypt(string pdfFile, string outFile, string filePwd)
        {
            if (!File.Exists(pdfFile))
            {
                Console.WriteLine("源文件不存在！");
                return 0;
            }
            try
            {
                // The same password opens the source and, below, becomes both the user and the
                // owner password of the output.
                Document pdfDoc = new Document(pdfFile, string.IsNullOrEmpty(filePwd) ? "" : filePwd);

                // ForbidAll grants no document privileges in the encrypted output.
                DocumentPrivilege dp = DocumentPrivilege.ForbidAll;

                // AESx128 selects 128-bit AES encryption.
                pdfDoc.Encrypt(filePwd, filePwd, dp, CryptoAlgorithm.AESx128, false);
                pdfDoc.Save(outFile);//保存文件
                pdfDoc.FreeMemory(); //清除缓存
                pdfDoc.Dispose(); //销毁对象
                // Unlike Decode, this method sends no progress or success to AsposeLog.
                return 1;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// 检查文档是否加密
        /// </summary>
        /// <param name="FileName"></param>
        /// <returns></returns>
        public static int IsPDFPasswordProtected(string FileName)
        {
            try
            {
                // Built from the path alone, with no password; IsEncrypted reports whether the
                // file carries encryption.
                Aspose.Pdf.Facades.PdfFileInfo info = new PdfFileInfo(FileName);
                if (info.IsEncrypted) return 1;

                return 0;
            }
            catch (Exception ex)
            {
                // A failure to read the file is logged and returns 0, the same value as an
                // unencrypted file.
                AsposeLog.error(string.Format("判断是否有加密失败：{0}{1}", ex.Message, ex.StackTrace));
                return 0;
            }
        }


        /// <summary>
        /// 多文档合并
        /// </summary>
        /// <param name="outFile"></param>
        /// <param name="fileList">list列表，如：D:\1.PDF|1223|1-5</param>
        /// <returns></returns>
        public static int Merge(string outFile, List<string> fileList)
        {
            try
            {
                // Each fileList entry has the form path|password|range, where password and range
                // are optional. For example, "a.pdf||2-3" opens a.pdf with no password and passes
                // "2-3" to Util.ParsePage.
                AsposeLog.progress(10);
                Document pdfDocT = new Document();
                // Every opened source is kept here and disposed only after the merged document has
                // been saved.
                List<Document> sources = new List<Document>();
                int allNum = fileList.Count;
                int convNum = 0;
                foreach (var item in fileList)
                {
                    string[] strs = item.Split('|');
                    string filepath = strs[0];
                    // A missing password field becomes an empty string, which opens files that
                    // have no password.
                    string pwd = strs.Length > 1 ? strs[1] : "";
                    Document pdfDoc = new Document(filepath, string.IsNullOrEmpty(pwd) ? "" : pwd);
                    sources.Add(pdfDoc);
                    // A missing range field becomes an empty string. If parsing yields null or no
                    // pages, every page of that file is taken.
                    List<int> p_arr = Util.ParsePage(strs.Length > 2 ? strs[2] : "", pdfDoc.Pages.Count, filepath, pwd);
                    if (p_arr == null || p_arr.Count < 1)
                    {
                        p_arr = new List<int>();
                        for (int i = 1; i <= pdfDoc.Pages.Count; i++)
                        {
                            p_arr.Add(i);
                        }
                    }
                    //合并总页码
                    foreach (int page in p_arr)
                    {
                        // Pages are appended in list order, so the file order and then each
                        // range's order set the output order. A page listed twice appears twice.
                        pdfDocT.Pages.Add(pdfDoc.Pages[page]);
                    }
                    convNum++;
                    // Progress runs from 10 to 90 across the files using integer division. For
                    // example, 3 files give 36, 63 and 90.
                    AsposeLog.progress(convNum * 80 / allNum + 10);

                }
                // The merged file is written once, after all sources have been read.
                pdfDocT.Save(outFile);
                AsposeLog.progress(100);
                pdfDocT.FreeMemory(); //清除缓存
                pdfDocT.Dispose(); //销毁对象               
                foreach (Document source in sources)
                {
                    source.Dispose();
                }
                AsposeLog.success();
                return 1;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// 将pdf加入另一个pdf中
        /// </summary>
        /// <param name="pdfFile">要加入文件</param>
        /// <param name="pageRange">页码</param>
        /// <param name="pwd">密码</param>
        /// <param name="outFile">目标文件</param>
        /// <returns></returns>
        public static int MergeToPdf(string pdfFile, string pageRange, string pwd, string outFile)
        {
            // Checked before anything is opened: an existing output gets the pages appended,
            // otherwise a new file is created.
            bool exiFile = false;
            if (System.IO.File.Exists(outFile))
            {
                exiFile = true;
            }
            try
            {
                //二个文档对象
                Document pdfDoc = new Document(pdfFile, pwd);
                // The parsed list is used as returned, with no fallback to every page as in the
                // other methods.
                List<int> p_arr = Util.ParsePage(pageRange, pdfDoc.Pages.Count, pdfFile, pwd);
                if (exiFile)
                {
                    // The existing target is loaded, the selected pages are added after its last
                    // page, and the result is saved over the same path.
                    Document pdfDocT = new Document(outFile);
                    //合并总页码
                    foreach (int page in p_arr)
                    {
                        pdfDocT.Pages.Add(pdfDoc.Pages[page]);
                    }
                    pdfDocT.Save(outFile);
                    pdfDocT.FreeMemory(); //清除缓存
                    pdfDocT.Dispose(); //销毁对象
                }
                else
                {
                    Document pdfDocT = new Document(); //二个文档对象
                    //合并总页码
                    foreach (int page in p_arr)
                    {
                        pdfDocT.Pages.Add(pdfDoc.Pages[page]);
                    }
                    pdfDocT.Save(outFile);
                    pdfDocT.FreeMemory(); //清除缓存
                    pdfDocT.Dispose(); //销毁对象
                }
                // No progress or success is sent to AsposeLog here.
                return 1;
            }
            catch (Exception ex)
            {
                throw ex;
            }

        }

        /// <summary>
        /// 将pdf中的图片提取出来
        /// </summary>
        /// <param name="pdfFile">源文件</param>
        /// <param name="outPath">图片存储路径</param>
        /// <param name="fileExt">图片存储格式（wmf gif png tif jpg bmp emf）</param>
        /// <returns></returns>
        public static int Pdf_getimg(string pdfFile, string outPath, string pageRange, string fileExt, string filePwd)
        {
            AsposeLog.progress(10);
            Document pdfDoc = new Document(pdfFile, string.IsNullOrEmpty(filePwd) ? "" : filePwd);
            List<int> p_arr = Util.ParsePage(pageRange, pdfDoc.Pages.Count, pdfFile, filePwd);
            if (p_arr == null || p_arr.Count < 1)
            {
                p_arr = new List<int>();
                for (int i = 1; i <= pdfDoc.Pages.Count; i++)
                {
                    p_arr.Add(i);
                }
            }
            try
            {
                int allNum = p_arr.Count;
                int convNum = 0;
                foreach (int curPage in p_arr)
                {
                    // Only images registered in the page's resources are found. Pages without
                    // images still count toward progress.
                    if (pdfDoc.Pages[curPage].Resources.Images != null && pdfDoc.Pages[curPage].Resources.Images.Count > 0)
                    {
                        XImageCollection imagelist = pdfDoc.Pages[curPage].Resources.Images;
                        // XImageCollection is 1-based, so i runs from 1 to Count.
                        for (int i = 1; i <= imagelist.Count; i++)
                        {
                            // An exception for any single image is swallowed by the empty catch,
                            // and the loop moves on to the next image.
                            try
                            {
                                MemoryStream stream1 = new MemoryStream();
                                // Each image is first written as JPEG into memory, then reloaded
                                // with System.Drawing so it can be re-encoded in the requested
                                // format.
                                imagelist[i].Save(stream1, ImageFormat.Jpeg);
                                stream1.Position = 0;
                                Image img = Image.FromStream(stream1);
                                // outPath is used as a plain prefix, so it needs a trailing
                                // separator to name a folder. Page 2's third image becomes outPath
                                // + "2_3" plus the extension.
                                string curimgpath = string.Format("{0}{1}_{2}", outPath, curPage, i);
                                // Matching is exact and case-sensitive against seven lowercase
                                // names. Any other value writes no file for the image.
                                if (fileExt == "wmf")
                                {
                                    img.Save(curimgpath + ".wmf", ImageFormat.Wmf);
                                }
                                else if (fileExt == "gif")
                                {
                                    img.Save(curimgpath + ".gif", ImageFormat.Gif);
                                }
                                else if (fileExt == "png")
                                {
                                    img.Save(curimgpath + ".png", ImageFormat.Png);
                                }
                                else if (fileExt == "tif")
                                {
                                    img.Save(curimgpath + ".tif", ImageFormat.Tiff);
                                }
                                else if (fileExt == "jpg")
                                {
                                    img.Save(curimgpath + ".jpg", ImageFormat.Jpeg);
                                }
                                else if (fileExt == "bmp")
                                {
                                    img.Save(curimgpath + ".bmp", ImageFormat.Bmp);
                                }
                                else if (fileExt == "emf")
                                {
                                    img.Save(curimgpath + ".emf", ImageFormat.Emf);
                                }
                                img.Dispose();
                                stream1.Dispose();
                            }
                            catch { }
                        }
                    }
                    convNum++;
                    // Same 10-to-90 scale as Merge, counted per selected page.
                    AsposeLog.progress(convNum * 80 / allNum + 10);
                }
                // Reports 1 once all pages are visited, however many images were actually written.
                AsposeLog.progress(100);
                AsposeLog.success();
                return 1; //转换成功
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// PDF转HTML
        /// </summary>
        /// <param name="pdfFile"></param>
        /// <param name="outFile"></param>
        /// <returns>1是成功，0是失败</returns>
        public static int PdfToHtml(string pdfFile, string outFile, string pageRange, string filePwd)
        {
            try
            {
                AsposeLog.progress(10);
                Document pdfDoc = new Document(pdfFile, string.IsNullOrEmpty(filePwd) ? "" : filePwd);
                List<int> p_arr = Util.ParsePage(pageRange, pdfDoc.Pages.Count, pdfFile, filePwd);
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
                // The selected pages are gathered into a new document, and only that document is
                // converted, so unselected pages never reach the HTML.
                Document pdfDocH = new Document();
                foreach (int curPage in p_arr)
                {
                    Aspose.Pdf.Page page = pdfDoc.Pages[curPage];//当前一页
                    pdfDocH.Pages.Add(page);
                    // The source page's memory is released right after it has been added to the
                    // new document.
                    page.FreeMemory(); //清除缓存
                    page.Dispose(); //销毁对象
                    convNum++;
                    AsposeLog.progress(convNum * 80 / allNum + 10);

                }
                // Aspose.Pdf.SaveFormat is spelled out because SaveFormat in this file is an alias
                // for the Aspose.Cells enum.
                pdfDocH.Save(outFile, Aspose.Pdf.SaveFormat.Html);
                AsposeLog.progress(100);
                pdfDocH.Dispose(); //销毁对象
                AsposeLog.success();
                return 1; //转换成功
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// Extracts text from the selected pages into a plain text file, using one TextAbsorber per
        /// page and ending each page's text with a line break. Its argument order differs from the
        /// other methods: range and password come before the output path.
        /// </summary>
        public static int PdfToTxt(string pdfFile, string pageRange, string pwd, string outFile)
        {
            try
            {
                AsposeLog.progress(10);
                Document pdfDoc = new Document(pdfFile, string.IsNullOrEmpty(pwd) ? "" : pwd);
                // A StreamWriter opened on a path creates or overwrites the file and writes UTF-8.
                StreamWriter sw = new StreamWriter(outFile);
                List<int> p_arr = Util.ParsePage(pageRange, pdfDoc.Pages.Count, pdfFile, pwd);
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
                foreach (int page in p_arr)
                {
                    // A fresh absorber for each page keeps each page's text in its own WriteLine.
                    TextAbsorber absorber = new TextAbsorber();
                    pdfDoc.Pages[page].Accept(absorber);
                    string extractedText = absorber.Text;
                    sw.WriteLine(extractedText);
                    convNum++;
                    AsposeLog.progress(convNum * 80 / allNum + 10);
                }
                // The writer is closed before progress reaches 100, so the text is flushed to disk
                // by then.
                sw.Close();
                sw.Dispose();
                AsposeLog.progress(100);
                pdfDoc.FreeMemory(); //清除缓存
                AsposeLog.success();
                return 1;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// pdf拆分
        /// </summary>
        /// <param name="pdfFile"></param>
        /// <param name="outFile"></param>
        /// <param name="pageRange">如：1-5, 6-10, 11-15,6-7</param>
        /// <returns></returns>
        public static int Split(string pdfFile, string outFile, string pageRange, string filePwd)
        {
            if (!File.Exists(pdfFile))
            {
                Console.WriteLine("源文件不存在！");
                return 0;
            }
            try
            {
                Document pdfDoc = new Document(pdfFile, string.IsNullOrEmpty(filePwd) ? "" : filePwd);
                // The loaded document is passed to the overload below, which selects and saves the
                // pages; this wrapper owns and disposes the document.
                Split(pdfDoc, outFile, pageRange, pdfFile, filePwd);

                pdfDoc.FreeMemory(); //清除缓存
                pdfDoc.Dispose(); //销毁对象
                return 1;
            }
            catch (Exception ex)
            {
                throw ex;
            }


        }
        /// <summary>
        /// Copies the selected pages, in the order Util.ParsePage returns them, into one new
        /// document saved at outFile. inFiles and filePwd are used only for that parsing call.
        /// </summary>
        public static void Split(Document pdfDoc, string outFile, string pageRange, string inFiles, string filePwd)
        {

            AsposeLog.progress(10);
            List<int> p_arr = Util.ParsePage(pageRange, pdfDoc.Pages.Count, inFiles, filePwd);
            if (p_arr == null || p_arr.Count < 1)
            {
                p_arr = new List<int>();
                for (int i = 1; i <= pdfDoc.Pages.Count; i++)
                {
                    p_arr.Add(i);
                }
            }
            // The divisor is one more than the page count, so progress stays below 90 in the loop.
            // For example, 4 pages give 26, 42, 58 and 74 before the jump to 100.
            int allNum = p_arr.Count + 1;
            int convNum = 0;
            Document pdfDocT = new Document(); //二个文档对象
            foreach (int page in p_arr)
            {

                // Pages are appended in list order, so a range listing a page twice gives two
                // copies.
                pdfDocT.Pages.Add(pdfDoc.Pages[page]);
                convNum++;
                AsposeLog.progress(convNum * 80 / allNum + 10);
            }
            pdfDocT.Save(outFile);
            AsposeLog.progress(100);
            pdfDocT.FreeMemory(); //清除缓存
            pdfDocT.Dispose(); //销毁对象
            AsposeLog.success();
        }
        #endregion
    }
}
