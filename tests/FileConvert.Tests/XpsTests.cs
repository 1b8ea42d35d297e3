/*
 * Builds a small two-page XPS package as a zip in a test folder, converts it to PDF twice and
 * checks the text read back from each page. The first conversion passes null as the page selection
 * and expects both pages in order. The second passes "2" and expects only the second page.
 */
using System.IO;
using System.IO.Compression;
using Xunit;

namespace FileConvert.Tests
{
    public class XpsTests
    {
        /// <summary>
        /// Page template whose {0} string.Format fills with that page's text as a single Glyphs
        /// run.
        /// </summary>
        const string Page = "<FixedPage xmlns=\"http://schemas.microsoft.com/xps/2005/06\" Width=\"816\" Height=\"1056\" xml:lang=\"en-US\">"
            + "<Glyphs FontUri=\"/font.ttf\" FontRenderingEmSize=\"16\" OriginX=\"96\" OriginY=\"120\" UnicodeString=\"{0}\" Fill=\"#FF000000\"/></FixedPage>";

        [Fact]
        public void XpsToPdfKeepsThePagesAndTheirText()
        {
            string folder = TestFiles.Folder();
            // Disposing the archive here writes the package out before ToPdf reads it.
            using (ZipArchive xps = ZipFile.Open(folder + "in.xps", ZipArchiveMode.Create))
            {
                Write(xps, "FixedDocSeq.fdseq", "<FixedDocumentSequence xmlns=\"http://schemas.microsoft.com/xps/2005/06\"><DocumentReference Source=\"Documents/1/FixedDoc.fdoc\"/></FixedDocumentSequence>");
                // PageContent sources resolve relative to this document, so they name
                // Documents/1/Pages/1.fpage and 2.fpage.
                Write(xps, "Documents/1/FixedDoc.fdoc", "<FixedDocument xmlns=\"http://schemas.microsoft.com/xps/2005/06\"><PageContent Source=\"Pages/1.fpage\"/><PageContent Source=\"Pages/2.fpage\"/></FixedDocument>");
                Write(xps, "Documents/1/Pages/1.fpage", string.Format(Page, "First page"));
                Write(xps, "Documents/1/Pages/2.fpage", string.Format(Page, "Second page"));
            }
            Assert.Equal(1, new ToPdf(folder + "in.xps", folder + "all.pdf", null).intResult);
            Assert.Equal(new[] { "First page", "Second page" }, TestFiles.Pages(folder + "all.pdf"));
            Assert.Equal(1, new ToPdf(folder + "in.xps", folder + "two.pdf", "2").intResult);
            Assert.Equal(new[] { "Second page" }, TestFiles.Pages(folder + "two.pdf"));
        }

        static void Write(ZipArchive xps, string name, string xml)
        {
            // Disposing the writer flushes the XML into the entry.
            using (StreamWriter writer = new StreamWriter(xps.CreateEntry(name).Open()))
            {
                writer.Write(xml);
            }
        }
    }
}
