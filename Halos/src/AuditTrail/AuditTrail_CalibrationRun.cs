/*
 * Lists calibration runs: UpdateHistory loads every calibration setting once, with the operator
 * name resolved from Users, and RefreshDataGrid copies the rows whose local CreationTime falls
 * inside the inherited date range into a captioned table. The loaded history is cached in a field,
 * so later refreshes only refilter it.
 */
using System;
using Halos.Data;
using System.Data;
using System.Windows.Forms;
using Halos.Properties;


namespace Halos.AuditTrail
{
    class AuditTrail_CalibrationRun : AuditTrail_Abstract
    {
        private DataTable calibrationRunsHistory;

        /// <summary>
        /// The constructors chain, so the storage is set first, then dtFrom, then dtTo. Each date
        /// is truncated to its day by the base setters.
        /// </summary>
        public AuditTrail_CalibrationRun(IStorage storage) : base()
        {
            this.Storage = storage;
        }

        public AuditTrail_CalibrationRun(IStorage storage, DateTime DateTimeFrom) : this(storage)
        {
            this.dtFrom = DateTimeFrom;
        }

        public AuditTrail_CalibrationRun(IStorage storage, DateTime DateTimeFrom, DateTime DateTimeTo) : this(storage, DateTimeFrom)
        {
            this.dtTo = DateTimeTo;
        }

        /// <summary>
        /// Outside code can only create an instance through a constructor that takes a storage.
        /// </summary>
        private AuditTrail_CalibrationRun() { }

        public override void UpdateHistory()
        {
            try
            {
                // The column order of this query must match NewCalibrationRunsEventsTable, because
                // FillCalibrationRunsEvents copies each row by position through ItemArray.
                String query = "SELECT (SELECT Name FROM Users WHERE Id = CalibrationSettings.CreatedBy) AS Operator, " +
                    "OffsetX, OffsetY, OffsetZ, CreationTime, " +
                    "UTCCreationTime " +
                    "FROM CalibrationSettings ORDER BY UTCCreationTime ASC;";
                this.calibrationRunsHistory = this.Storage.ReadTable("table", query);
            }
            catch (Exception ex)
            {
                // On failure the previous history is kept. If none was ever loaded, the field
                // stays null, the later fill throws, and RefreshDataGrid returns null.
                MessageBox.Show(Resources.AuditTrail_VersionsUpdateHistoryError + "\n\n" + ex.Message,
                    Application.ProductName, MessageBoxButtons.OK);
            }
        }

        private DataTable NewCalibrationRunsEventsTable()
        {
            DataTable versionsEvents = new DataTable("CalibrationRunsEvents");
            versionsEvents.Columns.Add("Operator", typeof(string)).Caption = Resources.Performer;
            versionsEvents.Columns.Add("OffsetX", typeof(double)).Caption = Resources.ht_OffsetX;
            versionsEvents.Columns.Add("OffsetY", typeof(double)).Caption = Resources.ht_OffsetY;
            versionsEvents.Columns.Add("OffsetZ", typeof(double)).Caption = Resources.ht_OffsetZ;
            versionsEvents.Columns.Add("CreationTime", typeof(DateTime)).Caption = Resources.Timestamp;
            versionsEvents.Columns.Add("UTCCreationTime", typeof(DateTime)).Caption = Resources.UTCTimestamp;
            return versionsEvents;
        }

        private void FillCalibrationRunsEvents(ref DataTable calibrationRunsEvents)
        {
            foreach (DataRow row in this.calibrationRunsHistory.Rows)
            {
                // The filter uses the stored local CreationTime rather than the UTC column. When
                // both bounds are on the same day, a run at 18:30 that day is kept, but one at
                // 00:00 the next day is not.
                DateTime rowCreationTime = row.Field<DateTime>("CreationTime");
                if (this.dtFrom <= rowCreationTime
                    && this.dtTo.Add(new TimeSpan(0, 23, 59, 59, 999)) >= rowCreationTime)
                {
                    DataRow newEvent = calibrationRunsEvents.NewRow();
                    newEvent.ItemArray = row.ItemArray;
                    calibrationRunsEvents.Rows.Add(newEvent);
                }
            }

        }

        public override DataTable RefreshDataGrid()
        {
            // The history is loaded only on the first refresh, so rows added later appear only
            // after UpdateHistory is called again.
            if (this.calibrationRunsHistory == null)
            {
                this.UpdateHistory();
            }
            DataTable calibrationRunsEvents = NewCalibrationRunsEventsTable();
            try
            {
                FillCalibrationRunsEvents(ref calibrationRunsEvents);
            }
            catch (Exception ex)
            {
                MessageBox.Show(Resources.AuditTrail_VersionsUpdateHistoryError + "\n\n" + ex.Message,
                    Application.ProductName, MessageBoxButtons.OK);
                return null;
            }
            return calibrationRunsEvents;
        }
    }
}
