/*
 * Owns the set of audit-trail reports and a shared date range. The constructor builds each report
 * under a fixed key with the settings or results storage it reads from, then pushes the initial
 * range into every report. Changing DtFrom or DtTo pushes the new range again and raises
 * ReportsUpdated with the report dictionary. Report(name) returns that report's freshly filtered
 * table.
 */
using Halos.Data;
using System;
using System.Collections.Generic;
using System.Data;

namespace Halos.AuditTrail
{
    internal class AuditTrail_ModelView
    {
        private IStorage storage;
        private IStorage _resultsStorage;
        /// <summary>
        /// The defaults cover one month back to one day ahead. The reports keep only the date part
        /// of each bound, so the time of day is dropped.
        /// </summary>
        private DateTime _dtFrom = DateTime.Now.AddMonths(-1);
        private DateTime _dtTo = DateTime.Now.AddDays(1);

        private Dictionary<string, IAuditTrail> auditItems = new Dictionary<string, IAuditTrail>();


        public AuditTrail_ModelView(IStorage SettingsStorage, IStorage ResultsStorage)
        {
            this.Storage = SettingsStorage;
            this.ResultsStorage = ResultsStorage;
            // initialize must run before DataLimits_Changed, or there would be no reports to
            // receive the range. ReportsUpdated has no subscribers yet at this point, so only the
            // reports are updated.
            this.initialize();
            this.DataLimits_Changed(EventArgs.Empty);
        }

        public Dictionary<string, IAuditTrail> AuditItems
        {
            get { return auditItems; }
            // Replacing the dictionary does not push the range into the new reports. That happens
            // only on the next change of DtFrom or DtTo.
            set { auditItems = value; }
        }

        public IStorage Storage
        {
            get { return storage; }
            set { storage = value; }
        }

        public IStorage ResultsStorage
        {
            get { return _resultsStorage; }
            set { _resultsStorage = value; }
        }

        public DateTime DtFrom
        {
            get { return _dtFrom; }
            set
            {
                // The range is pushed and the event is raised only when the value actually
                // changes, so setting the same value twice does nothing.
                if (this._dtFrom != value)
                {
                    this._dtFrom = value;
                    this.DataLimits_Changed(EventArgs.Empty);
                }
            }
        }

        public DateTime DtTo
        {
            get { return _dtTo; }
            set
            {
                if (this._dtTo != value)
                {
                    this._dtTo = value;
                    this.DataLimits_Changed(EventArgs.Empty);
                }
            }
        }

        public System.Data.DataTable Report(string name)
        {
            // An unknown name throws KeyNotFoundException. The keys must be spelled exactly as in
            // initialize, including "sesions". The result can be null when the report fails to
            // fill.
            return auditItems[name].RefreshDataGrid();
        }

        public delegate void reportsUpdatedEventHandler(Dictionary<string, IAuditTrail> report, EventArgs e);

        public event reportsUpdatedEventHandler ReportsUpdated;

        /// <summary>
        /// Dictionary.Add throws on a duplicate key, so calling this a second time on the same
        /// instance throws an ArgumentException.
        /// </summary>
        public void initialize()
        {
            IAuditTrail users = new AuditTrail_Users(this.Storage);
            auditItems.Add("users", users);

            IAuditTrail methods = new AuditTrail_Methods(this.Storage);
            auditItems.Add("recipes", methods);

            IAuditTrail environment = new AuditTrail_Environment(this.Storage);
            auditItems.Add("environment", environment);

            IAuditTrail sessions = new AuditTrail_Sessions(this.Storage, this.ResultsStorage);
            auditItems.Add("sesions", sessions);

            IAuditTrail versions = new AuditTrail_Versions(Storage, ResultsStorage);
            auditItems.Add("versions", versions);

            IAuditTrail resultsGroup = new AuditTrail_ResultsGroup(Storage, ResultsStorage);
            auditItems.Add("resultsGroup", resultsGroup);

            // Failed logins are read from the results storage, while calibration runs below use
            // the settings storage.
            IAuditTrail failedLogins = new AuditTrail_FailedLogins(ResultsStorage);
            this.auditItems.Add("failedLogins", failedLogins);

            IAuditTrail CalibrationRun = new AuditTrail_CalibrationRun(Storage);
            this.auditItems.Add("calibrationRun", CalibrationRun);

        }

        /// <summary>
        /// Every report receives the same bounds before the event fires, so listeners that call
        /// Report from ReportsUpdated see the new range.
        /// </summary>
        private void DataLimits_Changed(EventArgs e)
        {
            foreach (IAuditTrail item in this.AuditItems.Values)
            {
                item.dtFrom = this.DtFrom;
                item.dtTo = this.DtTo;
            }

            if (ReportsUpdated != null)
            {
                ReportsUpdated.Invoke(this.auditItems, e);
            }
        }
    }
}
