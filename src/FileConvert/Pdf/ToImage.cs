/*
 * Renders selected PDF pages to image files, one per page, each named by its page number inside an
 * output folder. The constructor checks that the input exists, raises low resolutions to a
 * default, and runs the conversion only for .pdf files. intResult is 1 on success and 0 for
 * non-PDF input or an unsupported image format.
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
using Document = Aspose.Pdf.Document;

namespace FileConvert
{
    class ToImage
    {
        /// <summary>
        /// Stays 0 for non-PDF input or an unsupported format, and becomes 1 after every selected
        /// page is written.
        /// </summary>
        public int intResult;
        /// <summary>
        /// 文件转换为图片
        /// </summary>
        /// <param name="SaveExt">图片格式（bmp jpg png gif emf）</param>
        /// <param name="pageRange">页码，如：3,5-6,8-10</param>
        /// <returns></returns>
        public ToImage(string files, string outPath, string SaveExt, string pageRange, string filePwd, int resolu)
        {
            if (!File.Exists(files))
            {
                throw new Exception(string.Format("源文件不存在：{0}", files));
            }
            // Values below 50 DPI are replaced by 300, so 0 or 40 become 300 while 72 stays.
            if (resolu < 50) resolu = 300;
            string ext = Path.GetExtension(files).ToLower();
            if (ext == ".pdf")
            {
                intResult = PdfToImage(files, outPath, SaveExt, pageRange, filePwd, resolu);
            }
        }

        public int PdfToImage(string files, string outPath, string SaveExt, string pageRange, string filePwd, int resolu)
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
                // A trailing separator is added so file names can be appended directly. For
                // example, "out" with page 4 gives "out" + separator + "4.png" rather than
                // "out4.png".
                if (!outPath.EndsWith(Path.DirectorySeparatorChar.ToString()))
                {
                    outPath += Path.DirectorySeparatorChar;
                }
                // A missing output folder is created, including any missing parent folders.
                if (!Directory.Exists(outPath))
                {
                    Directory.CreateDirectory(outPath);
                }

                // One Resolution in DPI is shared by every rendering device created in the loop.
                Aspose.Pdf.Devices.Resolution resolution = new Aspose.Pdf.Devices.Resolution(resolu);//设置转换图片的分辨率大小
                foreach (int cPage in p_arr)
                {
                    convNum++;
                    string tempFile = string.Format("{0}{1}", outPath, cPage);
                    string imageFile = "";
                    // The format is compared case-insensitively against bmp, jpg, png, gif and
                    // emf.
                    if (SaveExt.ToLower() == "bmp")
                    {
                        imageFile = tempFile + ".bmp";
                        new Aspose.Pdf.Devices.BmpDevice(resolution).Process(pdfDoc.Pages[cPage], imageFile);
                        AsposeLog.progress(convNum * 80 / allNum + 10);
                    }
                    else if (SaveExt.ToLower() == "jpg")
                    {
                        imageFile = tempFile + ".jpg";
                        // JPEG pages are written at quality 100.
                        new Aspose.Pdf.Devices.JpegDevice(resolution, 100).Process(pdfDoc.Pages[cPage], imageFile);
                        AsposeLog.progress(convNum * 80 / allNum + 10);
                    }
                    else if (SaveExt.ToLower() == "png")
                    {
                        imageFile = tempFile + ".png";
                        new Aspose.Pdf.Devices.PngDevice(resolution).Process(pdfDoc.Pages[cPage], imageFile);
                        AsposeLog.progress(convNum * 80 / allNum + 10);
                    }
                    else if (SaveExt.ToLower() == "gif")
                    {
                        imageFile = tempFile + ".gif";
                        new Aspose.Pdf.Devices.GifDevice(resolution).Process(pdfDoc.Pages[cPage], imageFile);
                        AsposeLog.progress(convNum * 80 / allNum + 10);
                    }
                    else if (SaveExt.ToLower() == "emf")
                    {
                        imageFile = tempFile + ".emf";
                        new Aspose.Pdf.Devices.EmfDevice(resolution).Process(pdfDoc.Pages[cPage], imageFile);
                        AsposeLog.progress(convNum * 80 / allNum + 10);
                    }
                    else
                    {
                        // SaveExt is the same for every page, so an unsupported format is met on
                        // the first page and the method returns 0 before any image is written.
                        pdfDoc.Dispose();
                        return 0;
                    }
                }
                AsposeLog.progress(100);
                pdfDoc.FreeMemory(); //清除缓存
                pdfDoc.Dispose();
                AsposeLog.success();
                return 1;//转换成功
            }


            catch (Exception ex)
            {
                throw ex;
            }
        }
    }
}
