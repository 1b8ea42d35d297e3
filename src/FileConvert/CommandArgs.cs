/*
 * Turns command-line tokens such as -input=a.pdf into a table from names to values and answers
 * lookups by name. Parse walks the tokens once through NextToken, keeps those IsArg accepts, and
 * stores each under its lower-cased name. value and check lower-case the key they are given, so
 * lookups ignore case. Later Parse calls on the same instance add to the same table.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace FileConvert
{
    public class CommandArgs
    {
        /// <summary>
        /// Keys are always lower-case; a value is null when the argument had no "=" part.
        /// </summary>
        private Dictionary<string, string> m_argParams = new Dictionary<string, string>();
        //创造带参构造,方法参数为命令行参数args
        public CommandArgs(string[] args)
        {
            Parse(args);//解析命令行
        }
        public CommandArgs() {
          
        }
        /// <summary>
        /// 从参数表格取键
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        public string value(string key, string defaultValue = null)
        {
            // A name given without "=" is present with a null value, so this returns null for it
            // rather than defaultValue.
            key = key.ToLower();
            if (m_argParams.ContainsKey(key))
            { 
                return m_argParams[key];
            }
            return defaultValue;
        }

        /// <summary>
        /// Like value, but a missing name throws instead of yielding a default; a name stored with
        /// a null value still returns null.
        /// </summary>
        public string check(string key)
        {
            key = key.ToLower();
            if (m_argParams.ContainsKey(key))
            {
                return m_argParams[key];
            }
            else
            {
                throw new Exception(string.Format("param {0} not exists!", key));
            }

        }
        //解析命令行方法
        public void Parse(string[] args)
        {
            const string argSplitter = "="; //命令行args:
            char[] argSplitter2 = { '=' }; //命令行args:
            char[] argDash2 = { '-' }; //命令行args: -input
            char[] quot = { '\'', '"' };
            // Starts at -1 because NextToken increments before reading, so the first call looks at
            // args[0].
            int i = -1; //传递参数i
            string curArg = NextToken(args, ref i);//返回第一个命令行参数字符串
            while (curArg != null)//如果该字符串不为空
            {
                // Tokens that fail IsArg, such as a bare value after "-input", are skipped, so a
                // value must be joined to its name with "=".
                if (IsArg(curArg))//如果该字符串是参数设置
                {
                    // Only leading dashes are removed, so "--Input=x" becomes "Input=x", while a
                    // token accepted for its leading backslash keeps the backslash in its name.
                    string argName = curArg.TrimStart(argDash2);//取得字符串开头的“-”,删除,得到参数名
                    string argValue = null; //设置参数值
                    if (argName.Contains(argSplitter))//如果参数中包含"="
                    {
                        // Splits at the first "=", so later ones stay in the value:
                        // "-pageRange=1=3" gives name "pageRange" and value "1=3".
                        int idx = argName.IndexOf(argSplitter);//查找"="的索引
                        argValue = argName.Substring(idx + 1);//截取"="后面所有字符串,即为命令行参数值
                        argName = argName.Substring(0, idx);//截取命令行参数名
                        // Strips any run of single or double quotes from both ends:
                        // "-output='out.pdf'" yields out.pdf.
                        argValue = argValue.Trim(quot);
                        //去掉开头和末尾所有给定的字符
                    }
                    // Dictionary.Add throws ArgumentException when a name appears twice in any
                    // letter case, including one added by an earlier Parse call.
                    m_argParams.Add(argName.ToLower(), argValue);//将参数名设定为小写
                }
                curArg = NextToken(args, ref i);//返回下一个命令行参数
            }
        }

        //判断是否为命令行参数设置方法
        private static bool IsArg(string arg)
        {
            return (arg.StartsWith("-") || arg.StartsWith("\\"));
        }

        //判断是否结束并返回下一个参数的方法
        private static string NextToken(string[] args, ref int ii)
        {
            // Skips tokens that are empty or all whitespace and returns the next one trimmed, or
            // null once the array is exhausted; ii is left at the index of the returned token.
            ii++;
            while (ii < args.Length)
            {
                string token = args[ii].Trim();//去掉开头和结尾的空格
                if (token != string.Empty)//判断该字符串是否为空
                {
                    return token;//不为空则返回该字符串
                }
                ii++;
            }
            return null;//为空返回空值
        }


    }
}
