using System;
using System.Data.SQLite;
using System.Drawing;
using System.Windows.Forms;
using Halos.Data;
using Halos.Properties;

namespace Halos.UserControls.AuxiliaryForms
{
    /// <summary>
    /// Lists the result groups in use; creates a group (name and text) or discards the selected
    /// one. Rows are never removed: a discarded group keeps its row with the discard time and user,
    /// as the audit trail reads them.
    /// </summary>
    public class ManageResultsGroups : Form
    {
        private readonly HalosContext _context;

        public ManageResultsGroups(HalosContext context)
        {
            _context = context;
            InitializeComponent();
            Text = Resources.ManageResultGroups;
            lblName.Text = Resources.Name + ":";
            lblText.Text = Resources.Comment;
            btnCreate.Text = Resources.Create;
            btnDelete.Text = Resources.Delete;
            btnOK.Text = Resources.OK;
            lstGroups.DisplayMember = "name";
            RefreshGroups();
        }

        private void RefreshGroups()
        {
            _context.UpdateResultsGroup();
            lstGroups.DataSource = null;
            lstGroups.DataSource = _context.ExistingResultGroups;
            lstGroups.DisplayMember = "name";
        }

        private void btnCreate_Click(object sender, EventArgs e)
        {
            string name = txtName.Text.Trim();
            if (name.Length == 0)
                return;
            HalosContext.Execute(_context.ResultsStorage,
                "INSERT INTO ResultsGroup (Name, Text, CreatedTime, UTCCreatedTime, CreatedBy) VALUES (@name, @text, @time, @utcTime, @user);",
                new SQLiteParameter("@name", name),
                new SQLiteParameter("@text", txtText.Text.Trim()),
                new SQLiteParameter("@time", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss")),
                new SQLiteParameter("@utcTime", DateTime.UtcNow.ToString("yyyy-MM-dd HH:mm:ss")),
                new SQLiteParameter("@user", _context.UserID));
            txtName.Text = string.Empty;
            txtText.Text = string.Empty;
            RefreshGroups();
        }

        private void btnDelete_Click(object sender, EventArgs e)
        {
            ResultsGroup group = lstGroups.SelectedItem as ResultsGroup;
            if (group == null)
                return;
            HalosContext.Execute(_context.ResultsStorage,
                "UPDATE ResultsGroup SET DiscardedTime = @time, UTCDiscardedTime = @utcTime, DiscardedBy = @user WHERE Id = @id;",
                new SQLiteParameter("@time", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss")),
                new SQLiteParameter("@utcTime", DateTime.UtcNow.ToString("yyyy-MM-dd HH:mm:ss")),
                new SQLiteParameter("@user", _context.UserID),
                new SQLiteParameter("@id", group.id));
            RefreshGroups();
        }

        private ListBox lstGroups;
        private Label lblName;
        private TextBox txtName;
        private Label lblText;
        private TextBox txtText;
        private Button btnCreate;
        private Button btnDelete;
        private Button btnOK;

        private void InitializeComponent()
        {
            this.lstGroups = new ListBox();
            this.lblName = new Label();
            this.txtName = new TextBox();
            this.lblText = new Label();
            this.txtText = new TextBox();
            this.btnCreate = new Button();
            this.btnDelete = new Button();
            this.btnOK = new Button();
            this.SuspendLayout();
            // 
            // lstGroups
            // 
            this.lstGroups.Location = new Point(12, 12);
            this.lstGroups.Name = "lstGroups";
            this.lstGroups.Size = new Size(200, 173);
            this.lstGroups.TabIndex = 0;
            // 
            // lblName
            // 
            this.lblName.AutoSize = true;
            this.lblName.Location = new Point(225, 12);
            this.lblName.Name = "lblName";
            this.lblName.Size = new Size(38, 13);
            this.lblName.TabIndex = 1;
            this.lblName.Text = "Name:";
            // 
            // txtName
            // 
            this.txtName.Location = new Point(228, 30);
            this.txtName.Name = "txtName";
            this.txtName.Size = new Size(200, 20);
            this.txtName.TabIndex = 2;
            // 
            // lblText
            // 
            this.lblText.AutoSize = true;
            this.lblText.Location = new Point(225, 60);
            this.lblText.Name = "lblText";
            this.lblText.Size = new Size(54, 13);
            this.lblText.TabIndex = 3;
            this.lblText.Text = "Comment:";
            // 
            // txtText
            // 
            this.txtText.Location = new Point(228, 78);
            this.txtText.Multiline = true;
            this.txtText.Name = "txtText";
            this.txtText.Size = new Size(200, 60);
            this.txtText.TabIndex = 4;
            // 
            // btnCreate
            // 
            this.btnCreate.Location = new Point(228, 150);
            this.btnCreate.Name = "btnCreate";
            this.btnCreate.Size = new Size(95, 23);
            this.btnCreate.TabIndex = 5;
            this.btnCreate.Text = "Create";
            this.btnCreate.UseVisualStyleBackColor = true;
            this.btnCreate.Click += new System.EventHandler(this.btnCreate_Click);
            // 
            // btnDelete
            // 
            this.btnDelete.Location = new Point(12, 195);
            this.btnDelete.Name = "btnDelete";
            this.btnDelete.Size = new Size(95, 23);
            this.btnDelete.TabIndex = 6;
            this.btnDelete.Text = "Delete";
            this.btnDelete.UseVisualStyleBackColor = true;
            this.btnDelete.Click += new System.EventHandler(this.btnDelete_Click);
            // 
            // btnOK
            // 
            this.btnOK.DialogResult = DialogResult.OK;
            this.btnOK.Location = new Point(353, 195);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new Size(75, 23);
            this.btnOK.TabIndex = 7;
            this.btnOK.Text = "OK";
            this.btnOK.UseVisualStyleBackColor = true;
            // 
            // ManageResultsGroups
            // 
            this.CancelButton = this.btnOK;
            this.ClientSize = new Size(440, 230);
            this.Controls.Add(this.lstGroups);
            this.Controls.Add(this.lblName);
            this.Controls.Add(this.txtName);
            this.Controls.Add(this.lblText);
            this.Controls.Add(this.txtText);
            this.Controls.Add(this.btnCreate);
            this.Controls.Add(this.btnDelete);
            this.Controls.Add(this.btnOK);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ManageResultsGroups";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Manage result groups";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
