/*
 * Helpers for page-range strings, debug logging and recursive directory removal. ParsePage turns a
 * range such as "1,3-5" into 1-based page numbers limited by a page count, after first replacing
 * an int.MaxValue token with the file's page count from CToolPage. The converters treat its null
 * or empty result as all pages. ParsePageList parses the same syntax into an array, without limits
 * or deduplication.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using FileConvert;

internal class Util
{
    /// <summary>
    /// Debug.WriteLine is compiled in only when the DEBUG symbol is defined.
    /// </summary>
    public static void LogDebug(string strInfo)
    {

        Debug.WriteLine(strInfo);
    }

    /// <summary>
    /// 解析转换列表
    /// </summary>
    /// <param name="pageSet">页码范围 类似 1,3-5，为空则返回null</param>
    /// <param name="count">PDF总页数</param>
    /// <returns>转发页码列表</returns>
    public static List<int> ParsePage(string pageSet, int count, string fileName, string pwd)
    {
        // 支持2147483647全部参数
        if (!string.IsNullOrEmpty(pageSet))
        {
            // The text of int.MaxValue, "2147483647", anywhere in the range stands for the last
            // page: "3-2147483647" on a 10-page file becomes "3-10". That count comes from
            // CToolPage, not from the count parameter.
            string maxFlag = int.MaxValue.ToString();
            if (pageSet.IndexOf(maxFlag) >= 0)
            {
                CToolPage.GetPageCount(fileName, pwd,false);
                int countInt = CToolPage.intResult;

                // 大部分错误时都会返回0，这里最多重试5次
                int iRetryCount = 5;

                // GetPageCount is retried up to five more times while it gives 0. If every attempt
                // gives 0, the token is replaced by "0".
                while (countInt == 0 && iRetryCount>0)
                {
                    CToolPage.GetPageCount(fileName, pwd,false);
                    countInt = CToolPage.intResult;
                    iRetryCount--;
                
                }

                string countPdf = countInt.ToString();
                pageSet = pageSet.Replace(maxFlag, countPdf);
            }
        }

        var result = new List<int>();
        try
        {
            string[] pagesList;
            char[] separatorsOne = { ',' };

            // A null pageSet throws here, and an empty one throws below at valueList[1]. Both are
            // swallowed by the filtered catch, so null and "" both return null.
            pagesList = pageSet.Split(separatorsOne);

            // 获取每部分
            for (int i = 0; i < pagesList.Length; i++)
            {
                int currentPage = 0;
                if (!pagesList[i].Contains("-") && Int32.TryParse(pagesList[i].Trim(), out currentPage))
                {
                    // A single number is kept only if it lies in 1..count, where a count of -1
                    // means no upper limit. Single numbers are not checked for duplicates, unlike
                    // range members.
                    if (currentPage > 0 && (count == -1 || currentPage <= count))
                    {
                        result.Add(currentPage);
                    }
                }
                else
                {
                    // 切割获取首尾值
                    int leftNum = 0;
                    int rightNum = 0;
                    char[] separatorsTwo = { '-' };
                    string[] valueList = pagesList[i].Split(separatorsTwo);

                    Int32.TryParse(valueList[0], out leftNum);
                    Int32.TryParse(valueList[1], out rightNum);

                    // 反序则调整相应数值
                    if (leftNum >= rightNum)
                    {
                        // Example: "6-3" becomes 3..6, so a reversed range still adds pages in
                        // ascending order.
                        int tempNum = leftNum;
                        leftNum = rightNum;
                        rightNum = tempNum;
                    }
                    // 添加范围内页码
                    for (int page = leftNum; page <= rightNum; page++)
                    {
                        // A range page is skipped if it was already added: "5,3-6" with count 5
                        // gives [5, 3, 4], because 5 is present and 6 exceeds the count.
                        if (page > 0 && (page <= count || count == -1) && !result.Contains(page))
                        {
                            result.Add(page);
                        }
                    }
                }
            }

            return result;
        }
        catch when (string.IsNullOrEmpty(pageSet))
        {
        }

        // Reached only after the filtered catch has swallowed an exception; other exceptions reach
        // the caller.
        return null;
    }
   
    /// <summary>
    /// Parses comma-separated pages and dash ranges with no page-count limit and no deduplication.
    /// Empty pieces are skipped, and a non-numeric part makes int.Parse throw.
    /// </summary>
    public static int[] ParsePageList(string pageRange)
    {
        ArrayList arr = new ArrayList();
        foreach (string pages in pageRange.Split(','))
        {
            if (pages != "")
            {
   
                string[] pag = pages.Split('-');

                switch (pag.Length)
                {
                    case 1:
 
                        if (pag[0] != "")
                        {
                            arr.Add(int.Parse(pag[0]));
                        }
                        break;

                    default:
                        int iPage0=0; int iPage1=0;
 


                        if (pag[0] != "")
                        {
                            iPage0 = int.Parse(pag[0]);
                        }

                        if (pag[1] != "")
                        {
                            iPage1 = int.Parse(pag[1]);
                        }
                        // A range with one empty or zero end keeps only the other end: "-4" and
                        // "4-" both give 4, while "0-0" adds nothing.
                        if (iPage0 == 0 || iPage1 == 0)
                        {
                            if (iPage0 != iPage1)
                            {
                                if (iPage0 == 0)
                                {
                                    arr.Add(iPage1);
                                }
                                else
                                {
                                    arr.Add(iPage0);
                                }
                            }
                        }
                        else if (iPage0 == iPage1)
                        {
                            arr.Add(iPage0);
                        }
                        else if (iPage0 < iPage1)
                        {
                            for (int j = iPage0; j <= iPage1; j++)
                            {
                                arr.Add(j);
                            }
                        }
                        else { 
                        
                         // A reversed range is emitted in descending order: "5-3" gives 5, 4, 3.
                         for (int j = iPage0; j >=iPage1; j--)
                            {
                                arr.Add(j);
                            }
                        
                        }
                        break;
                }
               
            }
        }
        return (int[])arr.ToArray(typeof(int));
    }
     
    /// <summary>
    /// Deletes a directory tree depth-first and writes each deleted file's path to the console.
    /// Returns false on any exception, after writing its message to the debug output; otherwise
    /// returns true.
    /// </summary>
    public static bool RemoveDirectory (string filePath)
    { 
        try {
            DirectoryInfo directoryInfo = new DirectoryInfo(filePath);
            directoryInfo.Attributes = FileAttributes.Normal & FileAttributes.Directory;
            File.SetAttributes(filePath, FileAttributes.Normal);
            
            if(Directory.Exists(filePath))
            {
                 
                foreach(string subPath in Directory.GetFileSystemEntries(filePath))
                {
                if(File.Exists(subPath))
                {
                 System.IO.File.Delete(subPath);
                    Console.WriteLine(subPath);
                }
                else
                {
                    // The nested call's result is not checked. If the subdirectory remains, the
                    // Directory.Delete below throws and false is returned.
                    RemoveDirectory(subPath);
                }
                }
                System.IO.Directory.Delete(filePath);


            }
            return true;
        
        }
        catch(Exception e)
        {
         
        
                Debug.WriteLine(e.Message);
          return false;

        } 
    }
}
