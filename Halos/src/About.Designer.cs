namespace Halos
{
    partial class About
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
            this.lblProductName = new System.Windows.Forms.Label();
            this.lblProductVersion = new System.Windows.Forms.Label();
            this.lblCopyright = new System.Windows.Forms.Label();
            this.gbDeviceInfo = new System.Windows.Forms.GroupBox();
            this.txtDeviceSN = new System.Windows.Forms.TextBox();
            this.lblDeviceSN = new System.Windows.Forms.Label();
            this.txtCameraSN = new System.Windows.Forms.TextBox();
            this.lblCameraSN = new System.Windows.Forms.Label();
            this.lblCopyrightWarning = new System.Windows.Forms.Label();
            this.lblViewManuals = new System.Windows.Forms.LinkLabel();
            this.gbDeviceInfo.SuspendLayout();
            this.SuspendLayout();
            // 
            // lblProductName
            // 
            this.lblProductName.Font = new System.Drawing.Font("Arial Rounded MT Bold", 15.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblProductName.Location = new System.Drawing.Point(12, 2);
            this.lblProductName.Name = "lblProductName";
            this.lblProductName.Size = new System.Drawing.Size(309, 29);
            this.lblProductName.TabIndex = 0;
            this.lblProductName.Text = "JALMENO SphereFlash® Halos PRO";
            this.lblProductName.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            // 
            // lblProductVersion
            // 
            this.lblProductVersion.Font = new System.Drawing.Font("Arial Rounded MT Bold", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblProductVersion.Location = new System.Drawing.Point(35, 31);
            this.lblProductVersion.Name = "lblProductVersion";
            this.lblProductVersion.Size = new System.Drawing.Size(263, 24);
            this.lblProductVersion.TabIndex = 1;
            this.lblProductVersion.Text = "v0.0.0.0";
            this.lblProductVersion.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // lblCopyright
            // 
            this.lblCopyright.Location = new System.Drawing.Point(28, 55);
            this.lblCopyright.Name = "lblCopyright";
            this.lblCopyright.Size = new System.Drawing.Size(276, 13);
            this.lblCopyright.TabIndex = 2;
            this.lblCopyright.Text = "Copyright © JALMENO, S.A. All rights reserved";
            this.lblCopyright.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // gbDeviceInfo
            // 
            this.gbDeviceInfo.Controls.Add(this.txtDeviceSN);
            this.gbDeviceInfo.Controls.Add(this.lblDeviceSN);
            this.gbDeviceInfo.Controls.Add(this.txtCameraSN);
            this.gbDeviceInfo.Controls.Add(this.lblCameraSN);
            this.gbDeviceInfo.Location = new System.Drawing.Point(36, 74);
            this.gbDeviceInfo.Name = "gbDeviceInfo";
            this.gbDeviceInfo.Size = new System.Drawing.Size(260, 82);
            this.gbDeviceInfo.TabIndex = 3;
            this.gbDeviceInfo.TabStop = false;
            this.gbDeviceInfo.Text = "Device Info";
            // 
            // txtDeviceSN
            // 
            this.txtDeviceSN.Location = new System.Drawing.Point(117, 50);
            this.txtDeviceSN.Name = "txtDeviceSN";
            this.txtDeviceSN.ReadOnly = true;
            this.txtDeviceSN.Size = new System.Drawing.Size(129, 20);
            this.txtDeviceSN.TabIndex = 3;
            this.txtDeviceSN.TabStop = false;
            // 
            // lblDeviceSN
            // 
            this.lblDeviceSN.AutoSize = true;
            this.lblDeviceSN.Location = new System.Drawing.Point(6, 53);
            this.lblDeviceSN.Name = "lblDeviceSN";
            this.lblDeviceSN.Size = new System.Drawing.Size(62, 13);
            this.lblDeviceSN.TabIndex = 2;
            this.lblDeviceSN.Text = "Device SN:";
            // 
            // txtCameraSN
            // 
            this.txtCameraSN.Location = new System.Drawing.Point(117, 19);
            this.txtCameraSN.Name = "txtCameraSN";
            this.txtCameraSN.ReadOnly = true;
            this.txtCameraSN.Size = new System.Drawing.Size(129, 20);
            this.txtCameraSN.TabIndex = 1;
            this.txtCameraSN.TabStop = false;
            // 
            // lblCameraSN
            // 
            this.lblCameraSN.AutoSize = true;
            this.lblCameraSN.Location = new System.Drawing.Point(6, 22);
            this.lblCameraSN.Name = "lblCameraSN";
            this.lblCameraSN.Size = new System.Drawing.Size(64, 13);
            this.lblCameraSN.TabIndex = 0;
            this.lblCameraSN.Text = "Camera SN:";
            // 
            // lblCopyrightWarning
            // 
            this.lblCopyrightWarning.Font = new System.Drawing.Font("Arial Narrow", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblCopyrightWarning.Location = new System.Drawing.Point(28, 159);
            this.lblCopyrightWarning.MaximumSize = new System.Drawing.Size(276, 50);
            this.lblCopyrightWarning.MinimumSize = new System.Drawing.Size(276, 50);
            this.lblCopyrightWarning.Name = "lblCopyrightWarning";
            this.lblCopyrightWarning.Size = new System.Drawing.Size(276, 50);
            this.lblCopyrightWarning.TabIndex = 4;
            this.lblCopyrightWarning.Text = "Unauthorized reproduction or distribution of this program or any portion of it, may result in severe civil and criminal penalties, and will be prosecuted to the maximum extent possible under law.";
            // 
            // lblViewManuals
            // 
            this.lblViewManuals.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblViewManuals.Location = new System.Drawing.Point(36, 212);
            this.lblViewManuals.Name = "lblViewManuals";
            this.lblViewManuals.Size = new System.Drawing.Size(262, 25);
            this.lblViewManuals.TabIndex = 5;
            this.lblViewManuals.TabStop = true;
            this.lblViewManuals.Text = "View manuals";
            this.lblViewManuals.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // About
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(332, 248);
            this.ControlBox = false;
            this.Controls.Add(this.lblViewManuals);
            this.Controls.Add(this.lblCopyrightWarning);
            this.Controls.Add(this.gbDeviceInfo);
            this.Controls.Add(this.lblCopyright);
            this.Controls.Add(this.lblProductVersion);
            this.Controls.Add(this.lblProductName);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.MaximizeBox = false;
            this.MaximumSize = new System.Drawing.Size(348, 287);
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(348, 287);
            this.Name = "About";
            this.Opacity = 0.95D;
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Text = "About SphereFlash® Halos PRO";
            this.TopMost = true;
            this.gbDeviceInfo.ResumeLayout(false);
            this.gbDeviceInfo.PerformLayout();
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.Label lblProductName;
        private System.Windows.Forms.Label lblProductVersion;
        private System.Windows.Forms.Label lblCopyright;
        private System.Windows.Forms.GroupBox gbDeviceInfo;
        private System.Windows.Forms.Label lblCameraSN;
        private System.Windows.Forms.TextBox txtCameraSN;
        private System.Windows.Forms.Label lblDeviceSN;
        private System.Windows.Forms.TextBox txtDeviceSN;
        private System.Windows.Forms.Label lblCopyrightWarning;
        private System.Windows.Forms.LinkLabel lblViewManuals;
    }
}
