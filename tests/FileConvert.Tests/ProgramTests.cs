/*
 * Starts FileConvert.exe under mono as a separate process and checks what it prints, which is
 * lines of the form code:value. Some tests call the library's licence checks directly instead.
 */
using Xunit;

namespace FileConvert.Tests
{
    // The program as a host runs it: mono FileConvert.exe -type= ...
    public class ProgramTests
    {
        [Fact]
        public void PageCountOfAPdf()
        {
            string pdf = TestFiles.Pdf(TestFiles.Folder() + "three.pdf", null, "one", "two", "three");
            // -type=5 reports the page count, so three pages print "6:3".
            Assert.Equal("6:3", TestFiles.Run("-type=5 -input=" + pdf).Trim());
        }

        [Fact]
        public void PdfWithAPasswordIsProtected()
        {
            string pdf = TestFiles.Pdf(TestFiles.Folder() + "locked.pdf", "secret", "one");
            // A locked PDF prints "5:protect" instead of a count.
            Assert.Equal("5:protect", TestFiles.Run("-type=5 -input=" + pdf).Trim());
        }

        [Fact]
        public void ConversionsStopWithoutALicence()
        {
            string pdf = TestFiles.Pdf(TestFiles.Folder() + "one.pdf", null, "one");
            string output = TestFiles.Run("-type=1 -subType=6 -input=" + pdf + " -output=" + pdf + ".txt");
            // Without a licence the output starts with a "2:2" line, followed by a "1:" line that
            // carries a fixed message.
            Assert.StartsWith("2:2\n1:加载证书失败：", output);
        }

        [Fact]
        public void LibraryRefusesWithoutALicence()
        {
            string pdf = TestFiles.Pdf(TestFiles.Folder() + "one.pdf", null, "one");
            // Three bytes given as a licence make setLicense return false, and a bare <License/>
            // makes both conversions return -1.
            Assert.False(FileTools.FileConvert.setLicense(System.Convert.ToBase64String(new byte[] { 1, 2, 3 })));
            FileTools.CAsTools tools = new FileTools.CAsTools();
            tools.SetLicense("<License/>");
            Assert.Equal(-1, tools.FileToPdf(pdf, pdf + ".pdf", null));
            Assert.Equal(-1, tools.FileToWord(pdf, pdf + ".docx", null, null));
        }

        [Theory]
        [InlineData("-type=9", "1:不能识别的type类型")]
        [InlineData("-type=5", "1:param input not exists!")]
        public void WrongArgumentsAreReported(string arguments, string expected)
        {
            // An unknown type or a missing -input is each reported as a single "1:" line.
            Assert.Equal(expected, TestFiles.Run(arguments).Trim());
        }
    }
}
