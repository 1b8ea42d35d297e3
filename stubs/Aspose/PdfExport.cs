// Stand-in for Aspose: what the Aspose.Pdf stand-in saves a PDF's text as. HTML is written by hand,
// .docx and .pptx through DocumentFormat.OpenXml, .xlsx through NPOI; each keeps only the text lines.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using DocumentFormat.OpenXml.Packaging;
using NPOI.SS.UserModel;
using NPOI.XSSF.UserModel;
using W = DocumentFormat.OpenXml.Wordprocessing;

namespace Aspose.Pdf
{
    internal static class PdfExport
    {
        internal static byte[] Html(List<List<List<string>>> pages)
        {
            StringBuilder html = new StringBuilder("<!DOCTYPE html>\n<html><head><meta charset=\"utf-8\"></head><body>\n");
            foreach (List<List<string>> page in pages)
            {
                html.Append("<div class=\"page\">\n");
                foreach (List<string> line in page)
                {
                    // A line's words are joined with single spaces and HTML-encoded, and
                    // positions, fonts and pictures are dropped, unlike Aspose's HTML output,
                    // which places the text where it stands on the page.
                    html.AppendFormat("<p>{0}</p>\n", WebUtility.HtmlEncode(string.Join(" ", line)));
                }
                html.Append("</div>\n");
            }
            return Encoding.UTF8.GetBytes(html.Append("</body></html>\n").ToString());
        }

        // A sheet a page, a row a line, the line's words in successive cells.
        internal static byte[] Xlsx(List<List<List<string>>> pages)
        {
            XSSFWorkbook book = new XSSFWorkbook();
            for (int p = 0; p < pages.Count; p++)
            {
                ISheet sheet = book.CreateSheet("Sheet" + (p + 1));
                for (int r = 0; r < pages[p].Count; r++)
                {
                    IRow row = sheet.CreateRow(r);
                    for (int c = 0; c < pages[p][r].Count; c++)
                    {
                        row.CreateCell(c).SetCellValue(pages[p][r][c]);
                    }
                }
            }
            MemoryStream stream = new MemoryStream();
            book.Write(stream);
            return stream.ToArray();
        }

        // A paragraph a line, on pages of the PDF's page size.
        internal static byte[] Docx(List<List<List<string>>> pages, Page size)
        {
            MemoryStream stream = new MemoryStream();
            using (WordprocessingDocument word = WordprocessingDocument.Create(stream, DocumentFormat.OpenXml.WordprocessingDocumentType.Document))
            {
                W.Body body = new W.Body();
                // The lines of all pages run on in one body with no page break between them, and
                // every page takes the one size passed in, whereas Aspose's DOCX output keeps each
                // PDF page as a page of its own.
                foreach (List<string> line in pages.SelectMany(page => page))
                {
                    body.Append(new W.Paragraph(new W.Run(new W.Text(string.Join(" ", line)) { Space = DocumentFormat.OpenXml.SpaceProcessingModeValues.Preserve })));
                }
                body.Append(new W.SectionProperties(new W.PageSize { Width = (uint)(size.Width * 20), Height = (uint)(size.Height * 20) }));
                word.AddMainDocumentPart().Document = new W.Document(body);
            }
            return stream.ToArray();
        }

        const string P = "xmlns:a=\"http://schemas.openxmlformats.org/drawingml/2006/main\" xmlns:r=\"http://schemas.openxmlformats.org/officeDocument/2006/relationships\" xmlns:p=\"http://schemas.openxmlformats.org/presentationml/2006/main\"";
        const string Tree = "<p:cSld><p:spTree><p:nvGrpSpPr><p:cNvPr id=\"1\" name=\"\"/><p:cNvGrpSpPr/><p:nvPr/></p:nvGrpSpPr><p:grpSpPr/>{0}</p:spTree></p:cSld>";
        const string Fill = "<a:solidFill><a:schemeClr val=\"phClr\"/></a:solidFill>";

        // A slide a page, holding that page's text in one text box.
        internal static byte[] Pptx(List<List<List<string>>> pages, Page size)
        {
            long cx = (long)(size.Width * 12700), cy = (long)(size.Height * 12700);
            MemoryStream stream = new MemoryStream();
            using (PresentationDocument deck = PresentationDocument.Create(stream, DocumentFormat.OpenXml.PresentationDocumentType.Presentation))
            {
                PresentationPart presentation = deck.AddPresentationPart();
                SlideMasterPart master = presentation.AddNewPart<SlideMasterPart>("rId1");
                SlideLayoutPart layout = master.AddNewPart<SlideLayoutPart>("rId1");
                ThemePart theme = master.AddNewPart<ThemePart>("rId2");
                presentation.AddPart(theme, "rId2");
                layout.AddPart(master, "rId1");
                Feed(theme, "<a:theme " + P + " name=\"Office\"><a:themeElements><a:clrScheme name=\"Office\">"
                    + string.Concat(new[] { "dk1", "lt1", "dk2", "lt2", "accent1", "accent2", "accent3", "accent4", "accent5", "accent6", "hlink", "folHlink" }
                        .Select((name, i) => string.Format("<a:{0}><a:srgbClr val=\"{1}\"/></a:{0}>", name, i % 2 == 0 ? "000000" : "FFFFFF")))
                    + "</a:clrScheme><a:fontScheme name=\"Office\"><a:majorFont><a:latin typeface=\"DejaVu Sans\"/><a:ea typeface=\"\"/><a:cs typeface=\"\"/></a:majorFont>"
                    + "<a:minorFont><a:latin typeface=\"DejaVu Sans\"/><a:ea typeface=\"\"/><a:cs typeface=\"\"/></a:minorFont></a:fontScheme><a:fmtScheme name=\"Office\">"
                    + "<a:fillStyleLst>" + Fill + Fill + Fill + "</a:fillStyleLst><a:lnStyleLst>" + string.Concat(Enumerable.Repeat("<a:ln>" + Fill + "</a:ln>", 3))
                    + "</a:lnStyleLst><a:effectStyleLst>" + string.Concat(Enumerable.Repeat("<a:effectStyle><a:effectLst/></a:effectStyle>", 3))
                    + "</a:effectStyleLst><a:bgFillStyleLst>" + Fill + Fill + Fill + "</a:bgFillStyleLst></a:fmtScheme></a:themeElements></a:theme>");
                Feed(master, "<p:sldMaster " + P + ">" + string.Format(Tree, "") + "<p:clrMap bg1=\"lt1\" tx1=\"dk1\" bg2=\"lt2\" tx2=\"dk2\" accent1=\"accent1\" accent2=\"accent2\" accent3=\"accent3\""
                    + " accent4=\"accent4\" accent5=\"accent5\" accent6=\"accent6\" hlink=\"hlink\" folHlink=\"folHlink\"/><p:sldLayoutIdLst><p:sldLayoutId id=\"2147483649\" r:id=\"rId1\"/></p:sldLayoutIdLst></p:sldMaster>");
                Feed(layout, "<p:sldLayout " + P + ">" + string.Format(Tree, "") + "<p:clrMapOvr><a:masterClrMapping/></p:clrMapOvr></p:sldLayout>");
                StringBuilder ids = new StringBuilder();
                for (int i = 0; i < pages.Count; i++)
                {
                    SlidePart slide = presentation.AddNewPart<SlidePart>("rId" + (i + 3));
                    slide.AddPart(layout, "rId1");
                    string text = string.Concat(pages[i].Select(line => "<a:p><a:r><a:rPr lang=\"en-US\"/><a:t>" + WebUtility.HtmlEncode(string.Join(" ", line)) + "</a:t></a:r></a:p>"));
                    Feed(slide, "<p:sld " + P + ">" + string.Format(Tree, "<p:sp><p:nvSpPr><p:cNvPr id=\"2\" name=\"Text\"/><p:cNvSpPr txBox=\"1\"/><p:nvPr/></p:nvSpPr><p:spPr><a:xfrm><a:off x=\"0\" y=\"0\"/>"
                        + string.Format("<a:ext cx=\"{0}\" cy=\"{1}\"/></a:xfrm><a:prstGeom prst=\"rect\"><a:avLst/></a:prstGeom></p:spPr><p:txBody><a:bodyPr/><a:lstStyle/>", cx, cy)
                        + (text.Length > 0 ? text : "<a:p/>") + "</p:txBody></p:sp>") + "<p:clrMapOvr><a:masterClrMapping/></p:clrMapOvr></p:sld>");
                    ids.AppendFormat("<p:sldId id=\"{0}\" r:id=\"rId{1}\"/>", 256 + i, i + 3);
                }
                Feed(presentation, "<p:presentation " + P + "><p:sldMasterIdLst><p:sldMasterId id=\"2147483648\" r:id=\"rId1\"/></p:sldMasterIdLst><p:sldIdLst>" + ids
                    + string.Format("</p:sldIdLst><p:sldSz cx=\"{0}\" cy=\"{1}\"/><p:notesSz cx=\"6858000\" cy=\"9144000\"/></p:presentation>", cx, cy));
            }
            return stream.ToArray();
        }

        static void Feed(OpenXmlPart part, string xml)
        {
            byte[] data = Encoding.UTF8.GetBytes("<?xml version=\"1.0\" encoding=\"UTF-8\" standalone=\"yes\"?>" + xml);
            using (Stream stream = part.GetStream(FileMode.Create))
            {
                stream.Write(data, 0, data.Length);
            }
        }
    }
}
