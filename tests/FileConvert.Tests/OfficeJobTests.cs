/*
 * Runs the Word, Excel and PowerPoint conversions on inputs built in code inside a fresh temporary
 * folder, then reads the outputs back with the Open XML SDK, NPOI and PdfPig through TestFiles.
 * Docx writes paragraphs split by page breaks. Pptx makes its deck with ToPpt from a three-page
 * PDF, so the PowerPoint tests also rest on the PDF-to-PowerPoint path. Results are checked first
 * as a return code, 1 for success and 0 for failure, and then as text or page counts.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using DocumentFormat.OpenXml.Packaging;
using NPOI.SS.UserModel;
using Xunit;
using W = DocumentFormat.OpenXml.Wordprocessing;

namespace FileConvert.Tests
{
    // Word, Excel and PowerPoint jobs, as Program's switch and FileTools.FileConvert call them.
    public class OfficeJobTests
    {
        /// <summary>
        /// xUnit makes a new instance for each test, so each test gets its own empty folder and
        /// shared names like "out.pdf" never clash.
        /// </summary>
        readonly string folder = TestFiles.Folder();

        // The paragraphs are separated by page breaks.
        string Docx(string name, params string[] paragraphs)
        {
            // Every paragraph but the last gets a run holding a page break, so three texts make
            // the three pages that the page-count check expects.
            using (WordprocessingDocument word = WordprocessingDocument.Create(folder + name, DocumentFormat.OpenXml.WordprocessingDocumentType.Document))
            {
                word.AddMainDocumentPart().Document = new W.Document(new W.Body(paragraphs.Select((text, i) => new W.Paragraph(new W.Run(new W.Text(text)),
                    new W.Run(i < paragraphs.Length - 1 ? new W.Break { Type = W.BreakValues.Page } : null)))));
            }
            return folder + name;
        }

        string Pptx(string name)
        {
            // The deck gets one slide per PDF page, reading "first slide", "second slide" and
            // "third slide" in that order.
            new ToPpt(TestFiles.Pdf(folder + "slides.pdf", null, "first slide", "second slide", "third slide"), folder + name, null, null);
            return folder + name;
        }

        static string Body(string docx)
        {
            // InnerText joins the text of all paragraphs with no separator, so several paragraphs
            // compare as one run-on string.
            using (WordprocessingDocument word = WordprocessingDocument.Open(docx, false))
            {
                return word.MainDocumentPart.Document.Body.InnerText;
            }
        }

        [Fact]
        public void WordToPdfKeepsThePagesOfTheRange()
        {
            string docx = Docx("in.docx", "你好，世界", "second", "third");
            Assert.Equal(3, CToolPage.GetPageCount(docx, null));
            Assert.Equal(1, new ToPdf(docx, folder + "all.pdf", null).intResult);
            Assert.Equal(new[] { "你好，世界", "second", "third" }, TestFiles.Pages(folder + "all.pdf"));
            // A range of "2" keeps only the second page, while null keeps them all.
            Assert.Equal(1, new ToPdf(docx, folder + "two.pdf", "2").intResult);
            Assert.Equal(new[] { "second" }, TestFiles.Pages(folder + "two.pdf"));
        }

        [Fact]
        public void ExcelToPdfMakesAPageAChosenSheet()
        {
            using (IWorkbook book = new NPOI.XSSF.UserModel.XSSFWorkbook())
            {
                ISheet sheet = book.CreateSheet("a");
                // Two hundred rows must still come out as one PDF page: the test expects one page
                // per sheet, starting with "north1 north2" and ending with "north200".
                for (int i = 1; i <= 200; i++)
                {
                    sheet.CreateRow(i - 1).CreateCell(0).SetCellValue("north" + i);
                }
                // Only the second row of sheet "b" is filled, and its text and number must read
                // "south 42" on page two.
                IRow row = book.CreateSheet("b").CreateRow(1);
                row.CreateCell(0).SetCellValue("south");
                row.CreateCell(1).SetCellValue(42);
                using (FileStream stream = File.Create(folder + "in.xlsx"))
                {
                    book.Write(stream);
                }
            }
            Assert.Equal(2, CToolPage.GetPageCount(folder + "in.xlsx", null));
            Assert.Equal(1, new FileTools.FileConvert().FileToPdf(folder + "in.xlsx", folder + "all.pdf", null));
            string[] pages = TestFiles.Pages(folder + "all.pdf");
            Assert.Equal(2, pages.Length);
            Assert.StartsWith("north1 north2", pages[0]);
            Assert.EndsWith("north200", pages[0]);
            Assert.Equal("south 42", pages[1]);
            Assert.Equal(1, new ToPdf(folder + "in.xlsx", folder + "two.pdf", "2").intResult);
            Assert.Equal(new[] { "south 42" }, TestFiles.Pages(folder + "two.pdf"));
        }

        [Fact]
        public void PowerPointToPdfMakesAPageAChosenSlide()
        {
            string pptx = Pptx("in.pptx");
            Assert.Equal(3, CToolPage.GetPageCount(pptx, null));
            // The range "3,2" both picks and orders the slides, so the third slide comes first.
            Assert.Equal(1, new ToPdf(pptx, folder + "out.pdf", "3,2").intResult);
            Assert.Equal(new[] { "third slide", "second slide" }, TestFiles.Pages(folder + "out.pdf"));
        }

        [Fact]
        public void WordToWordGoesThroughPdf()
        {
            Assert.Equal(1, new ToWord(Docx("in.docx", "Hello words"), folder + "out.docx", null, null).intResult);
            Assert.Equal("Hello words", Body(folder + "out.docx"));
        }

        [Theory]
        [InlineData(700, 0, 11906)]
        [InlineData(1000, 0, 16838)]
        [InlineData(1500, 0, 24480)]
        [InlineData(1500, 1, 24480)]
        public void WriteWordsPicksThePageAndPlacesTheWords(int width, int flag, int pageWidth)
        {
            List<FileTools.WordsLocation> words = new List<FileTools.WordsLocation>
            {
                new FileTools.WordsLocation { WordText = "Hello", Left = 96, Top = 48, Width = 100, Height = 20 },
                new FileTools.WordsLocation { WordText = "world", Left = 200, Top = 48, Width = 100, Height = 20 },
            };
            // The test expects pixel positions at 96 per inch to be turned into points: Left 96
            // gives margin-left 72pt, Top 48 gives 36pt, and the 100 by 20 box gives 75pt by 15pt.
            FileTools.WriteWords.write(words, folder + "out.docx", width, flag);
            using (WordprocessingDocument word = WordprocessingDocument.Open(folder + "out.docx", false))
            {
                W.Body body = word.MainDocumentPart.Document.Body;
                // Widths are in twentieths of a point. A width of 700 picks 11906, 1000 picks
                // 16838, and 1500 picks 24480, which is 17 inches, under either flag.
                Assert.Equal(pageWidth, (int)body.Descendants<W.PageSize>().Single().Width.Value);
                Assert.Equal(0, body.Descendants<W.PageMargin>().Single().Top.Value);
                Assert.Equal(new[] { "Hello", "world" }, body.Descendants<W.Text>().Select(text => text.Text.Trim()).Where(text => text.Length > 0));
                // Flag 0 writes the words as flowing text with a 110% character scale and line
                // spacing 288, and no shapes. Flag 1 gives each word its own VML shape instead,
                // which makes two shapes here.
                Assert.Equal(flag == 0, body.Descendants<W.CharacterScale>().Any(scale => scale.Val == 110));
                Assert.Equal(flag == 0, body.Descendants<W.SpacingBetweenLines>().Any(spacing => spacing.Line == "288"));
                string[] boxes = body.Descendants<DocumentFormat.OpenXml.Vml.Shape>().Select(shape => shape.Style.Value).ToArray();
                Assert.Equal(flag == 1 ? 2 : 0, boxes.Length);
                // With flag 0 the array is empty, so the short-circuit keeps boxes[0] from being
                // read.
                Assert.True(flag == 0 || boxes[0].Contains("margin-left:72pt;margin-top:36pt;width:75pt;height:15pt"));
            }
        }

        [Fact]
        public void MergeWordFilesKeepsTheirOrder()
        {
            FileTools.WriteWords.merge(new[] { Docx("a.docx", "first"), Docx("b.docx", "second") }, folder + "out.docx");
            // The bodies follow the order of the input array and are joined with no separator.
            Assert.Equal("firstsecond", Body(folder + "out.docx"));
        }

        [Fact]
        public void FileToWordSwitchesBetweenOldAndNewNames()
        {
            // The test expects each call to convert by the extensions of its two names: .docx to
            // .doc and back, then .pptx to .ppt and back.
            ToWord.FileToWord(Docx("in.docx", "Hello words"), folder + "a.doc");
            ToWord.FileToWord(folder + "a.doc", folder + "b.docx");
            Assert.Equal("Hello words", Body(folder + "b.docx"));
            ToWord.FileToWord(Pptx("in.pptx"), folder + "a.ppt");
            ToWord.FileToWord(folder + "a.ppt", folder + "b.pptx");
            Assert.Equal(3, CToolPage.GetPageCount(folder + "b.pptx", null));
            File.WriteAllText(folder + "in.txt", "text");
            // A .txt input throws, and the message is a fixed prefix followed by the input path.
            Assert.Equal("不支持该格式文件：" + folder + "in.txt", Assert.ThrowsAny<Exception>(() => ToWord.FileToWord(folder + "in.txt", folder + "out.doc")).Message);
        }

        [Fact]
        public void AMissingInputGivesNothing()
        {
            // A missing input returns 0 and writes no output file.
            Assert.Equal(0, new ToPdf(folder + "missing.docx", folder + "out.pdf", null).intResult);
            Assert.False(File.Exists(folder + "out.pdf"));
        }
    }
}
