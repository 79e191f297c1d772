/*
 * Draws a scrollable grid of single-line text cells addressed from (1,1), with optional fixed
 * heading rows, hover highlight, tooltips and click selection. Writing a cell through the indexer
 * stores its text with a snapshot of the current formatting fields and grows the width and height
 * lists to cover it; XSize and YSize set sizes, while XAuto and YAuto only measure. Every change
 * goes through Changed, which resizes the scroll area and repaints unless Suspend is in effect, so
 * a caller filling many cells can wrap the work in Suspend and Resume. OnPaint and CellAt share
 * one layout rule: heading rows ignore the vertical scroll position, while every other row and all
 * columns follow it.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace Library
{
    //===============================================================
    // LedgerAutoSelect: what a click selects
    //===============================================================
    [Flags]
    public enum LedgerAutoSelect
    {
        None = 0,
        Cells = 1,
        Rows = 2
    }

    //===============================================================
    // LedgerGridLines
    //===============================================================
    public enum LedgerGridLines
    {
        None
    }

    //===============================================================
    // CtrlLedger: a grid of text cells, counted from 1
    //===============================================================
    public class CtrlLedger : ScrollableControl
    {
        // Formatting each cell takes when it is written
        public string FontName;
        public float FontSize;
        public bool FontBold;
        /// <summary>
        /// CellAlignX picks an entry of Align at 0 to 2 (left, center, right) and CellAlignY one at
        /// 3 to 5 (top, middle, bottom), so both must stay in 0 to 2; pads are pixels taken off
        /// each side of the cell before drawing.
        /// </summary>
        public int CellAlignX, CellAlignY, CellPadX, CellPadY;

        /// <summary>
        /// CanScrollH and CanScrollV decide whether Changed puts the total width or height into
        /// AutoScrollMinSize; when false, that total is 0 and no scroll range is asked for on that
        /// axis.
        /// </summary>
        public bool CanScrollH, CanScrollV, HotTracking, TipActive;
        // Rows at the top that stay in view
        public int HeadingSize;
        /// <summary>
        /// Cells colours the clicked cell itself, Rows colours the whole selected row, and with
        /// None clicks select nothing.
        /// </summary>
        public LedgerAutoSelect AutoSelect;
        /// <summary>
        /// -1 means nothing is selected; only OnMouseDown changes these.
        /// </summary>
        public int SelectedX = -1, SelectedY = -1;

        // Set by the designer only
        public bool Effects, UseVisualStyleBackColor;
        public int FootnoteSize;
        public LedgerGridLines GridLines;

        /// <summary>
        /// Formatting is copied into each cell when it is written, so changing FontName or
        /// CellAlignX later leaves existing cells as they were.
        /// </summary>
        private class Cell
        {
            public string Text;
            public Font Font;
            public int AlignX, AlignY, PadX, PadY;
        }

        /// <summary>
        /// Only written cells are stored; the grid's extent comes from Widths and Heights, so a
        /// column can exist with no cell in it.
        /// </summary>
        private Dictionary<Point, Cell> Cells = new Dictionary<Point, Cell>();
        private List<int> Widths = new List<int>();
        private List<int> Heights = new List<int>();
        /// <summary>
        /// One Font is shared by every cell written while name, size and bold stay the same;
        /// CellFontKey is the text form of those three and tells the indexer when a new Font is
        /// needed.
        /// </summary>
        private Font CellFont;
        private string CellFontKey;
        private bool Suspended;
        /// <summary>
        /// Point.Empty, that is (0,0), means the mouse is over no cell, because real cells start at
        /// 1.
        /// </summary>
        private Point Hot;
        private ToolTip Tip = new ToolTip();
        /// <summary>
        /// One-shot delay: ShowTip stops it, and OnMouseMove restarts it whenever the mouse enters
        /// another cell.
        /// </summary>
        private Timer TipTimer = new Timer { Interval = SystemInformation.MouseHoverTime };

        /// <summary>
        /// NoPrefix keeps a '&amp;' in cell text as a literal character instead of an underline
        /// marker.
        /// </summary>
        private const TextFormatFlags Flags = TextFormatFlags.NoPrefix | TextFormatFlags.SingleLine;
        private static readonly TextFormatFlags[] Align = { TextFormatFlags.Left,
            TextFormatFlags.HorizontalCenter, TextFormatFlags.Right, TextFormatFlags.Top,
            TextFormatFlags.VerticalCenter, TextFormatFlags.Bottom };

        //-----------------------------------------------------------
        // Constructors
        //-----------------------------------------------------------
        public CtrlLedger()
        {
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer
                | ControlStyles.ResizeRedraw | ControlStyles.UserPaint, true);
            AutoScroll = true;
            FontName = Font.Name;
            FontSize = Font.SizeInPoints;
            TipTimer.Tick += ShowTip;
        }

        //-----------------------------------------------------------
        // A cell's text
        //-----------------------------------------------------------
        public string this[int x, int y]
        {
            get
            {
                // A cell never written reads as "", and so does (0,0); that is what lets
                // OnMouseMove test the hot cell even when it is Point.Empty.
                Cell cell;
                return Cells.TryGetValue(new Point(x, y), out cell) ? cell.Text : "";
            }
            set
            {
                // Example: Arial, 9 and false give "Arial/9/False"; a new Font is created only
                // when this text differs from the previous write.
                string key = FontName + "/" + FontSize + "/" + FontBold;
                if (key != CellFontKey)
                {
                    CellFont = new Font(FontName, FontSize, FontBold ? FontStyle.Bold : FontStyle.Regular);
                    CellFontKey = key;
                }
                Cells[new Point(x, y)] = new Cell { Text = value, Font = CellFont, AlignX = CellAlignX,
                    AlignY = CellAlignY, PadX = CellPadX, PadY = CellPadY };
                // Writing (5,3) into an empty grid adds five default widths and three default
                // heights, even though the earlier columns and rows hold no cells.
                Grow(x, y);
                Changed();
            }
        }

        //-----------------------------------------------------------
        // Column widths and row heights
        //-----------------------------------------------------------
        public void XSize(int x, int width)
        {
            // Grow(x, 0) makes sure column x exists; x below 1 makes the index negative and the
            // list throws ArgumentOutOfRangeException.
            Grow(x, 0);
            Widths[x - 1] = width;
            Changed();
        }

        public void YSize(int y, int height)
        {
            Grow(0, y);
            Heights[y - 1] = height;
            Changed();
        }

        //-----------------------------------------------------------
        // Size that fits the widest or tallest text
        //-----------------------------------------------------------
        public int XAuto(int x)
        {
            return Fit(true, x);
        }

        public int YAuto(int y)
        {
            return Fit(false, y);
        }

        /// <summary>
        /// With across true it walks every row of column index and returns the widest text plus
        /// twice its PadX; otherwise it walks every column of row index and returns the tallest
        /// plus twice PadY. Example: a 40-pixel-wide text with PadX 3 gives 46. A column or row
        /// with no cells gives 0, and nothing is resized here.
        /// </summary>
        private int Fit(bool across, int index)
        {
            // Only the cells of that column or row are looked up
            int size = 0;
            Cell cell;
            for (int i = 1; i <= (across ? Heights.Count : Widths.Count); i++)
            {
                if (Cells.TryGetValue(across ? new Point(index, i) : new Point(i, index), out cell))
                {
                    Size text = TextRenderer.MeasureText(cell.Text, cell.Font, Size.Empty, Flags);
                    size = Math.Max(size, across ? text.Width + 2 * cell.PadX : text.Height + 2 * cell.PadY);
                }
            }
            return size;
        }

        //-----------------------------------------------------------
        // Stop and restart layout and painting
        //-----------------------------------------------------------
        public void Suspend()
        {
            // While set, Changed does nothing and OnPaint draws nothing; the flag is not counted,
            // so one Resume ends any number of Suspend calls.
            Suspended = true;
            SuspendLayout();
        }

        public void Resume()
        {
            Suspended = false;
            ResumeLayout();
            // Catches up on the scroll size and repaint skipped while suspended.
            Changed();
        }

        private void Grow(int x, int y)
        {
            while (Widths.Count < x)
            {
                // New columns start 64 pixels wide and new rows 20 pixels high; lists only grow,
                // never shrink.
                Widths.Add(64);
            }
            while (Heights.Count < y)
            {
                Heights.Add(20);
            }
        }

        private void Changed()
        {
            if (!Suspended)
            {
                AutoScrollMinSize = new Size(CanScrollH ? Sum(Widths, Widths.Count) : 0,
                    CanScrollV ? Sum(Heights, Heights.Count) : 0);
                Invalidate();
            }
        }

        private static int Sum(List<int> sizes, int count)
        {
            int sum = 0;
            // count is capped at the list length, so CellAt can pass a HeadingSize larger than the
            // row count.
            for (int i = 0; i < count && i < sizes.Count; i++)
            {
                sum += sizes[i];
            }
            return sum;
        }

        //-----------------------------------------------------------
        // Paint the cells, heading rows unscrolled
        //-----------------------------------------------------------
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (Suspended)
            {
                return;
            }
            // AutoScrollPosition is zero or negative, so adding it moves cells up and left as the
            // view scrolls.
            Point offset = AutoScrollPosition;
            int top = 0;
            // Rows are laid out top to bottom, and the loop stops once a row starts below the
            // visible area; columns have no such stop and rely on the clip test instead.
            for (int y = 1; y <= Heights.Count && top < ClientSize.Height; y++)
            {
                // At the first body row, the clip drops everything above the heading rows and the
                // vertical scroll starts to apply. Example: HeadingSize 1, rows 20 high, scrolled
                // down 30: row 1 is drawn at 0, row 2 at -10 is hidden under the clip that starts
                // at 20, and row 3 at 10 shows its lower half. With HeadingSize 0 this happens at
                // row 1, with top still 0.
                if (y == HeadingSize + 1)
                {
                    e.Graphics.IntersectClip(new Rectangle(0, top, ClientSize.Width, ClientSize.Height));
                    top += offset.Y;
                }
                int left = offset.X;
                for (int x = 1; x <= Widths.Count; x++)
                {
                    Rectangle rect = new Rectangle(left, top, Widths[x - 1], Heights[y - 1]);
                    // e.ClipRectangle is the repaint area passed in, not the clip narrowed above;
                    // the Graphics clip still hides any part under the heading rows.
                    if (rect.IntersectsWith(e.ClipRectangle))
                    {
                        PaintCell(e.Graphics, x, y, rect);
                    }
                    left += Widths[x - 1];
                }
                top += Heights[y - 1];
            }
        }

        private void PaintCell(Graphics g, int x, int y, Rectangle rect)
        {
            Color back = BackColor, fore = ForeColor;
            // Order of precedence: selected cell (only with the Cells flag), then the hot cell,
            // then the selected row (only with Rows); so the hot colour never covers the selected
            // cell but does show inside the selected row.
            if (y == SelectedY && x == SelectedX && (AutoSelect & LedgerAutoSelect.Cells) != 0)
            {
                back = SystemColors.Highlight;
                fore = SystemColors.HighlightText;
            }
            else if (HotTracking && Hot == new Point(x, y))
            {
                back = Color.Khaki;
            }
            else if (y == SelectedY && (AutoSelect & LedgerAutoSelect.Rows) != 0)
            {
                back = Color.LightSteelBlue;
            }
            // Cells in the plain background colour are not filled, leaving the control's own
            // background.
            if (back != BackColor)
            {
                using (SolidBrush brush = new SolidBrush(back))
                {
                    g.FillRectangle(brush, rect);
                }
            }
            Cell cell;
            if (Cells.TryGetValue(new Point(x, y), out cell))
            {
                // Padding is taken from each side before the text is placed, matching what Fit
                // adds when measuring.
                rect.Inflate(-cell.PadX, -cell.PadY);
                TextRenderer.DrawText(g, cell.Text, cell.Font, rect, fore,
                    Flags | Align[cell.AlignX] | Align[3 + cell.AlignY]);
            }
        }

        //-----------------------------------------------------------
        // The cell under a point; empty where there is none
        //-----------------------------------------------------------
        private Point CellAt(Point point)
        {
            // Columns always follow the horizontal scroll; a point inside the total height of the
            // heading rows is matched against unscrolled rows, and any point below it against
            // scrolled rows, as OnPaint draws them.
            Point offset = AutoScrollPosition;
            int x = Find(Widths, point.X - offset.X);
            int y = point.Y < Sum(Heights, HeadingSize) ? Find(Heights, point.Y) : Find(Heights, point.Y - offset.Y);
            // A point left of or above the grid, or past its last column or row, gives a 0 from
            // Find and so Point.Empty.
            return x == 0 || y == 0 ? Point.Empty : new Point(x, y);
        }

        /// <summary>
        /// Walks the sizes taking each off position until position falls inside one, returning its
        /// 1-based index. Example: sizes 50 and 100 and position 60 give 2, because 60 - 50 = 10 is
        /// under 100. A negative position or one past the end gives 0.
        /// </summary>
        private static int Find(List<int> sizes, int position)
        {
            for (int i = 0; i < sizes.Count && position >= 0; i++)
            {
                if (position < sizes[i])
                {
                    return i + 1;
                }
                position -= sizes[i];
            }
            return 0;
        }

        //-----------------------------------------------------------
        // Mouse: hot cell, tip and selection
        //-----------------------------------------------------------
        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            Point cell = CellAt(e.Location);
            // Work is done only when the mouse crosses into another cell, so moving within a cell
            // keeps the pending tip timer running.
            if (cell != Hot)
            {
                Hot = cell;
                // A tip shows once the mouse rests on a cell
                Tip.Hide(this);
                TipTimer.Stop();
                // Empty cells and the no-cell point never start the timer.
                if (TipActive && this[Hot.X, Hot.Y] != "")
                {
                    TipTimer.Start();
                }
                if (HotTracking)
                {
                    // The whole control is repainted so the previous hot cell loses its colour
                    // too.
                    Invalidate();
                }
            }
        }

        private void ShowTip(object sender, EventArgs e)
        {
            // Stopped first so the tip shows once per rest, not again every hover interval.
            TipTimer.Stop();
            Point point = PointToClient(Cursor.Position);
            // The tip is placed 20 pixels below the cursor, taking the text of the cell that was
            // hot when the timer fired.
            Tip.Show(this[Hot.X, Hot.Y], this, point.X, point.Y + 20);
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            base.OnMouseLeave(e);
            // Clearing Hot makes the next entry into any cell count as a change in OnMouseMove.
            Hot = Point.Empty;
            TipTimer.Stop();
            Tip.Hide(this);
            Invalidate();
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            Point cell = CellAt(e.Location);
            // Only body rows can be selected. A click on no cell gives Y 0, which is not above
            // HeadingSize, so the previous selection is kept.
            if (AutoSelect != LedgerAutoSelect.None && cell.Y > HeadingSize)
            {
                SelectedX = cell.X;
                SelectedY = cell.Y;
                Invalidate();
            }
        }

        //-----------------------------------------------------------
        // Scrolling repaints, keeping the heading rows in place
        //-----------------------------------------------------------
        protected override void OnScroll(ScrollEventArgs se)
        {
            base.OnScroll(se);
            // The whole control is repainted after each scroll so the heading rows, drawn
            // unscrolled, are redrawn in their fixed place.
            Invalidate();
        }

        protected override void OnMouseWheel(MouseEventArgs e)
        {
            base.OnMouseWheel(e);
            Invalidate();
        }
    }
}
