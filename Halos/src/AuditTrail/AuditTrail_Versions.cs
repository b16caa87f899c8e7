/*
 * Lists schema version records from both databases. UpdateHistory reads each database's DBVersion
 * table through its own storage, labels the rows with a literal Type, and merges them into one
 * cached table. RefreshDataGrid keeps the rows whose registration time, converted to local time,
 * falls in the date range. The merged table holds all settings rows before all results rows, each
 * block in ascending order, and the fill keeps that order.
 */
using System;
using System.Data;
using System.Windows.Forms;
using Halos.Data;

namespace Halos.AuditTrail
{
    internal class AuditTrail_Versions : AuditTrail_Abstract
    {
        private DataTable versionsHistory;

        //Constructor
        public AuditTrail_Versions(IStorage storage, IStorage resultsStorage)
        {
            // Only this constructor sets ResultsStorage, which UpdateHistory reads from directly.
            Storage = storage;
            ResultsStorage = resultsStorage;
        }

        public AuditTrail_Versions(IStorage storage, DateTime DateTimeFrom)
        {
            Storage = storage;
            dtFrom = DateTimeFrom;
        }

        public AuditTrail_Versions(IStorage storage, DateTime DateTimeFrom, DateTime DateTimeTo)
        {
            Storage = storage;
            dtFrom = DateTimeFrom;
            dtTo = DateTimeTo;
        }

        private AuditTrail_Versions()
        {
        }

        /// <summary>
        /// Same as AuditTrail_Abstract.UpdateHistory
        /// </summary>
        public override void UpdateHistory()
        {
            try
            {
                // Both queries select the same three columns, so Merge lines them up by name into
                // one schema.
                var query = "SELECT 'SettingsDB Version' AS Type, Version, RegisterUTCTimestamp FROM DBVersion ORDER BY RegisterUTCTimestamp ASC;";
                var settingsVersionsHistory = Storage.ReadTable("settings", query); //lee el historial de versiones de la base de datos de configuración

                query = "SELECT 'ResultsDB Version' AS Type, Version, RegisterUTCTimestamp FROM DBVersion ORDER BY RegisterUTCTimestamp ASC;";
                var resultsVersionsHistory = ResultsStorage.ReadTable("results", query); //lee el historial de versiones de la base de datos de resultados

                // versionsHistory is assigned only after both reads succeed, so if either throws,
                // the cached table is left unchanged.
                versionsHistory = settingsVersionsHistory.Copy();
                versionsHistory.Merge(resultsVersionsHistory);
            }
            catch (Exception exp)
            {
                MessageBox.Show(Properties.Resources.AuditTrail_VersionsUpdateHistoryError + "\n\n" + exp.Message, Application.ProductName, MessageBoxButtons.OK);
                return;
            }
        }

        /// <summary>
        /// RegisterTimestamp has no source column; FillVersionsEvents derives it, which is why rows
        /// are built explicitly instead of copied via ItemArray.
        /// </summary>
        private DataTable NewVersionsEventsTable()
        {
            var versionsEvents = new DataTable("VersionsEvents");

            // Create table columns
            versionsEvents.Columns.Add("Type", typeof(string)).Caption = Properties.Resources.Type;
            versionsEvents.Columns.Add("Version", typeof(Int64)).Caption = Properties.Resources.Version;
            versionsEvents.Columns.Add("RegisterTimestamp", typeof(DateTime)).Caption = Properties.Resources.Timestamp;
            versionsEvents.Columns.Add("RegisterUTCTimestamp", typeof(DateTime)).Caption = Properties.Resources.UTCTimestamp;

            return versionsEvents;
        }

        /// <summary>
        /// The range is compared with the timestamp in local time, as in the other views.
        /// </summary>
        private void FillVersionsEvents(ref DataTable versionsEvents)
        {
            foreach (DataRow row in versionsHistory.Rows)
            {
                // ToLocalTime treats Unspecified and Utc kinds as UTC. At UTC+2, for example,
                // 23:30 UTC becomes 01:30 local time the next day and is filtered as that day.
                var registerUTCTimestamp = row.Field<DateTime>("RegisterUTCTimestamp").ToLocalTime();
                if (dtFrom <= registerUTCTimestamp)
                {
                    // Inclusive end of the dtTo day, as in the other views.
                    if ((dtTo + new TimeSpan(0, 23, 59, 59, 999)) >= registerUTCTimestamp)
                    {
                        var newEvent = versionsEvents.NewRow();
                        // The order must match NewVersionsEventsTable: Type, Version, local time,
                        // then the original UTC time.
                        newEvent.ItemArray = new object[]
                        {
                            row.Field<string>("Type"),
                            row.Field<Int64>("Version"),
                            row.Field<DateTime>("RegisterUTCTimestamp").ToLocalTime(),
                            row.Field<DateTime>("RegisterUTCTimestamp")
                        };

                        versionsEvents.Rows.Add(newEvent);
                    }
                }
            }
        }

        /// <summary>
        /// Same as AuditTrail_Abstract.RefreshDataGrid
        /// </summary>
        public override DataTable RefreshDataGrid()
        {
            if (versionsHistory == null)
                UpdateHistory(); //actualiza el historial

            var versionsEvents = NewVersionsEventsTable(); //crea una tabla nueva de VersionsEvents

            // A failed load leaves versionsHistory null, so the fill throws and this refresh
            // returns null.
            try
            {
                FillVersionsEvents(ref versionsEvents); //rellena la tabla con los eventos de versión
            }
            catch (Exception exp)
            {
                MessageBox.Show(Properties.Resources.AuditTrail_VersionsRefreshError + "\n\n" + exp.Message, Application.ProductName, MessageBoxButtons.OK);
                return null;
            }

            return versionsEvents; //devuelve la tabla de Eventos de Versiones
        }
    }
}
