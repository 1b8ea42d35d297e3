// Stand-in for Aspose: helpers of the Aspose.Pdf stand-in. Text is drawn with PdfSharpCore in AR PL SungtiL GB (Latin and Chinese),
// and read back, as lines of words, with PdfPig; pictures are re-encoded as JPEG with System.Drawing.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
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

        // System.Drawing's JPEG encoder at a quality from 0 to 100.
        internal static void SaveJpeg(System.Drawing.Image image, Stream stream, int quality)
        {
            EncoderParameters parameters = new EncoderParameters(1);
            parameters.Param[0] = new EncoderParameter(Encoder.Quality, (long)quality);
            image.Save(stream, ImageCodecInfo.GetImageEncoders().First(codec => codec.FormatID == ImageFormat.Jpeg.Guid), parameters);
        }

        // Re-encodes each picture on the pages as JPEG at the quality: a JPEG picture, or 8-bit RGB or grey samples
        // (as PdfSharpCore writes pictures). A picture of another kind stays as it is.
        internal static void CompressImages(PdfDocument output, int quality)
        {
            HashSet<PdfDictionary> done = new HashSet<PdfDictionary>();
            foreach (PdfPage page in output.Pages)
            {
                PdfDictionary objects = page.Resources.Elements.GetDictionary("/XObject");
                foreach (string name in objects == null ? new string[0] : objects.Elements.Keys)
                {
                    PdfDictionary image = objects.Elements.GetDictionary(name);
                    if (image == null || image.Elements.GetName("/Subtype") != "/Image" || !done.Add(image))
                    {
                        continue;
                    }
                    using (Bitmap bitmap = Decode(image))
                    {
                        if (bitmap == null)
                        {
                            continue;
                        }
                        MemoryStream jpeg = new MemoryStream();
                        SaveJpeg(bitmap, jpeg, quality);
                        image.Stream.Value = jpeg.ToArray();
                    }
                    image.Elements.SetName("/Filter", "/DCTDecode");
                    image.Elements.Remove("/DecodeParms");
                    image.Elements.SetName("/ColorSpace", "/DeviceRGB");
                    image.Elements.SetInteger("/BitsPerComponent", 8);
                }
            }
        }

        static Bitmap Decode(PdfDictionary image)
        {
            if (image.Elements.GetName("/Filter") == "/DCTDecode")
            {
                using (System.Drawing.Image picture = System.Drawing.Image.FromStream(new MemoryStream(image.Stream.Value)))
                {
                    return new Bitmap(picture);
                }
            }
            string space = image.Elements.GetName("/ColorSpace");
            int channels = space == "/DeviceRGB" ? 3 : space == "/DeviceGray" ? 1 : 0;
            if (channels == 0 || image.Elements.GetInteger("/BitsPerComponent") != 8 || !image.Stream.TryUnfilter())
            {
                return null;
            }
            int width = image.Elements.GetInteger("/Width"), height = image.Elements.GetInteger("/Height");
            byte[] samples = image.Stream.Value;
            Bitmap bitmap = new Bitmap(width, height);
            for (int i = 0; i < width * height; i++)
            {
                // Grey samples give red, green and blue alike.
                int at = i * channels;
                bitmap.SetPixel(i % width, i / width, Color.FromArgb(samples[at], samples[at + channels / 3], samples[at + channels / 3 * 2]));
            }
            return bitmap;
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
