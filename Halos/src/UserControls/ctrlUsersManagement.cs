#region Directives

using Halos.UserControls.ModelViews;
using System;
using System.Windows.Forms;

#endregion Directives

namespace Halos.UserControls
{
    public partial class ctrlUsersManagement : ctrlBase
    {
        #region Private fields

        /// <summary>
        /// Created on the first SetBindings and kept afterwards. Every click handler dereferences
        /// it, so SetBindings must run before any button is used.
        /// </summary>
        private UsersManagement_MV _modelView;

        #endregion Private fields

        #region Constructor

        public ctrlUsersManagement()
        {
            InitializeComponent();
            // Runs after InitializeComponent so the localized resource texts replace the
            // designer's default English captions.
            SetGlobalizationText();
            SetToolTips();
        }

        #endregion Constructor

        #region Private methods

        private void SetGlobalizationText()
        {
            this.lblUsersManagement.Text = Properties.Resources.UserManagement;
            this.btnViewExistingUsers.Text = Properties.Resources.ViewExistingUsers;
            this.btnAddNewUser.Text = Properties.Resources.AddNewUser;
            this.btnChangeUserPassword.Text = Properties.Resources.ChangeCurrentUserPassword;
            this.btnRemoveUser.Text = Properties.Resources.RemoveUser;
            this.btnChangeOtherUserPassword.Text = Properties.Resources.ChangeOtherUserPassword;
            this.btnChangeSelectedUserRole.Text = Properties.Resources.ChangeSelectedUserRole;
        }

        private void SetToolTips()
        {
            // Only the close button gets a tooltip; the other buttons show their text.
            ToolTip ttToolTips = new ToolTip();
            ttToolTips.SetToolTip(this.btnClose, Properties.Resources.CloseCurrentPanel);
        }

        #endregion Private methods

        #region Public Methods

        public override void SetBindings()
        {
            // Sets the process state to Other on every bind, even when the model view already
            // exists.
            this.Context.State = HalosContext.ProcessState.Other;

            if (_modelView == null)
            {
                _modelView = new UsersManagement_MV(Context);
                _modelView.Context = this.Context;
            }
        }

        /// <summary>
        /// Nothing is released here; the model view survives so a later SetBindings reuses it.
        /// </summary>
        public override void ClearBindings()
        {
        }

        #endregion Public Methods

        #region Event Handlers

        private void btnViewExistingUsers_Click(object sender, EventArgs e)
        {
            // A click counts as user activity for the auto-logout timer. It is reset before the
            // try so this happens even when the action throws.
            this.Context.reInitSessionTimer();
            try
            {
                _modelView.btnViewExistingUsers();
            }
            catch (Exception ex)
            {
                // Any failure is shown with its message and the panel stays open; nothing is
                // rethrown.
                MessageBox.Show(this, global::Halos.Properties.Resources.ExceptionCaught + "\n\n" + ex.Message, Application.ProductName, MessageBoxButtons.OK);
            }
        }

        private void btnClose_Click(object sender, EventArgs e)
        {
            this.Context.reInitSessionTimer();
            try
            {
                this.Closing();
            }
            catch (Exception ex)
            {
                MessageBox.Show(this, global::Halos.Properties.Resources.ExceptionCaught + "\n\n" + ex.Message, Application.ProductName, MessageBoxButtons.OK);
            }
        }

        private void btnAddNewUser_Click(object sender, EventArgs e)
        {
            this.Context.reInitSessionTimer();
            try
            {
                _modelView.btnAddNewUser();
            }
            catch (Exception ex)
            {
                MessageBox.Show(this, global::Halos.Properties.Resources.ExceptionCaught + "\n\n" + ex.Message, Application.ProductName, MessageBoxButtons.OK);
            }
        }

        private void btnChangeUserPassword_Click(object sender, EventArgs e)
        {
            this.Context.reInitSessionTimer();
            try
            {
                _modelView.btnChangeUserPassword();
            }
            catch (Exception ex)
            {
                MessageBox.Show(this, global::Halos.Properties.Resources.ExceptionCaught + "\n\n" + ex.Message, Application.ProductName, MessageBoxButtons.OK);
            }
        }

        private void btnRemoveUser_Click(object sender, EventArgs e)
        {
            this.Context.reInitSessionTimer();
            try
            {
                _modelView.UnsuscribeUser_Click();
            }
            catch (Exception ex)
            {
                MessageBox.Show(this, global::Halos.Properties.Resources.ExceptionCaught + "\n\n" + ex.Message, Application.ProductName, MessageBoxButtons.OK);
            }
        }

        private void btnChangeOtherUserPassword_Click(object sender, EventArgs e)
        {
            this.Context.reInitSessionTimer();
            try
            {
                _modelView.btnChangeOtherUserPassword();
            }
            catch (Exception ex)
            {
                MessageBox.Show(this, global::Halos.Properties.Resources.ExceptionCaught + "\n\n" + ex.Message, Application.ProductName, MessageBoxButtons.OK);
            }
        }

        private void btnChangeSelectedUserRole_Click(object sender, EventArgs e)
        {
            this.Context.reInitSessionTimer();
            try
            {
                _modelView.btnChangeRolToUser();
            }
            catch (Exception ex)
            {
                MessageBox.Show(this, global::Halos.Properties.Resources.ExceptionCaught + "\n\n" + ex.Message, Application.ProductName, MessageBoxButtons.OK);
            }
        }

        #endregion Event Handlers
    }
}
