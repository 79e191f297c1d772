using System.IO;
using System.Reflection;

namespace Library
{
    //===============================================================
    // AssemblyInfo
    //===============================================================
    public class AssemblyInfo
    {
        //-----------------------------------------------------------
        // Folder of the running program, with a trailing separator
        //-----------------------------------------------------------
        public string RPath
        {
            get
            {
                Assembly program = Assembly.GetEntryAssembly() ?? typeof(AssemblyInfo).Assembly;
                return Path.GetDirectoryName(program.Location) + Path.DirectorySeparatorChar;
            }
        }
    }
}
