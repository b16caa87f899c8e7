using System;
using System.Drawing;
using System.Windows.Forms;

namespace FenriLor
{
    /// <summary>
    /// Lists the stored custom views; OK (or a double-click) hands back the chosen one.
    /// </summary>
    public class SelectCustomView : Form
    {
        public SelectCustomView(Halos.HalosContext context)
        {
            InitializeComponent();
            Text = Halos.Properties.Resources.CustomViews;
            lblViewName.Text = Halos.Properties.Resources.ViewName + ":";
            btnOK.Text = Halos.Properties.Resources.OK;
            btnCancel.Text = Halos.Properties.Resources.Cancel;
            lstViews.DisplayMember = "ViewName";
            lstViews.DataSource = ManageCustomViews.ReadCustomViews(context.ViewsStorage);
        }

        public CustomView SelectedCustomView
        {
            get { return (CustomView)lstViews.SelectedItem; }
        }

        private void lstViews_DoubleClick(object sender, EventArgs e)
        {
            if (lstViews.SelectedItem != null)
            {
                DialogResult = DialogResult.OK;
            }
        }

        private System.ComponentModel.IContainer components = null;
        private Label lblViewName;
        private ListBox lstViews;
        private Button btnOK;
        private Button btnCancel;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.lblViewName = new Label();
            this.lstViews = new ListBox();
            this.btnOK = new Button();
            this.btnCancel = new Button();
            this.SuspendLayout();
            // 
            // lblViewName
            // 
            this.lblViewName.AutoSize = true;
            this.lblViewName.Location = new Point(12, 9);
            this.lblViewName.Name = "lblViewName";
            this.lblViewName.Size = new Size(64, 13);
            this.lblViewName.TabIndex = 0;
            this.lblViewName.Text = "View Name:";
            // 
            // lstViews
            // 
            this.lstViews.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.lstViews.FormattingEnabled = true;
            this.lstViews.Location = new Point(15, 28);
            this.lstViews.Name = "lstViews";
            this.lstViews.Size = new Size(257, 186);
            this.lstViews.TabIndex = 1;
            this.lstViews.DoubleClick += new EventHandler(this.lstViews_DoubleClick);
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
            // SelectCustomView
            // 
            this.AcceptButton = this.btnOK;
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new Size(284, 261);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.lstViews);
            this.Controls.Add(this.lblViewName);
            this.FormBorderStyle = FormBorderStyle.FixedToolWindow;
            this.Name = "SelectCustomView";
            this.ShowIcon = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Custom views";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
