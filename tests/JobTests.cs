/*
 * Runs each dialog modally through Show, checking what it displays and that it saves and restores
 * its window bounds, and checks the grid's measuring and click selection directly. Parallel runs
 * are turned off because the tests share settings files and change the thread's culture.
 */
using System;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Library;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

//===============================================================
// The jobs of the two dialogs and the grid rules they rest on
//===============================================================
public class JobTests
{
    // Shows a dialog, runs a step once it is shown, then presses Close
    private static DialogResult Show(Form form, Action on_shown)
    {
        // An exception in the Shown step would be raised inside the modal loop, so it is kept here
        // and thrown once ShowDialog has returned.
        Exception error = null;
        form.Shown += (sender, e) =>
        {
            try
            {
                on_shown();
            }
            catch (Exception ex)
            {
                error = ex;
            }
            // Pressed even after a failure so the dialog always closes; the form must have an
            // AcceptButton that ends the dialog, or ShowDialog would not return.
            form.AcceptButton.PerformClick();
        };
        DialogResult result = form.ShowDialog();
        if (error != null)
        {
            throw error;
        }
        return result;
    }

    [Fact]
    public void DebugDialogShowsTextReadOnlyWithCaretAtStart()
    {
        using (FormDebug form = new FormDebug(1))
        {
            form.DebugText = "first line\r\nsecond line";
            TextBox box = (TextBox)form.Controls["TextDebug"];
            string shown = null;
            int start = -1, length = -1;
            DialogResult result = Show(form, () =>
            {
                shown = box.Text;
                start = box.SelectionStart;
                length = box.SelectionLength;
            });
            Assert.Equal(DialogResult.OK, result);
            Assert.Equal("first line\r\nsecond line", shown);
            Assert.True(box.ReadOnly);
            Assert.Equal(0, start);
            Assert.Equal(0, length);
            Assert.Equal("first line\r\nsecond line", form.DebugText);
        }
    }

    [Fact]
    public void DebugDialogLoadsFileAndKeepsTextForMissingPath()
    {
        // The missing path is this temp file's name plus a suffix, so it is sure not to exist.
        string path = Path.GetTempFileName();
        File.WriteAllText(path, "from the file");
        using (FormDebug form = new FormDebug(1))
        {
            form.DebugText = "before";
            form.FileLoad(path + ".missing");
            Assert.Equal("before", form.DebugText);
            form.FileLoad(path);
            Assert.Equal("from the file", form.DebugText);
        }
        File.Delete(path);
    }

    [Fact]
    public void DebugDialogGrowsAndRemembersItsWindow()
    {
        // The settings file is deleted first so the dialog starts without stored bounds, and its
        // existence afterwards shows the dialog wrote it on closing.
        string init = new AssemblyInfo().RPath + "LibFormDebug.Init";
        File.Delete(init);
        Rectangle moved = new Rectangle(30, 40, 700, 520), bounds = Rectangle.Empty;
        using (FormDebug form = new FormDebug(2))
        {
            Show(form, () => form.Bounds = moved);
            Assert.Equal(new Point(8, 8), form.Controls["TextDebug"].Location);
            Assert.Equal(16.5f, form.Controls["TextDebug"].Font.Size);
            Assert.Equal(new Size(150, 46), form.Controls["PushClose"].Size);
            Assert.Equal(new Size(640, 480), form.MinimumSize);
        }
        Assert.True(File.Exists(init));
        using (FormDebug form = new FormDebug(2))
        {
            // A second instance reads the bounds back, showing that the ones set in the first run
            // were stored and applied.
            Show(form, () => bounds = form.Bounds);
        }
        Assert.Equal(moved, bounds);
    }

    [Fact]
    public void PacketDialogShowsSeriesAsTable()
    {
        // The expected strings use this culture's thousands separator, decimal point, month-first
        // date order and AM/PM time.
        Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");
        Packet packet = new Packet();
        // Indices 0 and 1 are set in neither array, and the expected table has no rows for them.
        packet["Count", 3] = 1234;
        packet["Count", 4] = "text";
        packet["Value", 2] = 2.5;
        packet["Value", 3] = null;
        packet["Value", 4] = new DateTime(2026, 12, 15);
        packet["Value", 5] = new DateTime(2026, 12, 15, 8, 30, 0);
        packet["Value", 6] = 7.5f;
        packet["Value", 7] = 12345678L;
        using (FormPacketArray form = new FormPacketArray(packet))
        {
            CtrlLedger grid = (CtrlLedger)form.Controls["LedgerGrid"];
            Assert.Equal(DialogResult.OK, Show(form, () => { }));
            // Reads rows 1 to 8 of one column; row 8 is expected empty, showing that no row is
            // made past the last index.
            Func<int, string[]> column = x => Enumerable.Range(1, 8).Select(y => grid[x, y]).ToArray();
            Assert.Equal(new[] { "Age", "2", "3", "4", "5", "6", "7", "" }, column(1));
            Assert.Equal(new[] { "Count", "", "1,234", "text", "", "", "", "" }, column(2));
            Assert.Equal(new[] { "Value", "2.50", "", "12/15/2026", "12/15/2026 8:30:00 AM", "7.50", "12,345,678", "" },
                column(3));
        }
    }

    [Fact]
    public void PacketDialogRefusesEmptyPacket()
    {
        // Assert.Throws matches only the exact type Exception, not a subclass of it.
        Exception error = Assert.Throws<Exception>(() => new FormPacketArray(new Packet()));
        Assert.Equal("No arrays", error.Message);
    }

    [Fact]
    public void PacketDialogRemembersItsWindow()
    {
        // A relative name, so the file lives in the current directory rather than next to the
        // program.
        File.Delete("FormPacketArray.Init");
        Packet packet = new Packet();
        packet["Series", 0] = 1;
        Rectangle moved = new Rectangle(50, 60, 300, 250), bounds = Rectangle.Empty;
        using (FormPacketArray form = new FormPacketArray(packet))
        {
            Show(form, () => form.Bounds = moved);
        }
        Assert.True(File.Exists("FormPacketArray.Init"));
        using (FormPacketArray form = new FormPacketArray(packet))
        {
            Show(form, () => bounds = form.Bounds);
        }
        Assert.Equal(moved, bounds);
    }

    /// <summary>
    /// Makes the protected OnMouseDown callable so a click can be made without a window on screen.
    /// </summary>
    private class ClickLedger : CtrlLedger
    {
        public void Press(int x, int y)
        {
            OnMouseDown(new MouseEventArgs(MouseButtons.Left, 1, x, y, 0));
        }
    }

    [Fact]
    public void LedgerFitsTextAndSelectsClickedCellBelowHeading()
    {
        using (ClickLedger grid = new ClickLedger())
        {
            grid[1, 1] = "Age";
            grid[2, 1] = "a much longer heading";
            // XAuto only measures; the widths are set separately below.
            Assert.True(grid.XAuto(2) > grid.XAuto(1));
            grid.HeadingSize = 1;
            grid.AutoSelect = LedgerAutoSelect.Cells | LedgerAutoSelect.Rows;
            grid[2, 2] = "1";
            grid.XSize(1, 50);
            grid.XSize(2, 100);
            grid.YSize(1, 20);
            grid.YSize(2, 20);
            // With no scrolling, y 5 falls in heading row 1, since it is below that row's 20
            // pixels, so nothing is selected and both values stay -1.
            grid.Press(60, 5);
            Assert.Equal(-1, grid.SelectedX);
            Assert.Equal(-1, grid.SelectedY);
            // x 60 is past the 50-pixel column 1 and 10 into column 2; y 25 is past the 20-pixel
            // heading and 5 into row 2, so (2,2) is selected.
            grid.Press(60, 25);
            Assert.Equal(2, grid.SelectedX);
            Assert.Equal(2, grid.SelectedY);
        }
    }
}
