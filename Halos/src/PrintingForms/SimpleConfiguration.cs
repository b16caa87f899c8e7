using System;
using System.Data;
using Halos.Data;

namespace Halos.PrintingForms
{
    /// <summary>
    /// Named text values kept in the ApplicationSettings table (Name, Value) of the settings
    /// database: window layout, last folders used, report templates.
    /// </summary>
    public class SimpleConfiguration
    {
        private readonly IStorage _settingsStorage;

        public SimpleConfiguration(IStorage settingsStorage)
        {
            _settingsStorage = settingsStorage;
        }

        /// <summary>
        /// The stored value, or an empty string when the name has none.
        /// </summary>
        public string GetValue(string name)
        {
            IDbConnection connection = _settingsStorage.Connect();
            try
            {
                using (IDbCommand command = CreateCommand(connection, "SELECT Value FROM ApplicationSettings WHERE Name = @name;", name))
                {
                    object value = command.ExecuteScalar();
                    return value == null || value == DBNull.Value ? string.Empty : value.ToString();
                }
            }
            finally
            {
                _settingsStorage.Disconnect(connection);
            }
        }

        /// <summary>
        /// Stores the value under the name, replacing any value it had.
        /// </summary>
        public void SetValue(string name, string value)
        {
            IDbConnection connection = _settingsStorage.Connect();
            try
            {
                using (IDbCommand command = CreateCommand(connection, "INSERT OR REPLACE INTO ApplicationSettings (Name, Value) VALUES (@name, @value);", name))
                {
                    IDbDataParameter valueParameter = command.CreateParameter();
                    valueParameter.ParameterName = "@value";
                    valueParameter.Value = (object)value ?? DBNull.Value;
                    command.Parameters.Add(valueParameter);
                    command.ExecuteNonQuery();
                }
            }
            finally
            {
                _settingsStorage.Disconnect(connection);
            }
        }

        private static IDbCommand CreateCommand(IDbConnection connection, string sql, string name)
        {
            IDbCommand command = connection.CreateCommand();
            command.CommandText = sql;
            IDbDataParameter nameParameter = command.CreateParameter();
            nameParameter.ParameterName = "@name";
            nameParameter.Value = name;
            command.Parameters.Add(nameParameter);
            return command;
        }
    }
}
