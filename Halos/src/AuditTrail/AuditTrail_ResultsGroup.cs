/*
 * Builds the results-group audit view. UpdateHistory attaches the results database to the settings
 * connection and reads every results group along with the name of the user who discarded it.
 * RefreshDataGrid then copies the groups created inside the date range into a fresh display table.
 * The history is loaded once and cached in resultsGroupsHistory, and later refreshes only
 * re-filter it, so new groups appear only after UpdateHistory runs again. Errors are shown in a
 * message box rather than thrown, and a failed refresh returns null.
 */
using System;
using System.Data;
using System.Windows.Forms;
using Halos.Data;

namespace Halos.AuditTrail
{
    internal class AuditTrail_ResultsGroup : AuditTrail_Abstract
    {
        /// <summary>
        /// Stays null until UpdateHistory first succeeds; each RefreshDataGrid filters this cached
        /// copy instead of querying again.
        /// </summary>
        private DataTable resultsGroupsHistory; //tabla para guardar el historial de grupos de resultados

        //Constructor
        public AuditTrail_ResultsGroup(IStorage settings, IStorage results)
        {
            // Only this constructor sets ResultsStorage, which UpdateHistory casts to
            // StorageSQLite to get the path to attach; the date-range constructors do not set it.
            Storage = settings;
            ResultsStorage = results;
        }

        public AuditTrail_ResultsGroup(IStorage storage, DateTime DateTimeFrom)
        {
            Storage = storage;
            dtFrom = DateTimeFrom;
        }

        public AuditTrail_ResultsGroup(IStorage storage, DateTime DateTimeFrom, DateTime DateTimeTo)
        {
            Storage = storage;
            dtFrom = DateTimeFrom;
            dtTo = DateTimeTo;
        }

        private AuditTrail_ResultsGroup()
        {
        }

        /// <summary>
        /// Same as AuditTrail_Abstract.UpdateHistory
        /// </summary>
        public override void UpdateHistory()
        {
            // Declared outside the try so the finally block can hand it to Disconnect even when
            // Connect or Attach throws, in which case it may still be null.
            System.Data.SQLite.SQLiteConnection connection = null;

            try
            {
                connection = (System.Data.SQLite.SQLiteConnection)Storage.Connect();

                // Creates a link to the results database "Results" alias
                SQLiteInteraction.Attach(ref connection, ((StorageSQLite)ResultsStorage).DataBasePath, "Results");

                // ResultsGroup and Users are unqualified, so SQLite looks for them in the main
                // database before any attached one.
                string query = "SELECT ";
                query += "ResultsGroup.Name, ";
                query += "Text, ";
                query += "ResultsGroup.CreatedTime, ";
                query += "ResultsGroup.UTCCreatedTime, ";
                query += "ResultsGroup.DiscardedTime, ";
                query += "ResultsGroup.UTCDiscardedTime, ";
                // Gives null for groups never discarded, so the DiscardedBy column stays empty.
                query += "CASE WHEN ResultsGroup.DiscardedBy IS NULL THEN NULL ELSE Users.Name END AS DiscardedBy ";
                query += "FROM ResultsGroup LEFT JOIN Users ON ResultsGroup.DiscardedBy = Users.Id ";
                query += "ORDER BY ResultsGroup.CreatedTime ASC;";
                
                resultsGroupsHistory = Storage.ReadTable("table", query, connection); //actualiza la tabla con el historial de grupos de resultados
            }
            catch (Exception exp)
            {
                // The error is reported and swallowed, so resultsGroupsHistory keeps its previous
                // value, which is null if the first load fails.
                MessageBox.Show(Properties.Resources.AuditTrail_ResultsGroupUpdateHistoryError + "\n\n" + exp.Message, Application.ProductName, MessageBoxButtons.OK);
            }
            finally
            {
                Storage.Disconnect(connection);
            }
        }

        /// <summary>
        /// Column order must match the SELECT list in UpdateHistory, because
        /// FillResultsGroupsEvents copies rows by position via ItemArray; every column, timestamps
        /// included, is typed string.
        /// </summary>
        private DataTable NewResultsGroupsEventsTable()
        {
            var resultsGroupsEvents = new DataTable("ResultsGroupsEvents");

            // Create Columns
            resultsGroupsEvents.Columns.Add("Name", typeof(string)).Caption = Properties.Resources.Name;
            resultsGroupsEvents.Columns.Add("Text", typeof(string)).Caption = Properties.Resources.Comment.TrimEnd(new[] { ':' });
            resultsGroupsEvents.Columns.Add("CreatedTime", typeof(string)).Caption = Properties.Resources.CreationTimestamp;
            resultsGroupsEvents.Columns.Add("UTCCreatedTime", typeof(string)).Caption = Properties.Resources.CreationUTCTimestamp;
            resultsGroupsEvents.Columns.Add("DiscardedTime", typeof(string)).Caption = Properties.Resources.DiscardTimestamp;
            resultsGroupsEvents.Columns.Add("UTCDiscardedTime", typeof(string)).Caption = Properties.Resources.DiscardUTCTimestamp;
            resultsGroupsEvents.Columns.Add("DiscardedBy", typeof(string)).Caption = Properties.Resources.DiscardedBy;

            return resultsGroupsEvents;
        }

        /// <summary>
        /// Keeps rows whose CreatedTime lies in [dtFrom, dtTo + 23:59:59.999], so the whole dtTo
        /// day counts. With dtTo at midnight, a group created at 18:00 that day passes; if dtTo
        /// carries 10:00, the limit moves to 09:59:59.999 the next day. Field&lt;DateTime&gt;
        /// throws on a null CreatedTime.
        /// </summary>
        private void FillResultsGroupsEvents(ref DataTable resultsGroupsEvents)
        {
            foreach (DataRow row in resultsGroupsHistory.Rows)
            {
                var createdTime = row.Field<DateTime>("CreatedTime");
                if (dtFrom <= createdTime)
                {
                    if ((dtTo + new TimeSpan(0, 23, 59, 59, 999)) >= createdTime)
                    {
                        var newEvent = resultsGroupsEvents.NewRow();
                        newEvent.ItemArray = row.ItemArray;

                        resultsGroupsEvents.Rows.Add(newEvent);
                    }
                }
            }
        }

        /// <summary>
        /// Same as AuditTrail_Abstract.RefreshDataGrid
        /// </summary>
        public override DataTable RefreshDataGrid()
        {
            if (resultsGroupsHistory == null) //si no se ha inicializado la tabla con el historial
                UpdateHistory(); //actualiza el historial

            //crea una tabla nueva de ResultsGroupsEvents
            var resultsGroupsEvents = NewResultsGroupsEventsTable();

            // If the load above failed, resultsGroupsHistory is still null and the fill throws.
            // The catch then reports it and returns null instead of an empty table, so callers
            // must check for null.
            try
            {
                //rellena la tabla con los eventos de grupos de resultados
                FillResultsGroupsEvents(ref resultsGroupsEvents);
            }
            catch (Exception exp)
            {
                MessageBox.Show(Properties.Resources.AuditTrail_ResultsGroupRefreshError + "\n\n" + exp.Message, Application.ProductName, MessageBoxButtons.OK);
                return null;
            }

            return resultsGroupsEvents; //devuelve la tabla de Eventos de Grupos de Resultados
        }
    }
}
