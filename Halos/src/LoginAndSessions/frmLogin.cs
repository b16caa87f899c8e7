using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.Linq;
using System.Windows.Forms;

namespace Halos.LoginAndSessions
{
    /// <summary>
    /// Asks for a user name and password. A match gives the context its CurrentUser and Acceso; a
    /// mismatch is refused and recorded in FailedLogins.
    /// </summary>
    public partial class frmLogin : Form
    {
        public HalosContext Context { get; set; }

        /// <summary>
        /// Password of each active user, by user name.
        /// </summary>
        public Dictionary<string, string> UsersDictionary
        {
            get { return _usersDictionary; }
            set
            {
                _usersDictionary = value;
                cmbUserName.Items.Clear();
                cmbUserName.Items.AddRange(value.Keys.OrderBy(name => name).ToArray<object>());
            }
        }
        private Dictionary<string, string> _usersDictionary = new Dictionary<string, string>();

        /// <summary>
        /// With closeOnFailure a wrong password also closes the dialog; otherwise the user may try
        /// again.
        /// </summary>
        public frmLogin(bool closeOnFailure, HalosContext context)
        {
            InitializeComponent();
            _closeOnFailure = closeOnFailure;
            Context = context;
            lblUserName.Text = Properties.Resources.UserName + ":";
            lblPassword.Text = Properties.Resources.Password + ":";
            btnOK.Text = Properties.Resources.OK;
            btnCancel.Text = Properties.Resources.Cancel;
            Text = Application.ProductName;
        }
        private readonly bool _closeOnFailure;

        /// <summary>
        /// Checks the name and password; true when they match an active user.
        /// </summary>
        internal bool TryLogin(string userName, string password)
        {
            string expected;
            if (userName != null && _usersDictionary.TryGetValue(userName, out expected) && expected == password)
            {
                Context.CurrentUser = Context.ExistingUsers.First(user => user.Name == userName);
                Context.Acceso = true;
                return true;
            }
            DateTime now = DateTime.Now;
            HalosContext.Execute(Context.ResultsStorage, "INSERT INTO FailedLogins (UserName, CreatedTime, UTCCreatedTime) VALUES (@name, @time, @utcTime);",
                new SQLiteParameter("@name", userName ?? string.Empty),
                new SQLiteParameter("@time", now.ToString("yyyy-MM-dd HH:mm:ss")),
                new SQLiteParameter("@utcTime", now.ToUniversalTime().ToString("yyyy-MM-dd HH:mm:ss")));
            return false;
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            if (TryLogin(cmbUserName.Text, txtPassword.Text))
            {
                DialogResult = DialogResult.OK;
            }
            else
            {
                MessageBox.Show(this, Properties.Resources.WrongUserNameOrPassword, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                txtPassword.Clear();
                txtPassword.Focus();
                if (_closeOnFailure)
                    DialogResult = DialogResult.Cancel;
            }
        }
    }
}
