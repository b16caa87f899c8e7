using System;
using System.Data;

namespace Halos.Data
{
    /// <summary>
    /// Access rights of the logged user. The AccessList table of the settings database grants a
    /// resource (a button or an action) to a role; the user's role is the Role of their Users
    /// row. The current user is looked up at each call, so one instance serves every session.
    /// </summary>
    public class Permission
    {
        private readonly IStorage _settingsStorage;
        private readonly HalosContext _context;

        public Permission(IStorage settingsStorage, HalosContext context)
        {
            _settingsStorage = settingsStorage;
            _context = context;
        }

        /// <summary>
        /// True when an AccessList row with a non-zero Permissions value grants the resource to
        /// the role of the current user; false when nobody is logged in.
        /// </summary>
        public bool AccessPermissionCurrentUser(string resource)
        {
            User user = _context.CurrentUser;
            if (user == null)
                return false;

            IDbConnection connection = _settingsStorage.Connect();
            try
            {
                using (IDbCommand command = connection.CreateCommand())
                {
                    command.CommandText = "SELECT COUNT(*) FROM AccessList WHERE Resource = @resource AND Permissions <> 0 " +
                                          "AND Role = (SELECT Role FROM Users WHERE Id = @userId);";
                    AddParameter(command, "@resource", resource);
                    AddParameter(command, "@userId", user.Id);
                    return Convert.ToInt64(command.ExecuteScalar()) > 0;
                }
            }
            finally
            {
                _settingsStorage.Disconnect(connection);
            }
        }

        private static void AddParameter(IDbCommand command, string name, object value)
        {
            IDbDataParameter parameter = command.CreateParameter();
            parameter.ParameterName = name;
            parameter.Value = value;
            command.Parameters.Add(parameter);
        }
    }
}
