using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Collections.Generic;
using Halos.CommonTools;
using Halos.Data;
using Halos.Properties;

namespace Halos.UserControls.ModelViews
{
    /// <summary>
    /// Process screen: plate id and comment, capture and processing with the current recipe,
    /// accepting (storing) or discarding the results, the quick threshold change of the current
    /// recipe and the remote input (worksheet or input folder) that picks recipe and image from
    /// the plate id. Scanned plate ids arrive through IBarcodeReceiver.
    /// </summary>
    public class HalosProcess_MV : ModelView, IBarcodeReceiver
    {
        private static readonly string[] ImageExtensions = { ".bmp", ".jpg", ".gif", ".png" };

        private string _plateComments = string.Empty;
        private bool _playEnabled = true;
        private string _remoteImagePath;

        public HalosProcess_MV()
        {
        }

        /// <summary>
        /// Set once after construction: the view listens to the context and receives barcodes
        /// until ClosingAction.
        /// </summary>
        public override HalosContext Context
        {
            get { return base.Context; }
            set
            {
                base.Context = value;
                _playEnabled = !value.RemoteInputEnabled;
                value.PropertyChanged += Context_PropertyChanged;
                value.SubscribeBarcodeReceived(this);
            }
        }

        #region Bound values

        /// <summary>
        /// Only a new plate id is passed on: the plate id boxes write back the shown id when the
        /// screen binds them again, before its recipe combo has its data.
        /// </summary>
        public string PlateId
        {
            get { return Context.PlateId ?? string.Empty; }
            set
            {
                if (value != PlateId)
                    Context.PlateId = value;
            }
        }

        public bool PlateIdIsNotNull
        {
            get { return !string.IsNullOrWhiteSpace(PlateId); }
        }

        public Color LabelPlateIdColor
        {
            get { return PlateIdIsNotNull ? Color.Black : Color.Red; }
        }

        public string PlateComments
        {
            get { return _plateComments; }
            set
            {
                _plateComments = value ?? string.Empty;
                NotifyPropertyChanged(nameof(PlateComments));
            }
        }

        public List<Recipe> ExistingRecipes_UserMode
        {
            get { return Context.ExistingRecipes; }
        }

        /// <summary>
        /// The current recipe's threshold in percent; changing it changes the recipe in memory
        /// until ButtonSaveRecipe stores it or ButtonReloadRecipe drops it.
        /// </summary>
        public int Threshold
        {
            get { return Context.CurrentRecipe == null ? 0 : (int)Math.Round(Context.CurrentRecipe.SegmentationSettings.Threshold); }
            set
            {
                if (Context.CurrentRecipe == null || Threshold == value)
                    return;
                Context.CurrentRecipe.SegmentationSettings.Threshold = value;
                NotifyPropertyChanged(nameof(Threshold));
            }
        }

        public bool AcceptDiscardEnabled
        {
            get { return Context.Results != null; }
        }

        public bool PlayEnabled
        {
            get { return _playEnabled; }
            set
            {
                _playEnabled = value;
                NotifyPropertyChanged(nameof(PlayEnabled));
            }
        }

        public bool BtnPlayEnabled
        {
            get { return PlayEnabled; }
            set { PlayEnabled = value; }
        }

        public bool RemoteInputEnabled
        {
            get { return Context.RemoteInputEnabled; }
            set
            {
                Context.RemoteInputEnabled = value;
                NotifyPropertyChanged(nameof(RemoteInputEnabled));
            }
        }

        public HalosContext.eRemoteInputMode RemoteInputMode
        {
            get { return Context.RemoteInputMode; }
            set
            {
                Context.RemoteInputMode = value;
                NotifyPropertyChanged(nameof(RemoteInputMode));
            }
        }

        public HalosContext.InteractionModeEnum InteractionMode
        {
            get { return Context.InteractionMode; }
            set { Context.InteractionMode = value; }
        }

        #endregion

        private void Context_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                case nameof(HalosContext.PlateId):
                    NotifyPropertyChanged(nameof(PlateId));
                    NotifyPropertyChanged(nameof(PlateIdIsNotNull));
                    NotifyPropertyChanged(nameof(LabelPlateIdColor));
                    break;
                case nameof(HalosContext.Results):
                    NotifyPropertyChanged(nameof(AcceptDiscardEnabled));
                    break;
                case nameof(HalosContext.CurrentRecipe):
                    NotifyPropertyChanged(nameof(Threshold));
                    break;
            }
        }

        public void BarcodeInput(string text)
        {
            PlateId = text;
        }

        /// <summary>
        /// With remote input on, Play is enabled only when the plate id is found in the remote
        /// source: a worksheet row (which also selects its recipe and threshold) or an image
        /// named after it in the environment's input folder.
        /// </summary>
        public void TryToSelectCurrentPlateId()
        {
            _remoteImagePath = null;
            bool found = false;
            if (PlateIdIsNotNull)
            {
                if (RemoteInputMode == HalosContext.eRemoteInputMode.eWorksheet)
                    found = SelectFromWorksheet();
                else
                    found = SelectFromInputFolder();
            }
            BtnPlayEnabled = found;
        }

        private bool SelectFromWorksheet()
        {
            DataSet data = Context.WorksheetContext.WorksheetData;
            if (data == null || !data.Tables.Contains("worksheet"))
                return false;
            DataRow row = data.Tables["worksheet"].Rows.Cast<DataRow>().FirstOrDefault(r => r["Plate_Id"].ToString().Trim() == PlateId.Trim());
            if (row == null)
                return false;
            Recipe recipe = Context.ExistingRecipes.Find(r => r.Name == row["Recipe_Name"].ToString().Trim());
            if (recipe == null)
                return false;
            Context.CurrentRecipe = recipe;
            if (row["Threshold"] != DBNull.Value && !string.IsNullOrWhiteSpace(row["Threshold"].ToString()))
                Threshold = (int)Math.Round(Convert.ToDouble(row["Threshold"]));
            return true;
        }

        private bool SelectFromInputFolder()
        {
            string folder = Context.Environment?.RemoteInputFolder;
            if (string.IsNullOrWhiteSpace(folder) || !Directory.Exists(folder))
                return false;
            _remoteImagePath = Directory.GetFiles(folder).FirstOrDefault(f =>
                string.Equals(Path.GetFileNameWithoutExtension(f), PlateId.Trim(), StringComparison.OrdinalIgnoreCase) &&
                ImageExtensions.Contains(Path.GetExtension(f).ToLowerInvariant()));
            return _remoteImagePath != null;
        }

        #region Actions

        /// <summary>
        /// Takes an image (the plate's file in input-folder mode, otherwise from the image source)
        /// and processes it with the current recipe.
        /// </summary>
        public void ButtonPlay()
        {
            Context.reInitSessionTimer();
            if (_remoteImagePath != null && RemoteInputEnabled && RemoteInputMode == HalosContext.eRemoteInputMode.eFolder)
            {
                Context.ClearResults();
                using (Image file = Image.FromFile(_remoteImagePath))
                {
                    Context.CapturedImage = new Bitmap(file);
                }
                Context.LastImageCapturedPath = Path.GetFileNameWithoutExtension(_remoteImagePath);
            }
            else
            {
                Context.Capture();
            }
            if (Context.CapturedImage == null)
                return;
            Context.RunProcess(Context.CapturedImage, Context.CurrentRecipe);
        }

        /// <summary>
        /// Stores the results with their images, exports them when the environment asks, and
        /// prepares the next plate: the plate id advances when the recipe auto-increments it and
        /// is cleared otherwise.
        /// </summary>
        public void ButtonAccept()
        {
            ProcessResults results = Context.Results;
            if (results == null)
                return;
            results.PlateId = PlateId;
            results.Comments = PlateComments;
            long id = Context.ResultsWritter.WriteProcessResultsToStorage(results, Context.CurrentRecipe, Context.ResultsStorage, Context);
            if (id < 0)
                throw new ApplicationException(Resources.ResultsCouldNotBeSaved);
            new ImageProcessWritter_SQLite().WriteImagesToStorage(results, Context.ImagesStorage, Context);
            if (Context.Environment != null && Context.Environment.ExportResults)
                new ResultExporter(Context.Environment.ResultsExportFolder, Context.Environment.IncludeImages, Context).ExportResult((int)id);

            PlateId = Context.CurrentRecipe.AutoInc ? NextPlateId(PlateId) : string.Empty;
            PlateComments = string.Empty;
            ClearCapture();
            Context.RefreshDataToShow();
        }

        public void ButtonDiscardResults()
        {
            ClearCapture();
        }

        /// <summary>
        /// Puts back the halos of the shown results as their processing (Play or a reprocess)
        /// found them, dropping manual changes.
        /// </summary>
        public void RestoreHalos()
        {
            if (Context.ProcessedResults == null || Context.Results == null)
                return;
            bool reprocessed = Context.Results.Reprocessed;
            Context.Results = (ProcessResults)Context.ProcessedResults.Clone();
            Context.Results.Reprocessed = reprocessed;
            Context.ResultsToPaint = (ProcessResults)Context.Results.Clone();
        }

        /// <summary>
        /// Drops unsaved changes to the current recipe (the quick threshold change).
        /// </summary>
        public void ButtonReloadRecipe()
        {
            Context.ReadRecipes();
            NotifyPropertyChanged(nameof(Threshold));
        }

        /// <summary>
        /// Stores the current recipe, with its changed threshold, as its new signed version.
        /// </summary>
        public void ButtonSaveRecipe()
        {
            Context.SaveRecipe(Context.CurrentRecipe);
            Context.ReadRecipes();
            NotifyPropertyChanged(nameof(Threshold));
        }

        public void ClosingAction()
        {
            Context.InteractionMode = HalosContext.InteractionModeEnum.NoInteraction;
            Context.PropertyChanged -= Context_PropertyChanged;
            Context.UnsubscribeBarcodeReceiver(this);
        }

        #endregion

        private void ClearCapture()
        {
            Context.InteractionMode = HalosContext.InteractionModeEnum.NoInteraction;
            Context.ClearResults();
            Context.CapturedImage = null;
            Context.CurrentPresentationMode = HalosContext.PresentationMode.captured;
        }

        /// <summary>
        /// The number that ends the plate id plus one, keeping its width: "P-009" gives "P-010",
        /// "99" gives "100". An id without a final number gets "1" appended.
        /// </summary>
        internal static string NextPlateId(string plateId)
        {
            char[] id = (plateId ?? string.Empty).ToCharArray();
            int start = id.Length;
            while (start > 0 && id[start - 1] >= '0' && id[start - 1] <= '9')
                start--;
            if (start == id.Length)
                return new string(id) + "1";
            int i = id.Length - 1;
            while (i >= start && id[i] == '9')
                id[i--] = '0';
            if (i >= start)
            {
                id[i]++;
                return new string(id);
            }
            return new string(id, 0, start) + "1" + new string(id, start, id.Length - start);
        }
    }
}
