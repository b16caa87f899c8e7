using System;
using System.Drawing;
using System.Windows.Forms;
using Halos.Data;
using Halos.Properties;

namespace Halos.UserControls.AuxiliaryForms
{
    /// <summary>
    /// Lists the stored worksheets; OK (or a double-click) picks one. SelectedWorksheet is null
    /// when the dialog was cancelled.
    /// </summary>
    public class SelectWorksheet : Form
    {
        public SelectWorksheet(IStorage settingsStorage)
        {
            InitializeComponent();
            Text = Resources.ReadWorksheet;
            lblWorksheets.Text = Resources.Worksheet + ":";
            btnOK.Text = Resources.OK;
            btnCancel.Text = Resources.Cancel;
            lstWorksheets.DisplayMember = "name";
            lstWorksheets.DataSource = WorksheetContext.ReadNames(settingsStorage);
        }

        public string SelectedWorksheet
        {
            get { return DialogResult == DialogResult.OK ? lstWorksheets.GetItemText(lstWorksheets.SelectedItem) : null; }
        }

        private void lstWorksheets_DoubleClick(object sender, EventArgs e)
        {
            if (lstWorksheets.SelectedItem != null)
            {
                DialogResult = DialogResult.OK;
            }
        }

        private Label lblWorksheets;
        private ListBox lstWorksheets;
        private Button btnOK;
        private Button btnCancel;

        private void InitializeComponent()
        {
            this.lblWorksheets = new Label();
            this.lstWorksheets = new ListBox();
            this.btnOK = new Button();
            this.btnCancel = new Button();
            this.SuspendLayout();
            // 
            // lblWorksheets
            // 
            this.lblWorksheets.AutoSize = true;
            this.lblWorksheets.Location = new Point(12, 9);
            this.lblWorksheets.Name = "lblWorksheets";
            this.lblWorksheets.Size = new Size(62, 13);
            this.lblWorksheets.TabIndex = 0;
            this.lblWorksheets.Text = "Worksheet:";
            // 
            // lstWorksheets
            // 
            this.lstWorksheets.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.lstWorksheets.FormattingEnabled = true;
            this.lstWorksheets.Location = new Point(15, 28);
            this.lstWorksheets.Name = "lstWorksheets";
            this.lstWorksheets.Size = new Size(257, 186);
            this.lstWorksheets.TabIndex = 1;
            this.lstWorksheets.DoubleClick += new EventHandler(this.lstWorksheets_DoubleClick);
            // 
            // btnOK
            // 
            this.btnOK.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.btnOK.DialogResult = DialogResult.OK;
            this.btnOK.Location = new Point(116, 226);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new Size(75, 23);
            this.btnOK.TabIndex = 2;
            this.btnOK.Text = "OK";
            this.btnOK.UseVisualStyleBackColor = true;
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.btnCancel.DialogResult = DialogResult.Cancel;
            this.btnCancel.Location = new Point(197, 226);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new Size(75, 23);
            this.btnCancel.TabIndex = 3;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // SelectWorksheet
            // 
            this.AcceptButton = this.btnOK;
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new Size(284, 261);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.lstWorksheets);
            this.Controls.Add(this.lblWorksheets);
            this.FormBorderStyle = FormBorderStyle.FixedToolWindow;
            this.Name = "SelectWorksheet";
            this.ShowIcon = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Read worksheet";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
