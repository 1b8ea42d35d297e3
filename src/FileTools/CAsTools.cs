/*
 * Exposes the converters to COM clients: CAsTools implements IAsposeLib, names IAsposeLibEvents as
 * its event source and checks the license before each conversion. SetLicense must be called first.
 * Each call to FileToWord or FileToPdf applies the stored text to the PDF, Words, Cells and Slides
 * libraries, and returns -1 if that fails.
 */
using System;
using System.Text;
using System.Runtime.InteropServices;
using System.Diagnostics;
using System.IO;
using FileConvert;


namespace FileTools
{
    //事件接口定义
    [ComVisible(true)]
    [Guid("673197DE-5DA6-445d-9C79-B4354C89973A")]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IAsposeLibEvents
    {
        [DispId(1)]
        void OnNewMessage(String message);
    }
        
    [Guid("bf713a14-1849-422b-92d3-531f86c80c35")]
    [ClassInterface(ClassInterfaceType.None)]
    [ComSourceInterfaces(typeof(IAsposeLibEvents))]
    public class CAsTools : IAsposeLib
    {

        /// <summary>
        /// License text as given to SetLicense. It is null until then, which makes License() fail.
        /// </summary>
        public string m_strLicense;

        #region IAsposeLib 成员
        //将PDF、Word转换为Word
        public int FileToWord(string files,string outFile, string pageRange,string filePwd)
        {
            Util.LogDebug("start FileToWord");
            if (!License())
            {
                return -1;
            }
            
            return new ToWord(files, outFile,pageRange,filePwd).intResult;
        }

             
        //将Word、Excel、PPT、XPS转换为PDF
        public int FileToPdf(string files, string outFile, string pageRange)
        {
            Util.LogDebug("start FileToPdf");
            if (!License())
            {
                return -1;
            }
          
            return new ToPdf(files, outFile, pageRange).intResult;
        }

        //获取PDF总页数
        public int GetPageCount(string files, string filePwd)
        {
            // Unlike the converters, page counting makes no license check.
            return CToolPage.GetPageCount(files, filePwd, true);
          
        }



        //Aspose授权
        public bool License()
        {
            try
            {
                // The license text is encoded as ASCII bytes. A null m_strLicense throws here and
                // is reported as false.
                var strinfo = new MemoryStream(System.Text.Encoding.ASCII.GetBytes(m_strLicense));
                new Aspose.Pdf.License().SetLicense(strinfo);

                // The stream is rewound before each product so every SetLicense call reads the
                // license from the start.
                strinfo.Position = 0;
                new Aspose.Words.License().SetLicense(strinfo);
                strinfo.Position = 0;
                new Aspose.Cells.License().SetLicense(strinfo);
                strinfo.Position = 0;
                new Aspose.Slides.License().SetLicense(strinfo);
            }
            catch (Exception e)
            {
                Util.LogDebug(string.Format("加载证书失败：{0}{1}", e.Message, e.StackTrace));
                Console.WriteLine(string.Format("加载证书失败：{0}{1}", e.Message, e.StackTrace));
                return false;
            }
            return true;
        }

        public int SetLicense(string strLicense)
        {
            // Only stores the text; it is applied when a conversion calls License(). Always
            // returns 0.
            m_strLicense = strLicense;
            Util.LogDebug("SetLicense");
            return 0;
        }

      
        #endregion
    }
}
