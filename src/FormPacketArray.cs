/*
 * Builds a read-only table from a Packet's named arrays. Each array becomes one column, and the
 * first column holds the index under the heading "Age". The constructor fills the grid straight
 * away and throws if the packet has no arrays. Window state is restored from a relative settings
 * file on Load and saved on FormClosing. In DrawGrid, rows that are empty in every series at the
 * start are dropped, and shorter series leave their later rows blank.
 */
using System;
using System.Windows.Forms;
using Library;

namespace Library
{
    //===============================================================
    // FormPacketArray
    //===============================================================
    public class FormPacketArray : Form
    {
        private System.ComponentModel.IContainer components;

        private Button PushClose;
        private CtrlLedger LedgerGrid;

        private string IName;
        public InitFile Init;

        //-----------------------------------------------------------
        // Constructors
        //-----------------------------------------------------------
        public FormPacketArray(Packet data)
        {
            // Required for Windows Form Designer support
            InitializeComponent();

            // Initialization file
            IName = "FormPacketArray.Init";
            // This path has no directory, so the settings file is resolved against the process's
            // current directory.
            Init = new InitFile();
            // Runs before the form is shown, so an exception from DrawGrid stops construction and
            // the dialog is never displayed.
            DrawGrid(data);
        }

        //-----------------------------------------------------------
        // Dispose
        //-----------------------------------------------------------
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        //-----------------------------------------------------------
        // Component Designer generated code
        //-----------------------------------------------------------
        private void InitializeComponent()
        {
            PushClose = new Button();
            LedgerGrid = new CtrlLedger();
            this.SuspendLayout();

            // PushClose
            PushClose.Anchor = AnchorStyles.Bottom;
            PushClose.DialogResult = DialogResult.OK;
            PushClose.Location = new System.Drawing.Point(78, 157);
            PushClose.Name = "PushClose";
            PushClose.Size = new System.Drawing.Size(75, 23);
            PushClose.TabIndex = 1;
            PushClose.Text = "Close";

            // LedgerGrid
            LedgerGrid.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            LedgerGrid.AutoSelect = Library.LedgerAutoSelect.None;
            LedgerGrid.CanScrollH = false;
            LedgerGrid.CanScrollV = true;
            LedgerGrid.CellAlignX = 0;
            LedgerGrid.CellAlignY = 0;
            LedgerGrid.CellPadX = 0;
            LedgerGrid.CellPadY = 0;
            LedgerGrid.Effects = false;
            LedgerGrid.FootnoteSize = 0;
            LedgerGrid.GridLines = Library.LedgerGridLines.None;
            LedgerGrid.HeadingSize = 0;
            LedgerGrid.HotTracking = false;
            LedgerGrid.Location = new System.Drawing.Point(4, 4);
            LedgerGrid.Name = "LedgerGrid";
            LedgerGrid.SelectedX = -1;
            LedgerGrid.SelectedY = -1;
            LedgerGrid.Size = new System.Drawing.Size(223, 149);
            LedgerGrid.TabIndex = 0;
            LedgerGrid.TabStop = false;
            LedgerGrid.TipActive = false;
            LedgerGrid.UseVisualStyleBackColor = false;

            // FormPacketArray
            AcceptButton = PushClose;
            AutoScaleMode = AutoScaleMode.None;
            ClientSize = new System.Drawing.Size(232, 186);
            ControlBox = false;
            Controls.Add(LedgerGrid);
            Controls.Add(PushClose);
            MaximizeBox = false;
            MinimizeBox = false;
            MinimumSize = new System.Drawing.Size(240, 180);
            Name = "FormPacketArray";
            ShowIcon = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.Manual;
            Text = "Packet Array";
            Load += new System.EventHandler(FormPacketArray_Load);
            FormClosing += new FormClosingEventHandler(FormPacketArray_FormClosing);
            ResumeLayout(false);
        }

        //-----------------------------------------------------------
        // Form loaded
        //-----------------------------------------------------------
        private void FormPacketArray_Load(object sender, System.EventArgs e)
        {
            Init.FileLoad(IName);
            Init.FormLoad(this);
            
        }

        //-----------------------------------------------------------
        // About to close the form
        //-----------------------------------------------------------
        private void FormPacketArray_FormClosing(object sender,
            FormClosingEventArgs e)
        {
            Init.FormSave(this);
            Init.FileSave(IName);
        }

        //-----------------------------------------------------------
        // Draws the grid
        //-----------------------------------------------------------
        private void DrawGrid(Packet data)
        {
            string[] id;
            int series_count, rmax_y;
            int i, j, k;

            // Get the series names
            id = data.ListArray();

            // Count the series
            series_count = id.Length;
            // A packet with no arrays cannot form any columns, so it is rejected outright.
            if (series_count == 0)
            {
                throw new Exception("No arrays");
            }

            // Find the first and last non-empty rows
            int min_y = 0;
            rmax_y = 0;
            // For each series, j ends at its first non-null index, or at its length if every value
            // is null. min_y keeps the smallest such j and rmax_y the longest length. Example:
            // series A has length 5 with nulls at 0 and 1, giving j=2; series B has length 3 and a
            // value at 1, giving j=1. The result is min_y=1 and rmax_y=5.
            for (i = 0; i < series_count; i++)
            {
                k = data.SizeArray(id[i]);
                for (j = 0; j < k; j++)
                {
                    if (data[id[i], j] != null) break;
                }
                // The first series seeds both bounds, so Min and Max always compare against a real
                // series.
                if (i == 0)
                {
                    min_y = j;
                    rmax_y = k;
                }
                else
                {
                    min_y = Math.Min(min_y, j);
                    rmax_y = Math.Max(rmax_y, k);
                }
            }

            // Draw the table
            LedgerGrid.Suspend();
            LedgerGrid.FontName = "Arial";
            LedgerGrid.CanScrollV = true;
            LedgerGrid.CanScrollH = true;
            LedgerGrid.HotTracking = true;
            LedgerGrid.TipActive = true;
            LedgerGrid.AutoSelect = LedgerAutoSelect.Cells | LedgerAutoSelect.Rows;
            LedgerGrid.HeadingSize = 1;

            // The column headings
            LedgerGrid.YSize(1, 16);
            LedgerGrid.FontSize = 16;
            LedgerGrid.FontBold = true;
            LedgerGrid.CellAlignX = 1;
            // The font and alignment properties are switched before each cell write they are meant
            // to style: larger bold text for headings and different alignment for data.
            LedgerGrid[1, 1] = "Age";
            // The heading row is first given a height of 16 and then re-fitted to its bold text.
            LedgerGrid.YSize(1, LedgerGrid.YAuto(1));
            LedgerGrid.FontSize = 14;
            LedgerGrid.FontBold = false;
            LedgerGrid.CellAlignX = 2;
            for (i = min_y; i < rmax_y; i++)
            {
                // Data index min_y lands on grid row 2, because row 1 holds the headings. In the
                // example above, indices 1 to 4 fill rows 2 to 5.
                j = 2 + (i - min_y);
                LedgerGrid[1, j] = TextForm.SetInteger(i);
                LedgerGrid.YSize(j, LedgerGrid.YAuto(j));
            }
            // Each column is auto-fitted to its widest text plus 12 pixels of padding, and data
            // columns get the same treatment.
            LedgerGrid.XSize(1, LedgerGrid.XAuto(1) + 12);

            // The columns
            for (i = 0; i < series_count; i++)
            {
                // Column heading
                k = 2 + i;
                LedgerGrid.FontSize = 16;
                LedgerGrid.FontBold = true;
                LedgerGrid.CellAlignX = 1;
                LedgerGrid[k, 1] = id[i];
                LedgerGrid.FontSize = 14;
                LedgerGrid.FontBold = false;
                LedgerGrid.CellAlignX = 2;

                // Get the length of this series
                int dim = data.SizeArray(id[i]);

                // Loop over the data values of this series
                for (j = min_y; j < rmax_y; j++)
                {   
                    // A series shorter than rmax_y stops at its own length, leaving its remaining
                    // rows blank.
                    if (j == dim) break;

                    // Row of this value
                    int l = 2 + (j - min_y);

                    // Read value
                    object wert = data[id[i], j];
                    // Null entries are skipped, so gaps inside a series also show as empty cells.
                    if (wert != null)
                    {
                        // Any integer width is widened to Int64 and formatted by SetInteger.
                        // Floating and decimal values go through decimal with 2 places.
                        if (wert is Int16
                        || wert is Int32
                        || wert is Int64)
                        {
                            LedgerGrid[k, l] =
                                TextForm.SetInteger(MyConvert.ToInt64(wert));
                        }
                        else if (wert is float
                            || wert is double
                            || wert is decimal)
                        {
                            LedgerGrid[k, l] =
                                TextForm.SetReal(MyConvert.ToDecimal(wert), 2);
                        }
                        else if (wert is DateTime)
                        {
                            DateTime t = (DateTime)wert;
                            string fmt = "G";
                            // A date at exactly midnight is shown in the short date format "d".
                            // Any other time uses the general "G" format, which includes the time.
                            if (t.TimeOfDay == TimeSpan.Zero)
                            {
                                fmt = "d";
                            }
                            LedgerGrid[k, l] = t.ToString(fmt);
                        }
                        else
                        {
                            // Any other type falls back to its own ToString.
                            LedgerGrid[k, l] = wert.ToString();
                        }
                    }
                }
                LedgerGrid.XSize(k, LedgerGrid.XAuto(k) + 12);
            }
            // Pairs with Suspend above; all the sizing and cell writes happen between the two
            // calls.
            LedgerGrid.Resume();
        }

    }
}
