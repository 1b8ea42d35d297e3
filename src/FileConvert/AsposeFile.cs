/*
 * Declares an empty class whose only member is a parameterless constructor with no body.
 */
using Aspose.Cells;
using Aspose.Pdf.Devices;
using Aspose.Pdf.Facades;
using Aspose.Pdf.Text;
using Aspose.Slides;
using Aspose.Words;
using Aspose.Words.Saving;
using System.Drawing.Imaging;

namespace FileConvert
{
    class AsposeFile
    {
        public AsposeFile()
        {
            
        }
    }
}
