using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using Halos.ColorSelection;
using Halos.Data;
using Halos.ImageInteraction;
using HalosProcessTools.HalosMap;

namespace Halos.UserControls.ModelViews
{
    /// <summary>
    /// Recipe settings screen. Every value edits Context.EditedRecipe, a copy of the current
    /// recipe; Save stores it as a new signed version, Discard goes back to the current recipe,
    /// Delete discards the current recipe. The halo (accepted) and lawn (rejected) colours picked
    /// on the image are kept in the edited recipe's filter.
    /// </summary>
    public class RecipeSettings_MV : ModelView
    {
        /// <summary>
        /// Every value the screen shows, raised again when the edited recipe is replaced.
        /// </summary>
        private static readonly string[] RecipeValues = { nameof(RecipeName), nameof(RecipeComment), nameof(ThresholdRange), nameof(Smoothing),
            nameof(MaxInterpolatedCountour), nameof(Roudness), nameof(HalosCount), nameof(MaxHaloDiam), nameof(MinHaloDiam), nameof(LayoutDiameter),
            nameof(LayoutTolerance), nameof(MaxPeakRatio), nameof(MinPeakDistance), nameof(TangentTolerance), nameof(TangentBase), nameof(DiameterOversize),
            nameof(PlateDiameter), nameof(ImageDiameter), nameof(ImageCaptureOffsetX), nameof(ImageCaptureOffsetY), nameof(Threshold), nameof(ExposureTime),
            nameof(AutomaticExposure), nameof(LightingMode), nameof(SelectedContourMode), nameof(FirstHaloOrientation), nameof(AutomaticallyProcessHaloColor),
            nameof(ManuallyProcessHaloColor), nameof(HaloTagColor), nameof(ImageDiameterColor), nameof(PlateDiameterColor), nameof(ExpectedCenterAreaColor),
            nameof(AutoInc), "SelectedResultGroup" };

        private readonly ColorSelectionController _colorSelection = new ColorSelectionController();

        public RecipeSettings_MV(HalosContext context)
        {
            Context = context;
            _colorSelection.PropertyChanged += ColorSelection_PropertyChanged;
            Context.ImageInteractionReceiver = _colorSelection;
        }

        private Recipe Edited
        {
            get { return Context.EditedRecipe; }
        }

        /// <summary>
        /// Returns the id of the active recipe with this name, or -1 when there is none.
        /// </summary>
        public static int CheckRecipeNameIsActive(string name, HalosContext context)
        {
            return (int)new RecipeWriter_SQLite().GetActiveRecipeIdFromName(name, context.SettingsStorage);
        }

        #region Colour selection and interaction

        public ColorSelectionController ColorSelection
        {
            get { return _colorSelection; }
        }

        public IImageInteractionReceiver ImageInteractionReceiver
        {
            set { Context.ImageInteractionReceiver = value; }
        }

        public HalosContext.InteractionModeEnum InteractionMode
        {
            get { return Context.InteractionMode; }
            set
            {
                Context.InteractionMode = value;
                NotifyPropertyChanged(nameof(InteractionMode));
            }
        }

        /// <summary>
        /// The filter (also the one tried while hovering) goes straight into the edited recipe, so
        /// the colour overlay and a new Play use it.
        /// </summary>
        private void ColorSelection_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(ColorSelectionController.Filter) && Edited != null)
                Edited.SegmentationSettings.FilterString = _colorSelection.Filter;
        }

        #endregion

        #region Recipe values

        public string RecipeName
        {
            get { return Edited.Name; }
            set { Edited.Name = value; NotifyPropertyChanged(nameof(RecipeName)); }
        }

        public string RecipeComment
        {
            get { return Edited.Comment; }
            set { Edited.Comment = value; NotifyPropertyChanged(nameof(RecipeComment)); }
        }

        public int ThresholdRange
        {
            get { return (int)Math.Round(Edited.SegmentationSettings.ThresholdRange); }
            set { Edited.SegmentationSettings.ThresholdRange = value; NotifyPropertyChanged(nameof(ThresholdRange)); }
        }

        public double Threshold
        {
            get { return Edited.SegmentationSettings.Threshold; }
            set { Edited.SegmentationSettings.Threshold = value; NotifyPropertyChanged(nameof(Threshold)); }
        }

        public HalosContourMode SelectedContourMode
        {
            get { return Edited.SegmentationSettings.ContourMode; }
            set { Edited.SegmentationSettings.ContourMode = value; NotifyPropertyChanged(nameof(SelectedContourMode)); }
        }

        /// <summary>
        /// The contour modes, "enumerated" (a boxed HalosContourMode, so a combo's SelectedValue
        /// matches it under Mono too) with its "description".
        /// </summary>
        public DataTable ExistingContourMode
        {
            get
            {
                DataTable modes = new DataTable("ContourMode");
                modes.Columns.Add("enumerated", typeof(object));
                modes.Columns.Add("description", typeof(string));
                foreach (HalosContourMode mode in Enum.GetValues(typeof(HalosContourMode)))
                    modes.Rows.Add(mode, mode.ToString());
                return modes;
            }
        }

        public int Smoothing
        {
            get { return (int)Edited.CaptureSettings.Smoothing; }
            set { Edited.CaptureSettings.Smoothing = value; NotifyPropertyChanged(nameof(Smoothing)); }
        }

        public double PlateDiameter
        {
            get { return Edited.CaptureSettings.PlateDiameter; }
            set { Edited.CaptureSettings.PlateDiameter = value; NotifyPropertyChanged(nameof(PlateDiameter)); }
        }

        public double ImageDiameter
        {
            get { return Edited.CaptureSettings.ImageDiameter; }
            set { Edited.CaptureSettings.ImageDiameter = value; NotifyPropertyChanged(nameof(ImageDiameter)); }
        }

        public double ImageCaptureOffsetX
        {
            get { return Edited.CaptureSettings.PlateOffsetX; }
            set { Edited.CaptureSettings.PlateOffsetX = value; NotifyPropertyChanged(nameof(ImageCaptureOffsetX)); }
        }

        public double ImageCaptureOffsetY
        {
            get { return Edited.CaptureSettings.PlateOffsetY; }
            set { Edited.CaptureSettings.PlateOffsetY = value; NotifyPropertyChanged(nameof(ImageCaptureOffsetY)); }
        }

        public double? ExposureTime
        {
            get { return Edited.CaptureSettings.ExposureValue; }
            set
            {
                if (Edited.CaptureSettings.ExposureValue == value)
                    return;
                Edited.CaptureSettings.ExposureValue = value;
                NotifyPropertyChanged(nameof(ExposureTime));
            }
        }

        public bool AutomaticExposure
        {
            get { return Edited.AutoExposure; }
            set
            {
                if (Edited.AutoExposure == value)
                    return;
                Edited.AutoExposure = value;
                NotifyPropertyChanged(nameof(AutomaticExposure));
            }
        }

        /// <summary>
        /// 0 none, 1 reflected (top) light, 2 transmitted (back) light, 3 both.
        /// </summary>
        public int LightingMode
        {
            get { return (int)Edited.CaptureSettings.LightingMode; }
            set
            {
                if (Edited.CaptureSettings.LightingMode == value)
                    return;
                Edited.CaptureSettings.LightingMode = value;
                NotifyPropertyChanged(nameof(LightingMode));
            }
        }

        public int MaxInterpolatedCountour
        {
            get { return (int)Math.Round(Edited.InterpolatedContoursSettings.MaxInterpolated); }
            set { Edited.InterpolatedContoursSettings.MaxInterpolated = value; NotifyPropertyChanged(nameof(MaxInterpolatedCountour)); }
        }

        public int Roudness
        {
            get { return (int)Math.Round(Edited.InterpolatedContoursSettings.Roudness); }
            set { Edited.InterpolatedContoursSettings.Roudness = value; NotifyPropertyChanged(nameof(Roudness)); }
        }

        public double TangentTolerance
        {
            get { return Edited.CandidateContoursSettings.TangentTol; }
            set { Edited.CandidateContoursSettings.TangentTol = value; NotifyPropertyChanged(nameof(TangentTolerance)); }
        }

        public double TangentBase
        {
            get { return Edited.HougTransformSettings.TangentBase; }
            set { Edited.HougTransformSettings.TangentBase = value; NotifyPropertyChanged(nameof(TangentBase)); }
        }

        public double DiameterOversize
        {
            get { return Edited.HougTransformSettings.Oversize; }
            set { Edited.HougTransformSettings.Oversize = value; NotifyPropertyChanged(nameof(DiameterOversize)); }
        }

        public double LayoutDiameter
        {
            get { return Edited.CenterCandidatesSettings.LayoutDiameter; }
            set { Edited.CenterCandidatesSettings.LayoutDiameter = value; NotifyPropertyChanged(nameof(LayoutDiameter)); }
        }

        public double LayoutTolerance
        {
            get { return Edited.CenterCandidatesSettings.LayoutTolerance; }
            set { Edited.CenterCandidatesSettings.LayoutTolerance = value; NotifyPropertyChanged(nameof(LayoutTolerance)); }
        }

        public double MaxPeakRatio
        {
            get { return Edited.CenterCandidatesSettings.MaxPeakRatio; }
            set { Edited.CenterCandidatesSettings.MaxPeakRatio = value; NotifyPropertyChanged(nameof(MaxPeakRatio)); }
        }

        public double MinPeakDistance
        {
            get { return Edited.CenterCandidatesSettings.MinPeakDistance; }
            set { Edited.CenterCandidatesSettings.MinPeakDistance = value; NotifyPropertyChanged(nameof(MinPeakDistance)); }
        }

        /// <summary>
        /// The number of discs; the screen has room for HalosCountUpperLimit diameters.
        /// </summary>
        public double HalosCount
        {
            get { return Edited.ValidContoursSettings.HalosCount; }
            set { Edited.ValidContoursSettings.HalosCount = (long)Math.Round(value); NotifyPropertyChanged(nameof(HalosCount)); }
        }

        public double HalosCountLowerLimit
        {
            get { return 1d; }
        }

        public double HalosCountUpperLimit
        {
            get { return 8d; }
        }

        public double MaxHaloDiam
        {
            get { return Edited.ValidContoursSettings.MaxHaloDiam; }
            set { Edited.ValidContoursSettings.MaxHaloDiam = value; NotifyPropertyChanged(nameof(MaxHaloDiam)); }
        }

        public double MinHaloDiam
        {
            get { return Edited.ValidContoursSettings.MinHaloDiam; }
            set { Edited.ValidContoursSettings.MinHaloDiam = value; NotifyPropertyChanged(nameof(MinHaloDiam)); }
        }

        /// <summary>
        /// Angle in degrees of the first disc: 270 front, 0 right, 90 back, 180 left.
        /// </summary>
        public double FirstHaloOrientation
        {
            get { return Edited.ValidContoursSettings.FirstHaloOrientation; }
            set
            {
                if (Edited.ValidContoursSettings.FirstHaloOrientation == value)
                    return;
                Edited.ValidContoursSettings.FirstHaloOrientation = value;
                NotifyPropertyChanged(nameof(FirstHaloOrientation));
            }
        }

        public bool AutoInc
        {
            get { return Edited.AutoInc; }
            set { Edited.AutoInc = value; NotifyPropertyChanged(nameof(AutoInc)); }
        }

        #endregion

        #region Drawing colours

        public Color AutomaticallyProcessHaloColor
        {
            get { return Color.FromArgb(Edited.ColorForAutomaticHalo); }
            set { Edited.ColorForAutomaticHalo = value.ToArgb(); ColorChanged(nameof(AutomaticallyProcessHaloColor)); }
        }

        public Color ManuallyProcessHaloColor
        {
            get { return Color.FromArgb(Edited.ColorForManualHalo); }
            set { Edited.ColorForManualHalo = value.ToArgb(); ColorChanged(nameof(ManuallyProcessHaloColor)); }
        }

        public Color HaloTagColor
        {
            get { return Color.FromArgb(Edited.ColorForHaloNumber); }
            set { Edited.ColorForHaloNumber = value.ToArgb(); ColorChanged(nameof(HaloTagColor)); }
        }

        public Color ImageDiameterColor
        {
            get { return Color.FromArgb(Edited.ColorForImageDiameter); }
            set { Edited.ColorForImageDiameter = value.ToArgb(); ColorChanged(nameof(ImageDiameterColor)); }
        }

        public Color PlateDiameterColor
        {
            get { return Color.FromArgb(Edited.ColorForPlateDiameter); }
            set { Edited.ColorForPlateDiameter = value.ToArgb(); ColorChanged(nameof(PlateDiameterColor)); }
        }

        public Color ExpectedCenterAreaColor
        {
            get { return Color.FromArgb(Edited.ColorForExpectedCenterArea); }
            set { Edited.ColorForExpectedCenterArea = value.ToArgb(); ColorChanged(nameof(ExpectedCenterAreaColor)); }
        }

        public void btnAutomaticallyProcessHalo_ColorPicker()
        {
            AutomaticallyProcessHaloColor = PickColor(AutomaticallyProcessHaloColor);
        }

        public void btnManualProcessHalo_ColorPicker()
        {
            ManuallyProcessHaloColor = PickColor(ManuallyProcessHaloColor);
        }

        public void btnHaloTag_ColorPicker()
        {
            HaloTagColor = PickColor(HaloTagColor);
        }

        public void btnImageDiameter_ColorPicker()
        {
            ImageDiameterColor = PickColor(ImageDiameterColor);
        }

        public void btnPlateDiameter_ColorPicker()
        {
            PlateDiameterColor = PickColor(PlateDiameterColor);
        }

        public void btnExpectedCenterArea_ColorPicker()
        {
            ExpectedCenterAreaColor = PickColor(ExpectedCenterAreaColor);
        }

        /// <summary>
        /// The colour chosen in the dialog, or the given one when it is cancelled.
        /// </summary>
        private static Color PickColor(Color color)
        {
            using (ColorDialog dialog = new ColorDialog())
            {
                dialog.Color = color;
                dialog.FullOpen = true;
                return dialog.ShowDialog() == DialogResult.OK ? dialog.Color : color;
            }
        }

        /// <summary>
        /// The image is drawn with the edited recipe's colours, so it is repainted at once.
        /// </summary>
        private void ColorChanged(string propertyName)
        {
            NotifyPropertyChanged(propertyName);
            Context.InvalidateResultsToPaint();
        }

        #endregion

        #region Actions

        /// <summary>
        /// Takes an image with the edited recipe's lighting and exposure and processes it with the
        /// edited recipe.
        /// </summary>
        public void ButtonPlay()
        {
            Context.Capture();
            if (Context.CapturedImage != null)
                Context.RunProcess(Context.CapturedImage, Edited);
        }

        /// <summary>
        /// Stores the edited recipe as a new signed version (of the active recipe with its name,
        /// or as a new recipe), makes it the current recipe and goes on editing a copy of it.
        /// </summary>
        public void ButtonSave()
        {
            string name = Edited.Name;
            Context.SaveRecipe(Edited);
            Context.ReadRecipes();
            Context.CurrentRecipe = Context.ExistingRecipes.Find(r => r.Name == name) ?? Context.CurrentRecipe;
            EditCurrentRecipe();
        }

        /// <summary>
        /// Drops the changes: the edited recipe goes back to the current recipe.
        /// </summary>
        public void ButtonDiscard()
        {
            EditCurrentRecipe();
        }

        /// <summary>
        /// Discards the current recipe (the one being edited) and goes on with the default one.
        /// </summary>
        public void ButtonDeleteRecipe()
        {
            Context.DeleteRecipeById((int)Context.CurrentRecipe.Id.Value, (int)Context.CurrentUser.Id);
            Context.ReadRecipes();
            EditCurrentRecipe();
        }

        public void ClosingAction()
        {
            Context.InteractionMode = HalosContext.InteractionModeEnum.NoInteraction;
            Context.ColorOverlay = null;
            Context.ShowHoughMapImage = false;
        }

        #endregion

        private void EditCurrentRecipe()
        {
            Context.EditedRecipe = Context.CurrentRecipe.GetSon();
            Context.EditedRecipe.CreatedBy = Context.CurrentUser.Id;
            _colorSelection.Filter = Edited.SegmentationSettings.FilterString;
            _colorSelection.ParseFilter();
            foreach (string name in RecipeValues)
                NotifyPropertyChanged(name);
        }
    }
}
