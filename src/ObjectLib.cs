/*
 * Lets the user edit the 3D object library (`EnvObjLib`) of a `VirtualEnv` in a dialog. The list
 * box is a working copy, filled on load. Add and Import change only that copy, though Import also
 * copies entity files to disk at once. Save writes the list back into the library, while Cancel
 * leaves the library as it was. Both then call `UpdateObjLib` before closing.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using CS.Base.Doc;
using CS.Archive;
using System.IO;

namespace ZALVETIA.Rescue.Map
{
    public class ObjectLib : Form
    {
        private ListBox lB_Objects;
        private Label label1;
        private Button bt_AddObj;
        private Button bt_DeleteObject;
        private Button bt_Import;
        private Button bt_Save;
        private Button bt_Cancel;
        /// <summary>
        /// The environment whose `EnvObjLib` is edited. Only `bt_Save_Click` writes to it, and
        /// delete checks read its two worlds.
        /// </summary>
        private VirtualEnv _VE = null;
        private System.ComponentModel.IContainer components = null;

        public ObjectLib(ref VirtualEnv VE)
        {
            _VE = VE;
            InitializeComponent();
        }

        private void ObjectLib_Load(object sender, EventArgs e)
        {
            // Seeds the working list from the current library so later edits can be discarded by
            // Cancel.
            foreach (EnvObjDesp ed in _VE.EnvObjLib)
                lB_Objects.Items.Add(ed);
        }

        private void bt_AddObj_Click(object sender, EventArgs e)
        {
            string path = CSF.Get(CSFolder.Root) + "Rescue\\Map\\Design\\Entity\\";
            // A throwaway environment holding the unsaved list items, so the define form sees
            // additions and removals not yet saved.
            VirtualEnv ve = new VirtualEnv();
            foreach (EnvObjDesp ed in lB_Objects.Items)
            {
                ve.EnvObjLib.Add(ed);
            }
            ObjectDefineForm objectDefine = new ObjectDefineForm(path, ref ve);
            if (objectDefine.ShowDialog() == DialogResult.OK)
            {
                // If the define form reports an entry it replaces, that entry is removed first, so
                // the list doesn't hold both the old and the new descriptor.
                EnvObjDesp ed_del = objectDefine.GetEnv_Del();
                if(ed_del != null)
                    lB_Objects.Items.Remove(ed_del);
                lB_Objects.Items.Add(objectDefine.GetEnvObj());
            }
            objectDefine.Dispose();
        }

        private void bt_DeleteObject_Click(object sender, EventArgs e)
        {
            if (lB_Objects.SelectedItem != null)
            {
                EnvObjDesp ed = (EnvObjDesp)lB_Objects.SelectedItem;
                // An object is refused while its `MyID` is placed on either world, so saved fields
                // keep no dangling reference.
                if (_VE.World1.IsObjOnTheField(ed.MyID) || _VE.World2.IsObjOnTheField(ed.MyID))
                {
                    MessageBox.Show("Object is used, can't be deleted!");
                }
                else
                    lB_Objects.Items.Remove(lB_Objects.SelectedItem);
            }
            else
                MessageBox.Show("Please select an Obj");
        }

        private void bt_Import_Click(object sender, EventArgs e)
        {
            OpenFileDialog dlg = new OpenFileDialog();
            string temp_path = CSF.Get(CSFolder.Root) + "Rescue\\Map\\Temp\\";
            string dir_path = CSF.Get(CSFolder.Root) + "Rescue\\Map\\";
            if (dir_path != null)
                dlg.InitialDirectory = dir_path;
            dlg.Filter = "CoSpace Rescue Field(*.CSF)|*.CSF";
            dlg.DefaultExt = "Design.CSF";
            dlg.RestoreDirectory = true;
            dlg.FilterIndex = 1;
            if (dlg.ShowDialog() == DialogResult.OK)
            {
                // The chosen archive is unpacked into the Temp folder, and its `Design\Field.FD`
                // is read back as a whole environment, of which only `EnvObjLib` is used.
                Archive.LoadFolder(temp_path, dlg.FileName);
                VirtualEnv field_imported = ObjectXMLSerializer<VirtualEnv>.Load(temp_path + "Design\\"+"Field.FD");
                EnvObjDesp ed_contained = null;
                temp_path = temp_path + "Design\\Entity\\";
                dir_path += "Design\\Entity\\";
                foreach (EnvObjDesp ed in field_imported.EnvObjLib)
                {
                    ed_contained = null;
                    // The first list entry that shares any one of the Desp, Mtl or Obj file names
                    // counts as the same object, because the files copied below would collide on
                    // disk.
                    foreach (EnvObjDesp ed1 in lB_Objects.Items)
                    {
                        if (ed1.DespFile.Equals(ed.DespFile) || ed1.MtlFile.Equals(ed.MtlFile) || ed1.ObjFile.Equals(ed.ObjFile))
                        {
                            ed_contained = ed1;
                            break;
                        }
                    }
                    /// if already contained,
                    if (ed_contained != null)
                    {
                        string msg = "The 3D Object : (" + ed_contained.ToString() + ") is already existed!, overwrite?";
                        // Answering No skips this entity entirely, so neither its files nor its
                        // descriptor are taken.
                        if (MessageBox.Show(msg, "Overwrite", MessageBoxButtons.YesNo) == DialogResult.No)
                        {
                            continue;
                        }
                        // The old entry is dropped so the imported descriptor takes its place in
                        // the list.
                        lB_Objects.Items.Remove(ed_contained);
                    }
                    /// overwrite all object files
                    File.Copy(temp_path + ed.DespFile, dir_path + ed.DespFile, true);
                    // These copies run with overwrite set, so same-named files in `Design\Entity`
                    // are replaced at once, before Save or Cancel is chosen.
                    File.Copy(temp_path + ed.ObjFile, dir_path + ed.ObjFile, true);
                    File.Copy(temp_path + ed.MtlFile, dir_path + ed.MtlFile, true);
                    lB_Objects.Items.Add(ed);
                }
            }
        }

        void UpdateObjLib()
        {
            // `GetFiles` here lists only files directly in `Design`, not those in its `Entity`
            // subfolder.
            string _path = CSF.Get(CSFolder.Root) + "Rescue\\Map\\Design";
            DirectoryInfo theFolder = new DirectoryInfo(_path);
            FileInfo[] fileInfo = theFolder.GetFiles();
            foreach (FileInfo fi in fileInfo)
            {
                foreach (EnvObjDesp ed in _VE.EnvObjLib)
                {
                    // A file is deleted when its name equals any of the three file names of any
                    // library entry. For example, with an entry whose `ObjFile` is "tree.obj", a
                    // "tree.obj" directly in `Design` is removed.
                    if (fi.Name.Equals(ed.ObjFile) || fi.Name.Equals(ed.MtlFile) || fi.Name.Equals(ed.DespFile))
                    {
                        File.Delete(fi.FullName);
                        break;
                    }
                }
            }
        }

        private void bt_Save_Click(object sender, EventArgs e)
        {
            // The library is cleared and refilled so its contents and order match the list box
            // exactly.
            _VE.EnvObjLib.Clear();
            foreach (EnvObjDesp ed in lB_Objects.Items)
            {
                _VE.EnvObjLib.Add(ed);
            }
            // This runs after the library is replaced, so the cleanup matches against the saved
            // entries.
            UpdateObjLib();
            DialogResult = DialogResult.OK;
            Close();
        }

        private void bt_Cancel_Click(object sender, EventArgs e)
        {
            // Here the library is unchanged, so the cleanup matches against the entries it held
            // when the dialog opened.
            UpdateObjLib();
            DialogResult = DialogResult.Cancel;
            Close();
        }

        private void label1_Click(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.lB_Objects = new System.Windows.Forms.ListBox();
            this.label1 = new System.Windows.Forms.Label();
            this.bt_AddObj = new System.Windows.Forms.Button();
            this.bt_DeleteObject = new System.Windows.Forms.Button();
            this.bt_Import = new System.Windows.Forms.Button();
            this.bt_Save = new System.Windows.Forms.Button();
            this.bt_Cancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // lB_Objects
            // 
            this.lB_Objects.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lB_Objects.FormattingEnabled = true;
            this.lB_Objects.ItemHeight = 18;
            this.lB_Objects.Location = new System.Drawing.Point(1, 89);
            this.lB_Objects.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.lB_Objects.Name = "lB_Objects";
            this.lB_Objects.Size = new System.Drawing.Size(455, 382);
            this.lB_Objects.TabIndex = 0;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 18F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label1.Location = new System.Drawing.Point(195, 23);
            this.label1.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(263, 36);
            this.label1.TabIndex = 1;
            this.label1.Text = "3D Object Library";
            this.label1.Click += new System.EventHandler(this.label1_Click);
            // 
            // bt_AddObj
            // 
            this.bt_AddObj.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bt_AddObj.Location = new System.Drawing.Point(489, 105);
            this.bt_AddObj.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.bt_AddObj.Name = "bt_AddObj";
            this.bt_AddObj.Size = new System.Drawing.Size(151, 47);
            this.bt_AddObj.TabIndex = 2;
            this.bt_AddObj.Text = "Add Object";
            this.bt_AddObj.UseVisualStyleBackColor = true;
            this.bt_AddObj.Click += new System.EventHandler(this.bt_AddObj_Click);
            // 
            // bt_DeleteObject
            // 
            this.bt_DeleteObject.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bt_DeleteObject.Location = new System.Drawing.Point(489, 159);
            this.bt_DeleteObject.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.bt_DeleteObject.Name = "bt_DeleteObject";
            this.bt_DeleteObject.Size = new System.Drawing.Size(151, 47);
            this.bt_DeleteObject.TabIndex = 2;
            this.bt_DeleteObject.Text = "Delete Object";
            this.bt_DeleteObject.UseVisualStyleBackColor = true;
            this.bt_DeleteObject.Click += new System.EventHandler(this.bt_DeleteObject_Click);
            // 
            // bt_Import
            // 
            this.bt_Import.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bt_Import.Location = new System.Drawing.Point(489, 218);
            this.bt_Import.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.bt_Import.Name = "bt_Import";
            this.bt_Import.Size = new System.Drawing.Size(151, 47);
            this.bt_Import.TabIndex = 2;
            this.bt_Import.Text = "Import Objects ";
            this.bt_Import.UseVisualStyleBackColor = true;
            this.bt_Import.Click += new System.EventHandler(this.bt_Import_Click);
            // 
            // bt_Save
            // 
            this.bt_Save.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bt_Save.Location = new System.Drawing.Point(489, 356);
            this.bt_Save.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.bt_Save.Name = "bt_Save";
            this.bt_Save.Size = new System.Drawing.Size(151, 44);
            this.bt_Save.TabIndex = 3;
            this.bt_Save.Text = "Save";
            this.bt_Save.UseVisualStyleBackColor = true;
            this.bt_Save.Click += new System.EventHandler(this.bt_Save_Click);
            // 
            // bt_Cancel
            // 
            this.bt_Cancel.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bt_Cancel.Location = new System.Drawing.Point(489, 418);
            this.bt_Cancel.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.bt_Cancel.Name = "bt_Cancel";
            this.bt_Cancel.Size = new System.Drawing.Size(151, 42);
            this.bt_Cancel.TabIndex = 3;
            this.bt_Cancel.Text = "Cancel";
            this.bt_Cancel.UseVisualStyleBackColor = true;
            this.bt_Cancel.Click += new System.EventHandler(this.bt_Cancel_Click);
            // 
            // ObjectLib
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.ClientSize = new System.Drawing.Size(668, 496);
            this.ControlBox = false;
            this.Controls.Add(this.bt_Cancel);
            this.Controls.Add(this.bt_Save);
            this.Controls.Add(this.bt_DeleteObject);
            this.Controls.Add(this.bt_Import);
            this.Controls.Add(this.bt_AddObj);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.lB_Objects);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.Name = "ObjectLib";
            this.Load += new System.EventHandler(this.ObjectLib_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
