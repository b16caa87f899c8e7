/*
 * Builds the change history of the environment settings. UpdateHistory loads every environment
 * version in one query. Each row is joined to its previous version, under columns prefixed Parent,
 * and to any later version, through IdSon. FillEnvironmentsEvents walks the rows in UTC creation
 * order and emits a creation event for a first version, or one event per changed property through
 * the inherited GetDifferences. It also emits a discard event for a discarded version that nothing
 * replaced. RefreshDataGrid loads the history once, caches it, and returns the filtered table, or
 * null on error.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Halos.Data;
using System.Windows.Forms;
using Halos.Properties;

namespace Halos.AuditTrail
{
    class AuditTrail_Environment:AuditTrail_Abstract
    {
        /// <summary>
        /// This holds the cached result of UpdateHistory, and it stays null until a load succeeds.
        /// </summary>
        private DataTable environmentsHistory;

        public AuditTrail_Environment(IStorage storage):base()
        {
            this.Storage = storage;
        }

        public AuditTrail_Environment(IStorage storage, DateTime DateTimeFrom) : this(storage)
        {
            this.dtFrom = DateTimeFrom;
        }

        public AuditTrail_Environment(IStorage storage, DateTime DateTimeFrom, DateTime DateTimeTo) : this(storage, DateTimeFrom)
        {
            this.dtTo = DateTimeTo;
        }

        private AuditTrail_Environment() { }

        public override void UpdateHistory()
        {
            try
            {
                // The Parent self-join puts the previous version's values beside the current ones
                // under Parent-prefixed aliases, which the candidates map in
                // FillEnvironmentsEvents pairs up. The language names are resolved for both sides
                // so that a language change shows readable names. The Son join yields IdSon, which
                // is DBNull for a version that has no successor.
                String query = "SELECT Environment.*, Parent.MinutesForAutomaticLogout AS ParentMinutesForAutomaticLogout, Parent.DaysCalibrationExpirationTime AS ParentDaysCalibrationExpirationTime, ";
                query += " Son.Id AS IdSon,";
                query += " (SELECT Name FROM Users WHERE users.Id = Environment.CreatedBy) AS ModifiedBy, ";
                query += " (SELECT Name FROM Language WHERE Language.Id = Environment.SelectedLanguage) AS LanguageName, ";
                query += " (SELECT Name FROM Language WHERE Language.Id = Parent.SelectedLanguage) AS ParentLanguageName, ";
                query += " (SELECT Name FROM Users WHERE users.Id = Environment.DiscardedBy) AS DiscardedByName,";
                query += " Parent.DaysBetweenVerifications AS ParentDaysBetweenVerifications, Parent.ForceVerifications AS ParentForceVerifications, Parent.DaysToLapsePwd AS ParentDaysToLapsePwd, ";
                query += " Parent.ForceChangePassword AS ParentForceChangePassword, Parent.ForceNewCalibration AS ParentForceNewCalibration, ";
                query += " Parent.[BarcodeReaderPortName] AS ParentBarcodeReaderPortName, Parent.BarcodeReaderBaudRate AS ParentBarcodeReaderBaudRate, Parent.BarcodeReaderParity AS ParentBarcodeReaderParity, ";
                query += " Parent.BarcodeReaderDataBits AS ParentBarcodeReaderDataBits, Parent.BarcodeReaderStopBits AS ParentBarcodeReaderStopBits, Parent.BarcodeReaderFlowControl AS ParentBarcodeReaderFlowControl, ";
                query += " Parent.AdmitOnlyStrongPasswords AS ParentAdmitOnlyStrongPasswords, Parent.ResultsExportFolder AS ParentResultsExportFolder, Parent.ExportResults AS ParentExportResults, Parent.RemoteInputFolder AS ParentRemoteInputFolder, ";
                query += " Parent.ListSeparator AS ParentListSeparator, Parent.UseSystemListSeparator AS ParentUseSystemListSeparator, Parent.SelectedLanguage AS ParentSelectedLanguage, Parent.IncludeImages AS ParentIncludeImages ";
                query += " FROM Environment LEFT JOIN Environment AS Parent ON Environment.PreviousVersion = Parent.Id ";
                query += " LEFT JOIN Environment AS Son ON Environment.Id = Son.PreviousVersion ";
                query += " ORDER BY Environment.UTCCreationTime ASC; ";
                this.environmentsHistory = this.Storage.ReadTable("table", query);
            }
            catch (Exception ex)
            {
                MessageBox.Show(Resources.AuditTrail_EnvironmentUpdateHistoryError + "\n\n" + ex.Message,
                    Application.ProductName, MessageBoxButtons.OK);
            }
        }

        /// <summary>
        /// There is one row per event. Creation and discard events leave PreviousValue and NewValue
        /// empty, while change events fill them from GetDifferences.
        /// </summary>
        private DataTable NewEnvironmentsEventsTable()
        {
            DataTable calibrationEvents = new DataTable("EnvironmentsEvents");
            calibrationEvents.Columns.Add("Event", typeof(string)).Caption = Resources.Event;
            calibrationEvents.Columns.Add("TimeStamp", typeof(DateTime)).Caption = Resources.Timestamp;
            calibrationEvents.Columns.Add("UTCTimeStamp", typeof(DateTime)).Caption = Resources.UTCTimestamp;
            calibrationEvents.Columns.Add("ModifiedBy", typeof(string)).Caption = Resources.Performer;
            calibrationEvents.Columns.Add("ChangedProperty", typeof(string)).Caption = Resources.ChangedProperty;
            calibrationEvents.Columns.Add("PreviousValue", typeof(string)).Caption = Resources.PreviousValue;
            calibrationEvents.Columns.Add("NewValue", typeof(string)).Caption = Resources.NewValue;
            calibrationEvents.Columns.Add("ReasonForChange", typeof(string)).Caption = Resources.ReasonForChange;
            return calibrationEvents;
        }

        private void FillNewEnvironmentEvent(ref DataRow newEvent, DataRow row)
        {
            newEvent["Event"] = "New Environment";
            // DateTime.ToLocalTime treats an Unspecified kind as UTC, so the stored UTC creation
            // time is converted to the machine's local time for display.
            newEvent["TimeStamp"] = ((DateTime)row.Field<DateTime>("UTCCreationTime")).ToLocalTime();
            newEvent["UTCTimeStamp"] = row["UTCCreationTime"];
            newEvent["ModifiedBy"] = row["ModifiedBy"];
            newEvent["ChangedProperty"] = "New Record";
            newEvent["PreviousValue"] = DBNull.Value;
            newEvent["NewValue"] = DBNull.Value;
            newEvent["ReasonForChange"] = row["ReasonForChange"];
        }

        /// <summary>
        /// This is called once per difference, so a version that changes three properties produces
        /// three rows with the same timestamp, performer and reason.
        /// </summary>
        private void FillEditedEnvironmentEvent(ref DataRow newEvent, DataRow row, DataRow differences)
        {
            newEvent["Event"] = "Changed Property";
            newEvent["TimeStamp"] = ((DateTime)row.Field<DateTime>("UTCCreationTime")).ToLocalTime();
            newEvent["UTCTimeStamp"] = row["UTCCreationTime"];
            newEvent["ModifiedBy"] = row["ModifiedBy"];
            newEvent["ChangedProperty"] = differences["Property"];
            newEvent["PreviousValue"] = differences["PreviousValue"];
            newEvent["NewValue"] = differences["CurrentValue"];
            newEvent["ReasonForChange"] = row["ReasonForChange"];
        }

        /// <summary>
        /// The timestamp shown is the discard time, as is the UTC column.
        /// </summary>
        private void FillDiscardedEnvironmentEvent(ref DataRow newEvent, DataRow row)
        {
            newEvent["Event"] = "Discarded Environment";
            // The discard time is bound as DateTime.UtcNow, which the driver reads back in local time.
            newEvent["TimeStamp"] = row["UTCDiscardedTime"];
            newEvent["UTCTimeStamp"] = row["UTCDiscardedTime"];
            newEvent["ModifiedBy"] = row["DiscardedByName"];
            newEvent["ChangedProperty"] = "Discarded Record";
            newEvent["PreviousValue"] = DBNull.Value;
            newEvent["NewValue"] = DBNull.Value;
            newEvent["ReasonForChange"] = row["ReasonForChange"];
        }

        /// <summary>
        /// A row can produce both creation or change events and a discard event. The two checks are
        /// independent, so a discard inside the range is listed even when the version was created
        /// before dtFrom.
        /// </summary>
        private void FillEnvironmentsEvents(ref DataTable environmentsEvents)
        {
            foreach (DataRow row in this.environmentsHistory.Rows)
            {
                // The range is checked against the creation time in local time, since dtFrom and
                // dtTo come from the local dates chosen by the user.
                DateTime rowCreationTime = row.Field<DateTime>("UTCCreationTime").ToLocalTime();
                if (this.dtFrom <= rowCreationTime && this.dtTo.Add(new TimeSpan(0, 23, 59, 59, 999)) >= rowCreationTime)
                {
                    DataRow newEvent = environmentsEvents.NewRow();
                    // A version without a PreviousVersion is treated as newly created, and no
                    // property comparison is done for it.
                    if (row["PreviousVersion"] == DBNull.Value)
                    {
                        FillNewEnvironmentEvent(ref newEvent, row);
                        environmentsEvents.Rows.Add(newEvent);
                    }
                    else
                    {
                        // Each key is a column of the current version and becomes the
                        // ChangedProperty text. Each value is the Parent alias from the query.
                        // LanguageName is compared instead of the language id, so the event shows
                        // names.
                        Dictionary<String, String> candidates = new Dictionary<string, String>();
                        candidates.Add("DaysToLapsePwd", "ParentDaysToLapsePwd");
                        candidates.Add("MinutesForAutomaticLogout", "ParentMinutesForAutomaticLogout");
                        candidates.Add("DaysCalibrationExpirationTime", "ParentDaysCalibrationExpirationTime");
                        candidates.Add("ForceChangePassword", "ParentForceChangePassword");
                        candidates.Add("ForceNewCalibration", "ParentForceNewCalibration");
                        candidates.Add("BarcodeReaderPortName", "ParentBarcodeReaderPortName");
                        candidates.Add("BarcodeReaderBaudRate", "ParentBarcodeReaderBaudRate");
                        candidates.Add("BarcodeReaderParity", "ParentBarcodeReaderParity");
                        candidates.Add("BarcodeReaderDataBits", "ParentBarcodeReaderDataBits");
                        candidates.Add("BarcodeReaderStopBits", "ParentBarcodeReaderStopBits");
                        candidates.Add("BarcodeReaderFlowControl", "ParentBarcodeReaderFlowControl");
                        candidates.Add("DaysBetweenVerifications", "ParentDaysBetweenVerifications");
                        candidates.Add("ForceVerifications", "ParentForceVerifications");
                        candidates.Add("AdmitOnlyStrongPasswords", "ParentAdmitOnlyStrongPasswords");
                        candidates.Add("ResultsExportFolder", "ParentResultsExportFolder");
                        candidates.Add("ExportResults", "ParentExportResults");
                        candidates.Add("RemoteInputFolder", "ParentRemoteInputFolder");
                        candidates.Add("ListSeparator", "ParentListSeparator");
                        candidates.Add("UseSystemListSeparator", "ParentUseSystemListSeparator");
                        candidates.Add("LanguageName", "ParentLanguageName");
                        candidates.Add("IncludeImages", "ParentIncludeImages");

                        // If no candidate differs, the loop adds nothing, and the row from NewRow
                        // is dropped without being added.
                        foreach (DataRow difference in GetDifferences(row, candidates).Rows)
                        {
                            FillEditedEnvironmentEvent(ref newEvent, row, difference);
                            environmentsEvents.Rows.Add(newEvent);
                            // A new row is needed for each event because a DataRow that is already
                            // in a table cannot be added again; doing so throws an
                            // ArgumentException.
                            newEvent = environmentsEvents.NewRow();
                        }
                    }
                }
                // A discard is shown only for the last version, since older versions were replaced
                // rather than discarded. The end date is extended to the end of that day, as
                // for creation times.
                if (row["UTCDiscardedTime"] != DBNull.Value
                    && ((DateTime)row["UTCDiscardedTime"]) >= this.dtFrom
                    && ((DateTime)row["UTCDiscardedTime"]) <= this.dtTo.Add(new TimeSpan(0, 23, 59, 59, 999))
                    && row["IdSon"] == DBNull.Value
                    )
                {
                    DataRow newEvent = environmentsEvents.NewRow();
                    FillDiscardedEnvironmentEvent(ref newEvent, row);
                    environmentsEvents.Rows.Add(newEvent);

                }
            }
        }

        public override DataTable RefreshDataGrid()
        {
            // The history is loaded only on the first refresh. Later calls refilter the cached
            // rows with the current dtFrom and dtTo.
            if (this.environmentsHistory == null)
            {
                this.UpdateHistory();
            }
            DataTable versionsEvents = NewEnvironmentsEventsTable();
            try
            {
                FillEnvironmentsEvents(ref versionsEvents);
            }
            catch (Exception ex)
            {
                MessageBox.Show(Resources.AuditTrail_EnvironmentRefreshError + "\n\n" + ex.Message,
                    Application.ProductName, MessageBoxButtons.OK);
                // Callers must handle a null table, which is what they get when filling fails.
                return null;
            }
            return versionsEvents;
        }

    }
}
