/*
 * Writes status lines to standard output as "level:value", with the level printed as its integer
 * code, so a reading process can split each line at the first colon. Each public method picks one
 * level and formats its value, and every line goes out through writeLine.
 */
using System;

namespace FileConvert
{
    class AsposeLog
    {
        /// <summary>
        /// Only levelUnkown and levelError have explicit values (0 and 1); the rest follow in order
        /// as 2 through 6, and these numbers are what appears before the colon.
        /// </summary>
        enum Level
        {
            /// <summary>
            /// 未知
            /// </summary>
            levelUnkown = 0,
            /// <summary>
            /// 错误
            /// </summary>
            levelError = 1,
            /// <summary>
            /// 进度
            /// </summary>
            levelProgress,
            /// <summary>
            /// 信息
            /// </summary>
            levelInfo,
            /// <summary>
            /// 成功
            /// </summary>
            levelSuccess,
            /// <summary>
            /// 受保护
            /// </summary>
            levelProtect,
            /// <summary>
            /// 数目
            /// </summary>
            levelCount,
        }
        public static void error(string err)
        {
            writeLine(Level.levelError, err);
           
        }
        public static void progress(int cur,int total)
        {
            // Integer percentage that truncates: cur 3 of total 8 gives 300 / 8 = 37, printed as
            // "2:37". A total of 0 throws DivideByZeroException.
            int val = cur * 100 / total;
            writeLine(Level.levelProgress, val.ToString());

        }
        public static void progress(int val)
        {
            writeLine(Level.levelProgress, val.ToString());

        }
        
        public static void success()
        {
            writeLine(Level.levelSuccess, "success");

        }
      public static void info(string msg)
        {
            writeLine(Level.levelInfo, msg);

        }
        public static void protect()
        {
            writeLine(Level.levelProtect, "protect");

        }
        public static void count(int num)
        {
            writeLine(Level.levelCount, num.ToString());
        }
        static void writeLine(Level level, string val)
        {
            Console.WriteLine(string.Format("{0}:{1}", (int)level, val));
            
        }
    }
}
