using System;
using System.Windows.Forms;
using Library;

//===============================================================
// Example: the packet dialog with a sample packet, then the
// debug dialog with a line or the file named by the first argument
//===============================================================
static class Program
{
    [STAThread]
    static void Main(string[] args)
    {
        Packet packet = new Packet();
        for (int i = 1; i < 24; i++)
        {
            packet["Count", i] = i * 1250;
            packet["Price", i + 1] = i * 3.125;
        }
        packet["Price", 6] = null;
        packet["Note", 3] = new DateTime(2026, 12, 15);
        packet["Note", 4] = new DateTime(2026, 12, 15, 8, 30, 0);
        packet["Note", 5] = "a note";
        using (FormPacketArray form = new FormPacketArray(packet))
        {
            form.ShowDialog();
        }

        using (FormDebug debug = new FormDebug(1))
        {
            debug.DebugText = "No file named.";
            if (args.Length > 0)
            {
                debug.FileLoad(args[0]);
            }
            debug.ShowDialog();
        }
    }
}
