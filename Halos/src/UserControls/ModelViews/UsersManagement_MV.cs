using Halos.Data;
using Halos.LoginAndSessions;
using System;
using System.Data;
using System.Data.SQLite;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace Halos.UserControls.ModelViews
{
    /// <summary>
    /// Users management. Every change keeps the history the audit trail reads: the current Users
    /// row is discarded and a new version pointing to it through PreviousVersion is inserted.
    /// </summary>
    public class UsersManagement_MV : ModelView
    {
        public UsersManagement_MV(HalosContext context)
        {
            Context = context;
        }

        #region Rules

        /// <summary>
        /// A password is accepted unless the environment admits only strong passwords and the
        /// password does not meet every strength rule.
        /// </summary>
        internal static bool IsAcceptablePassword(HalosContext context, string password)
        {
            return !string.IsNullOrEmpty(password) &&
                (context.Environment == null || !context.Environment.AdmitOnlyStrongPasswords || PasswordsStrength.computeStrength(password) > 0.9);
        }

        internal static DataTable ActiveUsers(HalosContext context)
        {
            return context.SettingsStorage.ReadTable("Users", "SELECT U.*, R.Name AS RoleName FROM Users U LEFT JOIN Roles R ON R.Id = U.Role WHERE U.UTCDiscardedTime IS NULL ORDER BY U.Name;");
        }

        /// <summary>
        /// Discards the active version of the user and, unless only a discard is asked for, inserts
        /// the new version with the given password and role. Returns the new row's Id (or the
        /// discarded one).
        /// </summary>
        internal static long WriteNewVersion(HalosContext context, long userId, string password, long role, bool discardOnly = false)
        {
            DataTable current = context.SettingsStorage.ReadTable("Users", "SELECT * FROM Users WHERE Id = " + userId + " AND UTCDiscardedTime IS NULL;");
            if (current.Rows.Count == 0)
                throw new InvalidOperationException(Properties.Resources.NoRowsUpdated);
            DataRow old = current.Rows[0];
            DateTime now = DateTime.Now;
            SQLiteConnection connection = (SQLiteConnection)context.SettingsStorage.Connect();
            try
            {
                using (SQLiteTransaction transaction = connection.BeginTransaction())
                {
                    using (SQLiteCommand discard = new SQLiteCommand("UPDATE Users SET DiscardedBy = @by, DiscardedTime = @time, UTCDiscardedTime = @utc WHERE Id = @id;", connection, transaction))
                    {
                        discard.Parameters.AddWithValue("@by", context.UserID);
                        discard.Parameters.AddWithValue("@time", now.ToString("yyyy-MM-dd HH:mm:ss"));
                        discard.Parameters.AddWithValue("@utc", now.ToUniversalTime().ToString("yyyy-MM-dd HH:mm:ss"));
                        discard.Parameters.AddWithValue("@id", userId);
                        discard.ExecuteNonQuery();
                    }
                    long id = userId;
                    if (!discardOnly)
                    {
                        bool pwdChanged = password != old["Password"].ToString();
                        DataRow row = current.NewRow();
                        foreach (DataColumn column in current.Columns)
                            row[column] = old[column];
                        row["Id"] = DBNull.Value;
                        row["Password"] = password;
                        row["Role"] = role;
                        row["CreatedBy"] = context.UserID;
                        row["CreatedTime"] = now;
                        row["UTCCreationTime"] = now.ToUniversalTime();
                        row["PreviousVersion"] = userId;
                        row["DiscardedBy"] = DBNull.Value;
                        row["DiscardedTime"] = DBNull.Value;
                        row["UTCDiscardedTime"] = DBNull.Value;
                        if (pwdChanged)
                            row["PwdDateCreation"] = now;
                        id = context.SettingsStorage.CreateRow("Users", row, connection);
                    }
                    transaction.Commit();
                    return id;
                }
            }
            finally
            {
                context.SettingsStorage.Disconnect(connection);
            }
        }

        #endregion Rules

        #region Actions

        public void btnViewExistingUsers()
        {
            DataTable users = ActiveUsers(Context);
            using (Form form = new Form { Text = Properties.Resources.ViewExistingUsers, Size = new Size(420, 320), StartPosition = FormStartPosition.CenterParent })
            {
                DataGridView grid = new DataGridView { Dock = DockStyle.Fill, ReadOnly = true, AllowUserToAddRows = false, AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill };
                DataTable shown = new DataTable();
                shown.Columns.Add(Properties.Resources.UserName);
                shown.Columns.Add(Properties.Resources.Role);
                foreach (DataRow row in users.Rows)
                    shown.Rows.Add(row["Name"], row["RoleName"]);
                grid.DataSource = shown;
                form.Controls.Add(grid);
                form.ShowDialog();
            }
        }

        public void btnAddNewUser()
        {
            if (!Allowed())
                return;
            UserDialog dialog = new UserDialog(Properties.Resources.AddNewUser, Roles(), true, true, true);
            if (dialog.ShowDialog() != DialogResult.OK)
                return;
            if (ActiveUsers(Context).Rows.Cast<DataRow>().Any(r => r["Name"].ToString() == dialog.UserName))
                throw new InvalidOperationException(Properties.Resources.UserNameAlreadyInUse + ": " + dialog.UserName);
            CheckPassword(dialog.Password);
            DataTable users = Context.SettingsStorage.ReadTable("Users", "SELECT * FROM Users WHERE 0;");
            DataRow row = users.NewRow();
            DateTime now = DateTime.Now;
            row["Guid"] = Guid.NewGuid().ToString();
            row["Name"] = dialog.UserName;
            row["Password"] = dialog.Password;
            row["Role"] = dialog.Role;
            row["TimesToBlock"] = 0;
            row["CreatedBy"] = Context.UserID;
            row["CreatedTime"] = now;
            row["UTCCreationTime"] = now.ToUniversalTime();
            row["PwdDateCreation"] = now;
            Context.SettingsStorage.CreateRow("Users", row);
        }

        public void btnChangeUserPassword()
        {
            new CngPassword(Context).ShowDialog();
        }

        public void btnChangeOtherUserPassword()
        {
            if (!Allowed())
                return;
            UserDialog dialog = new UserDialog(Properties.Resources.ChangeOtherUserPassword, null, false, true, false, Names());
            if (dialog.ShowDialog() != DialogResult.OK)
                return;
            CheckPassword(dialog.Password);
            DataRow user = Find(dialog.UserName);
            WriteNewVersion(Context, (long)user["Id"], dialog.Password, (long)user["Role"]);
        }

        public void UnsuscribeUser_Click()
        {
            if (!Allowed())
                return;
            UserDialog dialog = new UserDialog(Properties.Resources.RemoveUser, null, false, false, false, Names().Where(n => n != Context.UserName).ToArray());
            if (dialog.ShowDialog() != DialogResult.OK)
                return;
            DataRow user = Find(dialog.UserName);
            WriteNewVersion(Context, (long)user["Id"], null, 0, true);
        }

        public void btnChangeRolToUser()
        {
            if (!Allowed())
                return;
            UserDialog dialog = new UserDialog(Properties.Resources.ChangeSelectedUserRole, Roles(), false, false, true, Names());
            if (dialog.ShowDialog() != DialogResult.OK)
                return;
            DataRow user = Find(dialog.UserName);
            WriteNewVersion(Context, (long)user["Id"], user["Password"].ToString(), dialog.Role);
        }

        #endregion Actions

        #region Private methods

        private bool Allowed()
        {
            if (new Permission(Context.SettingsStorage, Context).AccessPermissionCurrentUser("ctrl_btnAddNewUser"))
                return true;
            MessageBox.Show(Properties.Resources.NotEnoughPermissions, Application.ProductName, MessageBoxButtons.OK);
            return false;
        }

        private void CheckPassword(string password)
        {
            if (!IsAcceptablePassword(Context, password))
                throw new InvalidOperationException(Properties.Resources.PasswordNotStrongEnough);
        }

        private DataRow Find(string name)
        {
            return ActiveUsers(Context).Rows.Cast<DataRow>().First(r => r["Name"].ToString() == name);
        }

        private string[] Names()
        {
            return ActiveUsers(Context).Rows.Cast<DataRow>().Select(r => r["Name"].ToString()).ToArray();
        }

        private DataTable Roles()
        {
            return Context.SettingsStorage.ReadTable("Roles", "SELECT Id, Name FROM Roles ORDER BY Id;");
        }

        #endregion Private methods

        /// <summary>
        /// Asks for a user (typed or chosen), a password twice and a role, as each action needs.
        /// </summary>
        private class UserDialog : Form
        {
            private readonly TextBox txtName = new TextBox();
            private readonly ComboBox cmbName = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList };
            private readonly TextBox txtPassword = new TextBox { UseSystemPasswordChar = true };
            private readonly TextBox txtRepeat = new TextBox { UseSystemPasswordChar = true };
            private readonly ComboBox cmbRole = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList };

            public string UserName => cmbName.Items.Count > 0 ? cmbName.Text : txtName.Text.Trim();
            public string Password => txtPassword.Text;
            public long Role => Convert.ToInt64(cmbRole.SelectedValue);

            public UserDialog(string title, DataTable roles, bool newName, bool password, bool role, string[] names = null)
            {
                Text = title;
                FormBorderStyle = FormBorderStyle.FixedDialog;
                StartPosition = FormStartPosition.CenterParent;
                MinimizeBox = MaximizeBox = false;
                ClientSize = new Size(320, 180);
                int y = 12;
                if (newName)
                    AddRow(Properties.Resources.UserName, txtName, ref y);
                else
                {
                    cmbName.Items.AddRange(names);
                    if (names.Length > 0)
                        cmbName.SelectedIndex = 0;
                    AddRow(Properties.Resources.UserName, cmbName, ref y);
                }
                if (password)
                {
                    AddRow(Properties.Resources.Password + ":", txtPassword, ref y);
                    AddRow(Properties.Resources.RepeatPassword + ":", txtRepeat, ref y);
                }
                if (role)
                {
                    cmbRole.DisplayMember = "Name";
                    cmbRole.ValueMember = "Id";
                    cmbRole.DataSource = roles;
                    AddRow(Properties.Resources.Role, cmbRole, ref y);
                }
                Button ok = new Button { Text = Properties.Resources.OK, Location = new Point(140, y + 8), DialogResult = DialogResult.None };
                Button cancel = new Button { Text = Properties.Resources.Cancel, Location = new Point(228, y + 8), DialogResult = DialogResult.Cancel };
                ok.Click += (s, e) =>
                {
                    if (UserName.Length > 0 && (!password || txtPassword.Text == txtRepeat.Text))
                        DialogResult = DialogResult.OK;
                };
                Controls.Add(ok);
                Controls.Add(cancel);
                AcceptButton = ok;
                CancelButton = cancel;
                ClientSize = new Size(320, y + 44);
            }

            private void AddRow(string caption, Control control, ref int y)
            {
                Controls.Add(new Label { Text = caption, Location = new Point(12, y + 3), AutoSize = true });
                control.Location = new Point(140, y);
                control.Width = 168;
                Controls.Add(control);
                y += 30;
            }
        }
    }
}
