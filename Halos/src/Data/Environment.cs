/*
 * Holds one version of the application-wide settings: automatic logout, password and calibration
 * rules, barcode reader serial parameters, result export, list separator, language and image
 * inclusion. It also records who created or discarded the version. Clone makes an independent
 * copy. Equals compares only the setting values, so two versions with different ids, authors or
 * timestamps but identical settings count as equal. Defaults come from the field initializers, and
 * the logout setter keeps its value at 1 or above.
 */
using System;

namespace Halos.Data
{
    public class Environment : ICloneable
    {
        private long _id;
        private long _createdBy;
        /// <summary>
        /// Nullable so that a version with no predecessor can be represented; the SQLite writer
        /// stores DBNull in that case.
        /// </summary>
        private Nullable<long> _previousVersion;
        private double _minutesForAutomaticLogout = 60;
        private double _daysCalibrationExpirationTime = 60;
        private double _daysBetweenVerifications = 60;
        private bool _forceVerification;
        private DateTime _utcCreationTime;
        private DateTime _utcDiscardedTime;
        private Nullable<long> _discardedBy;
        private string _reasonForChange;
        private double _daysToLapsePwd = 60;
        private bool _forceChangePassword;
        private bool _forceNewCalibration;
        private string _barcodeReaderPortName;
        /// <summary>
        /// These serial defaults (9600 baud, parity 0, 8 data bits, 1 stop bit, flow control 0)
        /// match the values the SQLite reader substitutes when no port name is stored.
        /// </summary>
        private long _barcodeReaderBaudRate = 9600;
        private long _barcodeReaderParity;
        private long _barcodeReaderDataBits = 8;
        private long _barcodeReaderStopBits = 1;
        private long _barcodeReaderFlowControl;
        private bool _admitOnlyStrongPasswords;
        private string _resultsExportFolder;
        private bool _exportResults;
        private string _remoteInputFolder;
        /// <summary>
        /// When the stored ListSeparator or UseSystemListSeparator column is null, the SQLite
        /// reader keeps these defaults of a comma and true.
        /// </summary>
        private string _listSeparator = ",";
        private bool _useSystemListSeparator = true;
        private long _selectedLanguage;
        private bool _includeImages = true;
        
        public long Id { get => _id; set => _id = value; }
        public long CreatedBy { get => _createdBy; set => _createdBy = value; }
        public Nullable<long> PreviousVersion { get => _previousVersion; set => _previousVersion = value; }
        /// <summary>
        /// The setter clamps anything below 1 up to 1, so 0.5 or -10 becomes 1 while 1.5 is kept.
        /// The field starts at 60 and is written only here, so it is always at least 1.
        /// </summary>
        public double MinutesForAutomaticLogout { get => _minutesForAutomaticLogout; set { if (value >= 1) { _minutesForAutomaticLogout = value; } else { _minutesForAutomaticLogout = 1; } } }
        public double DaysCalibrationExpirationTime { get => _daysCalibrationExpirationTime; set => _daysCalibrationExpirationTime = value; }
        public double DaysBetweenVerifications { get => _daysBetweenVerifications; set => _daysBetweenVerifications = value; }
        public bool ForceVerification { get => _forceVerification; set => _forceVerification = value; }
        public DateTime UtcCreationTime { get => _utcCreationTime; set => _utcCreationTime = value; }
        public DateTime UtcDiscardedTime { get => _utcDiscardedTime; set => _utcDiscardedTime = value; }
        public long? DiscardedBy { get => _discardedBy; set => _discardedBy = value; }
        public string ReasonForChange { get => _reasonForChange; set => _reasonForChange = value; }
        public double DaysToLapsePwd { get => _daysToLapsePwd; set => _daysToLapsePwd = value; }
        public bool ForceChangePassword { get => _forceChangePassword; set => _forceChangePassword = value; }
        public bool ForceNewCalibration { get => _forceNewCalibration; set => _forceNewCalibration = value; }
        public string BarcodeReaderPortName { get => _barcodeReaderPortName; set => _barcodeReaderPortName = value; }
        public long BarcodeReaderBaudRate { get => _barcodeReaderBaudRate; set => _barcodeReaderBaudRate = value; }
        public long BarcodeReaderParity { get => _barcodeReaderParity; set => _barcodeReaderParity = value; }
        public long BarcodeReaderDataBits { get => _barcodeReaderDataBits; set => _barcodeReaderDataBits = value; }
        public long BarcodeReaderStopBits { get => _barcodeReaderStopBits; set => _barcodeReaderStopBits = value; }
        public long BarcodeReaderFlowControl { get => _barcodeReaderFlowControl; set => _barcodeReaderFlowControl = value; }
        public bool AdmitOnlyStrongPasswords { get => _admitOnlyStrongPasswords; set => _admitOnlyStrongPasswords = value; }
        public string ResultsExportFolder { get => _resultsExportFolder; set => _resultsExportFolder = value; }
        public bool ExportResults { get => _exportResults; set => _exportResults = value; }
        public string RemoteInputFolder { get => _remoteInputFolder; set => _remoteInputFolder = value; }
        public string ListSeparator { get => _listSeparator; set => _listSeparator = value; }
        public bool UseSystemListSeparator { get => _useSystemListSeparator; set => _useSystemListSeparator = value; }
        public long SelectedLanguage { get => _selectedLanguage; set => _selectedLanguage = value; }
        public bool IncludeImages { get => _includeImages; set => _includeImages = value; }

        /// <summary>
        /// Copies every property into a new instance. Each property is a value type or a string, so
        /// setting a property on the copy leaves the original unchanged. MinutesForAutomaticLogout
        /// passes through the clamping setter again, which keeps the value because it is already at
        /// least 1.
        /// </summary>
        public object Clone()
        {
            return new Environment()
            {
                Id = this.Id,
                CreatedBy = this.CreatedBy,
                PreviousVersion = this.PreviousVersion,
                MinutesForAutomaticLogout = this.MinutesForAutomaticLogout,
                DaysCalibrationExpirationTime = this.DaysCalibrationExpirationTime,
                DaysBetweenVerifications = this.DaysBetweenVerifications,
                ForceVerification = this.ForceVerification,
                UtcCreationTime = this.UtcCreationTime,
                UtcDiscardedTime = this.UtcDiscardedTime,
                DiscardedBy = this.DiscardedBy,
                ReasonForChange = this.ReasonForChange,
                DaysToLapsePwd = this.DaysToLapsePwd,
                ForceChangePassword = this.ForceChangePassword,
                ForceNewCalibration = this.ForceNewCalibration,
                BarcodeReaderPortName = this.BarcodeReaderPortName,
                BarcodeReaderBaudRate = this.BarcodeReaderBaudRate,
                BarcodeReaderParity = this.BarcodeReaderParity,
                BarcodeReaderDataBits = this.BarcodeReaderDataBits,
                BarcodeReaderStopBits = this.BarcodeReaderStopBits,
                BarcodeReaderFlowControl = this.BarcodeReaderFlowControl,
                AdmitOnlyStrongPasswords = this.AdmitOnlyStrongPasswords,
                ResultsExportFolder = this.ResultsExportFolder,
                ExportResults = this.ExportResults,
                RemoteInputFolder = this.RemoteInputFolder,
                ListSeparator = this.ListSeparator,
                UseSystemListSeparator = this.UseSystemListSeparator,
                SelectedLanguage = this.SelectedLanguage,
                IncludeImages = this.IncludeImages
            };
        }

        /// <summary>
        /// Compares only the configurable settings. Id, CreatedBy, PreviousVersion,
        /// UtcCreationTime, UtcDiscardedTime, DiscardedBy and ReasonForChange are left out, so an
        /// edited copy equals its source exactly when no setting value changed.
        /// </summary>
        public override bool Equals(object obj)
        {
            // Starts true and is ANDed with each comparison. A single differing field makes the
            // result false, and every comparison is still evaluated.
            bool toReturn = true;

            // The argument is cast directly, so it must be an Environment.
            Environment other = (Environment)obj;

            toReturn &= this.MinutesForAutomaticLogout == other.MinutesForAutomaticLogout;
            toReturn &= this.DaysCalibrationExpirationTime == other.DaysCalibrationExpirationTime;
            toReturn &= this.DaysBetweenVerifications == other.DaysBetweenVerifications;

            toReturn &= this.ForceVerification == other.ForceVerification;

            toReturn &= this.DaysToLapsePwd == other.DaysToLapsePwd;
            toReturn &= this.ForceChangePassword == other.ForceChangePassword;
            toReturn &= this.ForceNewCalibration == other.ForceNewCalibration;

            // String fields use ==, which compares contents, so two null port names are equal but
            // null and an empty string are not. An empty string produced by the reader therefore
            // differs from the null held by a fresh instance.
            toReturn &= this.BarcodeReaderPortName == other.BarcodeReaderPortName;
            toReturn &= this.BarcodeReaderBaudRate == other.BarcodeReaderBaudRate;
            toReturn &= this.BarcodeReaderParity == other.BarcodeReaderParity;
            toReturn &= this.BarcodeReaderDataBits == other.BarcodeReaderDataBits;
            toReturn &= this.BarcodeReaderStopBits == other.BarcodeReaderStopBits;
            toReturn &= this.BarcodeReaderFlowControl == other.BarcodeReaderFlowControl;

            toReturn &= this.AdmitOnlyStrongPasswords == other.AdmitOnlyStrongPasswords;

            toReturn &= this.ResultsExportFolder == other.ResultsExportFolder;
            toReturn &= this.ExportResults == other.ExportResults;

            toReturn &= this.RemoteInputFolder == other.RemoteInputFolder;

            toReturn &= this.ListSeparator == other.ListSeparator;
            toReturn &= this.UseSystemListSeparator == other.UseSystemListSeparator;

            toReturn &= this.SelectedLanguage == other.SelectedLanguage;

            toReturn &= this.IncludeImages == other.IncludeImages;

            return toReturn;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

    }
}
