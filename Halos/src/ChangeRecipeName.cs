using System;
using System.Drawing;
using System.Windows.Forms;
using Halos.Properties;

namespace Halos
{
    /// <summary>
    /// Asks for another name for an imported recipe whose name is already in use. After OK, once
    /// the dialog has closed, nameChanged is raised with the trimmed newRecipeName; Cancel raises
    /// nothing and leaves newRecipeName empty.
    /// </summary>
    public class ChangeRecipeName : Form
    {
        public ChangeRecipeName()
        {
            InitializeComponent();
            Text = Resources.RecipeImport;
            lblRecipeName.Text = Resources.RecipeName + ":";
            btnOK.Text = Resources.OK;
            btnCancel.Text = Resources.Cancel;
        }

        public event EventHandler nameChanged;

        /// <summary>
        /// The name in use; shown for editing when the dialog opens.
        /// </summary>
        public string currentRecipeName { get; set; }

        public string newRecipeName { get; private set; } = string.Empty;

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            txtRecipeName.Text = currentRecipeName;
            txtRecipeName.SelectAll();
        }

        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            base.OnFormClosed(e);
            if (DialogResult != DialogResult.OK)
                return;
            newRecipeName = txtRecipeName.Text.Trim();
            nameChanged?.Invoke(this, EventArgs.Empty);
        }

        private Label lblRecipeName;
        private TextBox txtRecipeName;
        private Button btnOK;
        private Button btnCancel;

        private void InitializeComponent()
        {
            this.lblRecipeName = new Label();
            this.txtRecipeName = new TextBox();
            this.btnOK = new Button();
            this.btnCancel = new Button();
            this.SuspendLayout();
            // 
            // lblRecipeName
            // 
            this.lblRecipeName.AutoSize = true;
            this.lblRecipeName.Location = new Point(12, 15);
            this.lblRecipeName.Name = "lblRecipeName";
            this.lblRecipeName.Size = new Size(75, 13);
            this.lblRecipeName.TabIndex = 0;
            this.lblRecipeName.Text = "Recipe name:";
            // 
            // txtRecipeName
            // 
            this.txtRecipeName.Location = new Point(15, 35);
            this.txtRecipeName.Name = "txtRecipeName";
            this.txtRecipeName.Size = new Size(300, 20);
            this.txtRecipeName.TabIndex = 1;
            // 
            // btnOK
            // 
            this.btnOK.DialogResult = DialogResult.OK;
            this.btnOK.Location = new Point(159, 70);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new Size(75, 23);
            this.btnOK.TabIndex = 2;
            this.btnOK.Text = "OK";
            this.btnOK.UseVisualStyleBackColor = true;
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = DialogResult.Cancel;
            this.btnCancel.Location = new Point(240, 70);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new Size(75, 23);
            this.btnCancel.TabIndex = 3;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // ChangeRecipeName
            // 
            this.AcceptButton = this.btnOK;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new Size(330, 105);
            this.Controls.Add(this.lblRecipeName);
            this.Controls.Add(this.txtRecipeName);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnCancel);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ChangeRecipeName";
            this.ShowInTaskbar = false;
            this.Text = "Recipe import";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
