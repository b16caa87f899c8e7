using System;
using System.Drawing;
using System.Windows.Forms;
using Halos.Data;
using Halos.Properties;

namespace Halos.UserControls.AuxiliaryForms
{
    /// <summary>
    /// Lists the stored worksheets; Delete discards the chosen one after a confirmation.
    /// </summary>
    public class DeleteWorkSheet : Form
    {
        private readonly IStorage _settingsStorage;
        private readonly HalosContext _context;

        public DeleteWorkSheet(IStorage settingsStorage, HalosContext context)
        {
            _settingsStorage = settingsStorage;
            _context = context;
            InitializeComponent();
            Text = Resources.WorksheetManagement;
            lblWorksheets.Text = Resources.Worksheet + ":";
            btnDelete.Text = Resources.Delete;
            btnClose.Text = Resources.Cancel;
            lstWorksheets.DisplayMember = "name";
            lstWorksheets.DataSource = WorksheetContext.ReadNames(_settingsStorage);
        }

        private void btnDelete_Click(object sender, EventArgs e)
        {
            _context.reInitSessionTimer();
            if (lstWorksheets.SelectedItem == null)
            {
                return;
            }
            string name = lstWorksheets.GetItemText(lstWorksheets.SelectedItem);
            if (MessageBox.Show(this, Resources.Delete + " '" + name + "'?", Application.ProductName, MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) != DialogResult.Yes)
            {
                return;
            }
            _context.WorksheetContext.Discard(name);
            lstWorksheets.DataSource = WorksheetContext.ReadNames(_settingsStorage);
        }

        private Label lblWorksheets;
        private ListBox lstWorksheets;
        private Button btnDelete;
        private Button btnClose;

        private void InitializeComponent()
        {
            this.lblWorksheets = new Label();
            this.lstWorksheets = new ListBox();
            this.btnDelete = new Button();
            this.btnClose = new Button();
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
            // 
            // btnDelete
            // 
            this.btnDelete.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.btnDelete.Location = new Point(116, 226);
            this.btnDelete.Name = "btnDelete";
            this.btnDelete.Size = new Size(75, 23);
            this.btnDelete.TabIndex = 2;
            this.btnDelete.Text = "Delete";
            this.btnDelete.UseVisualStyleBackColor = true;
            this.btnDelete.Click += new EventHandler(this.btnDelete_Click);
            // 
            // btnClose
            // 
            this.btnClose.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.btnClose.DialogResult = DialogResult.Cancel;
            this.btnClose.Location = new Point(197, 226);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new Size(75, 23);
            this.btnClose.TabIndex = 3;
            this.btnClose.Text = "Close";
            this.btnClose.UseVisualStyleBackColor = true;
            // 
            // DeleteWorkSheet
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.CancelButton = this.btnClose;
            this.ClientSize = new Size(284, 261);
            this.Controls.Add(this.btnClose);
            this.Controls.Add(this.btnDelete);
            this.Controls.Add(this.lstWorksheets);
            this.Controls.Add(this.lblWorksheets);
            this.FormBorderStyle = FormBorderStyle.FixedToolWindow;
            this.Name = "DeleteWorkSheet";
            this.ShowIcon = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Delete worksheet";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
