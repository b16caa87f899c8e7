using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.IO;
using Halos.Data;
using HalosProcessTools.HalosMap;

namespace Halos
{
    /// <summary>
    /// Processing part of the context: capture, the halo map run on the captured image with a
    /// recipe, the images each stage leaves for the viewer, and the results with their overlays.
    /// </summary>
    public partial class HalosContext
    {
        // Width of the scaled image, the default of ProcessResults.ScaledImageWidth.
        private const int ScaledImageWidth = 768;

        private Bitmap _scaledImage;
        private Bitmap _smoothedImage;
        private Bitmap _houghMapImage;
        private bool _showHoughMapImage;
        private List<List<PointF>> _candidateContours = new List<List<PointF>>();
        private Bitmap _colorOverlay;
        private Bitmap _overlayImage;
        private Bitmap _processedImage;
        private Bitmap _processOverlay;
        private ProcessResults _results;
        private ProcessResults _resultsToPaint;
        private ProcessResultsWriter_SQLite _resultsWritter = new ProcessResultsWriter_SQLite();

        /// <summary>
        /// The capture resized to ProcessResults.ScaledImageWidth, its DPI giving pixels per
        /// millimetre at the plate. Result paths are in its pixels, relative to its centre.
        /// </summary>
        public Bitmap ScaledImage { get => _scaledImage; set => _scaledImage = value; }

        /// <summary>
        /// The scaled image after the recipe's smoothing; same size and DPI as ScaledImage.
        /// </summary>
        public Bitmap SmoothedImage { get => _smoothedImage; set => _smoothedImage = value; }

        /// <summary>
        /// The Hough votes for halo centres as a translucent picture the size of SmoothedImage.
        /// </summary>
        public Bitmap HoughMapImage { get => _houghMapImage; set => _houghMapImage = value; }

        public bool ShowHoughMapImage
        {
            get => _showHoughMapImage;
            set
            {
                _showHoughMapImage = value;
                NotifyPropertyChanged(nameof(ShowHoughMapImage));
            }
        }

        /// <summary>
        /// Edge points kept for each centre candidate, relative to the scaled image centre.
        /// </summary>
        public List<List<PointF>> CandidateContours { get => _candidateContours; set => _candidateContours = value; }

        public Bitmap ColorOverlay
        {
            get => _colorOverlay;
            set
            {
                _colorOverlay = value;
                NotifyPropertyChanged(nameof(ColorOverlay));
            }
        }

        /// <summary>
        /// The results overlay as last painted over the processed view.
        /// </summary>
        public Bitmap OverlayImage { get => _overlayImage; set => _overlayImage = value; }

        /// <summary>
        /// The processed picture: the scaled image with the results drawn over it.
        /// </summary>
        public Bitmap ProcessedImage { get => _processedImage; set => _processedImage = value; }

        /// <summary>
        /// The results overlay made by the last processing run, transparent outside the halos.
        /// </summary>
        public Bitmap ProcessOverlay
        {
            get => _processOverlay;
            set
            {
                _processOverlay = value;
                NotifyPropertyChanged(nameof(ProcessOverlay));
            }
        }

        public ProcessResults Results
        {
            get => _results;
            set
            {
                _results = value;
                NotifyPropertyChanged(nameof(Results));
            }
        }

        public ProcessResults ResultsToPaint
        {
            get => _resultsToPaint;
            set
            {
                _resultsToPaint = value;
                NotifyPropertyChanged(nameof(ResultsToPaint));
            }
        }

        /// <summary>
        /// A copy of the last results as RunProcess found them, before any manual change.
        /// </summary>
        public ProcessResults ProcessedResults { get; private set; }

        public ProcessResultsWriter_SQLite ResultsWritter { get => _resultsWritter; }

        public void InvalidateResultsToPaint()
        {
            NotifyPropertyChanged(nameof(ResultsToPaint));
        }

        /// <summary>
        /// Drops the results and every image the processing made from the capture.
        /// </summary>
        public void ClearResults()
        {
            ScaledImage = null;
            SmoothedImage = null;
            HoughMapImage = null;
            CandidateContours = new List<List<PointF>>();
            OverlayImage = null;
            ProcessedImage = null;
            ProcessOverlay = null;
            ResultsToPaint = null;
            Results = null;
        }

        /// <summary>
        /// Takes a new image with the active recipe's lighting and exposure and the current
        /// calibration. LightingMode bit 0 is the top (reflected) light, bit 1 the back
        /// (transmitted) light. The image is scaled at once so the defined view can show it.
        /// </summary>
        public void Capture()
        {
            Recipe recipe = ActiveRecipe;
            Calibration calibration = CurrentCalibration ?? new Calibration();
            bool topLight = (recipe.CaptureSettings.LightingMode & 1) != 0;
            bool backLight = (recipe.CaptureSettings.LightingMode & 2) != 0;
            Image image = recipe.AutoExposure
                ? ImageAcquisition.GetNewImage(topLight, backLight, calibration)
                : ImageAcquisition.GetNewImage(topLight, backLight, calibration, recipe.CaptureSettings.ExposureValue ?? 0);
            ClearResults();
            CapturedImage = (Bitmap)image;
            if (CapturedImage != null)
                ScaledImage = HalosMapProcess.Scale(CapturedImage, ScaledImageWidth, GetMmImageHeight(calibration));
        }

        public void SendToHome()
        {
            ImageAcquisition?.GoToHome();
        }

        public void RunProcess()
        {
            RunProcess(CapturedImage, CurrentRecipe);
        }

        public void RunProcess(Bitmap image)
        {
            RunProcess(image, CurrentRecipe);
        }

        /// <summary>
        /// Runs the halo map on the image with the recipe and the current calibration, keeps each
        /// stage's image for the viewer and makes new results with one slot per disc.
        /// </summary>
        public void RunProcess(Bitmap image, Recipe recipe)
        {
            Calibration calibration = CurrentCalibration ?? new Calibration();
            HalosMapSettings settings = new HalosMapSettings()
            {
                ScaledWidth = ScaledImageWidth,
                MmImageHeight = GetMmImageHeight(calibration),
                MmPlateOffsetX = calibration.MmOffsetX + (float)recipe.CaptureSettings.PlateOffsetX,
                MmPlateOffsetY = calibration.MmOffsetY + (float)recipe.CaptureSettings.PlateOffsetY,
                ImageDiameter = (float)recipe.CaptureSettings.ImageDiameter,
                Smoothing = (int)recipe.CaptureSettings.Smoothing,
                ContourMode = recipe.SegmentationSettings.ContourMode,
                FilterString = recipe.SegmentationSettings.FilterString,
                Threshold = recipe.SegmentationSettings.Threshold,
                ThresholdRange = recipe.SegmentationSettings.ThresholdRange,
                Oversize = recipe.HougTransformSettings.Oversize,
                TangentBase = recipe.HougTransformSettings.TangentBase,
                LayoutDiameter = recipe.CenterCandidatesSettings.LayoutDiameter,
                LayoutTolerance = recipe.CenterCandidatesSettings.LayoutTolerance,
                MaxPeakRatio = recipe.CenterCandidatesSettings.MaxPeakRatio,
                MinPeakDistance = recipe.CenterCandidatesSettings.MinPeakDistance,
                TangentTol = recipe.CandidateContoursSettings.TangentTol,
                MaxInterpolated = recipe.InterpolatedContoursSettings.MaxInterpolated,
                Roudness = recipe.InterpolatedContoursSettings.Roudness,
                HalosCount = (int)recipe.ValidContoursSettings.HalosCount,
                FirstHaloOrientation = recipe.ValidContoursSettings.FirstHaloOrientation,
                MinHaloDiam = recipe.ValidContoursSettings.MinHaloDiam,
                MaxHaloDiam = recipe.ValidContoursSettings.MaxHaloDiam
            };
            HalosMapResult map = HalosMapProcess.Run(image, settings);

            if (!ReferenceEquals(image, CapturedImage))
                CapturedImage = image;
            ScaledImage = map.ScaledImage;
            SmoothedImage = map.SmoothedImage;
            HoughMapImage = map.HoughMapImage;
            CandidateContours = map.CandidateContours;

            ProcessResults results = new ProcessResults()
            {
                CapturedImage = image,
                CapturedImageGUID = Guid.NewGuid().ToString(),
                ScaledImage = map.ScaledImage,
                ScaledImageWidth = map.ScaledImage.Width,
                Diameters = map.Diameters,
                PathsAutoGen = new GraphicsPath[map.Diameters.Length],
                PathsManualGen = new GraphicsPath[map.Diameters.Length],
                PlateId = PlateId,
                RecipeName = recipe.Name ?? string.Empty,
                UserName = UserName ?? string.Empty,
                CreatedBy = CurrentUser?.Id ?? 0
            };
            if (CurrentUser?.Guid != null)
                results.CreatedByGUID = CurrentUser.Guid;
            for (int i = 0; i < map.Contours.Length; i++)
            {
                if (map.Contours[i] != null)
                {
                    results.PathsAutoGen[i] = new GraphicsPath();
                    results.PathsAutoGen[i].AddPolygon(map.Contours[i]);
                }
            }

            ResultsToPaint = results;
            Results = results;
            ProcessOverlay = GetResultsOverlay();
            results.ProcessedImage = ProcessOverlay;
            results.ProcessedImageGUID = Guid.NewGuid().ToString();
            ProcessedImage = (Bitmap)ScaledImage.Clone();
            using (Graphics graphics = Graphics.FromImage(ProcessedImage))
            {
                graphics.DrawImage(ProcessOverlay, new Rectangle(0, 0, ProcessedImage.Width, ProcessedImage.Height));
            }
            ProcessedResults = (ProcessResults)results.Clone();
            CurrentPresentationMode = PresentationMode.processed;
        }

        /// <summary>
        /// Marks the smoothed image's pixels near the accepted (halo) colours and near the rejected
        /// (lawn) colours of the active recipe's filter, within its threshold range. Null without
        /// a smoothed image.
        /// </summary>
        public Bitmap GetOverlayForSelectedColor()
        {
            if (SmoothedImage == null || ActiveRecipe == null)
                return null;
            SegmentationSettings segmentation = ActiveRecipe.SegmentationSettings;
            return HalosMapProcess.ColorOverlay(SmoothedImage, segmentation.FilterString, segmentation.ThresholdRange,
                Color.FromArgb(0x80, ColorForAutomaticHalo), Color.FromArgb(0x80, ColorForManualHalo));
        }

        /// <summary>
        /// Writes the captured image to fileName and, when there is one, the processed picture
        /// beside it with "_processed" added to the name.
        /// </summary>
        public void SaveImages(string fileName)
        {
            if (CapturedImage != null)
                CapturedImage.Save(fileName, ImageFormat.Png);
            if (ProcessedImage != null)
            {
                string processedName = Path.Combine(Path.GetDirectoryName(fileName), Path.GetFileNameWithoutExtension(fileName) + "_processed" + Path.GetExtension(fileName));
                ProcessedImage.Save(processedName, ImageFormat.Png);
            }
        }

        /// <summary>
        /// The stored captured image and results overlay of a result, in that order, or null when
        /// either is missing.
        /// </summary>
        public Bitmap[] GetStoredImagesByResultGUID(string resultGUID)
        {
            Bitmap captured = null;
            Bitmap processed = null;
            SQLiteConnection connection = (SQLiteConnection)ImagesStorage.Connect();
            try
            {
                using (SQLiteCommand command = new SQLiteCommand("SELECT ImageType, Image FROM Images WHERE ProcessResultGUID = @guid;", connection))
                {
                    command.Parameters.Add(new SQLiteParameter("@guid", resultGUID));
                    using (SQLiteDataReader reader = command.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            string imageType = reader.GetString(0);
                            if (imageType == ImageProcessWritter_SQLite.CapturedType && captured == null)
                                captured = ImageProcessWritter_SQLite.FromBytes((byte[])reader[1]);
                            else if (imageType == ImageProcessWritter_SQLite.ProcessedType && processed == null)
                                processed = ImageProcessWritter_SQLite.FromBytes((byte[])reader[1]);
                        }
                    }
                }
            }
            finally
            {
                ImagesStorage.Disconnect(connection);
            }
            if (captured == null || processed == null)
                return null;
            return new Bitmap[] { captured, processed };
        }

        /// <summary>
        /// ResultsToPaint drawn with the halo pen and translucent fills, as the processed view
        /// draws it.
        /// </summary>
        internal Bitmap GetResultsOverlay()
        {
            using Brush automaticBrush = new SolidBrush(Color.FromArgb(ColorForAutomaticHalo.ToArgb() & 0x3FFFFFFF));
            using Brush manualBrush = new SolidBrush(Color.FromArgb(ColorForManualHalo.ToArgb() & 0x3FFFFFFF));
            return (Bitmap)ProcessResultsPainter.GetResultsOverlay(this, PenForAutomaticHalo, automaticBrush, manualBrush, ColorForHaloNumber);
        }

        private static float GetMmImageHeight(Calibration calibration)
        {
            return calibration.mmNominalImageHeight * (calibration.MmNominalDistance - calibration.MmOffsetZ) / calibration.MmNominalDistance;
        }
    }
}
