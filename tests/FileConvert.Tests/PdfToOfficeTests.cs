/*
 * Converts one three-page PDF, with pages "alpha one", "beta two" and "gamma three", to Word,
 * Excel, PowerPoint and pictures. Each output is then reopened with the Open XML SDK, NPOI or
 * System.Drawing to check which pages came through and in what order. The constructor rebuilds the
 * PDF, so every test starts from the same input in its own folder.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using DocumentFormat.OpenXml.Packaging;
using NPOI.SS.UserModel;
using Xunit;

namespace FileConvert.Tests
{
    // PDF to Word, Excel, PowerPoint and pictures, as Program's switch calls them.
    public class PdfToOfficeTests
    {
        readonly string folder = TestFiles.Folder();
        readonly string pdf;

        public PdfToOfficeTests()
        {
            pdf = TestFiles.Pdf(folder + "in.pdf", null, "alpha one", "beta two", "gamma three");
        }

        [Fact]
        public void PdfToWordHoldsTheChosenPagesInOrder()
        {
            // The range "3,1" puts page 3 first, and InnerText joins the paragraphs with nothing
            // between them, hence "gamma threealpha one".
            Assert.Equal(1, new ToWord(pdf, folder + "out.docx", "3,1", null).intResult);
            using (WordprocessingDocument word = WordprocessingDocument.Open(folder + "out.docx", false))
            {
                Assert.Equal("gamma threealpha one", word.MainDocumentPart.Document.Body.InnerText);
            }
        }

        [Theory]
        [InlineData("out.xlsx", "XSSFWorkbook")]
        [InlineData("out.xls", "HSSFWorkbook")]
        public void PdfToExcelMakesASheetAPage(string name, string type)
        {
            // The output extension picks the workbook type, XSSF for .xlsx and HSSF for .xls. Each
            // page becomes a sheet named by its page number, and each word becomes a cell of the
            // first row, so "three" is the second cell of sheet "3".
            Assert.Equal(1, new ToExcel(pdf, folder + name, "2-3", null).intResult);
            using (IWorkbook book = WorkbookFactory.Create(folder + name))
            {
                Assert.Equal(type, book.GetType().Name);
                Assert.Equal(new[] { "2", "3" }, Enumerable.Range(0, book.NumberOfSheets).Select(book.GetSheetName));
                Assert.Equal("beta", book.GetSheet("2").GetRow(0).GetCell(0).StringCellValue);
                Assert.Equal("three", book.GetSheet("3").GetRow(0).GetCell(1).StringCellValue);
            }
        }

        [Fact]
        public void PdfToPowerPointMakesASlideAPage()
        {
            Assert.Equal(1, new ToPpt(pdf, folder + "out.pptx", "1,3", null).intResult);
            using (PresentationDocument deck = PresentationDocument.Open(folder + "out.pptx", false))
            {
                PresentationPart part = deck.PresentationPart;
                // Slides are read in SlideIdList order, which is the order of the deck.
                string[] slides = part.Presentation.SlideIdList.Elements<DocumentFormat.OpenXml.Presentation.SlideId>()
                    .Select(id => ((SlidePart)part.GetPartById(id.RelationshipId)).Slide.InnerText).ToArray();
                Assert.Equal(new[] { "alpha one", "gamma three" }, slides);
            }
        }

        [Theory]
        [InlineData("png", "Png")]
        [InlineData("jpg", "Jpeg")]
        [InlineData("bmp", "Bmp")]
        [InlineData("gif", "Gif")]
        [InlineData("emf", "Png")] // under Mono, System.Drawing has no EMF encoder: an .emf holds PNG data
        public void PdfToImageSavesTheChosenPagesInTheirFormat(string ext, string format)
        {
            // Each call appends a page the size of its picture, so page 2 is 36 by 72 points.
            ToPdf.ImageAddToPdf(TestFiles.Picture(folder + "a.png", 72, 36, ImageFormat.Png), folder + "pictures.pdf");
            ToPdf.ImageAddToPdf(TestFiles.Picture(folder + "b.png", 36, 72, ImageFormat.Png), folder + "pictures.pdf");
            // At 300 dpi, page 2 of 36 by 72 points becomes 36/72×300 = 150 by 72/72×300 = 300
            // pixels. Page 1 is outside the range and must not be written.
            Assert.Equal(1, new ToImage(folder + "pictures.pdf", folder + "pictures", ext, "2", null, 300).intResult);
            Assert.False(File.Exists(Path.Combine(folder + "pictures", "1." + ext)));
            using (Image picture = Image.FromFile(Path.Combine(folder + "pictures", "2." + ext)))
            {
                Assert.Equal(format, new ImageFormatConverter().ConvertToString(picture.RawFormat));
                Assert.Equal(new Size(150, 300), picture.Size);
            }
        }

        [Fact]
        public void PdfToImageOfAnUnknownTypeGivesNothing()
        {
            // An unknown extension gives 0 instead of throwing.
            Assert.Equal(0, new ToImage(pdf, folder + "pictures", "xyz", null, null, 300).intResult);
        }

        [Fact]
        public void AMissingPdfIsReported()
        {
            string missing = folder + "missing.pdf";
            // A missing source makes each constructor throw, and for ToWord the message must
            // contain a fixed not-found text.
            Assert.Contains("源文件不存在", Assert.ThrowsAny<Exception>(() => new ToWord(missing, folder + "out.docx", null, null)).Message);
            Assert.ThrowsAny<Exception>(() => new ToExcel(missing, folder + "out.xlsx", null, null));
            Assert.ThrowsAny<Exception>(() => new ToPpt(missing, folder + "out.pptx", null, null));
            Assert.ThrowsAny<Exception>(() => new ToImage(missing, folder + "pictures", "png", null, null, 300));
        }
    }
}
