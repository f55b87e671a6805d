using System.IO;
using System.IO.Compression;

namespace CS.Archive
{
    public class Archive
    {
        /// <summary>
        /// Unpacks a .CSF file (a zip holding Design\Field.FD and Design\Entity\) into folder,
        /// replacing what an earlier import left there.
        /// </summary>
        public static void LoadFolder(string folder, string archiveFile)
        {
            if (Directory.Exists(folder))
                Directory.Delete(folder, true);
            ZipFile.ExtractToDirectory(archiveFile, folder);
        }
    }
}
