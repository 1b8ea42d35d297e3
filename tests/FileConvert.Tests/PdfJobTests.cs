/*
 * Runs the PDF jobs of CToolPdf, ToPdf and the FileTools.FileConvert library on PDFs and pictures
 * that TestFiles makes in a fresh folder. Each test checks the return code, 1 for success and 0
 * for failure, and then the output's page texts, sizes or pictures. Most tests start from
 * ThreePages, a PDF whose pages read "alpha", "beta" and "gamma", optionally locked with a
 * password. Page ranges take the forms "3,1" for a listed order, "2-3" for a span and
 * "2-2147483647" for everything from page 2 on.
 */
using System;
using System.Collections.Generic;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using Xunit;

namespace FileConvert.Tests
{
    // The PDF jobs, called as Program's switch and FileTools.FileConvert call them.
    public class PdfJobTests
    {
        /// <summary>
        /// xUnit builds the class anew for each test, so each test gets its own folder.
        /// </summary>
        readonly string folder = TestFiles.Folder();
        readonly FileTools.FileConvert library = new FileTools.FileConvert();

        string ThreePages(string password = null)
        {
            return TestFiles.Pdf(folder + "in.pdf", password, "alpha", "beta", "gamma");
        }

        [Fact]
        public void PdfToTextKeepsTheChosenPages()
        {
            // The output follows the range's order, gamma then alpha, and blank lines are dropped
            // before comparing.
            Assert.Equal(1, CToolPdf.PdfToTxt(ThreePages(), "3,1", null, folder + "out.txt"));
            Assert.Equal(new[] { "gamma", "alpha" }, File.ReadAllLines(folder + "out.txt").Where(line => line.Length > 0));
        }

        [Fact]
        public void PdfToHtmlHoldsThePagesText()
        {
            // With the range "2-3", the HTML must hold beta and gamma but not alpha.
            Assert.Equal(1, CToolPdf.PdfToHtml(ThreePages(), folder + "out.html", "2-3", null));
            string html = File.ReadAllText(folder + "out.html");
            Assert.Contains("beta", html);
            Assert.Contains("gamma", html);
            Assert.DoesNotContain("alpha", html);
        }

        [Fact]
        public void TextToPdfKeepsTheLinesInOrder()
        {
            File.WriteAllLines(folder + "in.txt", new[] { "First line", "中文一行" });
            // A round trip through PDF and back to text checks that the Chinese line survives and
            // that the line order holds.
            Assert.Equal(1, library.TextToPdf(folder + "in.txt", folder + "out.pdf"));
            Assert.Equal(1, CToolPdf.PdfToTxt(folder + "out.pdf", null, null, folder + "out.txt"));
            Assert.Equal(new[] { "First line", "中文一行" }, File.ReadAllLines(folder + "out.txt").Where(line => line.Length > 0));
        }

        [Fact]
        public void ImageToPdfMakesAPageOfThePicturesSizeAndAppends()
        {
            string picture = TestFiles.Picture(folder + "a.png", 200, 100, ImageFormat.Png);
            // The second call appends to the PDF that the first call made, giving two pages. The
            // first page is 200 by 100 points for a 200 by 100 pixel picture, one point per pixel.
            Assert.Equal(1, ToPdf.ImageAddToPdf(picture, folder + "out.pdf"));
            Assert.Equal(1, ToPdf.ImageAddToPdf(picture, folder + "out.pdf"));
            using (var pdf = UglyToad.PdfPig.PdfDocument.Open(folder + "out.pdf"))
            {
                Assert.Equal(2, pdf.NumberOfPages);
                Assert.Equal(200, pdf.GetPage(1).Width, 1);
                Assert.Equal(100, pdf.GetPage(1).Height, 1);
                Assert.Single(pdf.GetPage(2).GetImages());
            }
        }

        [Fact]
        public void ImagesToOnePdfMakesAPageAPicture()
        {
            // The picture paths are joined with "*", and the page heights, 60 and 80, follow the
            // pictures in list order.
            string list = TestFiles.Picture(folder + "a.png", 50, 60, ImageFormat.Png) + "*" + TestFiles.Picture(folder + "b.jpg", 70, 80, ImageFormat.Jpeg);
            Assert.Equal(1, library.ImageListToPdfEx(list, folder + "out.pdf"));
            using (var pdf = UglyToad.PdfPig.PdfDocument.Open(folder + "out.pdf"))
            {
                Assert.Equal(new double[] { 60, 80 }, pdf.GetPages().Select(page => page.Height));
            }
        }

        [Fact]
        public void MergeTakesEachFilesPasswordAndPages()
        {
            string first = TestFiles.Pdf(folder + "a.pdf", null, "a1", "a2");
            string second = TestFiles.Pdf(folder + "b.pdf", "pw", "b1", "b2", "b3");
            // Each entry is a plain path or path|password|range. The second file opens with "pw"
            // and keeps page 2 onward, so the result is both pages of a.pdf followed by b2 and b3.
            Assert.Equal(1, CToolPdf.Merge(folder + "out.pdf", new List<string> { first, second + "|pw|2-2147483647" }));
            Assert.Equal(new[] { "a1", "a2", "b2", "b3" }, TestFiles.Pages(folder + "out.pdf"));
        }

        [Fact]
        public void MergePdfAppendsPagesToAnExistingPdf()
        {
            // out.pdf already exists with one page, so the merge must append to it rather than
            // overwrite it.
            TestFiles.Pdf(folder + "out.pdf", null, "first");
            Assert.Equal(1, library.MergePdf(ThreePages(), "2", "", folder + "out.pdf"));
            Assert.Equal(new[] { "first", "beta" }, TestFiles.Pages(folder + "out.pdf"));
        }

        [Fact]
        public void CompressKeepsTheChosenPagesAndReencodesThePictures()
        {
            // Compressing with a range keeps only page 2, as a split would.
            Assert.Equal(1, CToolPdf.Pdf_compress(ThreePages(), folder + "out.pdf", "2", null, 30));
            Assert.Equal(new[] { "beta" }, TestFiles.Pages(folder + "out.pdf"));
            ToPdf.ImageAddToPdf(TestFiles.Picture(folder + "a.png", 400, 300, ImageFormat.Png), folder + "pictures.pdf");
            ToPdf.ImageAddToPdf(TestFiles.Picture(folder + "b.png", 300, 200, ImageFormat.Png), folder + "pictures.pdf");
            // The pictures are random colours, so file size tracks the quality: quality 10 must
            // give a smaller file than quality 90 and than the input.
            Assert.Equal(1, CToolPdf.Pdf_compress(folder + "pictures.pdf", folder + "q90.pdf", null, null, 90));
            Assert.Equal(1, CToolPdf.Pdf_compress(folder + "pictures.pdf", folder + "q10.pdf", null, null, 10));
            Assert.True(new FileInfo(folder + "q10.pdf").Length < new FileInfo(folder + "q90.pdf").Length);
            Assert.True(new FileInfo(folder + "q10.pdf").Length < new FileInfo(folder + "pictures.pdf").Length);
            // The extracted pictures are read back as 1_1.png and 2_1.png, one per page, and they
            // must keep their pixel sizes of 400 by 300 and 300 by 200 after compression.
            Assert.Equal(1, CToolPdf.Pdf_getimg(folder + "q10.pdf", folder, null, "png", null));
            using (System.Drawing.Image first = System.Drawing.Image.FromFile(folder + "1_1.png"), second = System.Drawing.Image.FromFile(folder + "2_1.png"))
            {
                Assert.Equal(new System.Drawing.Size(400, 300), first.Size);
                Assert.Equal(new System.Drawing.Size(300, 200), second.Size);
            }
        }

        [Theory]
        [InlineData("3,1", new[] { "gamma", "alpha" })]
        [InlineData("2-2147483647", new[] { "beta", "gamma" })]
        [InlineData("2-9", new[] { "beta", "gamma" })]
        public void SplitKeepsThePagesOfTheRange(string range, string[] expected)
        {
            // A range that runs past the end, "2-9" or "2-2147483647", is expected to stop at the
            // last page, giving beta and gamma.
            Assert.Equal(1, CToolPdf.Split(ThreePages(), folder + "out.pdf", range, null));
            Assert.Equal(expected, TestFiles.Pages(folder + "out.pdf"));
        }

        [Fact]
        public void SplitOfAMissingFileFails()
        {
            // A missing file returns 0 and creates no output.
            Assert.Equal(0, CToolPdf.Split(folder + "missing.pdf", folder + "out.pdf", "1", null));
            Assert.False(File.Exists(folder + "out.pdf"));
        }

        [Fact]
        public void DecodeRemovesThePassword()
        {
            // Decode takes the open password and writes a copy that reports 0 when asked if it is
            // protected.
            Assert.Equal(1, CToolPdf.Decode(ThreePages("pw"), folder + "out.pdf", "pw"));
            Assert.Equal(0, CToolPdf.IsPDFPasswordProtected(folder + "out.pdf"));
            Assert.Equal(new[] { "alpha", "beta", "gamma" }, TestFiles.Pages(folder + "out.pdf"));
        }

        [Fact]
        public void EncryptAsksForThePassword()
        {
            // After encryption the file reports 1 for protected, and its text can only be read
            // with "pw".
            Assert.Equal(1, library.PdfEncrypt(ThreePages(), folder + "out.pdf", "pw"));
            Assert.Equal(1, library.IsPDFPasswordProtected(folder + "out.pdf"));
            Assert.Equal("alpha", TestFiles.Pages(folder + "out.pdf", "pw")[0]);
        }

        [Fact]
        public void CheckPdfPwdTellsARightPasswordFromAWrongOne()
        {
            string pdf = ThreePages("pw");
            // CheckPdfPwd returns 1 only for the right password, while a wrong password or a
            // missing file gives 0.
            Assert.Equal(1, library.CheckPdfPwd(pdf, "pw"));
            Assert.Equal(0, library.CheckPdfPwd(pdf, "wrong"));
            Assert.Equal(0, library.CheckPdfPwd(folder + "missing.pdf", "pw"));
        }

        [Theory]
        [InlineData("png", "Png")]
        [InlineData("jpg", "Jpeg")]
        [InlineData("bmp", "Bmp")]
        [InlineData("gif", "Gif")]
        [InlineData("tif", "Tiff")]
        public void PickImagesSavesEachPicture(string ext, string format)
        {
            ToPdf.ImageAddToPdf(TestFiles.Picture(folder + "a.png", 40, 30, ImageFormat.Png), folder + "in.pdf");
            // The extension picks the encoder: the saved file's RawFormat must name the matching
            // format, and the 40 by 30 size must be kept.
            Assert.Equal(1, CToolPdf.Pdf_getimg(folder + "in.pdf", folder, null, ext, null));
            using (System.Drawing.Image image = System.Drawing.Image.FromFile(folder + "1_1." + ext))
            {
                Assert.Equal(format, new System.Drawing.ImageFormatConverter().ConvertToString(image.RawFormat));
                Assert.Equal(40, image.Width);
                Assert.Equal(30, image.Height);
            }
        }
    }
}
