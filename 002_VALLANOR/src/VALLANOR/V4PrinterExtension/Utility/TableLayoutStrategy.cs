using System;
using System.Linq;
using System.Windows;

namespace VALLANOR.V4PrinterExtension.Utility
{
    /// <summary>
    /// Lays the measured sizes out as the rows of a table: one row per size, top to bottom, each
    /// row as high as its size and as wide as the column (DragPanel stretches every child to the
    /// width it was offered). The two-column form puts two such columns side by side.
    /// </summary>
    internal class TableLayoutStrategy : ILayoutStrategy
    {
        private Rect[] _rows = new Rect[0];
        private Rect[][] _rows2Col = new Rect[][] { new Rect[0], new Rect[0] };

        public Size ResultSize { get; private set; }

        public Size ResultSize2Col { get; private set; }

        public void Calculate(Size availableSize, Size[] sizes)
        {
            double width = ColumnWidth(availableSize.Width, sizes);
            _rows = CalculateColumn(0, width, sizes);
            ResultSize = new Size(sizes.Length == 0 ? 0 : sizes.Max(s => s.Width), ColumnHeight(_rows));
        }

        public void Calculate2Col(Size availableSize, Size[] measuresLeft, Size[] measuresRight)
        {
            // An offered width is shared by the two columns; else each is as wide as its widest row.
            double half = availableSize.Width / 2;
            double leftWidth = ColumnWidth(half, measuresLeft);
            double rightWidth = ColumnWidth(half, measuresRight);
            _rows2Col = new Rect[][]
            {
                CalculateColumn(0, leftWidth, measuresLeft),
                CalculateColumn(leftWidth, rightWidth, measuresRight)
            };
            ResultSize2Col = new Size(leftWidth + rightWidth, Math.Max(ColumnHeight(_rows2Col[0]), ColumnHeight(_rows2Col[1])));
        }

        public Rect GetPosition(int index)
        {
            return _rows[index];
        }

        public Rect GetPosition2Col(int col, int index)
        {
            return _rows2Col[col][index];
        }

        /// <summary>
        /// The row whose height band holds the point; above the first row it is the first, below
        /// the last row the last.
        /// </summary>
        public int GetIndex(Point position)
        {
            return FindRow(_rows, position, 0);
        }

        /// <summary>
        /// The row of the column that holds the point, walking up or down from the current row.
        /// </summary>
        public int GetIndex2Col(int col, Point position, int currIndex)
        {
            return FindRow(_rows2Col[col], position, currIndex);
        }

        private static double ColumnWidth(double offered, Size[] sizes)
        {
            if (!double.IsInfinity(offered) && !double.IsNaN(offered))
            {
                return offered;
            }
            return sizes.Length == 0 ? 0 : sizes.Max(s => s.Width);
        }

        private static Rect[] CalculateColumn(double left, double width, Size[] sizes)
        {
            var rows = new Rect[sizes.Length];
            double top = 0;
            for (int i = 0; i < sizes.Length; i++)
            {
                rows[i] = new Rect(left, top, width, sizes[i].Height);
                top += sizes[i].Height;
            }
            return rows;
        }

        private static double ColumnHeight(Rect[] rows)
        {
            return rows.Length == 0 ? 0 : rows[rows.Length - 1].Bottom;
        }

        private static int FindRow(Rect[] rows, Point position, int start)
        {
            if (rows.Length == 0)
            {
                return 0;
            }
            int index = Math.Max(0, Math.Min(start, rows.Length - 1));
            while (index > 0 && position.Y < rows[index].Top)
            {
                index--;
            }
            while (index < rows.Length - 1 && position.Y >= rows[index].Bottom)
            {
                index++;
            }
            return index;
        }
    }
}
