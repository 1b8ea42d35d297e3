// Stand-in for Aspose: helpers of the Aspose.Pdf stand-in. Text is drawn with PdfSharpCore in AR PL SungtiL GB (Latin and Chinese),
// and read back, as lines of words, with PdfPig.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using PdfSharpCore.Drawing;
using PdfSharpCore.Pdf;
using UglyToad.PdfPig.Content;

namespace Aspose.Pdf
{
    internal static class PdfText
    {
        // A stream handed in is read from position 0.
        internal static byte[] ReadAll(Stream stream)
        {
            stream.Position = 0;
            MemoryStream copy = new MemoryStream();
            stream.CopyTo(copy);
            return copy.ToArray();
        }

        internal static void Write(Stream stream, byte[] data)
        {
            stream.Write(data, 0, data.Length);
            stream.Flush();
        }

        internal static XFont Font(double size)
        {
            return new XFont("AR PL SungtiL GB", size, XFontStyle.Regular, new XPdfFontOptions(PdfFontEncoding.Unicode));
        }

        // Breaks text into lines that fit the width, at its own line breaks and between words.
        internal static List<string> Wrap(XGraphics gfx, XFont font, string text, double width)
        {
            List<string> lines = new List<string>();
            foreach (string paragraph in text.Replace("\r\n", "\n").Split('\n'))
            {
                string line = "";
                foreach (string word in paragraph.Split(' '))
                {
                    string longer = line.Length == 0 ? word : line + " " + word;
                    if (line.Length > 0 && gfx.MeasureString(longer, font).Width > width)
                    {
                        lines.Add(line);
                        longer = word;
                    }
                    line = longer;
                }
                lines.Add(line);
            }
            return lines;
        }

        // Each page of a PDF as its lines, top to bottom, each line its words from left to right.
        internal static List<List<List<string>>> Pages(byte[] pdf)
        {
            using (UglyToad.PdfPig.PdfDocument document = UglyToad.PdfPig.PdfDocument.Open(pdf))
            {
                return document.GetPages().Select(Lines).ToList();
            }
        }

        internal static List<List<string>> Lines(UglyToad.PdfPig.Content.Page page)
        {
            return page.GetWords()
                .GroupBy(word => Math.Round(word.Letters[0].StartBaseLine.Y))
                .OrderByDescending(line => line.Key)
                .Select(line => line.OrderBy(word => word.BoundingBox.Left).Select(word => word.Text).ToList())
                .ToList();
        }

        // The pictures of a page, each as the bytes of a file that System.Drawing opens.
        internal static List<XImage> Images(Page page)
        {
            using (UglyToad.PdfPig.PdfDocument document = UglyToad.PdfPig.PdfDocument.Open(new Document { Pages = { page } }.ToPdf()))
            {
                List<XImage> images = new List<XImage>();
                foreach (IPdfImage image in document.GetPage(1).GetImages())
                {
                    byte[] png;
                    images.Add(new XImage(image.TryGetPng(out png) ? png : image.RawBytes.ToArray()));
                }
                return images;
            }
        }
    }
}
