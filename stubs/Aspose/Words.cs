// Stand-in for Aspose.Words (a paid library no registry serves): a document is an in-memory
// DocumentFormat.OpenXml WordprocessingDocument; .rtf is read through RtfPipe. Saving to PDF is a layout
// stand-in: the paragraphs' text flowed onto pages of the document's page size by the Aspose.Pdf stand-in;
// a page break starts a new page.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using W = DocumentFormat.OpenXml.Wordprocessing;
using V = DocumentFormat.OpenXml.Vml;

namespace Aspose.Words
{
    public class License
    {
        // No key exists for the stand-in: the program's licence check stays in force.
        public void SetLicense(Stream stream) { throw new InvalidOperationException("The Aspose stand-in accepts no licence."); }
    }

    public enum SaveFormat { Doc, Docx, Docm, Pdf }

    public enum ImportFormatMode { KeepSourceFormatting }

    public enum PaperSize { A3, A4, Ledger }

    public enum LineSpacingRule { Multiple }

    public class Font
    {
        /// <summary>
        /// The default font here is DejaVu Sans, unlike Aspose.Words, whose default for a new
        /// document is Times New Roman.
        /// </summary>
        public string Name { get; set; } = "DejaVu Sans";
        public string NameAscii { get; set; }
        public string NameFarEast { get; set; }
        public string NameOther { get; set; }
        public double Size { get; set; } = 12;
        public System.Drawing.Color Color { get; set; }
        public int Scaling { get; set; } = 100;
    }

    public class ParagraphFormat
    {
        public LineSpacingRule LineSpacingRule { get; set; }
        public double LineSpacing { get; set; }
    }

    public class Node
    {
        readonly OpenXmlElement element;

        internal Node(OpenXmlElement element) { this.element = element; }

        internal virtual OpenXmlElement Element { get { return element; } }

        public void Remove() { Element.Remove(); }
    }

    public class Paragraph : Node
    {
        public Paragraph(Document document) : base(new W.Paragraph()) { }

        public Node AppendChild(Node child)
        {
            Element.Append(child.Element);
            return child;
        }
    }

    public class Run : Node
    {
        public Run(Document document) : base(null) { }

        public string Text { get; set; }

        public Font Font { get; } = new Font();

        /// <summary>
        /// A new W.Run is built from Text and Font each time Element is read, so InsertNode or
        /// AppendChild stores the run as it is at that moment; later changes to Text or Font never
        /// reach the document, unlike Aspose, where the inserted node stays live.
        /// </summary>
        internal override OpenXmlElement Element { get { return Document.MakeRun(Text, Font); } }
    }

    public class Document
    {
        readonly MemoryStream data = new MemoryStream();
        readonly WordprocessingDocument package;

        public Document()
        {
            package = WordprocessingDocument.Create(data, WordprocessingDocumentType.Document);
            package.AddMainDocumentPart().Document = new W.Document(new W.Body());
        }

        public Document(string file) : this(File.ReadAllBytes(file)) { }

        public Document(Stream stream) : this(Pdf.PdfText.ReadAll(stream)) { }

        // A docx package (also under a .doc or .wps name) or an .rtf file; no served package reads binary Word 97.
        Document(byte[] bytes) : this()
        {
            if (bytes.Length > 1 && bytes[0] == 'P' && bytes[1] == 'K')
            {
                package.Dispose();
                data.SetLength(0);
                data.Write(bytes, 0, bytes.Length);
                package = WordprocessingDocument.Open(data, true);
                return;
            }
            string text = Encoding.UTF8.GetString(bytes);
            if (!text.StartsWith("{\\rtf"))
            {
                throw new NotSupportedException("A binary Word 97 file is not read here.");
            }
            foreach (Match paragraph in Regex.Matches(RtfPipe.Rtf.ToHtml(text), "<p[^>]*>(.*?)</p>", RegexOptions.Singleline))
            {
                // Only each paragraph's plain text survives: RTF formatting, tables and pictures
                // are dropped, and every paragraph takes the stub's default font, unlike Aspose,
                // which keeps them.
                Add(new W.Paragraph(MakeRun(WebUtility.HtmlDecode(Regex.Replace(paragraph.Groups[1].Value, "<[^>]+>", "")), new Font())));
            }
        }

        internal W.Body Body { get { return package.MainDocumentPart.Document.Body; } }

        public List<Node> ChildNodes { get { return Body.ChildElements.Select(element => new Node(element)).ToList(); } }

        public int PageCount { get { return new Pdf.Document(new MemoryStream(ToPdf())).Pages.Count; } }

        internal W.SectionProperties Section
        {
            get { return Body.GetFirstChild<W.SectionProperties>() ?? Body.AppendChild(new W.SectionProperties()); }
        }

        // Adds a block before the section's properties, which stay last in the body.
        internal void Add(OpenXmlElement block)
        {
            W.SectionProperties section = Body.GetFirstChild<W.SectionProperties>();
            if (section != null)
            {
                section.InsertBeforeSelf(block);
            }
            else
            {
                Body.Append(block);
            }
        }

        public void AppendDocument(Document source, ImportFormatMode mode)
        {
            foreach (OpenXmlElement block in source.Body.ChildElements)
            {
                // The import mode is ignored, and the source's section properties are dropped
                // whenever this body already has its own, so appended content takes this
                // document's page setup; Aspose instead appends the source's sections, each
                // keeping its own setup.
                if (!(block is W.SectionProperties) || Body.GetFirstChild<W.SectionProperties>() == null)
                {
                    Add(block.CloneNode(true));
                }
            }
        }

        public void Save(string file)
        {
            // Any extension other than .pdf is saved as a docx package, unlike Aspose, which picks
            // the format from the extension.
            Save(file, Path.GetExtension(file).ToLower() == ".pdf" ? SaveFormat.Pdf : SaveFormat.Docx);
        }

        public void Save(string file, SaveFormat format)
        {
            using (FileStream stream = File.Create(file))
            {
                Save(stream, format);
            }
        }

        // Doc and Docm are written as the docx package: no served package writes binary Word.
        public void Save(Stream stream, SaveFormat format)
        {
            if (format == SaveFormat.Pdf)
            {
                Pdf.PdfText.Write(stream, ToPdf());
                return;
            }
            MemoryStream copy = new MemoryStream();
            using (package.Clone(copy))
            {
            }
            Pdf.PdfText.Write(stream, copy.ToArray());
        }

        public void Save(Stream stream, Saving.SaveOptions options) { Save(stream, options.SaveFormat); }

        // A paragraph that holds a page break ends its page: what follows starts a new page of the same size.
        byte[] ToPdf()
        {
            Pdf.Document pdf = new Pdf.Document();
            W.PageSize size = Body.Descendants<W.PageSize>().LastOrDefault();
            List<List<string>> pages = new List<List<string>> { new List<string>() };
            // Paragraphs nested in other paragraphs, such as text-box content, are not lines of
            // their own, but their text still lands in the outer paragraph's InnerText; one page
            // size, the last in the body, serves every page, unlike Aspose, which lays text boxes
            // and sections out in place.
            foreach (W.Paragraph paragraph in Body.Descendants<W.Paragraph>().Where(paragraph => !paragraph.Ancestors<W.Paragraph>().Any()))
            {
                pages.Last().Add(paragraph.InnerText);
                if (paragraph.Descendants<W.Break>().Any(br => br.Type != null && br.Type.Value == W.BreakValues.Page))
                {
                    pages.Add(new List<string>());
                }
            }
            foreach (List<string> lines in pages)
            {
                Pdf.Page page = pdf.Pages.Add();
                if (size != null && size.Width != null && size.Height != null)
                {
                    page.SetPageSize(size.Width / 20.0, size.Height / 20.0);
                }
                page.Paragraphs.Add(new Pdf.Text.TextFragment(string.Join("\n", lines)));
            }
            return pdf.ToPdf();
        }

        internal static W.Run MakeRun(string text, Font font)
        {
            return new W.Run(
                new W.RunProperties(
                    new W.RunFonts { Ascii = font.NameAscii ?? font.Name, HighAnsi = font.NameOther ?? font.Name, EastAsia = font.NameFarEast ?? font.Name },
                    new W.Color { Val = font.Color.IsEmpty ? "auto" : (font.Color.ToArgb() & 0xFFFFFF).ToString("X6") },
                    new W.CharacterScale { Val = font.Scaling },
                    new W.FontSize { Val = ((int)Math.Round(font.Size * 2)).ToString(CultureInfo.InvariantCulture) }),
                new W.Text(text) { Space = SpaceProcessingModeValues.Preserve });
        }
    }

    public class PageSetup
    {
        readonly W.SectionProperties section;

        internal PageSetup(W.SectionProperties section) { this.section = section; }

        W.PageMargin Margin
        {
            get { return section.GetFirstChild<W.PageMargin>() ?? section.AppendChild(new W.PageMargin { Top = 1440, Bottom = 1440, Left = 1440, Right = 1440 }); }
        }

        public PaperSize PaperSize
        {
            set
            {
                W.PageSize size = section.GetFirstChild<W.PageSize>() ?? section.PrependChild(new W.PageSize());
                size.Width = value == PaperSize.A4 ? 11906U : value == PaperSize.A3 ? 16838U : 24480U;
                size.Height = value == PaperSize.A4 ? 16838U : value == PaperSize.A3 ? 23811U : 15840U;
            }
        }

        public double LeftMargin { set { Margin.Left = (uint)(value * 20); } }

        public double RightMargin { set { Margin.Right = (uint)(value * 20); } }

        public double TopMargin { set { Margin.Top = (int)(value * 20); } }

        public double BottomMargin { set { Margin.Bottom = (int)(value * 20); } }
    }

    public class DocumentBuilder
    {
        readonly Document document;
        W.Paragraph paragraph;

        public DocumentBuilder(Document document)
        {
            this.document = document;
            PageSetup = new PageSetup(document.Section);
        }

        public Font Font { get; } = new Font();

        public ParagraphFormat ParagraphFormat { get; } = new ParagraphFormat();

        public PageSetup PageSetup { get; private set; }

        // "\r\n" ends the paragraph; the rest becomes runs in the builder's font.
        public void Write(string text)
        {
            string[] parts = text.Split(new[] { "\r\n" }, StringSplitOptions.None);
            for (int i = 0; i < parts.Length; i++)
            {
                if (i > 0)
                {
                    paragraph = null;
                }
                W.Paragraph current = Current();
                if (parts[i].Length > 0)
                {
                    current.Append(Document.MakeRun(parts[i], Font));
                }
            }
        }

        public Node InsertNode(Node node)
        {
            Current().Append(node.Element);
            return node;
        }

        W.Paragraph Current()
        {
            if (paragraph == null)
            {
                paragraph = new W.Paragraph();
                document.Add(paragraph);
            }
            // The paragraph carries the format's line spacing: Multiple counts in 240ths of a line of 12 points.
            if (ParagraphFormat.LineSpacing > 0)
            {
                paragraph.ParagraphProperties = new W.ParagraphProperties(new W.SpacingBetweenLines
                {
                    Line = ((int)Math.Round(ParagraphFormat.LineSpacing * 20)).ToString(CultureInfo.InvariantCulture),
                    LineRule = W.LineSpacingRuleValues.Auto
                });
            }
            return paragraph;
        }
    }
}

namespace Aspose.Words.Drawing
{
    public enum ShapeType { TextBox }

    public enum WrapType { None }

    public class TextBox
    {
        public double InternalMarginLeft { get; set; }
        public double InternalMarginRight { get; set; }
        public double InternalMarginTop { get; set; }
        public double InternalMarginBottom { get; set; }
    }

    // A text box at its place on the page, written as a VML shape holding its paragraphs.
    public class Shape : Node
    {
        readonly List<Node> children = new List<Node>();

        public Shape(Document document, ShapeType type) : base(null) { }

        public TextBox TextBox { get; } = new TextBox();
        public double Width { get; set; }
        public double Height { get; set; }
        public double Left { get; set; }
        public double Top { get; set; }
        public WrapType WrapType { get; set; }
        public bool Stroked { get; set; }

        public Node AppendChild(Node child)
        {
            children.Add(child);
            return child;
        }

        internal override OpenXmlElement Element
        {
            get
            {
                CultureInfo c = CultureInfo.InvariantCulture;
                V.TextBox box = new V.TextBox(new W.TextBoxContent(children.Select(child => child.Element.CloneNode(true))))
                {
                    Inset = string.Format(c, "{0}pt,{1}pt,{2}pt,{3}pt", TextBox.InternalMarginLeft, TextBox.InternalMarginTop, TextBox.InternalMarginRight, TextBox.InternalMarginBottom)
                };
                string style = string.Format(c, "position:absolute;margin-left:{0}pt;margin-top:{1}pt;width:{2}pt;height:{3}pt;"
                    + "mso-position-horizontal-relative:page;mso-position-vertical-relative:page", Left, Top, Width, Height);
                // As with Run, the shape is built when Element is read, so children appended after
                // InsertNode never reach the document.
                return new W.Run(new W.Picture(new V.Shape(box) { Style = style, Stroked = Stroked }));
            }
        }
    }
}

namespace Aspose.Words.Saving
{
    public enum PdfCompliance { Pdf17, PdfA1a }

    public enum PdfFontEmbeddingMode { EmbedAll }

    public enum PdfImageCompression { Jpeg }

    public enum PdfTextCompression { None }

    public abstract class SaveOptions
    {
        public SaveFormat SaveFormat { get; set; }
    }

    // Options that change nothing in the layout stand-in are kept and not used.
    public class PdfSaveOptions : SaveOptions
    {
        public PdfSaveOptions() { SaveFormat = SaveFormat.Pdf; }
        public int JpegQuality { get; set; }
        public PdfCompliance Compliance { get; set; }
        public bool CreateNoteHyperlinks { get; set; }
        public bool ExportDocumentStructure { get; set; }
        public PdfFontEmbeddingMode FontEmbeddingMode { get; set; }
        public PdfImageCompression ImageCompression { get; set; }
        public PdfTextCompression TextCompression { get; set; }
    }
}
