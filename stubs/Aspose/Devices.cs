// Stand-in for Aspose.Pdf.Devices. This is not a renderer: a page becomes a white picture of its size
// at the resolution, with the page's words (read with PdfPig) drawn where they stand, saved by System.Drawing.
// Under Mono, System.Drawing has no EMF encoder: an .emf picture holds PNG data.
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using UglyToad.PdfPig.Content;

namespace Aspose.Pdf.Devices
{
    public class Resolution
    {
        internal readonly int Value;
        public Resolution(int value) { Value = value; }
    }

    public abstract class ImageDevice
    {
        readonly Resolution resolution;
        readonly ImageFormat format;

        internal ImageDevice(Resolution resolution, ImageFormat format)
        {
            this.resolution = resolution;
            this.format = format;
        }

        public void Process(Page page, string outputFile)
        {
            float scale = resolution.Value / 72f;
            using (Bitmap bitmap = new Bitmap((int)Math.Round(page.Width * scale), (int)Math.Round(page.Height * scale)))
            using (Graphics graphics = Graphics.FromImage(bitmap))
            using (UglyToad.PdfPig.PdfDocument document = UglyToad.PdfPig.PdfDocument.Open(new Document { Pages = { page } }.ToPdf()))
            {
                graphics.Clear(Color.White);
                UglyToad.PdfPig.Content.Page pdfPage = document.GetPage(1);
                foreach (Word word in pdfPage.GetWords())
                {
                    float size = (float)word.Letters.Max(letter => letter.PointSize) * scale;
                    // Every word is drawn in black DejaVu Sans at the size of its largest letter,
                    // unlike Aspose, which renders the page's own fonts, colours, pictures and
                    // vector graphics.
                    using (Font font = new Font("DejaVu Sans", size, GraphicsUnit.Pixel))
                    {
                        float top = (float)(pdfPage.Height - word.Letters[0].StartBaseLine.Y) * scale - font.GetHeight() * 0.8f;
                        graphics.DrawString(word.Text, font, Brushes.Black, (float)word.BoundingBox.Left * scale, top);
                    }
                }
                Save(bitmap, outputFile);
            }
        }

        internal virtual void Save(Bitmap bitmap, string file) { bitmap.Save(file, format); }
    }

    public class BmpDevice : ImageDevice
    {
        public BmpDevice(Resolution resolution) : base(resolution, ImageFormat.Bmp) { }
    }

    public class JpegDevice : ImageDevice
    {
        readonly int quality;

        public JpegDevice(Resolution resolution, int quality) : base(resolution, ImageFormat.Jpeg) { this.quality = quality; }

        internal override void Save(Bitmap bitmap, string file)
        {
            using (FileStream stream = File.Create(file))
            {
                PdfText.SaveJpeg(bitmap, stream, quality);
            }
        }
    }

    public class PngDevice : ImageDevice
    {
        public PngDevice(Resolution resolution) : base(resolution, ImageFormat.Png) { }
    }

    public class GifDevice : ImageDevice
    {
        public GifDevice(Resolution resolution) : base(resolution, ImageFormat.Gif) { }
    }

    public class EmfDevice : ImageDevice
    {
        public EmfDevice(Resolution resolution) : base(resolution, ImageFormat.Emf) { }
    }
}
