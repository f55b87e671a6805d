using System;
using System.IO;

namespace CS.Base.Doc
{
    public enum CSFolder { Root }

    public static class CSF
    {
        /// <summary>
        /// The program's own folder, ending with a separator so that callers can append "Rescue\\Map\\...".
        /// </summary>
        public static string Get(CSFolder folder)
        {
            string dir = AppDomain.CurrentDomain.BaseDirectory;
            return dir.EndsWith(Path.DirectorySeparatorChar.ToString()) ? dir : dir + Path.DirectorySeparatorChar;
        }
    }
}
