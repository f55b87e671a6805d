/*
 * Ensures the Design and Entity folders exist, then loads Field.FD from Design or starts an empty
 * environment. It lets the user edit the environment's object library and writes the file back
 * only when that dialog returns OK.
 */
using System;
using System.IO;
using System.Windows.Forms;
using CS.Base.Doc;

namespace ZALVETIA.Rescue.Map
{
    static class Program
    {
        [STAThread]
        static void Main()
        {
            string path = CSF.Get(CSFolder.Root) + VirtualEnv.RootDir + "Design\\";
            Directory.CreateDirectory(path + "Entity\\");
            VirtualEnv ve = File.Exists(path + "Field.FD") ? ObjectXMLSerializer<VirtualEnv>.Load(path + "Field.FD") : new VirtualEnv();
            Application.EnableVisualStyles();
            if (new ObjectLib(ref ve).ShowDialog() == DialogResult.OK)
                ObjectXMLSerializer<VirtualEnv>.Save(ve, path + "Field.FD");
        }
    }
}
