using System;
using System.Data.SQLite;
using System.Windows.Forms;
using Halos.UserControls.ModelViews;

namespace Halos.LoginAndSessions
{
    /// <summary>
    /// Lets the logged user change the own password. The change is a new version of the user's
    /// row, with the password date set to now, so the old password lapses no more.
    /// </summary>
    public partial class CngPassword : Form
    {
        public HalosContext Context { get; set; }

        public CngPassword(HalosContext context)
        {
            InitializeComponent();
            Context = context;
            Text = Properties.Resources.ChangeCurrentUserPassword;
            btnOK.Text = Properties.Resources.OK;
            btnCancel.Text = Properties.Resources.Cancel;
        }

        /// <summary>
        /// Returns null when the password was changed, or the reason it was not.
        /// </summary>
        internal string ChangePassword(string currentPassword, string newPassword, string repeatedPassword)
        {
            if (currentPassword != Context.CurrentUser.Password)
                return "The current password is not correct.";
            if (newPassword != repeatedPassword)
                return "The new passwords do not match.";
            if (newPassword == currentPassword)
                return "The new password must differ from the current one.";
            if (!UsersManagement_MV.IsAcceptablePassword(Context, newPassword))
                return "The new password is not strong enough: use more than six characters with upper and lower case letters, digits and symbols.";

            long role = Convert.ToInt64(HalosContext.ReadTable(Context.SettingsStorage, "Users", "SELECT Role FROM Users WHERE Id = @id;",
                new SQLiteParameter("@id", Context.UserID)).Rows[0][0]);
            Context.CurrentUser.Id = UsersManagement_MV.WriteNewVersion(Context, Context.UserID, newPassword, role);
            Context.CurrentUser.Password = newPassword;
            return null;
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            string error = ChangePassword(txtCurrentPassword.Text, txtNewPassword.Text, txtRepeatPassword.Text);
            if (error == null)
            {
                DialogResult = DialogResult.OK;
            }
            else
            {
                MessageBox.Show(this, error, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }
    }
}
