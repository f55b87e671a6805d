/*
 * Drives ObjectLib and ObjectDefineForm through their real controls, looked up by name, and checks
 * what reaches the list, the library folder and the environment. Each test shows the library form
 * without blocking, arms OnDialog for any modal form a click will open, then clicks; the click
 * returns only after that modal form closes. The last test unpacks a built .CSF archive through
 * Archive.LoadFolder. Parallel runs are off because every test shares the library folder and the
 * UI thread.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Windows.Forms;
using CS.Archive;
using CS.Base.Doc;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ZALVETIA.Rescue.Map.Tests
{
    // Runs under Xvfb: the forms are shown for real, and OnDialog answers each modal dialog.
    public class ObjectLibTests
    {
        /// <summary>
        /// Library folder that added objects are copied into; the constructor empties it before
        /// each test.
        /// </summary>
        static readonly string Entity = CSF.Get(CSFolder.Root) + "Rescue\\Map\\Design\\Entity\\";
        /// <summary>
        /// One temp folder per run for the files a test picks, ending with a separator so names
        /// append directly.
        /// </summary>
        static readonly string Source = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString()) + "/";

        public ObjectLibTests()
        {
            if (Directory.Exists(Entity))
                Directory.Delete(Entity, true);
            Directory.CreateDirectory(Entity);
            Directory.CreateDirectory(Source);
        }

        static EnvObjDesp Obj(string name)
        {
            return new EnvObjDesp { DespFile = name + ".png", ObjFile = name + ".obj", MtlFile = name + ".mtl" };
        }

        static VirtualEnv Env(params EnvObjDesp[] objs)
        {
            VirtualEnv ve = new VirtualEnv();
            ve.EnvObjLib.AddRange(objs);
            return ve;
        }

        /// <summary>
        /// Uses Show rather than ShowDialog, so the test keeps running while the form is open.
        /// </summary>
        static ObjectLib Show(VirtualEnv ve)
        {
            ObjectLib lib = new ObjectLib(ref ve);
            lib.Show();
            return lib;
        }

        static ListBox List(Form f)
        {
            return (ListBox)f.Controls["lB_Objects"];
        }

        static void Click(Form f, string button)
        {
            ((Button)f.Controls[button]).PerformClick();
        }

        // Acts on the next modal form (ObjectDefineForm or a MessageBox) once it is open.
        static void OnDialog(Action<Form> act)
        {
            // A WinForms timer ticks on the UI thread, so it still fires inside a modal dialog's
            // nested message loop. It must be armed before the click that opens that dialog, since
            // the click blocks until the dialog closes.
            Timer t = new Timer { Interval = 50 };
            t.Tick += (s, e) =>
            {
                Form f = Application.OpenForms.Cast<Form>().LastOrDefault(o => o.Modal);
                if (f == null) return;
                // Stopped before act runs, so each call answers exactly one dialog even if act
                // itself opens another.
                t.Stop();
                act(f);
            };
            t.Start();
        }

        // Fills ObjectDefineForm with the files name.png/.obj/.mtl of folder (those in empty left blank) and presses OK.
        static void Define(Form f, string folder, string name, string empty = "")
        {
            foreach (string ext in new[] { "Desp", "Obj", "Mtl" })
            {
                // Each file holds its own name, so a copied file can be told apart by its
                // contents.
                string file = folder + name + (ext == "Desp" ? ".png" : "." + ext.ToLower());
                File.WriteAllText(file, name);
                // Files for the blank box are still written, so only the empty text box decides
                // the outcome.
                f.Controls["tB_" + ext].Text = ext == empty ? "" : file;
            }
            ((NumericUpDown)f.Controls["nUD_Width"]).Value = 0.3m;
            Click(f, "bt_OK");
        }

        [Fact]
        public void Load_ListsTheLibrary()
        {
            EnvObjDesp a = Obj("a"), b = Obj("b");
            using (ObjectLib lib = Show(Env(a, b)))
                Assert.Equal(new object[] { a, b }, List(lib).Items.Cast<object>());
        }

        [Fact]
        public void AddObject_CopiesTheFilesAndListsTheNewObject()
        {
            using (ObjectLib lib = Show(Env(Obj("a"))))
            {
                OnDialog(f => Define(f, Source, "cube"));
                Click(lib, "bt_AddObj");
                EnvObjDesp added = (EnvObjDesp)List(lib).Items[1];
                Assert.Equal(new[] { "cube.png", "cube.obj", "cube.mtl" }, new[] { added.DespFile, added.ObjFile, added.MtlFile });
                Assert.Equal(0.3f, added.width);
                // Only width was changed, so this 1000 comes from the defaults the form showed.
                Assert.Equal(1000, added.AppearTime);
                Assert.Equal("cube", File.ReadAllText(Entity + "cube.obj"));
            }
        }

        [Fact]
        public void AddObject_RedefiningAnObjectFromTheLibraryReplacesItAndKeepsItsID()
        {
            EnvObjDesp a = Obj("a");
            using (ObjectLib lib = Show(Env(a, Obj("b"))))
            {
                // Picking a's files from the library folder itself makes CopyIn skip the copy,
                // while every file name still matches a.
                OnDialog(f => Define(f, Entity, "a"));
                Click(lib, "bt_AddObj");
                EnvObjDesp added = (EnvObjDesp)List(lib).Items[1];
                Assert.Equal(2, List(lib).Items.Count);
                // The replacement is expected to take a's ID and land at the end, so b moves to
                // index 0 and the count stays at two.
                Assert.DoesNotContain(a, List(lib).Items.Cast<object>());
                Assert.Equal(0.3f, added.width);
                Assert.Equal(a.MyID, added.MyID);
            }
        }

        [Fact]
        public void AddObject_WithAFileLeftEmpty_ShowsAMessageAndStaysOpen()
        {
            bool stayedOpen = false;
            Form message = null;
            using (ObjectLib lib = Show(Env(Obj("a"))))
            {
                OnDialog(f =>
                {
                    // Armed before Define because its OK click opens the message box and blocks
                    // until that box is closed.
                    OnDialog(m => { message = m; m.Close(); });
                    Define(f, Source, "cone", "Mtl");
                    // Still visible because bt_OK_Click returned without closing; the Close that
                    // follows ends the dialog.
                    stayedOpen = f.Visible;
                    f.Close();
                });
                Click(lib, "bt_AddObj");
                Assert.True(stayedOpen);
                Assert.NotNull(message);
                Assert.IsNotType<ObjectDefineForm>(message);
                Assert.Single(List(lib).Items);
                // The cone files were written only to Source, so a missing copy here shows the
                // check came before any copy.
                Assert.False(File.Exists(Entity + "cone.obj"));
            }
        }

        [Fact]
        public void DeleteObject_RemovesAnUnusedObjectAndKeepsOneOnTheField()
        {
            EnvObjDesp used = Obj("used"), unused = Obj("unused");
            VirtualEnv ve = Env(used, unused);
            // A placed object referring to used by ID is what should keep it from being deleted.
            ve.World2.FieldObjects.Add(new FieldObject { MyID = used.MyID });
            using (ObjectLib lib = Show(ve))
            {
                List(lib).SelectedItem = unused;
                Click(lib, "bt_DeleteObject");
                Assert.Equal(new object[] { used }, List(lib).Items.Cast<object>());

                bool warned = false;
                // Armed only now, because deleting the unused object is expected to open no
                // dialog.
                OnDialog(m => { warned = true; m.Close(); });
                List(lib).SelectedItem = used;
                Click(lib, "bt_DeleteObject");
                Assert.True(warned);
                Assert.Equal(new object[] { used }, List(lib).Items.Cast<object>());
            }
        }

        [Fact]
        public void Save_StoresTheListInTheField()
        {
            EnvObjDesp a = Obj("a"), b = Obj("b");
            VirtualEnv ve = Env(a, b);
            using (ObjectLib lib = Show(ve))
            {
                List(lib).SelectedItem = b;
                Click(lib, "bt_DeleteObject");
                Click(lib, "bt_Save");
                Assert.Equal(DialogResult.OK, lib.DialogResult);
                Assert.Equal(new[] { a }, ve.EnvObjLib);
            }
        }

        [Fact]
        public void Cancel_LeavesTheFieldAsItWas()
        {
            EnvObjDesp a = Obj("a"), b = Obj("b");
            VirtualEnv ve = Env(a, b);
            using (ObjectLib lib = Show(ve))
            {
                List(lib).SelectedItem = b;
                Click(lib, "bt_DeleteObject");
                Click(lib, "bt_Cancel");
                Assert.Equal(DialogResult.Cancel, lib.DialogResult);
                // Deleting in the list alone must not reach the environment; only bt_Save writes
                // it back.
                Assert.Equal(new[] { a, b }, ve.EnvObjLib);
            }
        }

        [Fact]
        public void Import_UnpacksTheCSFOverAnEarlierImportAndLoadsItsField()
        {
            string temp = CSF.Get(CSFolder.Root) + "Rescue\\Map\\Temp\\";
            Directory.CreateDirectory(temp + "Design\\Entity\\");
            File.WriteAllText(temp + "Design\\Entity\\old.obj", "old");
            Directory.CreateDirectory(Source + "Design/Entity");
            File.WriteAllText(Source + "Design/Entity/cone.obj", "cone");
            EnvObjDesp cone = Obj("cone");
            ObjectXMLSerializer<VirtualEnv>.Save(Env(cone), Source + "Design/Field.FD");
            // Appending .CSF to a fresh temp name gives a path that does not exist yet, which
            // CreateFromDirectory needs.
            string csf = Path.GetTempFileName() + ".CSF";
            ZipFile.CreateFromDirectory(Source, csf);

            Archive.LoadFolder(temp, csf);

            VirtualEnv imported = ObjectXMLSerializer<VirtualEnv>.Load(temp + "Design\\Field.FD");
            Assert.Equal(cone.MyID, imported.EnvObjLib.Single().MyID);
            Assert.Equal("cone", File.ReadAllText(temp + "Design\\Entity\\" + imported.EnvObjLib[0].ObjFile));
            // LoadFolder deletes the whole earlier folder before extracting, so files missing from
            // the archive do not survive.
            Assert.False(File.Exists(temp + "Design\\Entity\\old.obj"));
        }
    }
}
