/*
 * Declares a COM interop contract for licensing, page counting and file conversion, with every
 * method returning an int.
 */
namespace FileTools
{
    using System;
    using System.Runtime.InteropServices;

    /// <summary>
    /// Changing this GUID or any DispId breaks existing COM clients bound to them.
    /// </summary>
    [Guid("eb58a6d0-14e6-4e3f-a89d-89ce2711dfda")]
    public interface IAsposeLib
    {
        [DispId(1)]
        int SetLicense(string strLicense);
        [DispId(2)]
        int GetPageCount(string files,string filePwd);
        [DispId(3)]
        int FileToWord(string files, string outFile, string pageRange,string filePwd);
        [DispId(4)]
        int FileToPdf(string files, string outFile, string pageRange);
    }
}
