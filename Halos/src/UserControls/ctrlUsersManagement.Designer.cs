namespace Halos.UserControls
{
    partial class ctrlUsersManagement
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

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.btnClose = new System.Windows.Forms.Button();
            this.lblUsersManagement = new System.Windows.Forms.Label();
            this.btnViewExistingUsers = new System.Windows.Forms.Button();
            this.btnAddNewUser = new System.Windows.Forms.Button();
            this.btnRemoveUser = new System.Windows.Forms.Button();
            this.btnChangeUserPassword = new System.Windows.Forms.Button();
            this.btnChangeSelectedUserRole = new System.Windows.Forms.Button();
            this.btnChangeOtherUserPassword = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // btnClose
            // 
            this.btnClose.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnClose.FlatAppearance.BorderSize = 0;
            this.btnClose.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnClose.Image = global::Halos.Properties.Resources.DiscardImg;
            this.btnClose.Location = new System.Drawing.Point(469, 4);
            this.btnClose.Margin = new System.Windows.Forms.Padding(4);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(44, 44);
            this.btnClose.TabIndex = 8;
            this.btnClose.UseVisualStyleBackColor = true;
            this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
            // 
            // lblUsersManagement
            // 
            this.lblUsersManagement.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.lblUsersManagement.Font = new System.Drawing.Font("Arial", 20.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblUsersManagement.Location = new System.Drawing.Point(4, 5);
            this.lblUsersManagement.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblUsersManagement.Name = "lblUsersManagement";
            this.lblUsersManagement.Size = new System.Drawing.Size(457, 44);
            this.lblUsersManagement.TabIndex = 7;
            this.lblUsersManagement.Text = "User Management";
            this.lblUsersManagement.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // btnViewExistingUsers
            // 
            this.btnViewExistingUsers.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.btnViewExistingUsers.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnViewExistingUsers.Location = new System.Drawing.Point(4, 53);
            this.btnViewExistingUsers.Margin = new System.Windows.Forms.Padding(4);
            this.btnViewExistingUsers.Name = "btnViewExistingUsers";
            this.btnViewExistingUsers.Size = new System.Drawing.Size(509, 53);
            this.btnViewExistingUsers.TabIndex = 10;
            this.btnViewExistingUsers.Text = "View existing users";
            this.btnViewExistingUsers.UseVisualStyleBackColor = true;
            this.btnViewExistingUsers.Click += new System.EventHandler(this.btnViewExistingUsers_Click);
            // 
            // btnAddNewUser
            // 
            this.btnAddNewUser.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.btnAddNewUser.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnAddNewUser.Location = new System.Drawing.Point(4, 114);
            this.btnAddNewUser.Margin = new System.Windows.Forms.Padding(4);
            this.btnAddNewUser.Name = "btnAddNewUser";
            this.btnAddNewUser.Size = new System.Drawing.Size(509, 53);
            this.btnAddNewUser.TabIndex = 11;
            this.btnAddNewUser.Text = "Add new user";
            this.btnAddNewUser.UseVisualStyleBackColor = true;
            this.btnAddNewUser.Click += new System.EventHandler(this.btnAddNewUser_Click);
            // 
            // btnRemoveUser
            // 
            this.btnRemoveUser.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.btnRemoveUser.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnRemoveUser.Location = new System.Drawing.Point(4, 236);
            this.btnRemoveUser.Margin = new System.Windows.Forms.Padding(4);
            this.btnRemoveUser.Name = "btnRemoveUser";
            this.btnRemoveUser.Size = new System.Drawing.Size(509, 53);
            this.btnRemoveUser.TabIndex = 13;
            this.btnRemoveUser.Text = "Remove user";
            this.btnRemoveUser.UseVisualStyleBackColor = true;
            this.btnRemoveUser.Click += new System.EventHandler(this.btnRemoveUser_Click);
            // 
            // btnChangeUserPassword
            // 
            this.btnChangeUserPassword.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.btnChangeUserPassword.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnChangeUserPassword.Location = new System.Drawing.Point(4, 175);
            this.btnChangeUserPassword.Margin = new System.Windows.Forms.Padding(4);
            this.btnChangeUserPassword.Name = "btnChangeUserPassword";
            this.btnChangeUserPassword.Size = new System.Drawing.Size(509, 53);
            this.btnChangeUserPassword.TabIndex = 12;
            this.btnChangeUserPassword.Text = "Change user password";
            this.btnChangeUserPassword.UseVisualStyleBackColor = true;
            this.btnChangeUserPassword.Click += new System.EventHandler(this.btnChangeUserPassword_Click);
            // 
            // btnChangeSelectedUserRole
            // 
            this.btnChangeSelectedUserRole.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.btnChangeSelectedUserRole.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnChangeSelectedUserRole.Location = new System.Drawing.Point(4, 358);
            this.btnChangeSelectedUserRole.Margin = new System.Windows.Forms.Padding(4);
            this.btnChangeSelectedUserRole.Name = "btnChangeSelectedUserRole";
            this.btnChangeSelectedUserRole.Size = new System.Drawing.Size(509, 53);
            this.btnChangeSelectedUserRole.TabIndex = 15;
            this.btnChangeSelectedUserRole.Text = "Change selected user role";
            this.btnChangeSelectedUserRole.UseVisualStyleBackColor = true;
            this.btnChangeSelectedUserRole.Click += new System.EventHandler(this.btnChangeSelectedUserRole_Click);
            // 
            // btnChangeOtherUserPassword
            // 
            this.btnChangeOtherUserPassword.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.btnChangeOtherUserPassword.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnChangeOtherUserPassword.Location = new System.Drawing.Point(4, 297);
            this.btnChangeOtherUserPassword.Margin = new System.Windows.Forms.Padding(4);
            this.btnChangeOtherUserPassword.Name = "btnChangeOtherUserPassword";
            this.btnChangeOtherUserPassword.Size = new System.Drawing.Size(509, 53);
            this.btnChangeOtherUserPassword.TabIndex = 14;
            this.btnChangeOtherUserPassword.Text = "Change other user password";
            this.btnChangeOtherUserPassword.UseVisualStyleBackColor = true;
            this.btnChangeOtherUserPassword.Click += new System.EventHandler(this.btnChangeOtherUserPassword_Click);
            // 
            // ctrlUsersManagement
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.btnChangeSelectedUserRole);
            this.Controls.Add(this.btnChangeOtherUserPassword);
            this.Controls.Add(this.btnRemoveUser);
            this.Controls.Add(this.btnChangeUserPassword);
            this.Controls.Add(this.btnAddNewUser);
            this.Controls.Add(this.btnViewExistingUsers);
            this.Controls.Add(this.btnClose);
            this.Controls.Add(this.lblUsersManagement);
            this.Margin = new System.Windows.Forms.Padding(4);
            this.Name = "ctrlUsersManagement";
            this.Size = new System.Drawing.Size(517, 819);
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.Button btnClose;
        private System.Windows.Forms.Label lblUsersManagement;
        private System.Windows.Forms.Button btnViewExistingUsers;
        private System.Windows.Forms.Button btnAddNewUser;
        private System.Windows.Forms.Button btnRemoveUser;
        private System.Windows.Forms.Button btnChangeUserPassword;
        private System.Windows.Forms.Button btnChangeSelectedUserRole;
        private System.Windows.Forms.Button btnChangeOtherUserPassword;
    }
}
