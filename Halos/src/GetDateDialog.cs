namespace Halos
{
    using System;
    using System.Drawing;
    using System.Windows.Forms;
    using global::Halos.Properties;

    /// <summary>
    /// Asks for the date before which results are purged, and whether only their images go.
    /// </summary>
    public class GetDateDialog : Form
    {
        public GetDateDialog()
        {
            InitializeComponent();
            Text = Resources.PurgeResults;
            lblDate.Text = Resources.TimeTo + ":";
            chkOnlyImages.Text = Resources.PurgeOnlyImages;
            btnOK.Text = Resources.OK;
            btnCancel.Text = Resources.Cancel;
            dtpDate.Value = DateTime.Today.AddMonths(-6);
        }

        public DateTime Date
        {
            get { return dtpDate.Value.Date; }
        }

        public bool OnlyImages
        {
            get { return chkOnlyImages.Checked; }
        }

        private Label lblDate;
        private DateTimePicker dtpDate;
        private CheckBox chkOnlyImages;
        private Button btnOK;
        private Button btnCancel;

        private void InitializeComponent()
        {
            this.lblDate = new Label();
            this.dtpDate = new DateTimePicker();
            this.chkOnlyImages = new CheckBox();
            this.btnOK = new Button();
            this.btnCancel = new Button();
            this.SuspendLayout();
            // 
            // lblDate
            // 
            this.lblDate.AutoSize = true;
            this.lblDate.Location = new Point(12, 15);
            this.lblDate.Name = "lblDate";
            this.lblDate.Size = new Size(30, 13);
            this.lblDate.TabIndex = 0;
            this.lblDate.Text = "To:";
            // 
            // dtpDate
            // 
            this.dtpDate.Format = DateTimePickerFormat.Short;
            this.dtpDate.Location = new Point(100, 12);
            this.dtpDate.Name = "dtpDate";
            this.dtpDate.Size = new Size(150, 20);
            this.dtpDate.TabIndex = 1;
            // 
            // chkOnlyImages
            // 
            this.chkOnlyImages.AutoSize = true;
            this.chkOnlyImages.Location = new Point(15, 45);
            this.chkOnlyImages.Name = "chkOnlyImages";
            this.chkOnlyImages.Size = new Size(84, 17);
            this.chkOnlyImages.TabIndex = 2;
            this.chkOnlyImages.Text = "Only images";
            this.chkOnlyImages.UseVisualStyleBackColor = true;
            // 
            // btnOK
            // 
            this.btnOK.DialogResult = DialogResult.OK;
            this.btnOK.Location = new Point(94, 75);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new Size(75, 23);
            this.btnOK.TabIndex = 3;
            this.btnOK.Text = "OK";
            this.btnOK.UseVisualStyleBackColor = true;
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = DialogResult.Cancel;
            this.btnCancel.Location = new Point(175, 75);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new Size(75, 23);
            this.btnCancel.TabIndex = 4;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // GetDateDialog
            // 
            this.AcceptButton = this.btnOK;
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new Size(264, 110);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.chkOnlyImages);
            this.Controls.Add(this.dtpDate);
            this.Controls.Add(this.lblDate);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "GetDateDialog";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Purge";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
