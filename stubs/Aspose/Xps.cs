// Stand-in for Aspose: how the Aspose.Pdf stand-in loads an XPS file. Each FixedPage of the package, in the
// order its FixedDocument lists them, becomes a page of its size holding its Glyphs' text where they stand.
using System;
using System.Globalization;
using System.IO.Compression;
using System.Linq;
using System.Xml.Linq;

namespace Aspose.Pdf
{
    internal static class XpsReader
    {
        // XPS measures in 1/96 inch, PDF in points.
        const double Scale = 72.0 / 96.0;

        internal static void Load(string file, Document document)
        {
            using (ZipArchive package = ZipFile.OpenRead(file))
            {
                foreach (ZipArchiveEntry fixedDocument in package.Entries.Where(entry => entry.FullName.EndsWith(".fdoc", StringComparison.OrdinalIgnoreCase)))
                {
                    Uri baseUri = new Uri("http://xps/" + fixedDocument.FullName);
                    foreach (XElement content in Read(fixedDocument).Descendants().Where(element => element.Name.LocalName == "PageContent"))
                    {
                        string path = new Uri(baseUri, (string)content.Attribute("Source")).AbsolutePath.TrimStart('/');
                        XElement fixedPage = Read(package.GetEntry(Uri.UnescapeDataString(path)));
                        Page page = document.Pages.Add();
                        page.SetPageSize(Number(fixedPage, "Width"), Number(fixedPage, "Height"));
                        foreach (XElement glyphs in fixedPage.Descendants().Where(element => element.Name.LocalName == "Glyphs"))
                        {
                            page.Placed.Add(Tuple.Create(Number(glyphs, "OriginX"), Number(glyphs, "OriginY"), Number(glyphs, "FontRenderingEmSize"), (string)glyphs.Attribute("UnicodeString")));
                        }
                    }
                }
            }
        }

        static XElement Read(ZipArchiveEntry entry)
        {
            using (System.IO.Stream stream = entry.Open())
            {
                return XElement.Load(stream);
            }
        }

        static double Number(XElement element, string name)
        {
            return double.Parse((string)element.Attribute(name), CultureInfo.InvariantCulture) * Scale;
        }
    }
}
