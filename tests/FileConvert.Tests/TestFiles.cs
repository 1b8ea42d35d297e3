using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using UglyToad.PdfPig;

// System.Drawing under Mono (libgdiplus) is not safe to use from several tests at once.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace FileConvert.Tests
{
    // Makes the tests' inputs in a folder of their own and reads the outputs back with the served packages.
    static class TestFiles
    {
        internal static string Folder()
        {
            // The GUID in "N" form is 32 hex digits, giving each call a new folder under the temp
            // directory.
            string folder = Path.Combine(Path.GetTempPath(), "fc" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            // The trailing separator lets callers join file names with a plain "+".
            return folder + Path.DirectorySeparatorChar;
        }

        // A PDF with a page for each text, made through the Aspose.Pdf stand-in, with a password if one is given.
        internal static string Pdf(string file, string password, params string[] pages)
        {
            Aspose.Pdf.Document document = new Aspose.Pdf.Document();
            foreach (string text in pages)
            {
                document.Pages.Add().Paragraphs.Add(new Aspose.Pdf.Text.TextFragment(text));
            }
            if (password != null)
            {
                // The same password serves as user and owner password, so opening the file with it
                // gives full access.
                document.Encrypt(password, password, Aspose.Pdf.Facades.DocumentPrivilege.ForbidAll, Aspose.Pdf.CryptoAlgorithm.AESx128, false);
            }
            document.Save(file);
            return file;
        }

        // A picture of random colours, which compresses as a photograph does.
        internal static string Picture(string file, int width, int height, System.Drawing.Imaging.ImageFormat format)
        {
            // The seed is width * height, so a picture of a given size comes out the same on every
            // run and file-size comparisons repeat.
            Random random = new Random(width * height);
            using (Bitmap bitmap = new Bitmap(width, height))
            {
                for (int i = 0; i < width * height; i++)
                {
                    // Pixels are filled row by row. With width 200, i = 450 sets column 50 of row
                    // 2.
                    bitmap.SetPixel(i % width, i / width, Color.FromArgb(random.Next(256), random.Next(256), random.Next(256)));
                }
                bitmap.Save(file, format);
            }
            return file;
        }

        // The text of each page of a PDF.
        internal static string[] Pages(string file, string password = null)
        {
            using (PdfDocument document = PdfDocument.Open(file, new ParsingOptions { Password = password }))
            {
                // Words are joined with single spaces, so "alpha one" reads back the same however
                // the PDF spaces them.
                return document.GetPages().Select(page => string.Join(" ", page.GetWords().Select(word => word.Text))).ToArray();
            }
        }

        internal static string Run(string arguments)
        {
            // Runs the built program from the test output folder under mono, the way a host would.
            ProcessStartInfo start = new ProcessStartInfo("mono", Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "FileConvert.exe") + " " + arguments)
            {
                UseShellExecute = false,
                RedirectStandardOutput = true,
                StandardOutputEncoding = System.Text.Encoding.UTF8,
            };
            // A UTF-8 locale together with UTF-8 decoding keeps the Chinese messages intact.
            start.EnvironmentVariables["LANG"] = "C.UTF-8";
            using (Process process = Process.Start(start))
            {
                // All output is read before WaitForExit. Waiting first can block for good once the
                // pipe buffer fills.
                string output = process.StandardOutput.ReadToEnd();
                process.WaitForExit();
                return output;
            }
        }
    }
}
