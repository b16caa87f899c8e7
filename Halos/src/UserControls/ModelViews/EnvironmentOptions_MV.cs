using Halos.CommonTools;
using Halos.Data;
using System;
using System.Data;
using System.IO.Ports;
using System.Windows.Forms;

namespace Halos.UserControls.ModelViews
{
    /// <summary>
    /// Edits ProposedEnvironment, which is kept apart from Context.Environment until CloseAction
    /// stores it. ProposedEnvironment must be set before any property is read or written. Each
    /// setter passes its own property name to NotifyPropertyChanged; a mismatched string leaves
    /// bound controls stale.
    /// </summary>
    public class EnvironmentOptions_MV : ModelView
    {
        public Data.Environment ProposedEnvironment { get; set; }

        public double TimeUntilSuspend
        {
            get { return ProposedEnvironment.MinutesForAutomaticLogout; }
            set
            {
                // Clamped to at least 1 minute: 0, -5 or 0.5 become 1, and 2.5 stays. NaN also
                // becomes 1, since the comparison is false.
                ProposedEnvironment.MinutesForAutomaticLogout = (value > 1) ? value : 1;
                NotifyPropertyChanged("TimeUntilSuspend");
            }
        }

        public double CalibrationInterval
        {
            get { return ProposedEnvironment.DaysCalibrationExpirationTime; }
            set
            {
                ProposedEnvironment.DaysCalibrationExpirationTime = value;
                NotifyPropertyChanged("CalibrationInterval");
            }
        }

        public double DaysBetweenVerifications
        {
            get { return ProposedEnvironment.DaysBetweenVerifications; }
            set
            {
                ProposedEnvironment.DaysBetweenVerifications = value;
                NotifyPropertyChanged("DaysBetweenVerifications");
            }
        }

        public bool ForceVerification
        {
            get { return ProposedEnvironment.ForceVerification; }
            set
            {
                ProposedEnvironment.ForceVerification = value;
                NotifyPropertyChanged("ForceVerification");
            }
        }

        public double PwdExpirationTime
        {
            get { return ProposedEnvironment.DaysToLapsePwd; }
            set
            {
                ProposedEnvironment.DaysToLapsePwd = value;
                NotifyPropertyChanged("PwdExpirationTime");
            }
        }

        public bool ForceChangePassword
        {
            get { return ProposedEnvironment.ForceChangePassword; }
            set
            {
                ProposedEnvironment.ForceChangePassword = value;
                NotifyPropertyChanged("ForceChangePassword");
            }
        }

        public bool ForceChangeCalibration
        {
            get { return ProposedEnvironment.ForceNewCalibration; }
            set
            {
                ProposedEnvironment.ForceNewCalibration = value;
                NotifyPropertyChanged("ForceChangeCalibration");
            }
        }

        public string BarcodeReaderPortName
        {
            get { return ProposedEnvironment.BarcodeReaderPortName; }
            set
            {
                ProposedEnvironment.BarcodeReaderPortName = value;
                NotifyPropertyChanged("BarcodeReaderPortName");
            }
        }

        public int BarcodeReaderBaudRate
        {
            get { return (int)ProposedEnvironment.BarcodeReaderBaudRate; }
            set
            {
                ProposedEnvironment.BarcodeReaderBaudRate = value;
                NotifyPropertyChanged("BarcodeReaderBaudRate");
            }
        }

        public Parity BarcodeReaderParity
        {
            // Stored as int. Casting back never throws, so an out-of-range stored number yields an
            // undefined Parity value.
            get { return (Parity)ProposedEnvironment.BarcodeReaderParity; }
            set
            {
                ProposedEnvironment.BarcodeReaderParity = (int)value;
                NotifyPropertyChanged("BarcodeReaderParity");
            }
        }

        public int BarcodeReaderDataBits
        {
            get { return (int)ProposedEnvironment.BarcodeReaderDataBits; }
            set
            {
                ProposedEnvironment.BarcodeReaderDataBits = value;
                NotifyPropertyChanged("BarcodeReaderDataBits");
            }
        }

        public StopBits BarcodeReaderStopBits
        {
            get { return (StopBits)ProposedEnvironment.BarcodeReaderStopBits; }
            set
            {
                ProposedEnvironment.BarcodeReaderStopBits = (int)value;
                NotifyPropertyChanged("BarcodeReaderStopBits");
            }
        }

        public Handshake BarcodeReaderFlowControl
        {
            get { return (Handshake)ProposedEnvironment.BarcodeReaderFlowControl; }
            set
            {
                ProposedEnvironment.BarcodeReaderFlowControl = (int)value;
                NotifyPropertyChanged("BarcodeReaderFlowControl");
            }
        }

        public bool AdmitOnlyStrongPasswords
        {
            get { return ProposedEnvironment.AdmitOnlyStrongPasswords; }
            set
            {
                ProposedEnvironment.AdmitOnlyStrongPasswords = value;
                NotifyPropertyChanged("AdmitOnlyStrongPasswords");
            }
        }

        /// <summary>
        /// Read-only for binding; changed only through ChooseRemoteExportFolder, which raises the
        /// notification itself.
        /// </summary>
        public string ResultsExportFolder
        {
            get { return ProposedEnvironment.ResultsExportFolder; }
        }

        public bool ExportResults
        {
            get { return ProposedEnvironment.ExportResults; }
            set
            {
                ProposedEnvironment.ExportResults = value;
                NotifyPropertyChanged("ExportResults");
            }
        }

        /// <summary>
        /// Read-only; set through ChooseRemoteInputFolder.
        /// </summary>
        public string RemoteInputFolder
        {
            get { return ProposedEnvironment.RemoteInputFolder; }
        }

        public string ListSeparator
        {
            get { return ProposedEnvironment.ListSeparator; }
            set
            {
                ProposedEnvironment.ListSeparator = value;
                NotifyPropertyChanged("ListSeparator");
            }
        }

        public bool UseSystemListSeparator
        {
            get { return ProposedEnvironment.UseSystemListSeparator; }
            set
            {
                ProposedEnvironment.UseSystemListSeparator = value;
                NotifyPropertyChanged("UseSystemListSeparator");
            }
        }

        public long SelectedLanguage
        {
            get { return ProposedEnvironment.SelectedLanguage; }
            set
            {
                ProposedEnvironment.SelectedLanguage = value;
                NotifyPropertyChanged("SelectedLanguage");
            }
        }

        public bool IncludeImages
        {
            get { return ProposedEnvironment.IncludeImages; }
            set
            {
                ProposedEnvironment.IncludeImages = value;
                NotifyPropertyChanged("IncludeImages");
            }
        }

        #region Action methods

        public void CloseAction()
        {
            // Writes only when the proposal differs from the active settings, as decided by
            // Environment.Equals. Otherwise closing stores nothing and asks for no reason.
            if (!ProposedEnvironment.Equals(Context.Environment))
            {
                // Taken from the still-active settings, so the new record points to the one it
                // replaces. This must run before Context.Environment is reassigned.
                ProposedEnvironment.PreviousVersion = Context.Environment.Id;
                string changeReason = Context.GetReasonForChange();

                // Context.Environment is replaced before writing, so the writer stores the new
                // values and the returned Id lands on that object.
                Context.Environment = (global::Halos.Data.Environment)ProposedEnvironment.Clone();
              
                EnvironmentWriter writer = new EnvironmentWriter_SQLite();
                Context.Environment.Id = writer.WriteToStorage(this.Context.Environment, Context.SettingsStorage, Context, changeReason);

                // Reloaded so Context holds the values as stored, not the in-memory object.
                Context.Environment = writer.ReadObjectFromStorage(Context.SettingsStorage);
            }
        }

        public void ChooseRemoteExportFolder()
        {
            using (FolderBrowserDialog dlgOpenFile = new FolderBrowserDialog())
            {
                dlgOpenFile.Description = global::Halos.Properties.Resources.SelectRemoteExport;
                // Cancel leaves the folder and the notification untouched.
                if (dlgOpenFile.ShowDialog() == DialogResult.OK)
                {
                    ProposedEnvironment.ResultsExportFolder = dlgOpenFile.SelectedPath;
                    NotifyPropertyChanged("ResultsExportFolder");
                }
            }
        }

        public void ChooseRemoteInputFolder()
        {
            using (FolderBrowserDialog dlgOpenFile = new FolderBrowserDialog())
            {
                dlgOpenFile.Description = global::Halos.Properties.Resources.SelectRemoteInputFolder;
                if (dlgOpenFile.ShowDialog() == DialogResult.OK)
                {
                    ProposedEnvironment.RemoteInputFolder = dlgOpenFile.SelectedPath;
                    NotifyPropertyChanged("RemoteInputFolder");
                }
            }
        }

        #endregion Action methods

        #region automation methods

        internal void ExportOldResults()
        {
            // The left join also picks results with no ExportedCountRun row, whose Exported is
            // null, alongside those marked 0.
            string query = "Select Id from ProcessResults left join ExportedCountRun on " +
            "(ProcessResults.id=ExportedCountRun.CountRunId) where (Exported = 0 or Exported is null);";

            DataTable table = Context.ResultsStorage.ReadTable("NotExported", query);
            // Uses the active settings, not ProposedEnvironment, so unsaved folder or image
            // choices are ignored.
            ResultExporter exporter = new ResultExporter(Context.Environment.ResultsExportFolder, Context.Environment.IncludeImages, Context);

            foreach (DataRow row in table.Rows)
            {
                // Id goes through its string form. A non-integer value makes int.Parse throw, and
                // the exception ends the loop, leaving later rows unexported.
                exporter.ExportResult(int.Parse(row["Id"].ToString()));
            }
        }

        #endregion automation methods

        public void ButtonDateTimeFormat()
        {
            using (DateTimeFormatSelector selector = new DateTimeFormatSelector(Context))
            {
                selector.ShowDialog();
            }
        }
    }
}
