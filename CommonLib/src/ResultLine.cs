/*
 * Holds one line of text with its pixel size, alignment and brush, and paints it inside a box of a
 * given width. SetLineDimension measures the text with a Graphics and Font and stores the size.
 * GetStartPos reads that stored width when it places a RIGHT or CENTER line, so measure the line
 * before DoPaint; otherwise the width is 0, or whatever a constructor was given. The static
 * helpers combine the stored sizes of a list of lines.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;

namespace CommonLib
{
    public class ResultLine
    {
        #region Public Props

        public int StartX { get; set; }
        public int PixelHeight { get; set; }
        public int PixelWidth { get; set; }
        public String Text { get; set; }
        public ResultBox.CenterState Center { get; set; }
        public Brush LineBrush { get; set; }

        #endregion

        #region Constructors and Overrides

        public ResultLine()
        {
            StartX = 0;
            PixelHeight = 0;
            PixelWidth = 0;
            Text = "";
            Center = ResultBox.CenterState.LEFT;
            LineBrush = Brushes.Black;
        }

        public ResultLine(String aText, ResultBox.CenterState aCenter = ResultBox.CenterState.LEFT)
        {
            StartX = 0;
            PixelHeight = 0;
            PixelWidth = 0;
            Text = aText;
            Center = aCenter;
            LineBrush = Brushes.Black;
        }

        public ResultLine(String aText, Brush aColor, ResultBox.CenterState aCenter = ResultBox.CenterState.LEFT)
        {
            StartX = 0;
            PixelHeight = 0;
            PixelWidth = 0;
            Text = aText;
            Center = aCenter;
            LineBrush = aColor;
        }

        public ResultLine(int aStartX, String aText, int aHeight, int aWidth)
        {
            StartX = aStartX;
            Text = aText;
            PixelHeight = aHeight;
            PixelWidth = aWidth;
            Center = ResultBox.CenterState.LEFT;
            LineBrush = Brushes.Black;
        }

        public ResultLine(int aStartX, String aText, int aHeight, int aWidth, 
                          ResultBox.CenterState aCenter, Brush aLineColor)
        {
            StartX = aStartX;
            Text = aText;
            PixelHeight = aHeight;
            PixelWidth = aWidth;
            Center = aCenter;
            LineBrush = aLineColor;
        }

        public override string ToString()
        {
            return Text ?? "null";
        }

        #endregion
        #region Measurement Methods

        public void SetLineDimension(Graphics g, Font f)
        {
            SizeF size;
            // Empty text is measured as a single space, so a blank line gets the height of a space
            // in this font.
            if (Text == "")
                size = g.MeasureString(" ", f);
            else
                size = g.MeasureString(Text, f);
            // The casts truncate, so a measured width of 52.7 is stored as 52.
            PixelWidth = (int)size.Width;
            PixelHeight = (int)size.Height;
        }

        internal void DoPaint(Graphics g, Font aTextFont, int pbWidth, int currentY, int aStartIdx)
        {
            int startPos = GetStartPos(pbWidth, Center);
            String text = "";
            // If aStartIdx is at or past the end of Text, an empty string is drawn instead of
            // calling Substring.
            if (aStartIdx < Text.Length)
                text = Text.Substring(aStartIdx);
            g.DrawString(text, aTextFont, LineBrush, new Point(startPos, currentY));
        }

        private int GetStartPos(int pbWidth, ResultBox.CenterState aCenterState)
        {
            int startPos;
            switch (aCenterState)
            {
                case ResultBox.CenterState.LEFT:
                    startPos = 0;
                    break;
                case ResultBox.CenterState.RIGHT:
                    // The line's right edge meets the box edge: with pbWidth 200 and PixelWidth 52
                    // the start is 148. A line wider than the box gets a negative start.
                    startPos = (pbWidth - PixelWidth);
                    break;
                case ResultBox.CenterState.CENTER:
                    // With pbWidth 200 and PixelWidth 52, (200 - 52) / 2 gives a start of 74. Odd
                    // gaps truncate toward zero, so a gap of 147 gives 73.
                    double dblPosition = (pbWidth - PixelWidth);
                    startPos = (int)(dblPosition / 2);
                    break;
                // Any other enum value is drawn left-aligned.
                default:
                    startPos = 0;
                    break;
            }
            return startPos;
        }

        public static int GetAverageHeight(List<ResultLine> aLines)
        {
            if (aLines == null || aLines.Count < 1)
                return 0;
            int total = 0;
            foreach (var item in aLines)
            {
                total += item.PixelHeight;
            }
            // Integer division truncates: heights 15, 16 and 16 give 47 / 3 = 15.
            return total / aLines.Count;
        }

        public static int GetGreatestWidth(List<ResultLine> aLines)
        {
            // The start value of -1 is what an empty list returns, below any measured width.
            int greatest = -1;
            foreach (var item in aLines)
            {
                if (item.PixelWidth > greatest)
                {                
                    greatest = item.PixelWidth;
                }
            }
            return greatest;
        }

        #endregion
    }
}
