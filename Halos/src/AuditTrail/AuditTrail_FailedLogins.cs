/*
 * Lists failed login attempts: UpdateHistory reads the whole FailedLogins table once, ordered by
 * CreatedTime, and RefreshDataGrid copies the rows whose local CreatedTime lies between dtFrom and
 * the end of dtTo's day into a captioned three-column table. The cached history is reused on later
 * refreshes until UpdateHistory is called again.
 */
using Halos.Data;
using Halos.Properties;
using System;
using System.Data;
using System.Windows.Forms;

namespace Halos.AuditTrail
{
    internal class AuditTrail_FailedLogins : AuditTrail_Abstract
    {
        private DataTable failedLoginsHistory;

        public AuditTrail_FailedLogins(IStorage storage) : base()
        {
            Storage = storage;
        }

        public AuditTrail_FailedLogins(IStorage storage, DateTime DateTimeFrom) : this(storage)
        {
            dtFrom = DateTimeFrom;
        }

        public AuditTrail_FailedLogins(IStorage storage, DateTime DateTimeFrom, DateTime DateTimeTo) : this(storage, DateTimeFrom)
        {
            dtTo = DateTimeTo;
        }

        private AuditTrail_FailedLogins() { }

        public override void UpdateHistory()
        {
            try
            {
                // SELECT * is copied by position through ItemArray. The table's columns must
                // therefore line up with UserName, CreatedTime and UTCCreatedTime. More source
                // columns than that make the ItemArray assignment throw, and the refresh then
                // returns null.
                String query = "SELECT * FROM FailedLogins ORDER BY CreatedTime ASC;";
                failedLoginsHistory = Storage.ReadTable("table", query);
            }
            catch (Exception ex)
            {
                MessageBox.Show(Resources.AuditTrail_FailedLoginsUpdateHistoryError + "\n\n" + ex.Message,
                    Application.ProductName, MessageBoxButtons.OK);
            }
        }

        private DataTable NewFailedLoginsEventsTable()
        {
            DataTable failedLoginsEvents = new DataTable("FailedLoginsEvents");
            failedLoginsEvents.Columns.Add("UserName", typeof(string)).Caption = Resources.UserName;
            failedLoginsEvents.Columns.Add("CreatedTime", typeof(DateTime)).Caption = Resources.Timestamp;
            failedLoginsEvents.Columns.Add("UTCCreatedTime", typeof(DateTime)).Caption = Resources.UTCTimestamp;
            return failedLoginsEvents;
        }

        private void FillFailedLoginsEvents(ref DataTable failedLoginsEvents)
        {
            foreach (DataRow row in failedLoginsHistory.Rows)
            {
                // The range test uses the local CreatedTime column. Field<DateTime> throws on
                // DBNull, and that exception is caught in RefreshDataGrid.
                DateTime rowCreationTime = row.Field<DateTime>("CreatedTime");
                if (dtFrom <= rowCreationTime && dtTo.Add(new TimeSpan(0, 23, 59, 59, 999)) >= rowCreationTime)
                {
                    DataRow newEvent = failedLoginsEvents.NewRow();
                    newEvent.ItemArray = row.ItemArray;
                    failedLoginsEvents.Rows.Add(newEvent);
                }
            }
        }

        public override DataTable RefreshDataGrid()
        {
            // The history is loaded only on the first refresh. A failed load leaves it null, and
            // the fill then throws inside the try block.
            if (failedLoginsHistory == null)
            {
                UpdateHistory();
            }
            DataTable versionsEvents = NewFailedLoginsEventsTable();
            try
            {
                FillFailedLoginsEvents(ref versionsEvents);
            }
            catch (Exception ex)
            {
                MessageBox.Show(Resources.AuditTrail_FailedLoginsRefreshError + "\n\n" + ex.Message,
                    Application.ProductName, MessageBoxButtons.OK);
                return null;
            }
            return versionsEvents;
        }
    }
}
