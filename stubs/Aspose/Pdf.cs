// Stand-in for Aspose.Pdf (a paid library no registry serves): PDFs are opened and written through
// PdfSharpCore and read (text, images, encryption) through PdfPig. Only the members FileConvert calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using PdfSharpCore.Drawing;
using PdfSharpCore.Pdf;
using PdfSharpCore.Pdf.IO;
using Aspose.Pdf.Text;

namespace Aspose.Pdf
{
    public class License
    {
        // No key exists for the stand-in: the program's licence check stays in force.
        public void SetLicense(Stream stream) { throw new InvalidOperationException("The Aspose stand-in accepts no licence."); }
    }

    public enum SaveFormat { Html, Pptx, Excel }

    public enum CryptoAlgorithm { AESx128 }

    public enum HorizontalAlignment { Center }

    public enum VerticalAlignment { Center }

    public abstract class SaveOptions { }

    public class DocSaveOptions : SaveOptions
    {
        public enum DocFormat { DocX }
        public enum RecognitionMode { Textbox, Flow }
        public DocFormat Format { get; set; }
        public bool RecognizeBullets { get; set; }
        public bool AddReturnToLineEnd { get; set; }
        public bool TryMergeAdjacentSameBackgroundImages { get; set; }
        public RecognitionMode Mode { get; set; }
        public int ImageResolutionX { get; set; }
        public int ImageResolutionY { get; set; }
    }

    public class ExcelSaveOptions : SaveOptions
    {
        public enum ExcelFormat { XLSX }
        public ExcelFormat Format { get; set; }
        public bool UniformWorksheets { get; set; }
        public bool MinimizeTheNumberOfWorksheets { get; set; }
    }

    public class XpsLoadOptions { }

    public class Document : IDisposable
    {
        string userPassword, ownerPassword;
        bool permitAll = true;
        Optimization.OptimizationOptions optimization;

        public PageCollection Pages { get; private set; }

        public Document() { Pages = new PageCollection(); }

        public Document(string file) : this(file, "") { }

        public Document(string file, string password) : this() { Open(File.ReadAllBytes(file), password); }

        public Document(Stream stream) : this() { Open(PdfText.ReadAll(stream), ""); }

        public Document(string file, XpsLoadOptions options) : this() { XpsReader.Load(file, this); }

        void Open(byte[] data, string password)
        {
            PdfDocument source;
            try
            {
                // Pages are opened for import and later re-added one by one, so outlines and
                // document information are not carried into the saved file, unlike Aspose, which
                // keeps them.
                source = PdfReader.Open(new MemoryStream(data), PdfDocumentOpenMode.Import);
            }
            catch (PdfReaderException) when (!string.IsNullOrEmpty(password))
            {
                source = PdfReader.Open(new MemoryStream(data), password, PdfDocumentOpenMode.Import);
                userPassword = ownerPassword = password;
            }
            foreach (PdfPage page in source.Pages)
            {
                Pages.Add(new Page(page));
            }
        }

        public void Decrypt() { userPassword = ownerPassword = null; }

        // PdfSharpCore writes 128-bit RC4, which stands in for the AES algorithms here.
        public void Encrypt(string userPassword, string ownerPassword, Facades.DocumentPrivilege privilege, CryptoAlgorithm algorithm, bool usePdf20)
        {
            this.userPassword = userPassword;
            this.ownerPassword = ownerPassword;
            permitAll = false; // ForbidAll is the only privilege asked for
        }

        /// <summary>
        /// The options are only stored and are applied when ToPdf writes the document, so any
        /// change made to them before saving still counts; Aspose optimises at this call.
        /// </summary>
        public void OptimizeResources(Optimization.OptimizationOptions options) { optimization = options; }

        public void Save(string file) { File.WriteAllBytes(file, ToPdf()); }

        public void Save(string file, SaveFormat format) { File.WriteAllBytes(file, Export(format)); }

        public void Save(Stream stream, SaveFormat format) { PdfText.Write(stream, Export(format)); }

        public void Save(string file, SaveOptions options) { File.WriteAllBytes(file, Export(options)); }

        public void Save(Stream stream, SaveOptions options) { PdfText.Write(stream, Export(options)); }

        byte[] Export(SaveOptions options)
        {
            List<List<List<string>>> pages = PdfText.Pages(ToPdf());
            // No property of DocSaveOptions or ExcelSaveOptions is read, and any options other
            // than DocSaveOptions give an xlsx file.
            return options is DocSaveOptions ? PdfExport.Docx(pages, Pages.FirstOrDefault() ?? new Page(null)) : PdfExport.Xlsx(pages);
        }

        byte[] Export(SaveFormat format)
        {
            List<List<List<string>>> pages = PdfText.Pages(ToPdf());
            if (format == SaveFormat.Html)
            {
                return PdfExport.Html(pages);
            }
            return format == SaveFormat.Excel ? PdfExport.Xlsx(pages) : PdfExport.Pptx(pages, Pages.FirstOrDefault() ?? new Page(null));
        }

        internal byte[] ToPdf()
        {
            PdfDocument output = new PdfDocument();
            foreach (Page page in Pages)
            {
                page.Draw(output);
            }
            output.Options.CompressContentStreams = true;
            if (optimization != null)
            {
                output.Options.FlateEncodeMode = PdfFlateEncodeMode.BestCompression;
                if (optimization.ImageCompressionOptions.CompressImages)
                {
                    PdfText.CompressImages(output, optimization.ImageCompressionOptions.ImageQuality);
                }
            }
            if (userPassword != null)
            {
                output.SecuritySettings.DocumentSecurityLevel = PdfSharpCore.Pdf.Security.PdfDocumentSecurityLevel.Encrypted128Bit;
                output.SecuritySettings.UserPassword = userPassword;
                output.SecuritySettings.OwnerPassword = ownerPassword;
                output.SecuritySettings.PermitPrint = output.SecuritySettings.PermitModifyDocument = permitAll;
                output.SecuritySettings.PermitExtractContent = output.SecuritySettings.PermitAnnotations = permitAll;
            }
            MemoryStream stream = new MemoryStream();
            output.Save(stream, false);
            return stream.ToArray();
        }

        public void FreeMemory() { }

        public void Dispose() { }
    }

    public class PageCollection : IEnumerable<Page>
    {
        readonly List<Page> pages = new List<Page>();

        public int Count { get { return pages.Count; } }

        // Pages count from 1, as in Aspose.
        public Page this[int index] { get { return pages[index - 1]; } }

        public Page Add()
        {
            Page page = new Page(null);
            pages.Add(page);
            return page;
        }

        public void Add(Page page) { pages.Add(page); }

        public void Add(PageCollection other) { pages.AddRange(other.pages); }

        public void Delete() { pages.Clear(); }

        public IEnumerator<Page> GetEnumerator() { return pages.GetEnumerator(); }

        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }

    public class MarginInfo
    {
        public double Left { get; set; } = 72;
        public double Right { get; set; } = 72;
        public double Top { get; set; } = 72;
        public double Bottom { get; set; } = 72;
    }

    public class PageInfo
    {
        public MarginInfo Margin { get; } = new MarginInfo();
    }

    public class Rectangle
    {
        public Rectangle(double llx, double lly, double urx, double ury) { Width = urx - llx; Height = ury - lly; }
        public double Width { get; private set; }
        public double Height { get; private set; }
    }

    public abstract class BaseParagraph { }

    public class Paragraphs : List<BaseParagraph> { }

    public class Image : BaseParagraph
    {
        public Stream ImageStream { get; set; }
    }

    public class Resources
    {
        readonly Page page;
        internal Resources(Page page) { this.page = page; }
        public XImageCollection Images { get { return new XImageCollection(PdfText.Images(page)); } }
    }

    public class XImageCollection
    {
        readonly List<XImage> images;
        internal XImageCollection(List<XImage> images) { this.images = images; }
        public int Count { get { return images.Count; } }
        // Images count from 1, as in Aspose.
        public XImage this[int index] { get { return images[index - 1]; } }
    }

    public class XImage
    {
        readonly byte[] data;
        internal XImage(byte[] data) { this.data = data; }

        public void Save(Stream stream, System.Drawing.Imaging.ImageFormat format)
        {
            using (System.Drawing.Image image = System.Drawing.Image.FromStream(new MemoryStream(data)))
            {
                image.Save(stream, format);
            }
        }
    }

    public class TextStamp
    {
        internal readonly Facades.FormattedText Text;
        public TextStamp(Facades.FormattedText text) { Text = text; }
        public double Opacity { get; set; } = 1;
        public double RotateAngle { get; set; }
        public HorizontalAlignment HorizontalAlignment { get; set; }
        public VerticalAlignment VerticalAlignment { get; set; }
    }

    public class Page : IDisposable
    {
        internal readonly PdfPage Source;
        internal double Width = 595, Height = 842;
        internal readonly List<TextStamp> Stamps = new List<TextStamp>();
        // Text placed where it stands (from an XPS page): x, baseline y from the top, size, text.
        internal readonly List<Tuple<double, double, double, string>> Placed = new List<Tuple<double, double, double, string>>();

        internal Page(PdfPage source)
        {
            Source = source;
            if (source != null)
            {
                Width = source.Width.Point;
                Height = source.Height.Point;
            }
        }

        public PageInfo PageInfo { get; } = new PageInfo();

        public Paragraphs Paragraphs { get; } = new Paragraphs();

        public Resources Resources { get { return new Resources(this); } }

        /// <summary>
        /// The value is stored but never used when drawing, so setting it does not crop the page as
        /// it does in Aspose.
        /// </summary>
        public Rectangle CropBox { get; set; }

        public void SetPageSize(double width, double height)
        {
            Width = width;
            Height = height;
        }

        /// <summary>
        /// considerRotation is ignored, unlike Aspose, which swaps width and height for a rotated
        /// page.
        /// </summary>
        public Rectangle GetPageRect(bool considerRotation) { return new Rectangle(0, 0, Width, Height); }

        public void Accept(TextAbsorber absorber)
        {
            absorber.Text = string.Join(Environment.NewLine, PdfText.Pages(new Document { Pages = { this } }.ToPdf())
                .SelectMany(lines => lines).Select(line => string.Join(" ", line)));
        }

        public void AddStamp(TextStamp stamp) { Stamps.Add(stamp); }

        public void FreeMemory() { }

        public void Dispose() { }

        PdfPage AddTo(PdfDocument output)
        {
            if (Source != null)
            {
                return output.AddPage(Source);
            }
            PdfPage page = output.AddPage();
            page.Width = XUnit.FromPoint(Width);
            page.Height = XUnit.FromPoint(Height);
            return page;
        }

        internal void Draw(PdfDocument output)
        {
            PdfPage target = AddTo(output);
            XGraphics gfx = XGraphics.FromPdfPage(target, XGraphicsPdfPageOptions.Append);
            MarginInfo margin = PageInfo.Margin;
            double y = margin.Top;
            foreach (BaseParagraph paragraph in Paragraphs)
            {
                Image image = paragraph as Image;
                if (image != null)
                {
                    byte[] data = PdfText.ReadAll(image.ImageStream);
                    PdfSharpCore.Drawing.XImage picture = PdfSharpCore.Drawing.XImage.FromStream(() => new MemoryStream(data));
                    // Each image fills the box inside the margins from the top margin, and y is
                    // not moved on, so later text is drawn over it, where Aspose lays paragraphs
                    // one after another.
                    gfx.DrawImage(picture, margin.Left, margin.Top, Width - margin.Left - margin.Right, Height - margin.Top - margin.Bottom);
                    continue;
                }
                XFont font = PdfText.Font(12);
                double lineHeight = font.GetHeight();
                foreach (string line in PdfText.Wrap(gfx, font, ((TextFragment)paragraph).Text, Width - margin.Left - margin.Right))
                {
                    if (y + lineHeight > Height - margin.Bottom && y > margin.Top)
                    {
                        gfx.Dispose();
                        target = output.AddPage();
                        target.Width = XUnit.FromPoint(Width);
                        target.Height = XUnit.FromPoint(Height);
                        gfx = XGraphics.FromPdfPage(target);
                        y = margin.Top;
                    }
                    gfx.DrawString(line, font, XBrushes.Black, margin.Left, y, XStringFormats.TopLeft);
                    y += lineHeight;
                }
            }
            foreach (Tuple<double, double, double, string> text in Placed)
            {
                gfx.DrawString(text.Item4, PdfText.Font(text.Item3), XBrushes.Black, text.Item1, text.Item2, XStringFormats.BaseLineLeft);
            }
            // Stamps go onto the last output page this page produced, always at the page centre.
            // HorizontalAlignment and VerticalAlignment are ignored, unlike Aspose.
            foreach (TextStamp stamp in Stamps)
            {
                XGraphicsState state = gfx.Save();
                gfx.TranslateTransform(Width / 2, Height / 2);
                gfx.RotateTransform(-stamp.RotateAngle);
                System.Drawing.Color color = stamp.Text.Color;
                XBrush brush = new XSolidBrush(XColor.FromArgb((int)(stamp.Opacity * 255), color.R, color.G, color.B));
                gfx.DrawString(stamp.Text.Text, PdfText.Font(stamp.Text.Size), brush, 0, 0, XStringFormats.Center);
                gfx.Restore(state);
            }
            gfx.Dispose();
        }
    }
}

namespace Aspose.Pdf.Text
{
    public class TextFragment : BaseParagraph
    {
        internal readonly string Text;
        public TextFragment(string text) { Text = text; }
    }

    public class TextAbsorber
    {
        public string Text { get; internal set; }
    }
}

namespace Aspose.Pdf.Facades
{
    public enum FontStyle { Helvetica }

    public enum EncodingType { Macroman }

    public class FormattedText
    {
        internal readonly string Text;
        internal readonly System.Drawing.Color Color;
        internal readonly float Size;

        /// <summary>
        /// Only the text, colour and size are kept. backColor, fontStyle, encoding and embedded are
        /// ignored, so a stamp is drawn with PdfText.Font at that size and has no background.
        /// </summary>
        public FormattedText(string text, System.Drawing.Color textColor, System.Drawing.Color backColor, FontStyle fontStyle, EncodingType encoding, bool embedded, float fontSize)
        {
            Text = text;
            Color = textColor;
            Size = fontSize;
        }
    }

    public class DocumentPrivilege
    {
        public static DocumentPrivilege ForbidAll { get { return new DocumentPrivilege(); } }
    }

    public class PdfFileInfo
    {
        readonly string file;
        public PdfFileInfo(string file) { this.file = file; }

        // A file that asks for a password is encrypted.
        public bool IsEncrypted
        {
            get
            {
                try
                {
                    using (UglyToad.PdfPig.PdfDocument document = UglyToad.PdfPig.PdfDocument.Open(File.ReadAllBytes(file)))
                    {
                        return document.IsEncrypted;
                    }
                }
                catch (UglyToad.PdfPig.Exceptions.PdfDocumentEncryptedException)
                {
                    return true;
                }
            }
        }
    }
}

namespace Aspose.Pdf.Optimization
{
    public class ImageCompressionOptions
    {
        public bool CompressImages { get; set; }
        public int ImageQuality { get; set; }
    }

    // Here optimising compresses the content streams at best, and with CompressImages re-encodes the pictures as JPEG.
    public class OptimizationOptions
    {
        public bool LinkDuplcateStreams { get; set; }
        public bool RemoveUnusedObjects { get; set; }
        public bool RemoveUnusedStreams { get; set; }
        public bool AllowReusePageContent { get; set; }
        public bool UnembedFonts { get; set; }
        public ImageCompressionOptions ImageCompressionOptions { get; } = new ImageCompressionOptions();
    }
}
