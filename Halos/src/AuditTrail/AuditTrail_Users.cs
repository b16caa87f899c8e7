/*
 * Turns the versioned Users table into an audit log. Rows form chains through PreviousVersion, and
 * UpdateHistory reads every row joined with its previous version (Father) and its next version
 * (Son). FillUsersEvents emits a New User event for rows with no previous version and one Changed
 * Property event per difference on compared columns for later versions. It also emits a Discarded
 * User event for discarded versions that have no successor. The history is cached after the first
 * load, and errors appear as message boxes.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using Halos.Data;

namespace Halos.AuditTrail
{
    internal class AuditTrail_Users : AuditTrail_Abstract
    {
        private DataTable usersHistory; //tabla para guardar el historial de usuarios

        //Constructor
        public AuditTrail_Users(IStorage storage)
        {
            // This view reads only Storage, so it needs no ResultsStorage.
            Storage = storage;
        }

        public AuditTrail_Users(IStorage storage, DateTime DateTimeFrom)
        {
            Storage = storage;
            dtFrom = DateTimeFrom;
        }

        public AuditTrail_Users(IStorage storage, DateTime DateTimeFrom, DateTime DateTimeTo)
        {
            Storage = storage;
            dtFrom = DateTimeFrom;
            dtTo = DateTimeTo;
        }

        private AuditTrail_Users()
        {
        }

        /// <summary>
        /// Same as AuditTrail_Abstract.UpdateHistory
        /// </summary>
        public override void UpdateHistory()
        {
            try
            {
                // Returns one row per user version. ModifiedBy comes from CreatedBy and
                // DiscardedByName from DiscardedBy, and R1 gives the version's role name. Father
                // supplies the previous version's values for comparison, and Son.Id shows whether
                // a newer version exists.
                var query = "SELECT ";
                query += "(SELECT Name FROM Users U3 WHERE U3.id = U1.CreatedBy) AS ModifiedBy,";
                query += "(SELECT Name FROM Users U4 WHERE U4.id = U1.DiscardedBy) AS DiscardedByName,";
                query += "(SELECT Name FROM Roles R2 WHERE R2.id = Father.Role) AS FatherRoleName,";
                query += "U1.*, R1.Name AS RoleName, ";
                query += "Son.Id AS IdSon,";
                // These Father aliases (PwdDateCreationFather, FatherRoleName, TimesToBlockFather)
                // must match the comparison map in FillUsersEvents.
                query += "Father.Id AS FatherId, Father.PwdDateCreation AS PwdDateCreationFather, Father.Role AS FatherRole, Father.TimesToBlock AS TimesToBlockFather ";
                // The inner join on Roles drops any user version whose Role has no matching Roles
                // row.
                query += "FROM Users U1 JOIN Roles R1 ON (R1.Id = U1.Role) ";
                query += "LEFT JOIN Users Son ON (U1.Id = Son.PreviousVersion) ";
                query += "LEFT JOIN Users Father ON (U1.PreviousVersion = Father.Id) ";
                query += "ORDER BY U1.UTCCreationTime ASC;";

                // Uses the overload without a connection; no other database is attached for this
                // query.
                usersHistory = Storage.ReadTable("table", query); //actualiza la tabla con el historial de usuarios
            }
            catch (Exception exp)
            {
                MessageBox.Show(Properties.Resources.AuditTrail_UsersUpdateHistoryError + "\n\n" + exp.Message, Application.ProductName, MessageBoxButtons.OK);
                return;
            }
        }

        /// <summary>
        /// Unlike the other views, these columns are filled by name in the Fill*Event helpers, so
        /// their order does not have to follow the query.
        /// </summary>
        private DataTable NewUsersEventsTable()
        {
            var usersEvents = new DataTable("UsersEvents");

            // Create table columns
            usersEvents.Columns.Add("Event", typeof(string)).Caption = Properties.Resources.Event;
            usersEvents.Columns.Add("Name", typeof(string)).Caption = Properties.Resources.Name;
            usersEvents.Columns.Add("TimeStamp", typeof(DateTime)).Caption = Properties.Resources.Timestamp;
            usersEvents.Columns.Add("UTCTimeStamp", typeof(DateTime)).Caption = Properties.Resources.UTCTimestamp;
            usersEvents.Columns.Add("ModifiedBy", typeof(string)).Caption = Properties.Resources.Performer;
            usersEvents.Columns.Add("Role", typeof(string)).Caption = Properties.Resources.Role;
            usersEvents.Columns.Add("ChangedProperty", typeof(string)).Caption = Properties.Resources.ChangedProperty;
            usersEvents.Columns.Add("PreviousValue", typeof(string)).Caption = Properties.Resources.PreviousValue;
            usersEvents.Columns.Add("NewValue", typeof(string)).Caption = Properties.Resources.NewValue;

            return usersEvents;
        }

        private void FillNewUserEvent(ref DataRow newEvent, DataRow row)
        {
            newEvent["Event"] = "New User";
            newEvent["Name"] = row["Name"];
            newEvent["TimeStamp"] = row["CreatedTime"];
            newEvent["UTCTimeStamp"] = row["UTCCreationTime"];
            newEvent["ModifiedBy"] = row["ModifiedBy"];
            newEvent["Role"] = row["RoleName"];
            newEvent["ChangedProperty"] = "New record";
            newEvent["PreviousValue"] = DBNull.Value;
            newEvent["NewValue"] = DBNull.Value;
        }

        /// <summary>
        /// Called once per row of the differences table. Timestamp and performer come from the
        /// newer version, so each change is dated by that version's CreatedTime.
        /// </summary>
        private void FillEditedUserEvent(ref DataRow newEvent, DataRow row, DataRow differences)
        {
            newEvent["Event"] = "Changed Property";
            newEvent["Name"] = row["Name"];
            newEvent["TimeStamp"] = row["CreatedTime"];
            newEvent["UTCTimeStamp"] = row["UTCCreationTime"];
            newEvent["ModifiedBy"] = row["ModifiedBy"];
            newEvent["Role"] = row["RoleName"];
            newEvent["ChangedProperty"] = differences["Property"];
            newEvent["PreviousValue"] = differences["PreviousValue"];
            newEvent["NewValue"] = differences["CurrentValue"];
        }

        /// <summary>
        /// Dated by the discard and credited to DiscardedByName instead of the creator.
        /// </summary>
        private void FillDiscardedUserEvent(ref DataRow newEvent, DataRow row)
        {
            newEvent["Event"] = "Discarded User";
            newEvent["Name"] = row["Name"];
            newEvent["TimeStamp"] = row["DiscardedTime"];
            newEvent["UTCTimeStamp"] = row["UTCDiscardedTime"];
            newEvent["ModifiedBy"] = row["DiscardedByName"];
            newEvent["Role"] = row["RoleName"];
            newEvent["ChangedProperty"] = "Discarded record";
            newEvent["PreviousValue"] = DBNull.Value;
            newEvent["NewValue"] = DBNull.Value;
        }

        /// <summary>
        /// Creation-side events need CreatedTime in [dtFrom, dtTo + 23:59:59.999]. The discard
        /// check below is separate, so a version created before the range but discarded inside it
        /// still yields a Discarded User event.
        /// </summary>
        private void FillUsersEvents(ref DataTable usersEvents)
        {
            foreach (DataRow row in usersHistory.Rows)
            {
                var createdTime = row.Field<DateTime>("CreatedTime");
                if (dtFrom <= createdTime)
                {
                    if ((dtTo + new TimeSpan(0, 23, 59, 59, 999)) >= createdTime)
                    {
                        var newEvent = usersEvents.NewRow();

                        if (row["PreviousVersion"] == DBNull.Value)
                        {
                            FillNewUserEvent(ref newEvent, row);
                            usersEvents.Rows.Add(newEvent);
                        }
                        else
                        {
                            // Maps each current-version column to its previous-version alias; only
                            // these three pairs are passed to GetDifferences. A version whose
                            // differences table is empty adds no row.
                            var comparingColumns = new Dictionary<string, string> {{"PwdDateCreation", "PwdDateCreationFather"}, {"RoleName", "FatherRoleName"}, {"TimesToBlock", "TimesToBlockFather"}};
                            var differencesTable = GetDifferences(row, comparingColumns);

                            foreach (DataRow i in differencesTable.Rows)
                            {
                                FillEditedUserEvent(ref newEvent, row, i);
                                usersEvents.Rows.Add(newEvent);
                                // A fresh row is needed for each difference because a DataRow can
                                // be added to a table only once; the row created after the last
                                // difference is never added.
                                newEvent = usersEvents.NewRow();
                            }
                        }
                    }
                }

                // IdSon must be null, so only the newest version in a chain can yield a discard
                // event. With versions A then B (B.PreviousVersion = A), a discard stamped on A is
                // not reported, but one on B is.
                if (row["DiscardedTime"] != DBNull.Value &&
                    (DateTime) row["DiscardedTime"] >= dtFrom &&
                    (DateTime) row["DiscardedTime"] <= (dtTo + new TimeSpan(0, 23, 59, 59, 999)) &&
                    row["IdSon"] == DBNull.Value)
                {
                    var newEvent = usersEvents.NewRow();
                    FillDiscardedUserEvent(ref newEvent, row);
                    usersEvents.Rows.Add(newEvent);
                }
            }
        }

        /// <summary>
        /// Same as AuditTrail_Abstract.RefreshDataGrid
        /// </summary>
        public override DataTable RefreshDataGrid()
        {
            if (usersHistory == null) //si no se ha inicializado la tabla con el historial
                UpdateHistory(); //actualiza el historial

            var usersEvents = NewUsersEventsTable(); //crea una tabla nueva de UsersEvents

            // A failed load leaves usersHistory null, so the fill throws and ends in the catch,
            // which returns null.
            try
            {
                FillUsersEvents(ref usersEvents); //rellena la tabla con los eventos de usuario
            }
            catch (Exception exp)
            {
                MessageBox.Show(Properties.Resources.AuditTrail_UsersRefreshError + "\n\n" + exp.Message, Application.ProductName, MessageBoxButtons.OK);
                return null;
            }

            return usersEvents; //devuelve la tabla de Eventos de Usuarios
        }
    }
}
