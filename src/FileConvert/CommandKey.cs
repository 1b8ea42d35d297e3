/*
 * Holds the argument names the tool looks up through CommandArgs. Some are mixed case, such as
 * pageRange and filePwd; they still match because CommandArgs lower-cases both stored names and
 * lookup keys.
 */
using System;

namespace FileConvert
{
    class CommandKey
    {
        public const string Input = "input";
        public const string Output = "output";
        public const string PageRange = "pageRange";
        public const string FilePwd = "filePwd";
        public const string FileExt = "fileExt";

        public const string Type = "type";
        public const string SubType = "subType";
        public const string Width = "width";
        public const string Flag = "flag";
        public const string Left = "left";
        public const string Top = "top";
        public const string Right = "right";
        public const string Bottom = "bottom";
        public const string Count = "count";
        public const string Words = "words";
        public const string Height = "height";
        public const string Quality = "quality";
    }
}
