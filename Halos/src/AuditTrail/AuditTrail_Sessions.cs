/*
 * Builds the session audit view. UpdateHistory reads every session from the attached results
 * database, newest first, and looks up each user's name in the settings database. RefreshDataGrid
 * keeps the sessions that started in the date range and did not end after it. As in the other
 * audit views, the history is cached after the first load, errors appear as message boxes, and a
 * failed refresh returns null.
 */
using System;
using System.Data;
using System.Windows.Forms;
using Halos.Data;

namespace Halos.AuditTrail
{
    internal class AuditTrail_Sessions : AuditTrail_Abstract
    {
        /// <summary>
        /// Cached query result, reused by every RefreshDataGrid until UpdateHistory runs again.
        /// </summary>
        private DataTable sessionsHistory;

        //Constructor
        public AuditTrail_Sessions(IStorage settings, IStorage results)
        {
            // Only this constructor supplies ResultsStorage, which UpdateHistory needs for the
            // attach path.
            Storage = settings;
            ResultsStorage = results;
        }

        public AuditTrail_Sessions(IStorage storage, DateTime DateTimeFrom)
        {
            Storage = storage;
            dtFrom = DateTimeFrom;
        }

        public AuditTrail_Sessions(IStorage storage, DateTime DateTimeFrom, DateTime DateTimeTo)
        {
            Storage = storage;
            dtFrom = DateTimeFrom;
            dtTo = DateTimeTo;
        }

        private AuditTrail_Sessions()
        {
        }

        /// <summary>
        /// Same as AuditTrail_Abstract.UpdateHistory
        /// </summary>
        public override void UpdateHistory()
        {
            System.Data.SQLite.SQLiteConnection connection = null;

            try
            {
                connection = (System.Data.SQLite.SQLiteConnection)Storage.Connect();

                // Creates a link to the results database "Results" alias
                SQLiteInteraction.Attach(ref connection, ((StorageSQLite)ResultsStorage).DataBasePath, "Results");

                // Session is qualified with the Results alias created by the Attach call, so the
                // query works only on that attached connection. The correlated subquery gives a
                // null User when no matching user row exists.
                const string query = "SELECT " +
                                     "(SELECT Name FROM Users WHERE Users.id = Session.UserId) AS User, " +
                                     "StartTime, " +
                                     "EndTime, " +
                                     "UTCStartTime, " +
                                     "UTCEndTime " +
                                     "FROM Results.Session " +
                                     "ORDER BY StartTime DESC;";

                sessionsHistory = Storage.ReadTable("table", query, connection); //actualiza la tabla con el historial de sesiones
            }
            catch (Exception exp)
            {
                MessageBox.Show(Properties.Resources.AuditTrail_SessionsUpdateHistoryError + "\n\n" + exp.Message, Application.ProductName, MessageBoxButtons.OK);
            }
            finally
            {
                Storage.Disconnect(connection);
            }
        }

        /// <summary>
        /// Columns follow the SELECT order (User, StartTime, EndTime, UTCStartTime, UTCEndTime)
        /// because rows are copied by position; timestamps stay DateTime.
        /// </summary>
        private DataTable NewSessionsEventsTable()
        {
            var sessionsEvents = new DataTable("SessionsEvents");

            // Create table columns
            sessionsEvents.Columns.Add("User", typeof(string)).Caption = Properties.Resources.User;
            sessionsEvents.Columns.Add("StartTime", typeof(DateTime)).Caption = Properties.Resources.StartTimestamp;
            sessionsEvents.Columns.Add("EndTime", typeof(DateTime)).Caption = Properties.Resources.EndTimestamp;
            sessionsEvents.Columns.Add("UTCStartTime", typeof(DateTime)).Caption = Properties.Resources.StartUTCTimestamp;
            sessionsEvents.Columns.Add("UTCEndTime", typeof(DateTime)).Caption = Properties.Resources.EndUTCTimestamp;

            return sessionsEvents;
        }

        /// <summary>
        /// A session is listed when StartTime lies in [dtFrom, dtTo + 23:59:59.999] and it also
        /// ended by that limit. For example, with a range ending on day D, a session from D 22:00
        /// to D+1 01:00 is left out. An open session (EndTime null) is listed only while the limit
        /// is at or after DateTime.Now, so it drops out once that day has passed.
        /// </summary>
        private void FillSessionsEvents(ref DataTable sessionsEvents)
        {
            // Fill table
            foreach (DataRow row in sessionsHistory.Rows)
            {
                var startTime = row.Field<DateTime>("StartTime");
                if (dtFrom <= startTime)
                {
                    if ((dtTo + new TimeSpan(0, 23, 59, 59, 999)) >= startTime)
                    {
                        var newEvent = sessionsEvents.NewRow();

                        if (row["EndTime"] == DBNull.Value)
                        {
                            if ((dtTo + new TimeSpan(0, 23, 59, 59, 999)) >= DateTime.Now) //si el intervalo es mayor del actual
                            {
                                newEvent.ItemArray = row.ItemArray;
                                sessionsEvents.Rows.Add(newEvent);
                            }
                        }
                        else
                        {
                            if ((DateTime)row["EndTime"] <= (dtTo + new TimeSpan(0, 23, 59, 59, 999))) //si el fin del intervalo es mayor del día de finalización de la sesión
                            {
                                newEvent.ItemArray = row.ItemArray;

                                sessionsEvents.Rows.Add(newEvent);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Same as AuditTrail_Abstract.RefreshDataGrid
        /// </summary>
        public override DataTable RefreshDataGrid()
        {
            if (sessionsHistory == null)
                UpdateHistory(); //actualiza el historial

            var sessionsEvents = NewSessionsEventsTable(); //crea una tabla nueva de SessionsEvents

            // A failed load leaves sessionsHistory null, so the fill throws and this refresh
            // returns null.
            try
            {
                FillSessionsEvents(ref sessionsEvents); //rellena la tabla con los eventos de sesión
            }
            catch (Exception exp)
            {
                MessageBox.Show(Properties.Resources.AuditTrail_SessionsRefreshError + "\n\n" + exp.Message, Application.ProductName, MessageBoxButtons.OK);
                return null;
            }

            return sessionsEvents; //devuelve la tabla de Eventos de Sesiones
        }
    }
}
