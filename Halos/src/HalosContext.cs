using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Data.SQLite;
using System.Drawing;
using System.Globalization;
using System.Threading;
using System.Windows.Forms;
using Halos.CommonTools.SubjectObserver;
using Halos.Data;
using Halos.ImageInteraction;

namespace Halos
{
    /// <summary>
    /// Shared state of the program: storages, session, image view and interaction. The other
    /// partial files add processing, devices, results views and printing.
    /// </summary>
    public partial class HalosContext : INotifyPropertyChanged, ISubject<IDisposable>
    {
        public enum ProcessState { Other, Run, RecipeSettings, Calibration, ViewResults, AntibioticPotencyTest }
        public enum PresentationMode { calibration, captured, defined, processed, reviewCaptured, reviewProcessed }
        public enum InteractionModeEnum { NoInteraction, AddAccepted, AddRejected, RejectHalo, AddCircularHalo, AddFreeFormHalo }
        public enum eRemoteInputMode { eFolder, eWorksheet }

        public event PropertyChangedEventHandler PropertyChanged;
        public event Action<Cursor> ChangeCursor;
        public event Action BroadCastWaitForLogin;

        private ProcessState _state = ProcessState.Other;
        private int _viewResultsSelectedView;
        private InteractionModeEnum _interactionMode = InteractionModeEnum.NoInteraction;
        private Cursor _currentCursor = Cursors.Default;
        private Bitmap _capturedImage;
        private float _zoom = 1f;
        private int _xPos;
        private int _yPos;
        private Calibration _currentCalibration;
        private DateTime? _lastVerificationUtc;
        private User _currentUser;
        private bool _acceso;
        private Data.Environment _environment;
        private string _language;
        private System.Threading.Timer _sessionTimer;
        private IImageAcquisition _imageAcquisition;
        private ImageFromFile _imageFromFile;
        private bool _fromFile;
        private string _plateId;
        private string _lastImageCapturedPath;
        private readonly IImageInteractionReceiver _manualHalosInteraction = new ManualHalosInteraction();
        private PointF _mousePosition;
        private MouseButtons _pressedButtons = MouseButtons.None;

        public HalosContext(IStorage settings, IStorage results, IStorage images, IStorage views)
        {
            SettingsStorage = settings;
            ResultsStorage = results;
            ImagesStorage = images;
            ViewsStorage = views;
            Configuration = new global::Halos.PrintingForms.SimpleConfiguration(settings);
        }

        internal void NotifyPropertyChanged(string name)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }

        #region Storages

        public IStorage SettingsStorage { get; private set; }
        public IStorage ResultsStorage { get; private set; }
        public IStorage ImagesStorage { get; private set; }
        public IStorage ViewsStorage { get; private set; }
        public global::Halos.PrintingForms.SimpleConfiguration Configuration { get; private set; }
        public SynchronizationContext SyncContext { get; set; }

        #endregion

        #region State and presentation

        public ProcessState State
        {
            get { return _state; }
            set { _state = value; NotifyPropertyChanged(nameof(State)); }
        }

        public int ViewResultsSelectedView
        {
            get { return _viewResultsSelectedView; }
            set
            {
                // The shown table follows the view, whoever changes it.
                bool changed = _viewResultsSelectedView != value;
                _viewResultsSelectedView = value;
                if (changed)
                    RefreshDataToShow();
                NotifyPropertyChanged(nameof(ViewResultsSelectedView));
            }
        }

        public int LastViewResultsSelectedView { get; set; } = -1;

        public PresentationMode CurrentPresentationMode { get; set; } = PresentationMode.captured;

        public InteractionModeEnum InteractionMode
        {
            get { return _interactionMode; }
            set { _interactionMode = value; NotifyPropertyChanged(nameof(InteractionMode)); }
        }

        /// <summary>
        /// Setting it asks the main window, through ChangeCursor, to show that cursor.
        /// </summary>
        public Cursor CurrentCursor
        {
            get { return _currentCursor; }
            set { _currentCursor = value; ChangeCursor?.Invoke(value); }
        }

        #endregion

        #region Image view

        public Bitmap CapturedImage
        {
            get { return _capturedImage; }
            set { _capturedImage = value; NotifyPropertyChanged(nameof(CapturedImage)); }
        }

        /// <summary>
        /// Screen pixels per image pixel.
        /// </summary>
        public float Zoom
        {
            get { return _zoom; }
            set { _zoom = value; NotifyPropertyChanged(nameof(Zoom)); }
        }

        /// <summary>
        /// Screen position of the image's top-left corner.
        /// </summary>
        public int XPos
        {
            get { return _xPos; }
            set { _xPos = value; NotifyPropertyChanged(nameof(XPos)); }
        }

        public int YPos
        {
            get { return _yPos; }
            set { _yPos = value; NotifyPropertyChanged(nameof(YPos)); }
        }

        public int ViewPortWidth { get; set; }
        public int ViewPortHeight { get; set; }

        /// <summary>
        /// The image the viewer paints in the current presentation mode.
        /// </summary>
        private Image PresentedImage
        {
            get
            {
                switch (CurrentPresentationMode)
                {
                    case PresentationMode.defined:
                        return ScaledImage;
                    case PresentationMode.processed:
                        return SmoothedImage ?? ScaledImage;
                    case PresentationMode.reviewProcessed:
                        return ProcessedImage;
                    default:
                        return CapturedImage;
                }
            }
        }

        /// <summary>
        /// Shows the whole image, as large as the viewport allows, centred.
        /// </summary>
        public void FillWithPicture()
        {
            Image image = PresentedImage;
            if (image == null || ViewPortWidth <= 0 || ViewPortHeight <= 0)
                return;
            Fit(Math.Min((float)ViewPortWidth / image.Width, (float)ViewPortHeight / image.Height), image);
        }

        public void FitWidth()
        {
            Image image = PresentedImage;
            if (image == null || ViewPortWidth <= 0)
                return;
            Fit((float)ViewPortWidth / image.Width, image);
        }

        public void FitHeight()
        {
            Image image = PresentedImage;
            if (image == null || ViewPortHeight <= 0)
                return;
            Fit((float)ViewPortHeight / image.Height, image);
        }

        private void Fit(float zoom, Image image)
        {
            Zoom = zoom;
            XPos = (int)Math.Round((ViewPortWidth - image.Width * zoom) / 2f);
            YPos = (int)Math.Round((ViewPortHeight - image.Height * zoom) / 2f);
        }

        #endregion

        #region Image interaction

        /// <summary>
        /// Extra receiver of the mouse events on the image (the recipe screen's colour selection);
        /// the manual halo editing receivers always get them too.
        /// </summary>
        public IImageInteractionReceiver ImageInteractionReceiver { get; set; }

        public void ImageMouseDown(MouseButtons button)
        {
            _pressedButtons |= button;
            reInitSessionTimer();
            RaiseImageInteraction(ImageInteraction.ImageInteraction.MouseEventType.MouseDown, button);
        }

        public void ImageMouseUp(MouseButtons button)
        {
            _pressedButtons &= ~button;
            RaiseImageInteraction(ImageInteraction.ImageInteraction.MouseEventType.MouseUp, button);
        }

        /// <summary>
        /// The position is in image pixels.
        /// </summary>
        public void ImageMouseMove(float xInImage, float yInImage)
        {
            _mousePosition = new PointF(xInImage, yInImage);
            RaiseImageInteraction(ImageInteraction.ImageInteraction.MouseEventType.MouseMove, _pressedButtons);
        }

        public void ImageMouseEnter()
        {
            RaiseImageInteraction(ImageInteraction.ImageInteraction.MouseEventType.MouseEnter, _pressedButtons);
        }

        public void ImageMouseLeave()
        {
            _pressedButtons = MouseButtons.None;
            RaiseImageInteraction(ImageInteraction.ImageInteraction.MouseEventType.MouseLeave, MouseButtons.None);
        }

        private void RaiseImageInteraction(ImageInteraction.ImageInteraction.MouseEventType type, MouseButtons buttons)
        {
            ImageInteraction.ImageInteraction value = new ImageInteraction.ImageInteraction
            {
                EventType = type,
                MousePosition = _mousePosition,
                LeftButton = (buttons & MouseButtons.Left) != 0,
                RightButton = (buttons & MouseButtons.Right) != 0,
                CentralButton = (buttons & MouseButtons.Middle) != 0
            };
            ImageInteractionReceiver?.EventRaised(value, this);
            // The halo receivers place the pointer relative to the scaled image, so they need one.
            if (ScaledImage != null)
                _manualHalosInteraction.EventRaised(value, this);
        }

        #endregion

        #region Drawing colours

        // Colours of the active recipe, or a new recipe's defaults when none is active.
        private Recipe DrawingRecipe { get { return ActiveRecipe ?? new Recipe(); } }

        public Pen PenForAutomaticHalo { get { return new Pen(ColorForAutomaticHalo, 3f); } }
        public Pen PenForImageDiameter { get { return new Pen(Color.FromArgb(DrawingRecipe.ColorForImageDiameter), 3f); } }
        public Pen PenForPaintPlateDiameter { get { return new Pen(Color.FromArgb(DrawingRecipe.ColorForPlateDiameter), 3f); } }
        public Pen PenForPaintExpectedCentersArea { get { return new Pen(Color.FromArgb(DrawingRecipe.ColorForExpectedCenterArea), 3f); } }
        public Color ColorForAutomaticHalo { get { return Color.FromArgb(DrawingRecipe.ColorForAutomaticHalo); } }
        public Color ColorForManualHalo { get { return Color.FromArgb(DrawingRecipe.ColorForManualHalo); } }
        public Color ColorForHaloNumber { get { return Color.FromArgb(DrawingRecipe.ColorForHaloNumber); } }

        #endregion

        #region Calibration and verification

        public Calibration CurrentCalibration
        {
            get { return _currentCalibration; }
            set { _currentCalibration = value; NotifyPropertyChanged(nameof(ExistsCalibration)); }
        }

        public Calibration ProposedCalibration { get; set; }

        /// <summary>
        /// True when the current calibration was made or stored (a new one has no creation time).
        /// </summary>
        public bool ExistsCalibration
        {
            get { return _currentCalibration != null && _currentCalibration.UtcCreatedTime.Ticks != 0; }
        }

        /// <summary>
        /// Loads the newest calibration stored for the camera in use.
        /// </summary>
        public void GetLastCalibration()
        {
            CurrentCalibration = new CalibrationWritter_SQLite().ReadCalibrationObjectFromStorage(CameraSerialNumber, SettingsStorage);
        }

        /// <summary>
        /// Reads when the camera in use was last verified (the result a LastVerification row points
        /// to) and updates VerificationIsNeeded.
        /// </summary>
        public void GetLastVerification()
        {
            _lastVerificationUtc = null;
            DataTable table = ReadTable(ResultsStorage, "LastVerification",
                "SELECT P.UTCCreationTime FROM LastVerification L JOIN ProcessResults P ON P.Id = L.ResultId WHERE L.CameraSN = @sn ORDER BY P.UTCCreationTime DESC LIMIT 1;",
                new SQLiteParameter("@sn", CameraSerialNumber ?? string.Empty));
            if (table.Rows.Count > 0 && table.Rows[0][0] != DBNull.Value)
                _lastVerificationUtc = Convert.ToDateTime(table.Rows[0][0], CultureInfo.InvariantCulture);
            VerificationIsNeeded = VerificationIsDue();
        }

        /// <summary>
        /// Reads the last verification again and tells whether a new one is due: images from a
        /// file never need one; with a camera it is due DaysBetweenVerifications days after the
        /// last one, or at once when there is none.
        /// </summary>
        public bool UpdateVerificationIsNeeded()
        {
            if (ImageAcquisition == null || ImageAcquisition.GetName() == "From File")
            {
                VerificationIsNeeded = false;
                return false;
            }
            GetLastVerification();
            return VerificationIsNeeded;
        }

        private bool VerificationIsDue()
        {
            if (ImageAcquisition == null || ImageAcquisition.GetName() == "From File")
                return false;
            return !_lastVerificationUtc.HasValue
                || _lastVerificationUtc.Value.AddDays(Environment?.DaysBetweenVerifications ?? 0) < DateTime.UtcNow;
        }

        public bool VerificationIsNeeded { get; set; }
        public bool CalIsNeeded { get; set; }

        #endregion

        #region Users and sessions

        /// <summary>
        /// The logged user; clearing it ends the access.
        /// </summary>
        public User CurrentUser
        {
            get { return _currentUser; }
            set
            {
                _currentUser = value;
                if (value == null)
                    Acceso = false;
            }
        }

        public long UserID { get { return CurrentUser.Id; } }
        public string UserName { get { return CurrentUser?.Name; } }

        /// <summary>
        /// Current versions of the users (discarded versions left out).
        /// </summary>
        public IEnumerable<User> ExistingUsers
        {
            get
            {
                DataTable table = SettingsStorage.ReadTable("Users", "SELECT Id, Guid, Name, Password FROM Users WHERE UTCDiscardedTime IS NULL ORDER BY Name;");
                List<User> users = new List<User>();
                foreach (DataRow row in table.Rows)
                {
                    users.Add(new User { Id = Convert.ToInt64(row["Id"]), Guid = row["Guid"].ToString(), Name = row["Name"].ToString(), Password = row["Password"].ToString() });
                }
                return users;
            }
        }

        /// <summary>
        /// True once a user has logged in; granting it starts the automatic logout timer.
        /// </summary>
        public bool Acceso
        {
            get { return _acceso; }
            set
            {
                _acceso = value;
                reInitSessionTimer();
            }
        }

        public bool isActiveSession { get { return Acceso && CurrentUser != null; } }

        public Permission Permission { get; set; }

        /// <summary>
        /// The active environment settings; their language becomes the program's language.
        /// </summary>
        public Data.Environment Environment
        {
            get { return _environment; }
            set
            {
                _environment = value;
                if (value != null)
                {
                    DataTable table = ReadTable(SettingsStorage, "Language", "SELECT Code FROM Language WHERE Id = @id;", new SQLiteParameter("@id", value.SelectedLanguage));
                    Language = table.Rows.Count > 0 ? table.Rows[0][0].ToString() : string.Empty;
                }
                reInitSessionTimer();
            }
        }

        /// <summary>
        /// Culture name of the texts ("" for the invariant texts).
        /// </summary>
        public string Language
        {
            get { return _language; }
            set
            {
                if (_language == value)
                    return;
                _language = value;
                Thread.CurrentThread.CurrentUICulture = string.IsNullOrEmpty(value) ? CultureInfo.InvariantCulture : new CultureInfo(value);
                Properties.Resources.Culture = Thread.CurrentThread.CurrentUICulture;
                NotifyPropertyChanged(nameof(Language));
            }
        }

        /// <summary>
        /// Ends every open Session row and the access.
        /// </summary>
        public void CloseSesion()
        {
            DateTime now = DateTime.Now;
            Execute(ResultsStorage, "UPDATE Session SET EndTime = @end, UTCEndTime = @utcEnd WHERE EndTime IS NULL;",
                new SQLiteParameter("@end", now.ToString("yyyy-MM-dd HH:mm:ss")),
                new SQLiteParameter("@utcEnd", now.ToUniversalTime().ToString("yyyy-MM-dd HH:mm:ss")));
            Acceso = false;
        }

        /// <summary>
        /// Closes the session and asks for a new login. An automatic logout does nothing when no
        /// one is logged in any more.
        /// </summary>
        public void logout(bool automatic)
        {
            if (automatic && !isActiveSession)
                return;
            CloseSesion();
            CurrentUser = null;
            BroadCastWaitForLogin?.Invoke();
        }

        /// <summary>
        /// Restarts the idle time: MinutesForAutomaticLogout after the last call, with a user
        /// logged in, the session ends by itself.
        /// </summary>
        public void reInitSessionTimer()
        {
            if (_sessionTimer == null)
                _sessionTimer = new System.Threading.Timer(state => SessionTimeout());
            if (_acceso && _environment != null)
                _sessionTimer.Change(TimeSpan.FromMinutes(_environment.MinutesForAutomaticLogout), Timeout.InfiniteTimeSpan);
            else
                _sessionTimer.Change(Timeout.Infinite, Timeout.Infinite);
        }

        /// <summary>
        /// Runs on a timer thread; the logout itself runs on the window's thread.
        /// </summary>
        internal void SessionTimeout()
        {
            if (SyncContext != null)
                SyncContext.Post(state => logout(true), null);
            else
                logout(true);
        }

        #endregion

        #region Image source

        public IImageAcquisition ImageAcquisition
        {
            get { return _imageAcquisition; }
            set { _imageAcquisition = value; NotifyPropertyChanged(nameof(ImageAcquisition)); }
        }

        public ImageFromFile ImageFromFile
        {
            get { return _imageFromFile ?? (_imageFromFile = new ImageFromFile(this)); }
        }

        /// <summary>
        /// Whether images come from files instead of the camera; raised only on a change.
        /// </summary>
        public bool From_file
        {
            get { return _fromFile; }
            set
            {
                if (_fromFile == value)
                    return;
                _fromFile = value;
                NotifyPropertyChanged(nameof(From_file));
            }
        }

        public string PlateId
        {
            get { return _plateId; }
            set { _plateId = value; NotifyPropertyChanged(nameof(PlateId)); }
        }

        /// <summary>
        /// Name (without extension) of the last image file opened.
        /// </summary>
        public string LastImageCapturedPath
        {
            get { return _lastImageCapturedPath; }
            set { _lastImageCapturedPath = value; NotifyPropertyChanged(nameof(LastImageCapturedPath)); }
        }

        /// <summary>
        /// Images from file are chosen in a file dialog.
        /// </summary>
        public bool SearchForFile { get; set; } = true;

        #endregion

        /// <summary>
        /// Asks the user why a setting is being changed.
        /// </summary>
        public string GetReasonForChange()
        {
            using (ReasonForChangeForm form = new ReasonForChangeForm())
            {
                form.ShowDialog();
                return form.Reason;
            }
        }

        /// <summary>
        /// A text box for the reason of a change and an OK button.
        /// </summary>
        private class ReasonForChangeForm : Form
        {
            private readonly TextBox txtReason = new TextBox();

            public string Reason { get { return txtReason.Text.Trim(); } }

            public ReasonForChangeForm()
            {
                Label lblReason = new Label { Text = Properties.Resources.ReasonForChange, Location = new Point(12, 12), AutoSize = true };
                txtReason.Multiline = true;
                txtReason.Location = new Point(12, 34);
                txtReason.Size = new Size(360, 80);
                Button btnOk = new Button { Text = Properties.Resources.OK, Location = new Point(297, 124), DialogResult = DialogResult.OK };
                Controls.Add(lblReason);
                Controls.Add(txtReason);
                Controls.Add(btnOk);
                AcceptButton = btnOk;
                ClientSize = new Size(384, 160);
                FormBorderStyle = FormBorderStyle.FixedDialog;
                MaximizeBox = false;
                MinimizeBox = false;
                StartPosition = FormStartPosition.CenterParent;
                Text = Properties.Resources.ReasonForChange;
            }
        }
    }
}
