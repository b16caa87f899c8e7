namespace Halos.CommonTools
{
    partial class DateTimeFormatSelector
    {
        private System.ComponentModel.IContainer components = null;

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
            this.lblDateSorting = new System.Windows.Forms.Label();
            this.cmbDateSorting = new System.Windows.Forms.ComboBox();
            this.lblDateSeparator = new System.Windows.Forms.Label();
            this.cmbDateSeparator = new System.Windows.Forms.ComboBox();
            this.lblTimeSeparator = new System.Windows.Forms.Label();
            this.cmbTimeSeparator = new System.Windows.Forms.ComboBox();
            this.lblTimeFormat = new System.Windows.Forms.Label();
            this.cmbTimeFormat = new System.Windows.Forms.ComboBox();
            this.lblPreview = new System.Windows.Forms.Label();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // lblDateSorting
            // 
            this.lblDateSorting.Location = new System.Drawing.Point(12, 15);
            this.lblDateSorting.Name = "lblDateSorting";
            this.lblDateSorting.Size = new System.Drawing.Size(110, 21);
            this.lblDateSorting.TabIndex = 0;
            this.lblDateSorting.Text = "Date order:";
            this.lblDateSorting.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // cmbDateSorting
            // 
            this.cmbDateSorting.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbDateSorting.Location = new System.Drawing.Point(128, 15);
            this.cmbDateSorting.Name = "cmbDateSorting";
            this.cmbDateSorting.Size = new System.Drawing.Size(120, 21);
            this.cmbDateSorting.TabIndex = 1;
            this.cmbDateSorting.SelectedIndexChanged += new System.EventHandler(this.RefreshPreview);
            // 
            // lblDateSeparator
            // 
            this.lblDateSeparator.Location = new System.Drawing.Point(12, 45);
            this.lblDateSeparator.Name = "lblDateSeparator";
            this.lblDateSeparator.Size = new System.Drawing.Size(110, 21);
            this.lblDateSeparator.TabIndex = 2;
            this.lblDateSeparator.Text = "Date separator:";
            this.lblDateSeparator.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // cmbDateSeparator
            // 
            this.cmbDateSeparator.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbDateSeparator.Location = new System.Drawing.Point(128, 45);
            this.cmbDateSeparator.Name = "cmbDateSeparator";
            this.cmbDateSeparator.Size = new System.Drawing.Size(120, 21);
            this.cmbDateSeparator.TabIndex = 3;
            this.cmbDateSeparator.SelectedIndexChanged += new System.EventHandler(this.RefreshPreview);
            // 
            // lblTimeSeparator
            // 
            this.lblTimeSeparator.Location = new System.Drawing.Point(12, 75);
            this.lblTimeSeparator.Name = "lblTimeSeparator";
            this.lblTimeSeparator.Size = new System.Drawing.Size(110, 21);
            this.lblTimeSeparator.TabIndex = 4;
            this.lblTimeSeparator.Text = "Time separator:";
            this.lblTimeSeparator.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // cmbTimeSeparator
            // 
            this.cmbTimeSeparator.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbTimeSeparator.Location = new System.Drawing.Point(128, 75);
            this.cmbTimeSeparator.Name = "cmbTimeSeparator";
            this.cmbTimeSeparator.Size = new System.Drawing.Size(120, 21);
            this.cmbTimeSeparator.TabIndex = 5;
            this.cmbTimeSeparator.SelectedIndexChanged += new System.EventHandler(this.RefreshPreview);
            // 
            // lblTimeFormat
            // 
            this.lblTimeFormat.Location = new System.Drawing.Point(12, 105);
            this.lblTimeFormat.Name = "lblTimeFormat";
            this.lblTimeFormat.Size = new System.Drawing.Size(110, 21);
            this.lblTimeFormat.TabIndex = 6;
            this.lblTimeFormat.Text = "Clock:";
            this.lblTimeFormat.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // cmbTimeFormat
            // 
            this.cmbTimeFormat.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbTimeFormat.Location = new System.Drawing.Point(128, 105);
            this.cmbTimeFormat.Name = "cmbTimeFormat";
            this.cmbTimeFormat.Size = new System.Drawing.Size(120, 21);
            this.cmbTimeFormat.TabIndex = 7;
            this.cmbTimeFormat.SelectedIndexChanged += new System.EventHandler(this.RefreshPreview);
            // 
            // lblPreview
            // 
            this.lblPreview.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lblPreview.Location = new System.Drawing.Point(12, 140);
            this.lblPreview.Name = "lblPreview";
            this.lblPreview.Size = new System.Drawing.Size(236, 23);
            this.lblPreview.TabIndex = 8;
            this.lblPreview.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // btnOK
            // 
            this.btnOK.Location = new System.Drawing.Point(92, 175);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(75, 23);
            this.btnOK.TabIndex = 9;
            this.btnOK.Text = "OK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(173, 175);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 10;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // DateTimeFormatSelector
            // 
            this.AcceptButton = this.btnOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(262, 211);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.lblPreview);
            this.Controls.Add(this.cmbDateSorting);
            this.Controls.Add(this.lblDateSorting);
            this.Controls.Add(this.cmbDateSeparator);
            this.Controls.Add(this.lblDateSeparator);
            this.Controls.Add(this.cmbTimeSeparator);
            this.Controls.Add(this.lblTimeSeparator);
            this.Controls.Add(this.cmbTimeFormat);
            this.Controls.Add(this.lblTimeFormat);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "DateTimeFormatSelector";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Date and time format";
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.Label lblDateSorting;
        private System.Windows.Forms.ComboBox cmbDateSorting;
        private System.Windows.Forms.Label lblDateSeparator;
        private System.Windows.Forms.ComboBox cmbDateSeparator;
        private System.Windows.Forms.Label lblTimeSeparator;
        private System.Windows.Forms.ComboBox cmbTimeSeparator;
        private System.Windows.Forms.Label lblTimeFormat;
        private System.Windows.Forms.ComboBox cmbTimeFormat;
        private System.Windows.Forms.Label lblPreview;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Button btnCancel;
    }
}
