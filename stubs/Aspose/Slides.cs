// Stand-in for Aspose.Slides (a paid library no registry serves): a presentation wraps an in-memory
// DocumentFormat.OpenXml PresentationDocument. Saving to PDF is a layout stand-in: a page a chosen slide
// holding its text, through the Aspose.Pdf stand-in.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using DocumentFormat.OpenXml.Packaging;
using A = DocumentFormat.OpenXml.Drawing;
using P = DocumentFormat.OpenXml.Presentation;

namespace Aspose.Slides
{
    public class License
    {
        // No key exists for the stand-in: the program's licence check stays in force.
        public void SetLicense(Stream stream) { throw new InvalidOperationException("The Aspose stand-in accepts no licence."); }
    }

    public class SlideCollection
    {
        public int Count { get; internal set; }
    }

    public class Presentation : IDisposable
    {
        readonly MemoryStream data = new MemoryStream();
        readonly PresentationDocument package;

        // A pptx package (also under a .ppt or .dps name); no served package reads a binary PowerPoint file.
        public Presentation(string file)
        {
            byte[] bytes = File.ReadAllBytes(file);
            if (bytes.Length < 2 || bytes[0] != 'P' || bytes[1] != 'K')
            {
                throw new NotSupportedException("A binary PowerPoint 97 file is not read here.");
            }
            data.Write(bytes, 0, bytes.Length);
            package = PresentationDocument.Open(data, true);
        }

        List<SlidePart> SlideParts
        {
            get
            {
                PresentationPart part = package.PresentationPart;
                return part.Presentation.SlideIdList.Elements<P.SlideId>().Select(id => (SlidePart)part.GetPartById(id.RelationshipId)).ToList();
            }
        }

        public SlideCollection Slides { get { return new SlideCollection { Count = SlideParts.Count }; } }

        // Slides count from 1.
        public void Save(Stream stream, int[] slides, Export.SaveFormat format)
        {
            P.SlideSize size = package.PresentationPart.Presentation.SlideSize;
            List<SlidePart> parts = SlideParts;
            Pdf.Document pdf = new Pdf.Document();
            foreach (int slide in slides)
            {
                Pdf.Page page = pdf.Pages.Add();
                if (size != null)
                {
                    page.SetPageSize(size.Cx.Value / 12700.0, size.Cy.Value / 12700.0);
                }
                IEnumerable<string> lines = parts[slide - 1].Slide.Descendants<A.Paragraph>().Select(paragraph => paragraph.InnerText);
                page.Paragraphs.Add(new Pdf.Text.TextFragment(string.Join("\n", lines)));
            }
            Pdf.PdfText.Write(stream, pdf.ToPdf());
        }

        // Ppt and Pptm are written as the pptx package: no served package writes binary PowerPoint.
        public void Save(string file, Export.SaveFormat format)
        {
            MemoryStream copy = new MemoryStream();
            using (package.Clone(copy))
            {
            }
            File.WriteAllBytes(file, copy.ToArray());
        }

        public void Dispose() { }
    }
}

namespace Aspose.Slides.Export
{
    public enum SaveFormat { Ppt, Pptx, Pptm, Pdf }
}
