/*
 * Stores Environment settings as versioned rows in an SQLite table named Environment.
 * WriteToStorage marks every row without a discard time as discarded by the current user, then
 * inserts a new row through IStorage.CreateRow, all within one transaction. ReadObjectFromStorage
 * converts the newest row whose discardedBy is null into an Environment, or returns null when
 * there is none. ReadTableFromStorage returns every row, including discarded ones.
 * GetEmptyEnvironmentDataTable supplies the column layout the written row must follow.
 */
using System;
using System.Linq;
using System.Data;
using System.Data.SQLite;

namespace Halos.Data
{
    public class EnvironmentWriter_SQLite : EnvironmentWriter
    {
        /// <summary>
        /// Returns the id from storage.CreateRow, or -1 when that result is negative; for example,
        /// 12 is returned as 12 and -3 becomes -1. Both the creator and the discarding user come
        /// from context.CurrentUser, and reasonForChange is stored in place of
        /// value.ReasonForChange.
        /// </summary>
        public override long WriteToStorage(Environment value, IStorage storage, HalosContext context, string reasonForChange)
        {
            long toReturn = -1;

            SQLiteParameter sqlParameterDiscardTime = new SQLiteParameter("@UTCDiscardedTime", DateTime.UtcNow);
            // The discarding user id is bound as text through ToString, while CreatedBy on the new
            // row is written as the numeric id.
            SQLiteParameter sqlParameterUserId = new SQLiteParameter("@discardedBy", context.CurrentUser.Id.ToString());

            // The filter is UTCDiscardedTime is null, so every open version, not just the newest,
            // receives the same discard time and user.
            string commandtext = "UPDATE Environment set UTCDiscardedTime = @UTCDiscardedTime, discardedBy = @discardedBy WHERE UTCDiscardedTime is null;";

            //First let's disable current before writing a new one
            using (SQLiteConnection connection = (SQLiteConnection)storage.Connect())
            {
                // The discard update and the insert share this transaction and take effect
                // together at Commit. The update runs first, so the row inserted afterwards is not
                // matched by it.
                SQLiteTransaction transaction = connection.BeginTransaction();
                using (SQLiteCommand sqlCommandDisable = new SQLiteCommand(commandtext, connection))
                {
                    sqlCommandDisable.Parameters.Add(sqlParameterDiscardTime);
                    sqlCommandDisable.Parameters.Add(sqlParameterUserId);
                    sqlCommandDisable.ExecuteNonQuery();
                }

                // The row belongs to a table built by GetEmptyEnvironmentDataTable, so every
                // column name assigned below must exist there, or the indexer throws.
                DataTable dataTableEnvironment = GetEmptyEnvironmentDataTable();
                DataRow dataRowEnvironment = dataTableEnvironment.NewRow();
                dataRowEnvironment["CreatedBy"] = context.CurrentUser.Id;

                // An absent PreviousVersion is stored as a database null.
                if (value.PreviousVersion.HasValue)
                {
                    dataRowEnvironment["PreviousVersion"] = value.PreviousVersion;
                }
                else
                {
                    dataRowEnvironment["PreviousVersion"] = DBNull.Value;
                }

                dataRowEnvironment["ReasonForChange"] = reasonForChange;
                dataRowEnvironment["MinutesForAutomaticLogout"] = value.MinutesForAutomaticLogout;
                dataRowEnvironment["DaysToLapsePwd"] = value.DaysToLapsePwd;
                dataRowEnvironment["ForceChangePassword"] = value.ForceChangePassword;
                dataRowEnvironment["DaysCalibrationExpirationTime"] = value.DaysCalibrationExpirationTime;
                dataRowEnvironment["ForceNewCalibration"] = value.ForceNewCalibration;
                dataRowEnvironment["DaysBetweenVerifications"] = value.DaysBetweenVerifications;
                // The column is named ForceVerifications while the property is ForceVerification;
                // ReadObjectFromStorage reads the same plural column name back.
                dataRowEnvironment["ForceVerifications"] = value.ForceVerification;

                dataRowEnvironment["BarcodeReaderPortName"] = value.BarcodeReaderPortName;

                dataRowEnvironment["BarcodeReaderBaudRate"] = value.BarcodeReaderBaudRate;
                dataRowEnvironment["BarcodeReaderParity"] = value.BarcodeReaderParity;
                dataRowEnvironment["BarcodeReaderDataBits"] = value.BarcodeReaderDataBits;
                dataRowEnvironment["BarcodeReaderStopBits"] = value.BarcodeReaderStopBits;
                dataRowEnvironment["BarcodeReaderFlowControl"] = value.BarcodeReaderFlowControl;

                dataRowEnvironment["AdmitOnlyStrongPasswords"] = value.AdmitOnlyStrongPasswords;

                dataRowEnvironment["ResultsExportFolder"] = value.ResultsExportFolder;
                dataRowEnvironment["ExportResults"] = value.ExportResults;

                dataRowEnvironment["RemoteInputFolder"] = value.RemoteInputFolder;

                dataRowEnvironment["ListSeparator"] = value.ListSeparator;
                dataRowEnvironment["UseSystemListSeparator"] = value.UseSystemListSeparator;
                dataRowEnvironment["SelectedLanguage"] = value.SelectedLanguage;

                dataRowEnvironment["IncludeImages"] = value.IncludeImages;

                // The row is added to its table and marked Unchanged by AcceptChanges before
                // CreateRow receives it together with the open connection.
                dataTableEnvironment.Rows.Add(dataRowEnvironment);
                dataRowEnvironment.AcceptChanges();
                long tempValue = storage.CreateRow("Environment", dataRowEnvironment, connection);

                transaction.Commit();
                // Disconnect is called after Commit, and the using block then disposes the
                // connection on exit.
                storage.Disconnect(connection);
                dataTableEnvironment.Dispose();
                if (tempValue >= 0)
                {
                    toReturn = tempValue;
                }
            }

            return toReturn;
        }

        /// <summary>
        /// Defines the columns of a new version row. Id, UTCCreationTime, UTCDiscardedTime and
        /// discardedBy are absent, so the written row carries no values for them.
        /// </summary>
        private DataTable GetEmptyEnvironmentDataTable()
        {
            return new DataTable("Environment")
            {
                Columns =
                {
                   new DataColumn("CreatedBy", Type.GetType("System.Int64")),
                   new DataColumn("PreviousVersion", Type.GetType("System.Int64")),
                   new DataColumn("ReasonForChange", Type.GetType("System.String")),
                   new DataColumn("MinutesForAutomaticLogout", Type.GetType("System.Double")),
                   new DataColumn("DaysToLapsePwd", Type.GetType("System.Double")),
                   new DataColumn("ForceChangePassword", Type.GetType("System.Boolean")),
                   new DataColumn("DaysCalibrationExpirationTime", Type.GetType("System.Double")),
                   new DataColumn("ForceNewCalibration", Type.GetType("System.Boolean")),
                   new DataColumn("DaysBetweenVerifications", Type.GetType("System.Double")),
                   new DataColumn("ForceVerifications", Type.GetType("System.Boolean")),
                   new DataColumn("BarcodeReaderPortName", Type.GetType("System.String")),
                   new DataColumn("BarcodeReaderBaudRate", Type.GetType("System.Int64")),
                   new DataColumn("BarcodeReaderParity", Type.GetType("System.Int64")),
                   new DataColumn("BarcodeReaderDataBits", Type.GetType("System.Int64")),
                   new DataColumn("BarcodeReaderStopBits", Type.GetType("System.Int64")),
                   new DataColumn("BarcodeReaderFlowControl", Type.GetType("System.Int64")),
                   new DataColumn("AdmitOnlyStrongPasswords", Type.GetType("System.Boolean")),
                   new DataColumn("ResultsExportFolder", Type.GetType("System.String")),
                   new DataColumn("ExportResults", Type.GetType("System.Boolean")),
                   new DataColumn("RemoteInputFolder", Type.GetType("System.String")),
                   new DataColumn("ListSeparator", Type.GetType("System.String")),
                   new DataColumn("UseSystemListSeparator", Type.GetType("System.Boolean")),
                   new DataColumn("SelectedLanguage", Type.GetType("System.Int64")),
                   new DataColumn("IncludeImages", Type.GetType("System.Boolean"))
                }
            };
        }

        /// <summary>
        /// Returns all versions ordered by Id from highest to lowest, including discarded ones.
        /// </summary>
        public override DataTable ReadTableFromStorage(IStorage storage)
        {
            string sqlCommand = "Select * from Environment order by Id Desc;";
            return storage.ReadTable("Environment", sqlCommand);
        }

        public override Environment ReadObjectFromStorage(IStorage storage)
        {
            Environment toReturn = null;

            // Filters on discardedBy IS NULL and takes only the row with the latest
            // UTCCreationTime, so at most one version is returned even if several are open.
            string sqlCommand = "Select * from Environment where discardedBy IS NULL order by UTCCreationTime Desc Limit 1;";

            DataTable tempTable = storage.ReadTable("Environment", sqlCommand);

            // An empty result leaves toReturn null, so callers get null when no open version
            // exists.
            if (tempTable.Rows.Count > 0)
            {
                toReturn = new Environment();

                // Numeric columns are read by turning the cell into text and parsing it, while
                // UTCCreationTime and the flag columns are cast directly to DateTime and bool.
                toReturn.Id = long.Parse(tempTable.Rows[0]["Id"].ToString());
                toReturn.CreatedBy = long.Parse(tempTable.Rows[0]["CreatedBy"].ToString());
                toReturn.UtcCreationTime = (DateTime)tempTable.Rows[0]["UTCCreationTime"];

                // A null PreviousVersion is skipped, which leaves the property null.
                if (tempTable.Rows[0]["PreviousVersion"] != DBNull.Value)
                {
                    toReturn.PreviousVersion = long.Parse(tempTable.Rows[0]["PreviousVersion"].ToString());
                }

                // ToString on a DBNull cell yields an empty string, so null text columns such as
                // ReasonForChange, ResultsExportFolder and RemoteInputFolder come back as empty
                // strings rather than null.
                toReturn.ReasonForChange = tempTable.Rows[0]["ReasonForChange"].ToString();
                toReturn.MinutesForAutomaticLogout = double.Parse(tempTable.Rows[0]["MinutesForAutomaticLogout"].ToString());
                toReturn.DaysToLapsePwd = double.Parse(tempTable.Rows[0]["DaysToLapsePwd"].ToString());
                toReturn.ForceChangePassword = (bool)tempTable.Rows[0]["ForceChangePassword"];
                toReturn.DaysCalibrationExpirationTime = double.Parse(tempTable.Rows[0]["DaysCalibrationExpirationTime"].ToString());
                toReturn.ForceNewCalibration = (bool)tempTable.Rows[0]["ForceNewCalibration"];
                toReturn.DaysBetweenVerifications = double.Parse(tempTable.Rows[0]["DaysBetweenVerifications"].ToString());
                toReturn.ForceVerification = (bool)tempTable.Rows[0]["ForceVerifications"];

                toReturn.BarcodeReaderPortName = tempTable.Rows[0]["BarcodeReaderPortName"].ToString();

                // With a blank port name, including a null column, the stored serial values are
                // ignored and replaced by 9600 baud, parity 0, 8 data bits, 1 stop bit and flow
                // control 0. Only a non-blank name causes those five columns to be parsed.
                if (string.IsNullOrWhiteSpace(toReturn.BarcodeReaderPortName))
                {
                    toReturn.BarcodeReaderBaudRate = 9600;
                    toReturn.BarcodeReaderParity = 0;
                    toReturn.BarcodeReaderDataBits = 8;
                    toReturn.BarcodeReaderStopBits = 1;
                    toReturn.BarcodeReaderFlowControl = 0;
                }
                else
                {
                    toReturn.BarcodeReaderBaudRate = long.Parse(tempTable.Rows[0]["BarcodeReaderBaudRate"].ToString());
                    toReturn.BarcodeReaderParity = long.Parse(tempTable.Rows[0]["BarcodeReaderParity"].ToString());
                    toReturn.BarcodeReaderDataBits = long.Parse(tempTable.Rows[0]["BarcodeReaderDataBits"].ToString());
                    toReturn.BarcodeReaderStopBits = long.Parse(tempTable.Rows[0]["BarcodeReaderStopBits"].ToString());
                    toReturn.BarcodeReaderFlowControl = long.Parse(tempTable.Rows[0]["BarcodeReaderFlowControl"].ToString());
                }

                toReturn.AdmitOnlyStrongPasswords = (bool)tempTable.Rows[0]["AdmitOnlyStrongPasswords"];

                toReturn.ResultsExportFolder = tempTable.Rows[0]["ResultsExportFolder"].ToString();
                toReturn.ExportResults = (bool)tempTable.Rows[0]["ExportResults"];

                toReturn.RemoteInputFolder = tempTable.Rows[0]["RemoteInputFolder"].ToString();

                // These two columns are read only when they are not null; otherwise the
                // Environment defaults of a comma and true are kept.
                if (tempTable.Rows[0]["ListSeparator"] != DBNull.Value)
                {
                    toReturn.ListSeparator = tempTable.Rows[0]["ListSeparator"].ToString();
                }

                if (tempTable.Rows[0]["UseSystemListSeparator"] != DBNull.Value)
                {
                    toReturn.UseSystemListSeparator = bool.Parse(tempTable.Rows[0]["UseSystemListSeparator"].ToString());
                }

                toReturn.SelectedLanguage = long.Parse(tempTable.Rows[0]["SelectedLanguage"].ToString());

                toReturn.IncludeImages = (bool)tempTable.Rows[0]["IncludeImages"];
            }

            return toReturn;
        }
    }
}
