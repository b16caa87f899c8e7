using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using Halos.Data;
using Halos.Properties;

namespace Halos.UserControls.AuxiliaryForms
{
    /// <summary>
    /// Edits the plates of a worksheet (plate id, recipe name, threshold) and stores them on
    /// Save. Without a name a new worksheet is made: the constructor asks for its name and
    /// leaves the context's WorksheetName blank when the user cancels.
    /// </summary>
    public class EditWorksheet : Form
    {
        private readonly HalosContext _context;
        private readonly DataTable _plates;

        public EditWorksheet(IStorage settingsStorage, string worksheetName, HalosContext context)
        {
            _context = context;
            InitializeComponent();
            Text = Resources.WorksheetManagement;
            lblName.Text = Resources.Name + ":";
            btnAdd.Text = Resources.Create;
            btnSave.Text = Resources.Save;
            btnCancel.Text = Resources.Cancel;
            if (worksheetName == null)
            {
                worksheetName = AskName();
                _plates = WorksheetContext.GetTableWorksheet();
            }
            else
            {
                _plates = WorksheetReader.readStorage(settingsStorage, worksheetName).Tables["worksheet"];
            }
            context.WorksheetContext.WorksheetName = worksheetName;
            txtName.Text = worksheetName;
            dgvPlates.DataSource = _plates;
        }

        private string AskName()
        {
            using (Form prompt = new Form { Text = Resources.Create, FormBorderStyle = FormBorderStyle.FixedToolWindow, ShowIcon = false, StartPosition = FormStartPosition.CenterParent, ClientSize = new Size(284, 70) })
            {
                TextBox name = new TextBox { Location = new Point(12, 12), Size = new Size(260, 20) };
                Button ok = new Button { Text = Resources.OK, DialogResult = DialogResult.OK, Location = new Point(116, 40), Size = new Size(75, 23) };
                Button cancel = new Button { Text = Resources.Cancel, DialogResult = DialogResult.Cancel, Location = new Point(197, 40), Size = new Size(75, 23) };
                prompt.Controls.AddRange(new Control[] { name, ok, cancel });
                prompt.AcceptButton = ok;
                prompt.CancelButton = cancel;
                return prompt.ShowDialog() == DialogResult.OK ? name.Text.Trim() : string.Empty;
            }
        }

        /// <summary>
        /// Adds an empty plate and puts the cursor on its plate id (the grid itself adds no rows).
        /// </summary>
        private void btnAdd_Click(object sender, EventArgs e)
        {
            _plates.Rows.Add();
            dgvPlates.CurrentCell = dgvPlates.Rows[dgvPlates.Rows.Count - 1].Cells["Plate_Id"];
            dgvPlates.BeginEdit(true);
        }

        private void btnSave_Click(object sender, EventArgs e)
        {
            _context.reInitSessionTimer();
            try
            {
                dgvPlates.EndEdit();
                DataSet data = new DataSet("data");
                data.Tables.Add(_plates.Copy());
                _context.WorksheetContext.WorksheetData = data;
                _context.WorksheetContext.SaveWorksheetDataToDataBase();
                DialogResult = DialogResult.OK;
            }
            catch (Exception ex)
            {
                MessageBox.Show(this, Resources.ExceptionCaughtEditingWorksheet + "\n\n" + ex.Message, Application.ProductName, MessageBoxButtons.OK);
            }
        }

        private Label lblName;
        private TextBox txtName;
        private DataGridView dgvPlates;
        private Button btnAdd;
        private Button btnSave;
        private Button btnCancel;

        private void InitializeComponent()
        {
            this.lblName = new Label();
            this.txtName = new TextBox();
            this.dgvPlates = new DataGridView();
            this.btnAdd = new Button();
            this.btnSave = new Button();
            this.btnCancel = new Button();
            ((System.ComponentModel.ISupportInitialize)(this.dgvPlates)).BeginInit();
            this.SuspendLayout();
            // 
            // lblName
            // 
            this.lblName.AutoSize = true;
            this.lblName.Location = new Point(12, 15);
            this.lblName.Name = "lblName";
            this.lblName.Size = new Size(38, 13);
            this.lblName.TabIndex = 0;
            this.lblName.Text = "Name:";
            // 
            // txtName
            // 
            this.txtName.Location = new Point(80, 12);
            this.txtName.Name = "txtName";
            this.txtName.ReadOnly = true;
            this.txtName.Size = new Size(250, 20);
            this.txtName.TabIndex = 1;
            // 
            // dgvPlates
            // 
            this.dgvPlates.AllowUserToAddRows = false;
            this.dgvPlates.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.dgvPlates.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            this.dgvPlates.Location = new Point(15, 40);
            this.dgvPlates.Name = "dgvPlates";
            this.dgvPlates.Size = new Size(457, 280);
            this.dgvPlates.TabIndex = 2;
            // 
            // btnAdd
            // 
            this.btnAdd.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.btnAdd.Location = new Point(15, 328);
            this.btnAdd.Name = "btnAdd";
            this.btnAdd.Size = new Size(75, 23);
            this.btnAdd.TabIndex = 5;
            this.btnAdd.Text = "Add";
            this.btnAdd.UseVisualStyleBackColor = true;
            this.btnAdd.Click += new EventHandler(this.btnAdd_Click);
            // 
            // btnSave
            // 
            this.btnSave.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.btnSave.Location = new Point(316, 328);
            this.btnSave.Name = "btnSave";
            this.btnSave.Size = new Size(75, 23);
            this.btnSave.TabIndex = 3;
            this.btnSave.Text = "Save";
            this.btnSave.UseVisualStyleBackColor = true;
            this.btnSave.Click += new EventHandler(this.btnSave_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.btnCancel.DialogResult = DialogResult.Cancel;
            this.btnCancel.Location = new Point(397, 328);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new Size(75, 23);
            this.btnCancel.TabIndex = 4;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // EditWorksheet
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new Size(484, 361);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnSave);
            this.Controls.Add(this.btnAdd);
            this.Controls.Add(this.dgvPlates);
            this.Controls.Add(this.txtName);
            this.Controls.Add(this.lblName);
            this.MinimumSize = new Size(400, 250);
            this.Name = "EditWorksheet";
            this.ShowIcon = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Worksheet";
            ((System.ComponentModel.ISupportInitialize)(this.dgvPlates)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
