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
    public class SelectWorksheet : ListPickDialog
    {
        public SelectWorksheet(IStorage settingsStorage)
            : base(Resources.ReadWorksheet, Resources.Worksheet, "name")
        {
            lstItems.DataSource = WorksheetContext.ReadNames(settingsStorage);
        }

        public string SelectedWorksheet
        {
            get { return DialogResult == DialogResult.OK ? lstItems.GetItemText(lstItems.SelectedItem) : null; }
        }
    }

    /// <summary>
    /// A captioned list with two buttons under it, the second one cancelling. Without an action
    /// text the first button is OK and a double-click on an item closes with OK too; with one, the
    /// first button carries that text and the subclass wires its Click.
    /// </summary>
    public class ListPickDialog : Form
    {
        protected readonly ListBox lstItems = new ListBox();
        protected readonly Button btnAction = new Button();

        protected ListPickDialog(string title, string caption, string displayMember, string actionText = null)
        {
            Label lblCaption = new Label();
            Button btnCancel = new Button();
            this.SuspendLayout();
            // 
            // lblCaption
            // 
            lblCaption.AutoSize = true;
            lblCaption.Location = new Point(12, 9);
            lblCaption.TabIndex = 0;
            lblCaption.Text = caption + ":";
            // 
            // lstItems
            // 
            this.lstItems.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.lstItems.DisplayMember = displayMember;
            this.lstItems.FormattingEnabled = true;
            this.lstItems.Location = new Point(15, 28);
            this.lstItems.Size = new Size(257, 186);
            this.lstItems.TabIndex = 1;
            // 
            // btnAction
            // 
            this.btnAction.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.btnAction.Location = new Point(116, 226);
            this.btnAction.Size = new Size(75, 23);
            this.btnAction.TabIndex = 2;
            this.btnAction.Text = actionText ?? Resources.OK;
            this.btnAction.UseVisualStyleBackColor = true;
            if (actionText == null)
            {
                this.btnAction.DialogResult = DialogResult.OK;
                this.AcceptButton = this.btnAction;
                this.lstItems.DoubleClick += new EventHandler(this.lstItems_DoubleClick);
            }
            // 
            // btnCancel
            // 
            btnCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            btnCancel.DialogResult = DialogResult.Cancel;
            btnCancel.Location = new Point(197, 226);
            btnCancel.Size = new Size(75, 23);
            btnCancel.TabIndex = 3;
            btnCancel.Text = Resources.Cancel;
            btnCancel.UseVisualStyleBackColor = true;
            // 
            // ListPickDialog
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.CancelButton = btnCancel;
            this.ClientSize = new Size(284, 261);
            this.Controls.Add(btnCancel);
            this.Controls.Add(this.btnAction);
            this.Controls.Add(this.lstItems);
            this.Controls.Add(lblCaption);
            this.FormBorderStyle = FormBorderStyle.FixedToolWindow;
            this.Name = GetType().Name;
            this.ShowIcon = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = title;
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private void lstItems_DoubleClick(object sender, EventArgs e)
        {
            if (lstItems.SelectedItem != null)
            {
                DialogResult = DialogResult.OK;
            }
        }
    }
}
