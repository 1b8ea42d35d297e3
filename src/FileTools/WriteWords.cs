/*
 * Builds Word documents from text items placed by pixel-style coordinates, either as floating text
 * boxes or as flowing text padded with spaces and line breaks, and can also concatenate existing
 * documents. write dispatches on flag to writeForEdit or writeForCompose. Both choose a paper size
 * from the page width, clear the margins, and size each item's font from its width and character
 * count through GetMaxFont_* and ST_GetFontSize_Width_*. writeForEdit keeps running state about
 * the previous item's box to decide between continuing a line and starting a new one, so its
 * output depends on list order.
 */
using Aspose.Words;
using Aspose.Words.Drawing;
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Drawing;
namespace FileTools
{
    /// <summary>
    /// One positioned text item; the writers convert these numbers to points with 72/96, so they
    /// are treated as 96-per-inch units.
    /// </summary>
    public class WordsLocation
    {
        public string WordText { set; get; }
        public int Left { set; get; }
        public int Top { set; get; }
        public int Width { set; get; }
        public int Height { set; get; }
    }
    public class WriteWords
    {

        /// <summary>
        /// flag 0 selects the flowing layout; any other value selects the text-box layout.
        /// </summary>
        public static void write(List<WordsLocation> words, string outputFile,int width,int flag)
        {
            if (flag == 0)
            {
                writeForEdit(words, outputFile, width);
            } else
            {
                writeForCompose(words, outputFile, width);
            }
        }

        public static void merge(string[] fileList, string outputFile)
        {
            // The first file becomes the base document and each later one is appended with its own
            // formatting kept; an empty fileList saves nothing and creates no output file.
            Document mergedDoc = null;
            foreach(var file in fileList)
            {
                if(mergedDoc == null)
                    mergedDoc = new Document(file);
                else
                    mergedDoc.AppendDocument(new Document(file), ImportFormatMode.KeepSourceFormatting);
            }
            if(mergedDoc != null)
                mergedDoc.Save(outputFile);
        }

        /// <summary>
        /// Places every item in its own absolutely positioned, borderless text box, so the page
        /// reproduces the input coordinates rather than a text flow.
        /// </summary>
        public static void writeForCompose(List<WordsLocation> words, string outputFile, int width)
        {
            double dWidth = width;           
            
            //生成文本
            Document mdoc = new Document();
            DocumentBuilder builder = new DocumentBuilder(mdoc);
            builder.Font.Color = Color.Black;

            //页面设置
            PageSetup setupMdoc = builder.PageSetup;
            const double A4_WIDTH = 794;
            const double A3_WIDTH = 1123;
            const double A2_WIDTH = 1633;
            // Thresholds are the A4, A3 and A2 widths in 96-per-inch pixels: a width of 1000 is
            // above 794 and at most 1123, so the page is A3. Widths above 1123 all get Ledger, and
            // every branch sets zero margins so coordinates start at the paper edge.
            if (dWidth <= A4_WIDTH)
            {
                setupMdoc.PaperSize = PaperSize.A4;
                setupMdoc.LeftMargin = 0;
                setupMdoc.RightMargin = 0;
                setupMdoc.TopMargin = 0;
                setupMdoc.BottomMargin = 0;
            }
            else if (dWidth > A4_WIDTH && dWidth <= A3_WIDTH)
            {
                setupMdoc.PaperSize = PaperSize.A3;
                setupMdoc.LeftMargin = 0;
                setupMdoc.RightMargin = 0;
                setupMdoc.TopMargin = 0;
                setupMdoc.BottomMargin = 0;
            }
            else if (dWidth > A3_WIDTH && dWidth <= A2_WIDTH)
            {
                setupMdoc.PaperSize = PaperSize.Ledger;
                setupMdoc.LeftMargin = 0;
                setupMdoc.RightMargin = 0; 
                setupMdoc.TopMargin = 0;
                setupMdoc.BottomMargin = 0;
            }
            else
            {
                setupMdoc.PaperSize = PaperSize.Ledger;
                setupMdoc.LeftMargin = 0;
                setupMdoc.RightMargin = 0;
                setupMdoc.TopMargin = 0;
                setupMdoc.BottomMargin = 0;
            }

            // Sets 宋体 for every script range so East Asian and Latin text share one font.
            builder.Font.NameFarEast = "宋体";
            builder.Font.NameAscii = "宋体";
            builder.Font.NameOther = "宋体";
            builder.Font.Name = "宋体";
            foreach (var word in words)
            {
                string strText = word.WordText;
                // Integer pixel-to-point conversion that truncates: Left 100 gives 7200 / 96 = 75
                // points, and Width 10 gives 7 rather than 7.5.
                int nLeft = word.Left * 72 / 96;
                int nTop = word.Top * 72 / 96;
                int nWidth = word.Width * 72 / 96;
                int nHeight = word.Height * 72 / 96;

                // Negative sizes are flipped to positive before the text box is built.
                if (nWidth < 0)
                    nWidth *= -1;

                if (nHeight < 0)
                    nHeight *= -1;

                // For a 200-pixel box holding 5 characters, nWidth is 150, ST_GetFontSize_Width_PB
                // computes 150 * 72 / 96 / 5 = 22.5, and that snaps to 23 + 1.5 = 24.5.
                builder.InsertNode(ShapeMore_PB(mdoc, strText, nLeft, nTop, nWidth, nHeight, GetMaxFont_PB(nWidth, nHeight, strText)));
            }
            mdoc.Save(outputFile);
        }

        /// <summary>
        /// Approximates the layout with ordinary text: line breaks stand in for vertical position,
        /// at one break per 24 units plus one, and 10-point spaces stand in for horizontal
        /// position, at one per 7 units plus one.
        /// </summary>
        public static void writeForEdit(List<WordsLocation> words, string outputFile, int width)
        {
            double dWidth = width; //page width
           
            //生成文本
            Document mdoc = new Document();
            DocumentBuilder builder = new DocumentBuilder(mdoc);
            builder.Font.Color = Color.Black;

            //页面设置
            PageSetup setupMdoc = builder.PageSetup;
            const double A4_WIDTH = 794;
            const double A3_WIDTH = 1123;            
            const double A2_WIDTH = 1633;
            if (dWidth <= A4_WIDTH)
            {
                setupMdoc.PaperSize = PaperSize.A4;
                setupMdoc.LeftMargin = 0;
                setupMdoc.RightMargin = 0;
                setupMdoc.TopMargin = 0;
                setupMdoc.BottomMargin = 0;
            }
            else if (dWidth > A4_WIDTH && dWidth <= A3_WIDTH)
            {
                setupMdoc.PaperSize = PaperSize.A3;
                setupMdoc.LeftMargin = 0;
                setupMdoc.RightMargin = 0;
                setupMdoc.TopMargin = 0;
                setupMdoc.BottomMargin = 0;
            }
            else if (dWidth > A3_WIDTH && dWidth <= A2_WIDTH)
            {
                setupMdoc.PaperSize = PaperSize.Ledger;
                setupMdoc.LeftMargin = 0;
                setupMdoc.RightMargin = 0;
                setupMdoc.TopMargin = 0;
                setupMdoc.BottomMargin = 0;
            }
            else
            {
                setupMdoc.PaperSize = PaperSize.Ledger;
                setupMdoc.LeftMargin = 0;
                setupMdoc.RightMargin = 0;
                setupMdoc.TopMargin = 0;
                setupMdoc.BottomMargin = 0;
            }


            builder.Font.NameFarEast = "宋体";
            builder.Font.NameAscii = "宋体";
            builder.Font.NameOther = "宋体";
            builder.Font.Name = "宋体";
            // Stretches characters to 110 percent of their normal width.
            builder.Font.Scaling = 110;

            int nLastLeftBJ = 0;
            int nLastTopBJ = 0;
            int nLastRightBJ = 0;
            int nLastBottomBJ = 0;
            // Height in input units that one inserted line break is taken to cover.
            int nHangGao = 24;
            bool bFirst = true;
            foreach (var word in words)
            {          
                string strText = word.WordText;

                // The first item sets the reference box that later items are compared with.
                if(bFirst)
                {
                    bFirst = false;
                    nLastLeftBJ = word.Left;
                    nLastTopBJ = word.Top;
                    nLastRightBJ = word.Left + word.Width;
                    nLastBottomBJ = word.Top + word.Height;

                    //设置行高
                    if (nLastTopBJ != 0)
                    {
                        // Inclusive loop writes Top / 24 + 1 breaks: Top 50 gives 2 + 1 = 3, and a
                        // Top of 0 skips this block and writes none.
                        for (int i = 0; i <= nLastTopBJ / nHangGao; i++)
                        {
                            builder.Write("\r\n");
                        }
                    }

                    //填充左边的空格
                    GetSpace_BJ(nLastLeftBJ, builder);

                    //设置字体大小
                    double font_bj = GetMaxFont_BJ(word.Width * 72.0 / 96, word.Height * 72 / 96, strText);
                    
                    // GetSpace_BJ has just set the size to 10, so the item's own size must be set
                    // again before its text is written.
                    builder.Font.Size = font_bj;
                    builder.ParagraphFormat.LineSpacingRule = LineSpacingRule.Multiple;
                    builder.ParagraphFormat.LineSpacing = 14.4;
                    builder.Write(strText);
                }
                else
                {                    
                    int nLastLeftBJ_Two = word.Left;
                    int nLastTopBJ_Two = word.Top;
                    int nLastRightBJ_Two = word.Left + word.Width;
                    int nLastBottomBJ_Two = word.Top + word.Height;
                    int nWaiMo_Cha = 4;

                    // Same line when the new bottom, or the new top, lies within 4 units
                    // (exclusive) of the reference: bottoms 100 and 103 match, while 100 and 104
                    // do not unless the tops match.
                    if ((nLastBottomBJ_Two > nLastBottomBJ - nWaiMo_Cha && nLastBottomBJ_Two < nLastBottomBJ + nWaiMo_Cha)
                        || (nLastTopBJ_Two > nLastTopBJ - nWaiMo_Cha && nLastTopBJ_Two < nLastTopBJ + nWaiMo_Cha))
                    {
                        // Pads only the gap since the previous item's right edge: a gap of 35
                        // writes 35 / 7 + 1 = 6 spaces, a gap of -3 writes one, and an overlap of
                        // -10 writes none because -10 / 7 truncates to -1.
                        GetSpace_BJ(nLastLeftBJ_Two - nLastRightBJ, builder);
                        // Width 200 gives 150 here and 112.5 after the second 72/96 scaling inside
                        // ST_GetFontSize_Width_BJ, so 5 characters give 22.5 and a 24.5-point
                        // size.
                        double font_bj = GetMaxFont_BJ(word.Width * 72.0 / 96, word.Height * 72 / 96, strText);
                        builder.Font.Size = font_bj;
                        builder.ParagraphFormat.LineSpacingRule = LineSpacingRule.Multiple;
                        builder.ParagraphFormat.LineSpacing = 14.4;
                        builder.Write(strText);

                        // The reference top stays that of the line's first item while the bottom
                        // is averaged: bottoms 100 and 102 give 101, so a slightly drifting line
                        // can still match later items.
                        nLastRightBJ = nLastRightBJ_Two;
                        nLastBottomBJ = (nLastBottomBJ + nLastBottomBJ_Two) / 2;
                    }
                    else
                    {
                        // Writes (top - previous bottom) / 24 + 1 breaks: top 130 after bottom 100
                        // gives 2, and a top 24 or more above the previous bottom gives none.
                        for (int i = 0; i <= (nLastTopBJ_Two - nLastBottomBJ) / nHangGao; i++)
                        {
                            builder.Write("\r\n");
                        }
                        nLastLeftBJ = nLastLeftBJ_Two;
                        nLastTopBJ = nLastTopBJ_Two;
                        nLastRightBJ = nLastRightBJ_Two;
                        nLastBottomBJ = nLastBottomBJ_Two;
                        // On a new line the padding is measured from the page's left edge, not
                        // from the previous item.
                        GetSpace_BJ(nLastLeftBJ_Two, builder);
                        double font_bj = GetMaxFont_BJ(word.Width * 72.0 / 96, word.Height * 72 / 96, strText);
                        builder.Font.Size = font_bj;
                        builder.ParagraphFormat.LineSpacingRule = LineSpacingRule.Multiple;
                        builder.ParagraphFormat.LineSpacing = 14.4;
                        builder.Write(strText);
                    }
                }
            }
            mdoc.Save(outputFile);

        }
        static double GetMaxFont_BJ(double dWidth,int nHeight, string strText)
        {
            // Removes every run of characters outside printable ASCII '!' to '~', so
            // iCnt_Ch_Songti counts the rest, spaces included. Both counts are summed later, so
            // only strText.Length affects the size.
            string strText_repTemp = System.Text.RegularExpressions.Regex.Replace(strText, @"[^!-~]+", "");
            int iCnt_Ch_Songti = strText.Length - strText_repTemp.Length;
            int iCnt_En_Songti = strText_repTemp.Length;
            double dFontSize = ST_GetFontSize_Width_BJ(dWidth,iCnt_Ch_Songti,iCnt_En_Songti);

            return dFontSize;
        }
        static double GetMaxFont_PB(double dWidth, int nHeight, string strText)
        {
            // Same character counting as GetMaxFont_BJ, feeding the text-box size calculation.
            string strText_repTemp = System.Text.RegularExpressions.Regex.Replace(strText, @"[^!-~]+", "");
            int iCnt_Ch_Songti = strText.Length - strText_repTemp.Length;
            int iCnt_En_Songti = strText_repTemp.Length;
            double dFontSize = ST_GetFontSize_Width_PB(dWidth,iCnt_Ch_Songti,iCnt_En_Songti);

            return dFontSize;
        }
        static string GetSpace_BJ(int nWidth,DocumentBuilder builder)
        {
            builder.Font.Size = 10.0;
            string strResult = "";
            // Writes nWidth / 7 + 1 spaces at 10 points: 70 gives 11, 0 gives one, and -7 or less
            // gives none. The size change stays on the builder after return.
            for (int i = 0; i <= nWidth / 7; i++)
            {
                strResult += " ";
            }

            builder.Write(strResult);
            return strResult;
        }
        public static Aspose.Words.Drawing.Shape ShapeMore_PB(Document mdoc, string wmText,double left,double top,int iWidth,int iHeight, double iFont)
        {
            Shape shape = new Aspose.Words.Drawing.Shape(mdoc, Aspose.Words.Drawing.ShapeType.TextBox);

            // Zero internal margins let the text begin at the box edge, matching the source
            // coordinates.
            shape.TextBox.InternalMarginLeft = 0;
            shape.TextBox.InternalMarginRight = 0;
            shape.TextBox.InternalMarginTop = 0;
            shape.TextBox.InternalMarginBottom = 0;

            shape.Width = iWidth;
            shape.Height = iHeight;
            shape.Left = left;
            shape.Top = top;
            // WrapType.None lets the box float without pushing other content, and Stroked false
            // drops its outline.
            shape.WrapType = WrapType.None;
            shape.Stroked = false;
            Paragraph para = new Paragraph(mdoc);
            // The run goes into a paragraph inside the shape and carries its own font and size,
            // independent of the builder's current font.
            shape.AppendChild(para);

            Run run = new Run(mdoc)
            {
                Text = wmText,
                Font =
                {
                    NameFarEast = "宋体",
                    NameAscii = "宋体",
                    NameOther = "宋体",
                    Name = "宋体",
                    Size = iFont,
                }
            };
            para.AppendChild(run);


            return shape;
        }
        /// <summary>
        /// Estimates a size as width * 72 / 96 divided by the character count, then snaps it up to
        /// the first table value not below it and adds 1.5: an estimate of 11.2 becomes 12 + 1.5 =
        /// 13.5, while anything above 26 is returned unchanged. An empty text divides by zero in
        /// floating point, so a positive width gives Infinity, which passes every entry and is
        /// returned as is.
        /// </summary>
        static double ST_GetFontSize_Width_BJ(double dWidth, int nSongTiChCount, int nSongTiEnCount)
        {
            double dFontSize = dWidth * 72.0 / 96.0 / (nSongTiChCount + nSongTiEnCount);
            double[] arrFontLaw = new double[] { 6.5, 7.5, 8, 9, 10, 10.5, 11, 12, 13, 14, 15, 16, 17, 18, 19, 20, 21, 22, 23, 24, 25, 26 };
            for (int i = 0; i < arrFontLaw.Length; i++)
            {
                if (dFontSize > arrFontLaw[i])
                {
                    continue;
                }
                else
                {
                    dFontSize = arrFontLaw[i] + 1.5;
                    break;
                }
            }
            GC.Collect();
            return dFontSize;
        }
        /// <summary>
        /// Same estimate and snapping as ST_GetFontSize_Width_BJ, applied to the text-box layout.
        /// </summary>
        static double ST_GetFontSize_Width_PB(double dWidth, int nSongTiChCount, int nSongTiEnCount)
        {
            double dFontSize = dWidth * 72.0 / 96.0 / (nSongTiChCount + nSongTiEnCount);
            double[] arrFontLaw = new double[] { 6.5, 7.5, 8, 9, 10, 10.5, 11, 12, 13, 14, 15, 16, 17, 18, 19, 20, 21, 22, 23, 24, 25, 26 };
            for (int i = 0; i < arrFontLaw.Length; i++)
            {
                if (dFontSize > arrFontLaw[i])
                {
                    continue;
                }
                else
                {
                    dFontSize = arrFontLaw[i] + 1.5;
                    break;
                }
            }
            GC.Collect();
            return dFontSize;
        }
    }
}
