/*
 * Collects a picture, a .obj model and a .mtl material, plus size, timing and background settings,
 * for one library object. On OK it copies the three files into the library folder and fills an
 * EnvObjDesp with their bare names. It then searches the environment's object library for an entry
 * sharing any of those names. The first entry found is kept as the one to replace and lends its ID
 * to the new object. The caller reads both through GetEnvObj and GetEnv_Del once ShowDialog
 * returns OK, and the form itself never changes the environment's object library.
 */
using System;
using System.Windows.Forms;
using System.IO;

namespace ZALVETIA.Rescue.Map
{
    public class ObjectDefineForm : Form
    {
        private Button bt_Desp;
        private Button bt_Obj;
        private Button bt_Mtl;
        private TextBox tB_Desp;
        private TextBox tB_Obj;
        private TextBox tB_Mtl;
        private Label label1;
        private Label label2;
        private NumericUpDown nUD_Width;
        private NumericUpDown nUD_Height;
        private NumericUpDown nUD_AppearTime;
        private NumericUpDown nUD_DisappearTime;
        private CheckBox cB_Background;
        private Button bt_OK;
        private Button bt_Cancel;
        /// <summary>
        /// Library folder that file names are appended to directly, so it has to end with a
        /// separator.
        /// </summary>
        private string _path;
        private VirtualEnv _VE = null;
        private EnvObjDesp _ed = new EnvObjDesp();
        /// <summary>
        /// Stays null unless OK finds a library entry with a matching file name.
        /// </summary>
        private EnvObjDesp _ed_del = null;
        private System.ComponentModel.IContainer components = null;

        public ObjectDefineForm(string path, ref VirtualEnv VE)
        {
            _path = path;
            _VE = VE;
            InitializeComponent();
            // The controls start from the defaults of a fresh EnvObjDesp, so pressing OK without
            // edits keeps those values.
            nUD_Width.Value = (decimal)_ed.width;
            nUD_Height.Value = (decimal)_ed.height;
            nUD_AppearTime.Value = _ed.AppearTime;
            nUD_DisappearTime.Value = _ed.DisappearTime;
            cB_Background.Checked = _ed.bBackgroundObj;
        }

        /// <summary>
        /// The new object, holding file names only; valid after OK.
        /// </summary>
        public EnvObjDesp GetEnvObj()
        {
            return _ed;
        }

        /// <summary>
        /// The library entry that the new object replaces (same DespFile, ObjFile or MtlFile), or null.
        /// </summary>
        public EnvObjDesp GetEnv_Del()
        {
            return _ed_del;
        }

        private void Browse(TextBox tB, string filter)
        {
            OpenFileDialog dlg = new OpenFileDialog();
            dlg.Filter = filter;
            if (dlg.ShowDialog() == DialogResult.OK)
                tB.Text = dlg.FileName;
        }

        /// <summary>
        /// Copies file into the library folder, unless it is already there, and returns its name.
        /// </summary>
        private string CopyIn(string file)
        {
            string name = Path.GetFileName(file);
            // Comparing full paths keeps a file picked from the library folder itself from being
            // copied onto itself; any other file overwrites a same-named one already there.
            if (Path.GetFullPath(file) != Path.GetFullPath(_path + name))
                File.Copy(file, _path + name, true);
            return name;
        }

        private void bt_Desp_Click(object sender, EventArgs e)
        {
            Browse(tB_Desp, "Picture(*.bmp;*.jpg;*.png)|*.bmp;*.jpg;*.png");
        }

        private void bt_Obj_Click(object sender, EventArgs e)
        {
            Browse(tB_Obj, "3D Model(*.obj)|*.obj");
        }

        private void bt_Mtl_Click(object sender, EventArgs e)
        {
            Browse(tB_Mtl, "Material(*.mtl)|*.mtl");
        }

        private void bt_OK_Click(object sender, EventArgs e)
        {
            // Checked before any copy, so a blank box leaves the library folder untouched and the
            // form open.
            if (tB_Desp.Text == "" || tB_Obj.Text == "" || tB_Mtl.Text == "")
            {
                MessageBox.Show("Please select the picture, the .obj and the .mtl file");
                return;
            }
            _ed.DespFile = CopyIn(tB_Desp.Text);
            _ed.ObjFile = CopyIn(tB_Obj.Text);
            _ed.MtlFile = CopyIn(tB_Mtl.Text);
            _ed.width = (float)nUD_Width.Value;
            _ed.height = (float)nUD_Height.Value;
            _ed.AppearTime = (int)nUD_AppearTime.Value;
            _ed.DisappearTime = (int)nUD_DisappearTime.Value;
            _ed.bBackgroundObj = cB_Background.Checked;
            foreach (EnvObjDesp ed in _VE.EnvObjLib)
            {
                // Names are compared with ordinal, case-sensitive Equals; e.g. a new cube.png
                // matches an existing entry holding cube.png, b.obj and b.mtl on the picture
                // alone.
                if (ed.DespFile.Equals(_ed.DespFile) || ed.MtlFile.Equals(_ed.MtlFile) || ed.ObjFile.Equals(_ed.ObjFile))
                {
                    _ed_del = ed;
                    // Taking over the old ID lets objects already placed under that ID refer to
                    // the replacement.
                    _ed.MyID = ed.MyID;
                    break;
                }
            }
            DialogResult = DialogResult.OK;
            Close();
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
            this.bt_Desp = new System.Windows.Forms.Button();
            this.bt_Obj = new System.Windows.Forms.Button();
            this.bt_Mtl = new System.Windows.Forms.Button();
            this.tB_Desp = new System.Windows.Forms.TextBox();
            this.tB_Obj = new System.Windows.Forms.TextBox();
            this.tB_Mtl = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.nUD_Width = new System.Windows.Forms.NumericUpDown();
            this.nUD_Height = new System.Windows.Forms.NumericUpDown();
            this.nUD_AppearTime = new System.Windows.Forms.NumericUpDown();
            this.nUD_DisappearTime = new System.Windows.Forms.NumericUpDown();
            this.cB_Background = new System.Windows.Forms.CheckBox();
            this.bt_OK = new System.Windows.Forms.Button();
            this.bt_Cancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // bt_Desp
            // 
            this.bt_Desp.Location = new System.Drawing.Point(20, 20);
            this.bt_Desp.Name = "bt_Desp";
            this.bt_Desp.Size = new System.Drawing.Size(160, 30);
            this.bt_Desp.Text = "Picture...";
            this.bt_Desp.Click += new System.EventHandler(this.bt_Desp_Click);
            // 
            // bt_Obj
            // 
            this.bt_Obj.Location = new System.Drawing.Point(20, 60);
            this.bt_Obj.Name = "bt_Obj";
            this.bt_Obj.Size = new System.Drawing.Size(160, 30);
            this.bt_Obj.Text = "Model (.obj)...";
            this.bt_Obj.Click += new System.EventHandler(this.bt_Obj_Click);
            // 
            // bt_Mtl
            // 
            this.bt_Mtl.Location = new System.Drawing.Point(20, 100);
            this.bt_Mtl.Name = "bt_Mtl";
            this.bt_Mtl.Size = new System.Drawing.Size(160, 30);
            this.bt_Mtl.Text = "Material (.mtl)...";
            this.bt_Mtl.Click += new System.EventHandler(this.bt_Mtl_Click);
            // 
            // tB_Desp
            // 
            this.tB_Desp.Location = new System.Drawing.Point(190, 24);
            this.tB_Desp.Name = "tB_Desp";
            this.tB_Desp.Size = new System.Drawing.Size(350, 24);
            // 
            // tB_Obj
            // 
            this.tB_Obj.Location = new System.Drawing.Point(190, 64);
            this.tB_Obj.Name = "tB_Obj";
            this.tB_Obj.Size = new System.Drawing.Size(350, 24);
            // 
            // tB_Mtl
            // 
            this.tB_Mtl.Location = new System.Drawing.Point(190, 104);
            this.tB_Mtl.Name = "tB_Mtl";
            this.tB_Mtl.Size = new System.Drawing.Size(350, 24);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(20, 150);
            this.label1.Name = "label1";
            this.label1.Text = "Width / Height";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(20, 190);
            this.label2.Name = "label2";
            this.label2.Text = "Appear / Disappear Time";
            // 
            // nUD_Width
            // 
            this.nUD_Width.DecimalPlaces = 2;
            this.nUD_Width.Increment = new decimal(new int[] { 1, 0, 0, 131072 });
            this.nUD_Width.Location = new System.Drawing.Point(230, 148);
            this.nUD_Width.Name = "nUD_Width";
            this.nUD_Width.Size = new System.Drawing.Size(100, 24);
            // 
            // nUD_Height
            // 
            this.nUD_Height.DecimalPlaces = 2;
            this.nUD_Height.Increment = new decimal(new int[] { 1, 0, 0, 131072 });
            this.nUD_Height.Location = new System.Drawing.Point(340, 148);
            this.nUD_Height.Name = "nUD_Height";
            this.nUD_Height.Size = new System.Drawing.Size(100, 24);
            // 
            // nUD_AppearTime
            // 
            this.nUD_AppearTime.Location = new System.Drawing.Point(230, 188);
            this.nUD_AppearTime.Maximum = new decimal(new int[] { 1000000, 0, 0, 0 });
            this.nUD_AppearTime.Name = "nUD_AppearTime";
            this.nUD_AppearTime.Size = new System.Drawing.Size(100, 24);
            // 
            // nUD_DisappearTime
            // 
            this.nUD_DisappearTime.Location = new System.Drawing.Point(340, 188);
            this.nUD_DisappearTime.Maximum = new decimal(new int[] { 1000000, 0, 0, 0 });
            this.nUD_DisappearTime.Name = "nUD_DisappearTime";
            this.nUD_DisappearTime.Size = new System.Drawing.Size(100, 24);
            // 
            // cB_Background
            // 
            this.cB_Background.AutoSize = true;
            this.cB_Background.Location = new System.Drawing.Point(230, 228);
            this.cB_Background.Name = "cB_Background";
            this.cB_Background.Text = "Background Object";
            // 
            // bt_OK
            // 
            this.bt_OK.Location = new System.Drawing.Point(330, 265);
            this.bt_OK.Name = "bt_OK";
            this.bt_OK.Size = new System.Drawing.Size(100, 35);
            this.bt_OK.Text = "OK";
            this.bt_OK.Click += new System.EventHandler(this.bt_OK_Click);
            // 
            // bt_Cancel
            // 
            this.bt_Cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.bt_Cancel.Location = new System.Drawing.Point(440, 265);
            this.bt_Cancel.Name = "bt_Cancel";
            this.bt_Cancel.Size = new System.Drawing.Size(100, 35);
            this.bt_Cancel.Text = "Cancel";
            // 
            // ObjectDefineForm
            // 
            this.AcceptButton = this.bt_OK;
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.CancelButton = this.bt_Cancel;
            this.ClientSize = new System.Drawing.Size(560, 315);
            this.Controls.Add(this.bt_Desp);
            this.Controls.Add(this.bt_Obj);
            this.Controls.Add(this.bt_Mtl);
            this.Controls.Add(this.tB_Desp);
            this.Controls.Add(this.tB_Obj);
            this.Controls.Add(this.tB_Mtl);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.nUD_Width);
            this.Controls.Add(this.nUD_Height);
            this.Controls.Add(this.nUD_AppearTime);
            this.Controls.Add(this.nUD_DisappearTime);
            this.Controls.Add(this.cB_Background);
            this.Controls.Add(this.bt_OK);
            this.Controls.Add(this.bt_Cancel);
            this.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Name = "ObjectDefineForm";
            this.Text = "Define 3D Object";
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
