/*
 * Returns the whole text of a file as one string, throwing as File.ReadAllText does when the file
 * is missing or unreadable.
 */
using System.IO;

namespace Library
{
    //===============================================================
    // TextFile
    //===============================================================
    public static class TextFile
    {
        //-----------------------------------------------------------
        // The whole text of a file
        //-----------------------------------------------------------
        public static string Read(string fname)
        {
            return File.ReadAllText(fname);
        }
    }
}
