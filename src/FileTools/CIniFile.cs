/*
 * Reads the license text from the "key" entry of the ASPOSE section in config.ini, located in the
 * application's base directory, through the Windows profile API.
 */
using System;
using System.Text;
using System.Runtime.InteropServices;
using System.IO;

namespace FileTools
{
    class CIniFile
    {
        #region 读INI文件

        [DllImport("kernel32")]
        private static extern int GetPrivateProfileString(string lpAppName, string lpKeyName, string lpDefault, System.Text.StringBuilder lpReturnedString, int nSize, string lpFileName);

        [DllImport("kernel32")]
        private static extern int WritePrivateProfileString(string lpApplicationName, string lpKeyName, string lpString, string lpFileName);

        public static string ReadLicense()
        {
            string iniFile = Path.Combine(System.AppDomain.CurrentDomain.BaseDirectory, "config.ini");;
            if (!File.Exists(iniFile))
            {
                return "";
            }
            System.Text.StringBuilder temp = new System.Text.StringBuilder(4096);
            // Missing files and keys both give an empty string. The 4096-character buffer caps the
            // value at 4095 characters plus the terminator.
            GetPrivateProfileString("ASPOSE", "key", "", temp, 4096, iniFile);
            return temp.ToString();
        }
        #endregion
    }
}
