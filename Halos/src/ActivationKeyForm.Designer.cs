namespace Halos
{
    partial class ActivationKeyForm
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
            this.labelSystemSignature = new System.Windows.Forms.Label();
            this.labelActivationKey = new System.Windows.Forms.Label();
            this.textBoxActivationKey = new System.Windows.Forms.TextBox();
            this.buttonOK = new System.Windows.Forms.Button();
            this.txtSystemSignature = new System.Windows.Forms.TextBox();
            this.SuspendLayout();
            // 
            // labelSystemSignature
            // 
            this.labelSystemSignature.Location = new System.Drawing.Point(12, 13);
            this.labelSystemSignature.Name = "labelSystemSignature";
            this.labelSystemSignature.Size = new System.Drawing.Size(121, 25);
            this.labelSystemSignature.TabIndex = 0;
            this.labelSystemSignature.Text = "This system signature is:";
            this.labelSystemSignature.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // labelActivationKey
            // 
            this.labelActivationKey.Location = new System.Drawing.Point(12, 51);
            this.labelActivationKey.Name = "labelActivationKey";
            this.labelActivationKey.Size = new System.Drawing.Size(259, 35);
            this.labelActivationKey.TabIndex = 1;
            this.labelActivationKey.Text = "To activate the SphereFlash® Halos PRO, enter the activation key corresponding to the above signature:";
            // 
            // textBoxActivationKey
            // 
            this.textBoxActivationKey.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F);
            this.textBoxActivationKey.Location = new System.Drawing.Point(78, 89);
            this.textBoxActivationKey.Name = "textBoxActivationKey";
            this.textBoxActivationKey.Size = new System.Drawing.Size(130, 21);
            this.textBoxActivationKey.TabIndex = 2;
            // 
            // buttonOK
            // 
            this.buttonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.buttonOK.Location = new System.Drawing.Point(106, 126);
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Size = new System.Drawing.Size(75, 23);
            this.buttonOK.TabIndex = 3;
            this.buttonOK.Text = "OK";
            this.buttonOK.UseVisualStyleBackColor = true;
            // 
            // txtSystemSignature
            // 
            this.txtSystemSignature.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtSystemSignature.Location = new System.Drawing.Point(139, 14);
            this.txtSystemSignature.Name = "txtSystemSignature";
            this.txtSystemSignature.ReadOnly = true;
            this.txtSystemSignature.Size = new System.Drawing.Size(130, 21);
            this.txtSystemSignature.TabIndex = 4;
            // 
            // ActivationKeyForm
            // 
            this.AcceptButton = this.buttonOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(287, 162);
            this.Controls.Add(this.txtSystemSignature);
            this.Controls.Add(this.buttonOK);
            this.Controls.Add(this.textBoxActivationKey);
            this.Controls.Add(this.labelActivationKey);
            this.Controls.Add(this.labelSystemSignature);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Name = "ActivationKeyForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "SphereFlash® Halos PRO Activation";
            this.TopMost = true;
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Label labelSystemSignature;
        private System.Windows.Forms.Label labelActivationKey;
        private System.Windows.Forms.TextBox textBoxActivationKey;
        private System.Windows.Forms.Button buttonOK;
        private System.Windows.Forms.TextBox txtSystemSignature;
    }
}
