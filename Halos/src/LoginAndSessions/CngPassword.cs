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
            lblCurrentPassword.Text = Properties.Resources.CurrentPassword + ":";
            lblNewPassword.Text = Properties.Resources.NewPassword + ":";
            lblRepeatPassword.Text = Properties.Resources.RepeatNewPassword + ":";
            btnOK.Text = Properties.Resources.OK;
            btnCancel.Text = Properties.Resources.Cancel;
        }

        /// <summary>
        /// Returns null when the password was changed, or the reason it was not.
        /// </summary>
        internal string ChangePassword(string currentPassword, string newPassword, string repeatedPassword)
        {
            if (currentPassword != Context.CurrentUser.Password)
                return Properties.Resources.CurrentPasswordNotCorrect;
            if (newPassword != repeatedPassword)
                return Properties.Resources.NewPasswordsDoNotMatch;
            if (newPassword == currentPassword)
                return Properties.Resources.NewPasswordMustDiffer;
            if (!UsersManagement_MV.IsAcceptablePassword(Context, newPassword))
                return Properties.Resources.NewPasswordNotStrongEnough;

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
