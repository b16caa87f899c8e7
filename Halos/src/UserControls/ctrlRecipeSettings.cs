/*
 * Implements the recipe editing panel. It binds text boxes, sliders, check boxes and color
 * swatches to a RecipeSettings_MV model view, and clamps typed numbers in a shared Parse hook
 * before they reach it. It also mirrors context and model view change events back into labels,
 * radio buttons, combos and result boxes. The host calls SetBindings when the panel is shown and
 * ClearBindings when it is left, and the two must attach and detach the same handlers. Buttons
 * hand capture, save, discard, delete and color picking to the model view or context, showing
 * exceptions in a message box.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Halos;
using Halos.Properties;
using Halos.UserControls.ModelViews;
using HalosProcessTools;
using Halos.Data;
using HalosContourMode = HalosProcessTools.HalosMap.HalosContourMode;

namespace Halos.UserControls
{
    /// <summary>
    /// Context and Closing are used here but not declared, and the class is not partial, so both
    /// come from ctrlBase. SetBindings and ClearBindings override members of that base.
    /// </summary>
    public class ctrlRecipeSettings : ctrlBase
    {
        /// <summary>
        /// Stays null until the first SetBindings call and is then kept for the life of the
        /// control. The parse hook, the exposure handlers and the button clicks dereference it
        /// without a check, so they depend on SetBindings having run at least once.
        /// </summary>
        private RecipeSettings_MV _modelView = null;
        /// <summary>
        /// Read-only result boxes that RefreshResults fills in order, one diameter per box, from
        /// Context.Results.
        /// </summary>
        private TextBox[] Diameters;
        /// <summary>
        /// Caption labels matched by index to Diameters. ResultsToInvisible stores each one's index
        /// in its Tag.
        /// </summary>
        private Label[] LblDiameters;

        /// <summary>
        /// Order matters here. InitializeComponent creates every control that the arrays and the
        /// later setup steps reference, and the arrays must exist before ResultsToInvisible walks
        /// them. No model view exists yet, so nothing in the constructor touches _modelView.
        /// </summary>
        public ctrlRecipeSettings()
        {
            InitializeComponent();
            // Diameters and LblDiameters are parallel arrays of eight pairs. Index i in one
            // belongs with index i in the other, and RefreshResults and ResultsToInvisible rely on
            // that.
            Diameters = new TextBox[] { txtD01, txtD02, txtD03, txtD04, txtD05, txtD06, txtD07, txtD08 };
            LblDiameters = new Label[] { lblD01, lblD02, lblD03, lblD04, lblD05, lblD06, lblD07, lblD08 };
            // The save button's Click is wired here rather than in InitializeComponent, so
            // btnSave_Click runs exactly once per click.
            btnSaveChanges.Click += btnSave_Click;
            // Hides the designer's placeholder diameter boxes until real results arrive through
            // RefreshResults.
            ResultsToInvisible();
            SetToolTips();
            // Runs after InitializeComponent, so the resource captions overwrite the designer's
            // default texts.
            SetGlobalizationText();
        }

        /// <summary>
        /// Replaces the designer captions with localized resource strings. Labels that show a live
        /// value, such as smoothing and threshold range, are set in SetBindings instead, because
        /// their text includes the current number.
        /// </summary>
        private void SetGlobalizationText()
        {
            lblRecipeSettings.Text = Resources.RecipeSettings;
            tabPageBasicSettings.Text = Resources.BasicSettings;
            // Field captions append a colon to the resource text. Group boxes, tab pages, buttons,
            // radio buttons and the two color-list labels use the resource text unchanged.
            lblRecipeName.Text = Resources.RecipeName + ":";
            lblRecipeComments.Text = Resources.RecipeComments + ":";
            gbResultGroup.Text = Resources.ResultGroup;
            btnManageResultGroups.Text = Resources.ManageResultGroups;
            gbHaloConstraints.Text = Resources.HaloConstraint;
            lblMaxHaloDiameter.Text = Resources.MaxHaloDiameter + ":";
            lblMinHaloDiameter.Text = Resources.MinHaloDiameter + ":";
            gbContourSettings.Text = Resources.ContourSettings;
            lblContourMode.Text = Resources.ContourMode + ":";
            tabPageLayout.Text = Resources.LayoutSettings;
            lblHalosCount.Text = Resources.HalosQuantity + ":";
            lblFirstHaloOrientation.Text = Resources.FstHaloOrientation + ":";
            lblLayoutDiameter.Text = Resources.LayoutDiameter + ":";
            lblLayoutTolerance.Text = Resources.LayoutTolerance + ":";
            tabPageImageCapture.Text = Resources.ImageCapture;
            lblPlateDiameter.Text = Resources.PlateDiameter + ":";
            lblImageDiameter.Text = Resources.ImageDiameter + ":";
            lblImageOffsetX.Text = Resources.OffsetX + ":";
            lblImageOffsetY.Text = Resources.OffsetY + ":";
            gbExposure.Text = Resources.Exposure;
            cbAutoExposure.Text = Resources.AutomaticExposure;
            lblExposureTime.Text = Resources.ExposureTime + ":";
            gbLighting.Text = Resources.Lighting;
            rbLighting_Transmitted.Text = Resources.Transmitted;
            rbLighting_Reflected.Text = Resources.Reflected;
            rbLighting_Both.Text = Resources.Both;
            tabPageAdvanced.Text = Resources.Advanced;
            lblMaxPeakRatio.Text = Resources.MaxPeakRatio + ":";
            lblMinPeakDistance.Text = Resources.MinPeakDistance + ":";
            lblTangentTolerance.Text = Resources.TangentTolerance + ":";
            lblTangentBase.Text = Resources.TangentBase + ":";
            lblDiameterOversize.Text = Resources.DiameterOversize + ":";
            lblDefaultThreshold.Text = Resources.DefaultThreshold + ":";
            gbColorSelection.Text = Resources.ColorSelection;
            lblAcceptedColors.Text = Resources.AcceptedColors;
            lblRejectedColors.Text = Resources.RejectedColors;
            // The auto-increment check box carries its caption with a colon like a field label,
            // because its box is drawn on the right (CheckAlign MiddleRight in the designer).
            chkAutoIncrement.Text = Resources.AutoincrementPlateId + ":";
            tabColoring.Text = Resources.Coloring;
            lblAutomaticallyProcessedHaloColor.Text = Resources.AutomaticallyProcessedHaloColor + ":";
            lblManuallyDrawnHaloColor.Text = Resources.ManuallyDrawnHaloColor + ":";
            lblHaloTagColor.Text = Resources.HaloTagColor + ":";
            lblImageDiameterColor.Text = Resources.ImageDiameterColor + ":";
            lblPlateDiameterColor.Text = Resources.PlateDiameterColor + ":";
            lblExpectedCentersAreaColor.Text = Resources.ExpectedCentersAreaColor + ":";
            gbDiameters.Text = Resources.Diameters;
            btnDeleteRecipe.Text = Resources.DeleteRecipe;
        }

        /// <summary>
        /// Builds the four orientation choices. The angles are in degrees: front 270, right 0, back
        /// 90, left 180. The values are doubles, so any code that sets SelectedValue must also pass
        /// a double, or the combo finds no match.
        /// </summary>
        private void FillCmbFirstHaloOrientation()
        {
            // The list becomes the combo's DataSource and lives on through it. SetBindings calls
            // this on every show, so each call replaces the previous list.
            List<FirstHaloOrientation> orientations = new List<FirstHaloOrientation>();

            // The order of Add calls is the combo order, so front (index 0) is what the combo
            // shows before any value is selected.
            FirstHaloOrientation orientationFront = new FirstHaloOrientation();
            orientationFront.Description = Resources.Front;
            orientationFront.Orientation = 270d;
            orientations.Add(orientationFront);

            FirstHaloOrientation orientationRight = new FirstHaloOrientation();
            orientationRight.Description = Resources.Right;
            orientationRight.Orientation = 0d;
            orientations.Add(orientationRight);

            FirstHaloOrientation orientationBack = new FirstHaloOrientation();
            orientationBack.Description = Resources.Back;
            orientationBack.Orientation = 90d;
            orientations.Add(orientationBack);

            FirstHaloOrientation orientationLeft = new FirstHaloOrientation();
            orientationLeft.Description = Resources.Left;
            orientationLeft.Orientation = 180d;
            orientations.Add(orientationLeft);

            // Both member names refer to properties of FirstHaloOrientation. They are set before
            // DataSource so that the combo binds with its final value and display members.
            cmbFirstHaloOrientation.ValueMember = "Orientation";
            cmbFirstHaloOrientation.DisplayMember = "Description";
            // Assigning DataSource can select the first entry and raise SelectedIndexChanged.
            // SetBindings attaches the orientation handler only after this call, and ClearBindings
            // removes it, so the initial selection does not write to the model view.
            cmbFirstHaloOrientation.DataSource = orientations;
        }

        /// <summary>
        /// Called once from the constructor. The tooltip texts are resource strings, so they follow
        /// the same culture as the captions set in SetGlobalizationText.
        /// </summary>
        private void SetToolTips()
        {
            var toolTip1 = new ToolTip();
            toolTip1.SetToolTip(btnClose, Resources.CloseCurrentPanel);
            toolTip1.SetToolTip(btnPlay, Resources.CaptureAndProcess);
            toolTip1.SetToolTip(btnSaveChanges, Resources.SaveChanges);
            toolTip1.SetToolTip(btnDiscardChanges, Resources.DiscardChanges);
            toolTip1.SetToolTip(btnDeleteRecipe, Resources.DeleteRecipe);
            toolTip1.SetToolTip(lblAcceptedColors, Resources.SelectInsideColor);
            toolTip1.SetToolTip(lblRejectedColors, Resources.SelectOutsideColor);
        }

        /// <summary>
        /// Undoes SetBindings when the panel is left. It detaches hover handlers, clears the data
        /// bindings, and unhooks the context and model view listeners, then lets the model view run
        /// its closing step. It assumes SetBindings ran first, because _modelView is used without a
        /// null check.
        /// </summary>
        public override void ClearBindings()
        {
            // These nine labels must match the nine hooked in SetBindings. Removing a handler that
            // was never added does nothing, but a label missed here keeps a handler that
            // SetBindings adds again on the next show.
            lblRecipeName.MouseEnter -= lblRecipeName_MouseEnter;
            lblMaxInterpolated.MouseEnter -= lblRecipeName_MouseEnter;
            lblRoundness.MouseEnter -= lblRecipeName_MouseEnter;
            lblTangentBase.MouseEnter -= lblRecipeName_MouseEnter;
            lblTangentTolerance.MouseEnter -= lblRecipeName_MouseEnter;
            lblDefaultThreshold.MouseEnter -= lblRecipeName_MouseEnter;
            lblDiameterOversize.MouseEnter -= lblRecipeName_MouseEnter;
            lblMaxPeakRatio.MouseEnter -= lblRecipeName_MouseEnter;
            lblMinPeakDistance.MouseEnter -= lblRecipeName_MouseEnter;

            lblRecipeName.MouseLeave -= lblRecipeName_MouseLeave;
            lblMaxInterpolated.MouseLeave -= lblRecipeName_MouseLeave;
            lblRoundness.MouseLeave -= lblRecipeName_MouseLeave;
            lblTangentBase.MouseLeave -= lblRecipeName_MouseLeave;
            lblTangentTolerance.MouseLeave -= lblRecipeName_MouseLeave;
            lblDefaultThreshold.MouseLeave -= lblRecipeName_MouseLeave;
            lblDiameterOversize.MouseLeave -= lblRecipeName_MouseLeave;
            lblMaxPeakRatio.MouseLeave -= lblRecipeName_MouseLeave;
            lblMinPeakDistance.MouseLeave -= lblRecipeName_MouseLeave;

            // Clearing DataBindings drops the Binding objects together with the Parse handlers
            // attached to them, so txtValueBinding_Parse needs no separate removal.
            tbThresholdRange.DataBindings.Clear();
            txtRecipeName.DataBindings.Clear();
            txtRecipeComment.DataBindings.Clear();
            txtHalosCount.DataBindings.Clear();
            txtMaxHaloDiameter.DataBindings.Clear();
            txtMinHaloDiameter.DataBindings.Clear();
            tbMaxInterpolated.DataBindings.Clear();
            tbRoundness.DataBindings.Clear();
            txtLayoutDiameter.DataBindings.Clear();
            txtLayoutTolerance.DataBindings.Clear();
            txtMaxPeakRatio.DataBindings.Clear();
            txtMinPeakDistance.DataBindings.Clear();
            txtTangentTolerance.DataBindings.Clear();
            txtTangentBase.DataBindings.Clear();
            txtDiameterOversize.DataBindings.Clear();
            txtPlateDiameter.DataBindings.Clear();
            txtImageDiameter.DataBindings.Clear();
            txtImageOffsetX.DataBindings.Clear();
            txtImageOffsetY.DataBindings.Clear();
            txtDefaultThreshold.DataBindings.Clear();
            tbSmoothing.DataBindings.Clear();
            pbAutomaticallyProcessedHalo.DataBindings.Clear();
            pbManuallyDrawnHalo.DataBindings.Clear();
            pbHaloTag.DataBindings.Clear();
            pbImageDiameterColor.DataBindings.Clear();
            pbPlateDiameterColor.DataBindings.Clear();
            pbExpectedCenterAreaColor.DataBindings.Clear();
            chkAutoIncrement.DataBindings.Clear();

            // The threshold slider and its label share one enter/leave pair, so the overlay
            // appears over either control and clears when the pointer leaves.
            tbThresholdRange.MouseEnter -= tbColorThreshold_MouseEnter;
            tbThresholdRange.MouseLeave -= tbColorThreshold_MouseLeave;
            lblThresholdRange.MouseEnter -= tbColorThreshold_MouseEnter;
            lblThresholdRange.MouseLeave -= tbColorThreshold_MouseLeave;

            // This removes only the DataSource binding. ValueMember and DisplayMember stay set,
            // and SetBindings assigns them again anyway.
            cmbResultGroups.DataBindings.Clear();
            // These four handlers are attached by code in SetBindings, so they are removed here.
            // The lighting radio buttons, labels and buttons are wired in InitializeComponent and
            // stay attached for the control's lifetime.
            cbAutoExposure.CheckedChanged -= cbAutoExposure_CheckedChanged;
            txtExposureTime.TextChanged -= txtExposureTime_TextChanged;
            cmbContourMode.SelectedIndexChanged -= cmbContourMode_SelectedIndexChanged;
            cmbResultGroups.SelectedValueChanged -= cmbResultGroups_SelectedValueChanged;

            // The image interaction receiver is cleared before the listeners are removed, so
            // clicks on the image stop reaching this model view once the panel is closing.
            _modelView.ImageInteractionReceiver = null;
            Context.PropertyChanged -= Context_PropertyChanged;
            cmbFirstHaloOrientation.SelectedIndexChanged -= this.cmbFirstHaloOrientation_SelectedIndexChanged;
            // The model view listener is removed before ClosingAction runs, so change events
            // raised while the model view closes do not reach this panel's handlers.
            _modelView.PropertyChanged -= _modelView_PropertyChanged;
            _modelView.ClosingAction();
        }

        /// <summary>
        /// Connects the panel to the context and the edited recipe each time it is shown. The model
        /// view is created only on the first call and then reused, so its color selection and
        /// interaction mode survive later calls. Every handler attached here must be detached in
        /// ClearBindings, or a second call adds a duplicate.
        /// </summary>
        public override void SetBindings()
        {
            Context.State = HalosContext.ProcessState.RecipeSettings;
            if (_modelView == null)
            {
                _modelView = new RecipeSettings_MV(Context);
                _modelView.ColorSelection.VisualControl = tlpVisualColorSelection;
                
                // The filter string must be assigned before ParseFilter, which reads it to build
                // the accepted and rejected color lists shown in tlpVisualColorSelection.
                _modelView.ColorSelection.Filter = Context.EditedRecipe.SegmentationSettings.FilterString;
                _modelView.ColorSelection.ParseFilter();
                // This assignment runs before the PropertyChanged listener is attached below. Any
                // change event it raises therefore reaches none of this panel's handlers, and the
                // accepted label is not highlighted until the mode changes again.
                _modelView.InteractionMode = HalosContext.InteractionModeEnum.AddAccepted;
            }
            // Marks the recipe-settings state in the context before any binding is added, since
            // the bindings immediately read values from the model view.
            _modelView.PropertyChanged += _modelView_PropertyChanged;
            // Rebuilding the orientation list resets the combo. RefreshFirstHaloOrientation, later
            // in this method, picks the angle actually shown.
            FillCmbFirstHaloOrientation();
            cmbFirstHaloOrientation.SelectedIndexChanged += this.cmbFirstHaloOrientation_SelectedIndexChanged;
            // Context changes now feed Context_PropertyChanged, which refreshes the diameter boxes
            // and reselects the result group.
            Context.PropertyChanged += Context_PropertyChanged;

            lblRecipeName.MouseEnter += lblRecipeName_MouseEnter;
            lblMaxInterpolated.MouseEnter += lblRecipeName_MouseEnter;
            lblRoundness.MouseEnter += lblRecipeName_MouseEnter;
            lblTangentBase.MouseEnter += lblRecipeName_MouseEnter;
            lblTangentTolerance.MouseEnter += lblRecipeName_MouseEnter;
            lblDefaultThreshold.MouseEnter += lblRecipeName_MouseEnter;
            lblDiameterOversize.MouseEnter += lblRecipeName_MouseEnter;
            lblMaxPeakRatio.MouseEnter += lblRecipeName_MouseEnter;
            lblMinPeakDistance.MouseEnter += lblRecipeName_MouseEnter;

            lblRecipeName.MouseLeave += lblRecipeName_MouseLeave;
            lblMaxInterpolated.MouseLeave += lblRecipeName_MouseLeave;
            lblRoundness.MouseLeave += lblRecipeName_MouseLeave;
            lblTangentBase.MouseLeave += lblRecipeName_MouseLeave;
            lblTangentTolerance.MouseLeave += lblRecipeName_MouseLeave;
            lblDefaultThreshold.MouseLeave += lblRecipeName_MouseLeave;
            lblDiameterOversize.MouseLeave += lblRecipeName_MouseLeave;
            lblMaxPeakRatio.MouseLeave += lblRecipeName_MouseLeave;
            lblMinPeakDistance.MouseLeave += lblRecipeName_MouseLeave;

            tbThresholdRange.MouseEnter += tbColorThreshold_MouseEnter;
            tbThresholdRange.MouseLeave += tbColorThreshold_MouseLeave;
            lblThresholdRange.MouseEnter += tbColorThreshold_MouseEnter;
            lblThresholdRange.MouseLeave += tbColorThreshold_MouseLeave;

            // b is reused for each binding in turn. Once a binding has been added to a control's
            // DataBindings, the control holds it and the variable is free for the next one.
            Binding b = null;
            Binding bPlateDiameter = null;
            Binding bImageDiameter = null;
            Binding bOffsetX = null;
            Binding bOffsetY = null;
            Binding bThreshold = null;

            // With OnPropertyChanged, every slider move is pushed straight into ThresholdRange.
            // The model view's change then recomputes the overlay and label text in
            // _modelView_PropertyChanged.
            tbThresholdRange.DataBindings.Add("Value", _modelView, "ThresholdRange", true, DataSourceUpdateMode.OnPropertyChanged);
            // These labels embed the current slider value in their text. They are refreshed from
            // _modelView_PropertyChanged, not by binding.
            lblThresholdRange.Text = Resources.ThresholdRange + " (" + _modelView.ThresholdRange.ToString() + "):";
            lblSmoothing.Text = Resources.Smoothing + " (" + _modelView.Smoothing.ToString() + "):";
            // The recipe name binding has no Parse hook, so any text, including empty text,
            // reaches the model view. The name is checked only at save time, in PermittedToSave.
            txtRecipeName.DataBindings.Add("Text", _modelView, "RecipeName", true, DataSourceUpdateMode.OnPropertyChanged);

            // Each numeric text binding routes through txtValueBinding_Parse. A new field needs
            // both this Parse hook and a case named after its control there, or it is stored
            // unclamped.
            b = new Binding("Text", _modelView, "HalosCount", true, DataSourceUpdateMode.OnPropertyChanged);
            // The Parse event fires when the binding pushes the control's text to the model view.
            // e.Value then holds the typed text, which txtValueBinding_Parse reads through
            // ToString and replaces with the clamped string.
            b.Parse += txtValueBinding_Parse;
            txtHalosCount.DataBindings.Add(b);

            b = new Binding("Text", _modelView, "MaxHaloDiam", true, DataSourceUpdateMode.OnPropertyChanged);
            b.Parse += txtValueBinding_Parse;
            txtMaxHaloDiameter.DataBindings.Add(b);

            b = new Binding("Text", _modelView, "MinHaloDiam", true, DataSourceUpdateMode.OnPropertyChanged);
            b.Parse += txtValueBinding_Parse;
            txtMinHaloDiameter.DataBindings.Add(b);

            // The sliders need no Parse hook, because a TrackBar only yields values between its
            // designer Minimum and Maximum: 0 to 90 for max interpolated and 10 to 100 for
            // roundness.
            tbMaxInterpolated.DataBindings.Add("Value", _modelView, "MaxInterpolatedCountour", true, DataSourceUpdateMode.OnPropertyChanged);
            tbRoundness.DataBindings.Add("Value", _modelView, "Roudness", true, DataSourceUpdateMode.OnPropertyChanged);

            b = new Binding("Text", _modelView, "LayoutDiameter", true, DataSourceUpdateMode.OnPropertyChanged);
            b.Parse += txtValueBinding_Parse;
            txtLayoutDiameter.DataBindings.Add(b);

            b = new Binding("Text", _modelView, "LayoutTolerance", true, DataSourceUpdateMode.OnPropertyChanged);
            b.Parse += txtValueBinding_Parse;
            txtLayoutTolerance.DataBindings.Add(b);

            b = new Binding("Text", _modelView, "MaxPeakRatio", true, DataSourceUpdateMode.OnPropertyChanged);
            b.Parse += txtValueBinding_Parse;
            txtMaxPeakRatio.DataBindings.Add(b);

            b = new Binding("Text", _modelView, "MinPeakDistance", true, DataSourceUpdateMode.OnPropertyChanged);
            b.Parse += txtValueBinding_Parse;
            txtMinPeakDistance.DataBindings.Add(b);

            b = new Binding("Text", _modelView, "TangentTolerance", true, DataSourceUpdateMode.OnPropertyChanged);
            b.Parse += txtValueBinding_Parse;
            txtTangentTolerance.DataBindings.Add(b);

            b = new Binding("Text", _modelView, "TangentBase", true, DataSourceUpdateMode.OnPropertyChanged);
            b.Parse += txtValueBinding_Parse;
            txtTangentBase.DataBindings.Add(b);

            b = new Binding("Text", _modelView, "DiameterOversize", true, DataSourceUpdateMode.OnPropertyChanged);
            b.Parse += txtValueBinding_Parse;
            txtDiameterOversize.DataBindings.Add(b);
            
            // The plate, image and offset fields commit only on validation, usually when focus
            // leaves the box, instead of on every keystroke. A half-typed number therefore isn't
            // clamped while it is being entered. The other text fields commit and clamp on each
            // change.
            bPlateDiameter = new Binding("Text", _modelView, "PlateDiameter", true, DataSourceUpdateMode.OnValidation);
            bPlateDiameter.Parse += txtValueBinding_Parse;
            txtPlateDiameter.DataBindings.Add(bPlateDiameter);

            bImageDiameter = new Binding("Text", _modelView, "ImageDiameter", true, DataSourceUpdateMode.OnValidation);
            bImageDiameter.Parse += txtValueBinding_Parse;
            txtImageDiameter.DataBindings.Add(bImageDiameter);

            bOffsetX = new Binding("Text", _modelView, "ImageCaptureOffsetX", true, DataSourceUpdateMode.OnValidation);
            bOffsetX.Parse += txtValueBinding_Parse;
            txtImageOffsetX.DataBindings.Add(bOffsetX);


            bOffsetY = new Binding("Text", _modelView, "ImageCaptureOffsetY", true, DataSourceUpdateMode.OnValidation);
            bOffsetY.Parse += txtValueBinding_Parse;
            txtImageOffsetY.DataBindings.Add(bOffsetY);

            // The default threshold commits on each keystroke and is clamped to 0..100 by the
            // Parse hook. Typing 150 stores "100" at once.
            bThreshold = new Binding("Text", _modelView, "Threshold", true, DataSourceUpdateMode.OnPropertyChanged);
            bThreshold.Parse += txtValueBinding_Parse;
            txtDefaultThreshold.DataBindings.Add(bThreshold);

            // The multiline comment is free text with no Parse hook, so it is stored exactly as
            // typed.
            txtRecipeComment.DataBindings.Add("Text", _modelView, "RecipeComment", true, DataSourceUpdateMode.OnPropertyChanged);
            
            // tbSmoothing ranges 0..9 in the designer. Each move updates lblSmoothing through the
            // Smoothing case of _modelView_PropertyChanged.
            tbSmoothing.DataBindings.Add("Value", _modelView, "Smoothing", true, DataSourceUpdateMode.OnPropertyChanged);
            // The lighting radio buttons are wired to cbLighting_CheckedChanged in
            // InitializeComponent. Checking one here therefore also writes the same code back into
            // LightingMode.
            RefreshLightingMode();

            // The orientation handler is already attached at this point. If this selection moves
            // the combo to a different entry, the chosen angle is also written to
            // _modelView.FirstHaloOrientation. The angle itself is read from Context.ActiveRecipe,
            // not from the model view.
            RefreshFirstHaloOrientation();
            // These two labels embed their current percentages. The same strings are rebuilt in
            // _modelView_PropertyChanged, so both places must change together.
            lblMaxInterpolated.Text = Resources.MaxInterpolated + ": (" + _modelView.MaxInterpolatedCountour.ToString() + "%):";
            lblRoundness.Text = Resources.Roundness + " (" + _modelView.Roudness.ToString() + "%):";

            // Exposure is shown by hand rather than through a binding, so that an empty box can
            // stand for a null exposure. The TextChanged handler is attached only after this first
            // fill, so showing the stored value does not write it back.
            if (_modelView.ExposureTime == null)
                txtExposureTime.Text = string.Empty;
            else
                txtExposureTime.Text = _modelView.ExposureTime.Value.ToString("0.00");

            // Set before attaching CheckedChanged, so restoring the saved flag does not start a
            // capture.
            cbAutoExposure.Checked = _modelView.AutomaticExposure;
           
            cbAutoExposure.CheckedChanged += cbAutoExposure_CheckedChanged;
            txtExposureTime.TextChanged += txtExposureTime_TextChanged;

            // ValueMember and DisplayMember name columns of the contour mode table. They must
            // match the column names read in SetSelectedContourMode.
            cmbContourMode.DataSource = _modelView.ExistingContourMode;
            cmbContourMode.ValueMember = "enumerated";
            cmbContourMode.DisplayMember = "description";
            // Attached only after the DataSource and members are set, so the combo's own initial
            // selection does not run cmbContourMode_SelectedIndexChanged or trigger reprocessing.
            cmbContourMode.SelectedIndexChanged += cmbContourMode_SelectedIndexChanged;
            

            // Binds coloring
            pbAutomaticallyProcessedHalo.DataBindings.Add("BackColor", _modelView, "AutomaticallyProcessHaloColor", true, DataSourceUpdateMode.OnPropertyChanged);
            pbManuallyDrawnHalo.DataBindings.Add("BackColor", _modelView, "ManuallyProcessHaloColor", true, DataSourceUpdateMode.OnPropertyChanged);
            pbHaloTag.DataBindings.Add("BackColor", _modelView, "HaloTagColor", true, DataSourceUpdateMode.OnPropertyChanged);
            pbImageDiameterColor.DataBindings.Add("BackColor", _modelView, "ImageDiameterColor", true, DataSourceUpdateMode.OnPropertyChanged);
            pbPlateDiameterColor.DataBindings.Add("BackColor", _modelView, "PlateDiameterColor", true, DataSourceUpdateMode.OnPropertyChanged);
            pbExpectedCenterAreaColor.DataBindings.Add("BackColor", _modelView, "ExpectedCenterAreaColor", true, DataSourceUpdateMode.OnPropertyChanged);

            // Binds AutoIncPlateID
            chkAutoIncrement.DataBindings.Add("Checked", _modelView, "AutoInc", true, DataSourceUpdateMode.OnPropertyChanged);

            // Binds result group
            cmbResultGroups.ValueMember = "id";
            cmbResultGroups.DisplayMember = "name";
            // The combo's DataSource is itself bound to ExistingResultGroups on the context. When
            // the context replaces that list, for example after a group is created, the combo
            // reloads without code here.
            cmbResultGroups.DataBindings.Add("DataSource", Context, "ExistingResultGroups", false, DataSourceUpdateMode.OnPropertyChanged);
            // Attached before SelectResultGroup runs, so a selection that method changes also
            // reaches this handler and writes the id into the edited recipe.
            cmbResultGroups.SelectedValueChanged += cmbResultGroups_SelectedValueChanged;

            // Both calls come last, after every data source is in place, because each one reads
            // the items its combo has loaded.
            SelectResultGroup();
            SetSelectedContourMode();
        }

        /// <summary>
        /// Copies the chosen group's id into the edited recipe. SelectedValue is read as text and
        /// parsed back to a long, so it must be set whenever this runs, including the direct call
        /// from SelectResultGroup.
        /// </summary>
        private void cmbResultGroups_SelectedValueChanged(object sender, EventArgs e)
        {
            // If nothing is selected, for example when the group list is empty, SelectedValue is
            // null and ToString throws a NullReferenceException. SetBindings does not catch it.
            Context.EditedRecipe.ResultGroup = long.Parse(cmbResultGroups.SelectedValue.ToString());
        }

        /// <summary>
        /// Selects the combo entry whose id matches the edited recipe's result group. If none
        /// matches, the handler is called by hand so the recipe takes whatever group the combo
        /// currently shows. This keeps the recipe's group and the visible choice in step.
        /// </summary>
        private void SelectResultGroup()
        {
            // Matching stops at the first item with the recipe's id, so duplicate ids resolve to
            // the earliest group in the list.
            foreach (ResultsGroup group in cmbResultGroups.Items)
            {
                // The recipe stores the group as a long, but it is compared through
                // Convert.ToInt32. A group number outside the int range throws an
                // OverflowException here.
                if (group.id == Convert.ToInt32(Context.EditedRecipe.ResultGroup))
                {
                    // Setting SelectedItem raises SelectedValueChanged when the selection actually
                    // changes, which writes the same id back into the recipe.
                    cmbResultGroups.SelectedItem = group;
                    return;
                }
            }

            // Reached when no item matches, including when the list is empty. The handler then
            // copies whatever id the combo currently shows into the recipe.
            cmbResultGroups_SelectedValueChanged(null, null);
        }

        /// <summary>
        /// Selects the model view's contour mode in the combo without triggering
        /// cmbContourMode_SelectedIndexChanged. Because the handler is detached, this does not
        /// write the mode back to the model view or cause another reprocessing. If no row matches,
        /// the combo keeps its current selection and that selection decides whether the
        /// color-selection group is shown.
        /// </summary>
        private void SetSelectedContourMode()
        {
            // The DataTable cast in the loop below relies on the DataSource assigned from
            // ExistingContourMode in SetBindings. This method is only called after that
            // assignment.
            cmbContourMode.SelectedIndexChanged -= cmbContourMode_SelectedIndexChanged;
            // Aselecciono el tipo de contour seleccionado en el dropdown
            foreach (var row in ((System.Data.DataTable)cmbContourMode.DataSource).Rows)
            {
                // The rows come from the DataTable given as the combo's DataSource. The
                // "enumerated" column must hold HalosContourMode values for this cast and for the
                // SelectedValue cast below.
                var mode = (HalosContourMode)((System.Data.DataRow)row)["enumerated"];

                if (mode == _modelView.SelectedContourMode)
                {
                    // Assigning the enum as SelectedValue finds the row whose enumerated column
                    // holds the same member. The break stops at the first match.
                    cmbContourMode.SelectedValue = mode;
                    break;
                }
            }

            // Unboxing a null SelectedValue throws, so the combo must hold a selection by this
            // point, either from the loop or from earlier.
            HalosContourMode selectedContourMode = (HalosContourMode)cmbContourMode.SelectedValue;
            // Color selection applies only to the Statistical contour mode, so the group is hidden
            // for every other mode.
            gbColorSelection.Visible = selectedContourMode == HalosContourMode.Statistical;
            // Reattached only after the selection and the group visibility are settled, so neither
            // step is mistaken for a user choice.
            cmbContourMode.SelectedIndexChanged += cmbContourMode_SelectedIndexChanged;
        }

        /// <summary>
        /// Runs only on user changes, because SetSelectedContourMode detaches it while selecting
        /// programmatically. Setting SelectedContourMode raises the model view's change, which
        /// reprocesses the image and calls SetSelectedContourMode.
        /// </summary>
        private void cmbContourMode_SelectedIndexChanged(object sender, EventArgs e)
        {
            HalosContourMode selectedContourMode = (HalosContourMode)cmbContourMode.SelectedValue;

            gbColorSelection.Visible = (selectedContourMode == HalosContourMode.Statistical);
            // Visibility is updated before the mode is written, so the group already reflects the
            // choice while the reprocessing started by this assignment runs.
            _modelView.SelectedContourMode = selectedContourMode;
        }

        /// <summary>
        /// El parse es el punto en que valida los valores que vienen desde input.
        /// Si están fuera de rango retorna el value en rango.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void txtValueBinding_Parse(object sender, ConvertEventArgs e)
        {
            // Clamps each typed value into its allowed range before the binding writes it to the
            // model view, so an out-of-range entry is replaced rather than rejected. The control's
            // Name picks the rule. A name with no case passes its value through unchanged. For
            // example, with PlateDiameter at 90, typing 120 into the max halo diameter stores
            // "90", and typing 0.5 into the min halo diameter stores "1.25".
            var control = ((Binding)sender).Control;

            // The plate diameter is capped at 90. The plate diameter in turn bounds the image
            // diameter, max halo diameter, peak distance, oversize and layout fields.
            const double plateDiameterMax = 90.0;
            const double plateDiameterMin = 0;

            const double layoutDiameterMin = 1.0;

            const double maxHaloDiameterMin = 1.25;

            const double imageDiamMin = 0.0;

            const double minPeakMin = 1.0;

            const double oversizeDiamMin = 0.0;

            const double layTolDiamMin = 0.0;

            const double peakRatioMax = 100d;
            const double peakRatioMin = 1d;

            const double tanTolMax = 1d;
            const double tanTolMin = 0d;

            const double thresholdMax = 100d;
            const double thresholdMin = 0d;

            const double tangentBaseMax = 100d;
            const double tangentBaseMin = 1d;

            // Offsets are symmetric around zero. With a max of 3, the offset range is -3 to 3, so
            // -4.2 becomes "-3".
            const double offsetRangeMax = 3d;
            const double offsetRangeMin = (-1d * offsetRangeMax);

            // control.Name is the designer Name string. If a text box is renamed in the designer,
            // its values pass through unclamped until the matching case label is renamed too.
            switch (control.Name)
            {
                case "txtHalosCount":
                    // The halos count limits are read from the model view on each parse, not taken
                    // from constants. double.Parse uses the current culture and throws a
                    // FormatException on text that is not a number, such as an empty box.
                    e.Value = LimitValue(double.Parse(e.Value.ToString()), _modelView.HalosCountLowerLimit, _modelView.HalosCountUpperLimit);
                    break;
                // The image diameter is capped by the current plate diameter. Lowering the plate
                // diameter later does not re-clamp a value already stored.
                case "txtImageDiameter":
                    e.Value = LimitValue(double.Parse(e.Value.ToString()), imageDiamMin, _modelView.PlateDiameter);
                    break;
                case "txtPlateDiameter":
                    e.Value = LimitValue(double.Parse(e.Value.ToString()), plateDiameterMin, plateDiameterMax);
                    break;
                // The max and min halo diameters limit each other. The max can't go below the
                // current min, and the min can't go above the current max. To widen the gap, edit
                // the bound on the side that moves first.
                case "txtMaxHaloDiameter":
                    // With MinHaloDiam at 5 and PlateDiameter at 90, typing 3 stores "5" and
                    // typing 95 stores "90".
                    e.Value = LimitValue(double.Parse(e.Value.ToString()), _modelView.MinHaloDiam, _modelView.PlateDiameter);
                    break;
                case "txtMinHaloDiameter":
                    // With MaxHaloDiam at 40, typing 50 stores "40". The floor is always the
                    // constant 1.25, whatever the plate size.
                    e.Value = LimitValue(double.Parse(e.Value.ToString()), maxHaloDiameterMin, _modelView.MaxHaloDiam);
                    break;
                case "txtImageOffsetX":
                    // Both offsets share one symmetric range, so typing 2.5 passes through
                    // unchanged while typing 5 stores "3".
                    e.Value = LimitValue(double.Parse(e.Value.ToString()), offsetRangeMin, offsetRangeMax);
                    break;
                case "txtImageOffsetY":
                    e.Value = LimitValue(double.Parse(e.Value.ToString()), offsetRangeMin, offsetRangeMax);
                    break;
                // These diameter-like settings share the current plate diameter as their upper
                // bound. Each keeps its own lower bound.
                case "txtMinPeakDistance":
                    // The minimum peak distance floors at 1, so typing 0 stores "1".
                    e.Value = LimitValue(double.Parse(e.Value.ToString()), minPeakMin, _modelView.PlateDiameter);
                    break;
                case "txtDiameterOversize":
                    e.Value = LimitValue(double.Parse(e.Value.ToString()), oversizeDiamMin, _modelView.PlateDiameter);
                    break;
                case "txtLayoutDiameter":
                    // The layout diameter floors at 1. With PlateDiameter at 60, typing 75 stores
                    // "60".
                    e.Value = LimitValue(double.Parse(e.Value.ToString()), layoutDiameterMin, _modelView.PlateDiameter);
                    break;
                case "txtLayoutTolerance":
                    e.Value = LimitValue(double.Parse(e.Value.ToString()), layTolDiamMin, _modelView.PlateDiameter);
                    break;
                case "txtMaxPeakRatio":
                    // The peak ratio is pinned to 1..100, so typing 0.5 stores "1".
                    e.Value = LimitValue(double.Parse(e.Value.ToString()), peakRatioMin, peakRatioMax);
                    break;
                case "txtTangentTolerance":
                    // The tangent tolerance is pinned to 0..1, so typing 1.5 stores "1" and typing
                    // -0.2 stores "0".
                    e.Value = LimitValue(double.Parse(e.Value.ToString()), tanTolMin, tanTolMax);
                    break;
                case "txtTangentBase":
                    // The tangent base is pinned to 1..100, so typing 0 stores "1".
                    e.Value = LimitValue(double.Parse(e.Value.ToString()), tangentBaseMin, tangentBaseMax);
                    break;
                case "txtDefaultThreshold":
                    e.Value = LimitValue(double.Parse(e.Value.ToString()), thresholdMin, thresholdMax);
                    break;
            }
        }

        /// <summary>
        /// Returns the value pinned to [min, max] as text in the current culture. Values equal to a
        /// bound pass through unchanged. This assumes min &lt;= max. If min &gt; max, any value
        /// below min returns min.
        /// </summary>
        private string LimitValue(double value, double min, double max)
        {
            // The checks use < and >, so NaN fails both and is returned as its own text.
            if (value < min)
                return min.ToString();
            if (value > max)
                return max.ToString();
            // ToString without a format uses the current culture, as double.Parse does in the
            // caller, so the text reads back the same way in that locale.
            return value.ToString();
        }

        /// <summary>
        /// Pushes the typed exposure into the model view, clamped to 1..150. Blank or whitespace
        /// text stores null, meaning no fixed exposure. Parse errors are shown in a message box,
        /// not thrown.
        /// </summary>
        private void txtExposureTime_TextChanged(object sender, EventArgs e)
        {
            // These exposure limits are local to this handler and separate from the constants in
            // txtValueBinding_Parse. Typing 0.5 stores 1, and typing 200 stores 150.
            var minExposure = 1;
            var maxExpsoure = 150;
            try
            {
                // The wait cursor is set on every keystroke, and the finally block restores the
                // default whether or not parsing succeeds.
                this.Cursor = System.Windows.Forms.Cursors.WaitCursor;
                if (string.IsNullOrWhiteSpace(txtExposureTime.Text))
                    _modelView.ExposureTime = null;
                else
                {
                    // Partial input, such as a lone minus sign or a decimal separator typed first,
                    // throws here. The catch shows the message on that keystroke and leaves the
                    // model view's exposure unchanged.
                    var expsoureTime = double.Parse(txtExposureTime.Text);
                    if (expsoureTime < minExposure) expsoureTime = minExposure;
                    else if (expsoureTime > maxExpsoure) expsoureTime = maxExpsoure;
                    // The clamped value is stored before the text is rewritten, so the model view
                    // never holds an out-of-range exposure, even for a moment.
                    _modelView.ExposureTime = expsoureTime;
                    // The text is rewritten only when clamping changed the value. That rewrite
                    // raises TextChanged once more, and the second pass finds no difference, so
                    // the handler does not loop. For example, typing 200 stores 150 and the box
                    // then shows "150".
                    if (double.Parse(txtExposureTime.Text) != expsoureTime)
                        txtExposureTime.Text = expsoureTime.ToString();
                }
            }
            catch (Exception exc)
            {
                MessageBox.Show(this, exc.Message, Application.ProductName);
            }
            finally
            {
                this.Cursor = System.Windows.Forms.Cursors.Default;
            }
        }

        /// <summary>
        /// Turning automatic exposure on immediately runs a capture through ButtonPlay. The box
        /// then shows the exposure the calibration last computed, to three decimals. Writing that
        /// text raises txtExposureTime_TextChanged, so the computed value is also stored back as
        /// ExposureTime. Turning it off only clears the flag.
        /// </summary>
        private void cbAutoExposure_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                this.Cursor = System.Windows.Forms.Cursors.WaitCursor;
                // The flag is stored before ButtonPlay runs, so the model view already holds it
                // during that capture.
                _modelView.AutomaticExposure = cbAutoExposure.Checked;
                if (cbAutoExposure.Checked)
                {
                    _modelView.ButtonPlay();
                    // If ButtonPlay throws, this line is skipped. The box keeps its old text,
                    // while AutomaticExposure stays set to true.
                    txtExposureTime.Text = Context.CurrentCalibration.LastCalculatedExposure.ToString("0.000");
                }
            }
            catch (Exception exc)
            {
                MessageBox.Show(this, exc.Message, Application.ProductName);
            }
            finally
            {
                this.Cursor = System.Windows.Forms.Cursors.Default;
            }
        }

        /// <summary>
        /// Any context change counts as activity and restarts the session timer. New results
        /// refresh the diameter boxes, and a different current recipe reselects its result group.
        /// </summary>
        private void Context_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            Context.reInitSessionTimer();
            switch (e.PropertyName)
            {
                // nameof ties these cases to HalosContext property names. The string cases in
                // _modelView_PropertyChanged have no such check.
                case nameof(HalosContext.Results):
                    RefreshResults();
                    break;
                case nameof(HalosContext.CurrentRecipe):
                    SelectResultGroup();
                    break;
            }
        }

        /// <summary>
        /// Shows LightingMode on the radio buttons. The mapping is 0 = none checked, 1 = reflected,
        /// 2 = transmitted, 3 = both, and it must stay the inverse of cbLighting_CheckedChanged.
        /// Any other value leaves the buttons as they were.
        /// </summary>
        private void RefreshLightingMode()
        {
            try
            {
                // The model view listener is detached while the buttons change. Checking a radio
                // button writes LightingMode back through cbLighting_CheckedChanged, which would
                // otherwise call this method again from inside itself. The finally block
                // reattaches the listener even if an exception escapes.
                _modelView.PropertyChanged -= _modelView_PropertyChanged;
                var mode = _modelView.LightingMode;
                switch (mode)
                {
                    // Mode 0 unchecks all three buttons. Each uncheck raises CheckedChanged, but
                    // cbLighting_CheckedChanged returns early for unchecked buttons, so
                    // LightingMode is not written.
                    case 0:
                        rbLighting_Transmitted.Checked = false;
                        rbLighting_Reflected.Checked = false;
                        rbLighting_Both.Checked = false;
                        break;
                    case 1:
                        rbLighting_Transmitted.Checked = false;
                        // All three buttons are set on each branch, so the result does not depend
                        // on the radio group unchecking the others by itself.
                        rbLighting_Reflected.Checked = true;
                        rbLighting_Both.Checked = false;
                        break;
                    case 2:
                        rbLighting_Transmitted.Checked = true;
                        rbLighting_Reflected.Checked = false;
                        rbLighting_Both.Checked = false;
                        break;
                    case 3:
                        rbLighting_Transmitted.Checked = false;
                        rbLighting_Reflected.Checked = false;
                        rbLighting_Both.Checked = true;
                        break;
                    default:
                        break;
                }
            }
            catch (Exception exc)
            {
                throw exc;
            }
            finally
            {
                _modelView.PropertyChanged += _modelView_PropertyChanged;
            }

        }

        /// <summary>
        /// Any model view change also restarts the session timer. The switch keeps labels, overlays
        /// and dependent controls in step with the edited values.
        /// </summary>
        private void _modelView_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            Context.reInitSessionTimer();
            switch (e.PropertyName)
            {
                case "InteractionMode":
                    // Highlights whichever of the accepted and rejected labels is the active
                    // target for the next color picked on the image.
                    if (_modelView.InteractionMode == HalosContext.InteractionModeEnum.AddAccepted)
                    {
                        lblRejectedColors.BackColor = System.Drawing.Color.FromKnownColor(System.Drawing.KnownColor.Transparent);
                        lblAcceptedColors.BackColor = System.Drawing.Color.FromKnownColor(System.Drawing.KnownColor.LightYellow);
                    }
                    else
                    {
                        lblAcceptedColors.BackColor = System.Drawing.Color.FromKnownColor(System.Drawing.KnownColor.Transparent);
                        lblRejectedColors.BackColor = System.Drawing.Color.FromKnownColor(System.Drawing.KnownColor.LightYellow);
                    }
                    break;
                // RefreshFirstHaloOrientation reads Context.ActiveRecipe, so the combo shows the
                // active recipe's angle even though this change came from the model view.
                case "FirstHaloOrientation":
                    RefreshFirstHaloOrientation();
                    break;
                case "MaxInterpolatedCountour":
                    lblMaxInterpolated.Text = Resources.MaxInterpolated + ": (" + _modelView.MaxInterpolatedCountour.ToString() + "%):";
                    break;
                case "Roudness":
                    lblRoundness.Text = Resources.Roundness + " (" + _modelView.Roudness.ToString() + "%):";
                    break;
                case "Smoothing":
                    lblSmoothing.Text = Resources.Smoothing + " (" + _modelView.Smoothing.ToString() + "):";
                    break;
                // The overlay is recomputed so it reflects the new threshold range while the
                // slider moves.
                case "ThresholdRange":
                    Context.ColorOverlay = Context.GetOverlayForSelectedColor();
                    lblThresholdRange.Text = Resources.ThresholdRange + " (" + _modelView.ThresholdRange.ToString() + "):";
                    break;
                case "ExposureTime":
                    // Two decimals are shown here when the box does not already hold the value.
                    // Auto exposure writes three, so the displayed precision depends on which path
                    // set the text last.
                    if (_modelView.ExposureTime == null)
                        txtExposureTime.Text = string.Empty;
                    else
                    {
                        double shown;
                        // The parsed text is compared so that the box is not rewritten while the
                        // user types a value that already matches. A rewrite would move the caret
                        // and run txtExposureTime_TextChanged again.
                        if (!double.TryParse(txtExposureTime.Text, out shown) || shown != _modelView.ExposureTime.Value)
                            txtExposureTime.Text = _modelView.ExposureTime.Value.ToString("0.00");
                    }
                    break;
                case "AutomaticExposure":
                    // Setting Checked raises cbAutoExposure_CheckedChanged when the state differs.
                    // If the new state is on, that handler starts a capture.
                    cbAutoExposure.Checked = _modelView.AutomaticExposure;
                    break;
                case "LightingMode":
                    RefreshLightingMode();
                    break;
                // Re-runs processing with the edited recipe only when an image has been captured
                // and processed already. Without a capture there is nothing to redo. The combo is
                // then resynced to the model view's mode.
                case "SelectedContourMode":
                    if ((Context.CapturedImage != null) && (Context.Results != null))
                        Context.RunProcess((System.Drawing.Bitmap)Context.CapturedImage, Context.EditedRecipe);

                    SetSelectedContourMode();
                    break;
                case "SelectedResultGroup":
                    // SelectResultGroup reselects the entry from the edited recipe's stored group
                    // id. If no entry matches, it writes the combo's current id into the recipe.
                    SelectResultGroup();
                    break;
            }
        }


        /// <summary>
        /// Shows the active recipe's first-halo angle in the combo. Only 0, 90, 180 and 270 have an
        /// entry. Any other angle displays as front (270), but the recipe itself is not changed by
        /// this display.
        /// </summary>
        private void RefreshFirstHaloOrientation()
        {
            // Each comparison is exact, so a stored angle such as 89.9 matches none of the first
            // four branches and falls to the final one.
            if (Context.ActiveRecipe.ValidContoursSettings.FirstHaloOrientation == 0)
                cmbFirstHaloOrientation.SelectedValue = 0.0;
            else if (Context.ActiveRecipe.ValidContoursSettings.FirstHaloOrientation == 90)
                cmbFirstHaloOrientation.SelectedValue = 90.0;
            else if (Context.ActiveRecipe.ValidContoursSettings.FirstHaloOrientation == 180)
                cmbFirstHaloOrientation.SelectedValue = 180.0;
            else if (Context.ActiveRecipe.ValidContoursSettings.FirstHaloOrientation == 270)
                cmbFirstHaloOrientation.SelectedValue = 270.0;
            else
                cmbFirstHaloOrientation.SelectedValue = 270.0;
                
        }

        /// <summary>
        /// Hovering over any of the shared labels shows the map image, and leaving hides it. The
        /// same pair of handlers is attached to nine labels, so the handler name does not limit it
        /// to the recipe name.
        /// </summary>
        private void lblRecipeName_MouseEnter(object sender, EventArgs e)
        {
            // This only sets a context flag. The map image itself is drawn by whatever watches
            // ShowHoughMapImage.
            Context.ShowHoughMapImage = true;
        }

        private void lblRecipeName_MouseLeave(object sender, EventArgs e)
        {
            Context.ShowHoughMapImage = false;
        }

        private void tbColorThreshold_MouseLeave(object sender, EventArgs e)
        {
            // A null overlay removes the selected-color overlay from the context.
            Context.ColorOverlay = null;
        }

        /// <summary>
        /// The selected-color overlay is shown only while the pointer is over the threshold slider
        /// or its label, and cleared on leave.
        /// </summary>
        private void tbColorThreshold_MouseEnter(object sender, EventArgs e)
        {
            Context.ColorOverlay = Context.GetOverlayForSelectedColor();
        }

        /// <summary>
        /// Closing with unsaved edits asks whether to save. Yes saves and closes only when
        /// PermittedToSave allows it, otherwise the panel stays open. No closes without saving.
        /// Cancel or any other answer keeps the panel open. The overlay is cleared first in every
        /// case.
        /// </summary>
        private void btnClose_Click(object sender, EventArgs e)
        {
            try
            {
                this.Cursor = System.Windows.Forms.Cursors.WaitCursor;
                Context.ColorOverlay = null;
                // CompareTo returns a nonzero value when the edited recipe differs from the
                // current one. Zero closes the panel without asking.
                if (Context.EditedRecipe.CompareTo(Context.CurrentRecipe) != 0)
                {
                    // With YesNoCancel, closing the dialog from its title bar returns Cancel,
                    // which keeps the panel open.
                    var response = MessageBox.Show(this, Resources.ThereAreChangesInEditedRecipe, Application.ProductName, MessageBoxButtons.YesNoCancel);
                    switch (response)
                    {
                        case DialogResult.Cancel:
                            break;
                        case DialogResult.Yes:
                            // PermittedToSave can show its own dialogs and decline. In that case
                            // the panel stays open with the edits kept.
                            if (PermittedToSave())
                            {
                                _modelView.ButtonSave();

                                this.Cursor = System.Windows.Forms.Cursors.WaitCursor;
                                Closing();
                            }
                            break;
                        case DialogResult.No:
                            Closing();
                            break;
                        default:
                            break;
                    }
                }
                else
                    Closing();
            }
            catch (Exception exc)
            {

                MessageBox.Show(this, exc.Message, Application.ProductName);
            }
            finally
            {
                this.Cursor = System.Windows.Forms.Cursors.Default;
            }
        }

        private void btnPlay_Click(object sender, EventArgs e)
        {
            // The session timer is restarted before the capture and outside the try block, so the
            // restart happens even if ButtonPlay throws.
            Context.reInitSessionTimer();
            try
            {
                this.Cursor = System.Windows.Forms.Cursors.WaitCursor;
                // Capture errors are shown in a message box instead of reaching the host form.
                _modelView.ButtonPlay();
            }
            catch (Exception exc)
            {

                MessageBox.Show(this, exc.Message, Application.ProductName);
            }
            finally
            {
                this.Cursor = System.Windows.Forms.Cursors.Default;
            }
        }

        private void btnDiscard_Click(object sender, EventArgs e)
        {
            Context.reInitSessionTimer();
            try
            {
                this.Cursor = System.Windows.Forms.Cursors.WaitCursor;
                // The discard goes through the model view. The bound controls show the restored
                // values once the model view raises its change events.
                _modelView.ButtonDiscard();
            }
            catch (Exception exc)
            {

                MessageBox.Show(this, exc.Message, Application.ProductName);
            }
            finally
            {
                this.Cursor = System.Windows.Forms.Cursors.Default;
            }
        }

        private void lblRejectedColors_Click(object sender, EventArgs e)
        {
            try
            {
                this.Cursor = System.Windows.Forms.Cursors.WaitCursor;
                // If the model view reports the change, _modelView_PropertyChanged moves the
                // yellow highlight to the rejected label, and the next color picked on the image
                // goes to the rejected list.
                _modelView.InteractionMode = HalosContext.InteractionModeEnum.AddRejected;
            }
            catch (Exception exc)
            {

                MessageBox.Show(this, exc.Message, Application.ProductName);
            }
            finally
            {
                this.Cursor = System.Windows.Forms.Cursors.Default;
            }
        }

        private void lblAcceptedColors_Click(object sender, EventArgs e)
        {
            try
            {
                this.Cursor = System.Windows.Forms.Cursors.WaitCursor;
                // If the model view reports the change, the highlight returns to the accepted
                // label.
                _modelView.InteractionMode = HalosContext.InteractionModeEnum.AddAccepted;
            }
            catch (Exception exc)
            {

                MessageBox.Show(this, exc.Message, Application.ProductName);
            }
            finally
            {
                this.Cursor = System.Windows.Forms.Cursors.Default;
            }
        }

        /// <summary>
        /// Refuses protected recipe names outright. If the name belongs to an existing recipe, an
        /// index of 0 or more, the user must confirm overwriting it with OK. Any other answer
        /// cancels the save.
        /// </summary>
        private bool PermittedToSave()
        {
            if (Context.checkIfProtectedRecipe(Context.EditedRecipe.Name))
            {
                MessageBox.Show(Resources.NotAllowedToChangeThisRecipe + " '" + Context.EditedRecipe.Name + "'.", Application.ProductName, MessageBoxButtons.OK);
                return false;
            }
            // A negative result means no existing recipe has this name, so the save goes ahead
            // without an overwrite prompt.
            if (RecipeSettings_MV.CheckRecipeNameIsActive(Context.EditedRecipe.Name, Context) >= 0)
            {
                if (MessageBox.Show(this, string.Format(Resources.ConfirmOverrideRecipe, Context.EditedRecipe.Name), Application.ProductName, MessageBoxButtons.OKCancel) != DialogResult.OK)
                {
                    return false;
                }
            }
            return true;
        }

        private void btnSave_Click(object sender, EventArgs e)
        {
            try
            {
                this.Cursor = System.Windows.Forms.Cursors.WaitCursor;
                // When saving is refused, nothing is written and the edits stay in the controls
                // and the model view.
                if (PermittedToSave())
                {
                    _modelView.ButtonSave();
                }
                else
                {
                    this.Cursor = System.Windows.Forms.Cursors.Default;
                }
            }
            catch (Exception exc)
            {

                MessageBox.Show(this, exc.Message, Application.ProductName);
            }
            finally
            {
                this.Cursor = System.Windows.Forms.Cursors.Default;
            }
        }

        /// <summary>
        /// Deletion runs only after the user confirms with OK. Cancel or closing the dialog does
        /// nothing.
        /// </summary>
        private void btnDelete_Click(object sender, EventArgs e)
        {
            try
            {
                this.Cursor = System.Windows.Forms.Cursors.WaitCursor;
                // The prompt text is a fixed string rather than a resource, so it is not localized
                // with the rest of the panel.
                if (MessageBox.Show(this, "Current recipe will be deleted. Are you sure?", Application.ProductName, MessageBoxButtons.OKCancel, MessageBoxIcon.Asterisk) == DialogResult.OK)
                    _modelView.ButtonDeleteRecipe();
            }
            catch (Exception exc)
            {

                MessageBox.Show(this, exc.Message, Application.ProductName);
            }
            finally
            {
                this.Cursor = System.Windows.Forms.Cursors.Default;
            }
        }

        /// <summary>
        /// Fires for both the button being unchecked and the one being checked, but only the checked
        /// button writes LightingMode. The codes match those read in RefreshLightingMode.
        /// </summary>
        private void cbLighting_CheckedChanged(object sender, EventArgs e)
        {
            // sender is cast to RadioButton, so this handler can only be attached to radio
            // buttons. The three lighting buttons are wired to it in InitializeComponent.
            var cb = (RadioButton)sender;
            if (!cb.Checked) return;
            // A checked radio button that is none of the three lighting buttons falls to the last
            // branch and writes 0.
            if (cb == rbLighting_Both)
                _modelView.LightingMode = 3;
            else if (cb == rbLighting_Transmitted)
                _modelView.LightingMode = 2;
            else if (cb == rbLighting_Reflected)
                _modelView.LightingMode = 1;
            else
                _modelView.LightingMode = 0;
        }

        /// <summary>
        /// muestra los diametros hallados en base a Context.Results. se llama cada vez
        /// que se recibe un evento Context_PropertyChanged con propertyName 'Results'.
        /// </summary>
        private void RefreshResults()
        {
            // All eight boxes are hidden first, so a result with fewer diameters than the previous
            // one leaves no stale values on screen.
            for (int i = 0; i < Diameters.Length; i++)
            {
                Diameters[i].Visible = false;
                LblDiameters[i].Visible = false;
            }
            // With no results, or results without a diameter array, every box stays hidden.
            if (Context.Results == null) return;
            if (Context.Results.Diameters == null) return;
            // Box i shows diameter i with two decimals. With three diameters, boxes 01 to 03
            // appear and 04 to 08 stay hidden.
            for (int i = 0; i < Context.Results.Diameters.Length; i++)
            {
                Diameters[i].Visible = true;
                LblDiameters[i].Visible = true;
                Diameters[i].Text = Context.Results.Diameters[i].ToString("0.00");
            }
        }

        /// <summary>
        /// Hides all result boxes at construction. Each label's Tag is set to its zero-based index,
        /// which matches its position in Diameters and LblDiameters.
        /// </summary>
        private void ResultsToInvisible()
        {
            for (int i = 0; i < Diameters.Length; i++)
            {
                Diameters[i].Visible = false;
                LblDiameters[i].Visible = false;
                LblDiameters[i].Tag = i;
            }
        }

        /// <summary>
        /// SelectedValue holds the double Orientation of the chosen entry, so the unboxing cast to
        /// double is exact.
        /// </summary>
        private void cmbFirstHaloOrientation_SelectedIndexChanged(object sender, EventArgs e)
        {
            _modelView.FirstHaloOrientation = (double)cmbFirstHaloOrientation.SelectedValue;
        }

        #region set colors

        /// <summary>
        /// Each color button only opens the model view's picker for one setting. The matching
        /// swatch on the Coloring tab follows through its BackColor binding.
        /// </summary>
        private void btnAutomaticallyProcessedHalo_Click(object sender, EventArgs e)
        {
            _modelView.btnAutomaticallyProcessHalo_ColorPicker();
        }

        /// <summary>
        /// Like the other color buttons, this is wired in InitializeComponent, so it stays attached
        /// after ClearBindings and uses the same model view on every show.
        /// </summary>
        private void btnManuallyDrawnHalo_Click(object sender, EventArgs e)
        {
            _modelView.btnManualProcessHalo_ColorPicker();
        }

        private void btnHaloTag_Click(object sender, EventArgs e)
        {
            _modelView.btnHaloTag_ColorPicker();
        }

        private void btnImageDiameterColor_Click(object sender, EventArgs e)
        {
            _modelView.btnImageDiameter_ColorPicker();
        }

        private void btnPlateDiameterColor_Click(object sender, EventArgs e)
        {
            _modelView.btnPlateDiameter_ColorPicker();
        }

        private void btnExpectedCenterAreaColor_Click(object sender, EventArgs e)
        {
            _modelView.btnExpectedCenterArea_ColorPicker();
        }

        #endregion

        /// <summary>
        /// UpdateResultsGroup runs whether or not creating the group failed, so the group list is
        /// refreshed in both cases. The cursor is restored through the context only after that
        /// refresh.
        /// </summary>
        private void btnManageResultGroups_Click(object sender, EventArgs e)
        {
            // The wait cursor is set on the context here, not on this control as the other buttons
            // do. It is reset only after the group list has been refreshed below.
            Context.CurrentCursor = Cursors.WaitCursor;
            try
            {
                Context.btnCreateResultsGroup();
            }
            catch (Exception exc)
            {
                // The error box is shown without an owner window or a product caption, unlike the
                // other handlers in this panel.
                MessageBox.Show(Resources.ErrorCreatingResultGroup + "\n\n" + exc.Message);
            }
            Context.UpdateResultsGroup();
            Context.CurrentCursor = Cursors.Default;
        }

        #region Component Designer generated code

        /// <summary>
        /// InitializeComponent never assigns components, so it stays null and Dispose skips it.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// The component container is disposed only when disposing is true and it exists. The base
        /// class then disposes the child controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the control tree. The designer captions are replaced by SetGlobalizationText, and
        /// the placeholder 88.88 diameter texts stay hidden until RefreshResults writes real
        /// values.
        /// </summary>
        private void InitializeComponent()
        {
            this.gbDiameters = new System.Windows.Forms.GroupBox();
            this.txtD08 = new System.Windows.Forms.TextBox();
            this.lblD08 = new System.Windows.Forms.Label();
            this.txtD07 = new System.Windows.Forms.TextBox();
            this.lblD07 = new System.Windows.Forms.Label();
            this.txtD06 = new System.Windows.Forms.TextBox();
            this.lblD06 = new System.Windows.Forms.Label();
            this.txtD05 = new System.Windows.Forms.TextBox();
            this.lblD05 = new System.Windows.Forms.Label();
            this.txtD04 = new System.Windows.Forms.TextBox();
            this.lblD04 = new System.Windows.Forms.Label();
            this.txtD03 = new System.Windows.Forms.TextBox();
            this.lblD03 = new System.Windows.Forms.Label();
            this.txtD02 = new System.Windows.Forms.TextBox();
            this.lblD02 = new System.Windows.Forms.Label();
            this.txtD01 = new System.Windows.Forms.TextBox();
            this.lblD01 = new System.Windows.Forms.Label();
            this.tlpButtons = new System.Windows.Forms.TableLayoutPanel();
            this.btnDiscardChanges = new System.Windows.Forms.Button();
            this.btnSaveChanges = new System.Windows.Forms.Button();
            this.btnPlay = new System.Windows.Forms.Button();
            this.btnDeleteRecipe = new System.Windows.Forms.Button();
            this.tabRecipeSettings = new System.Windows.Forms.TabControl();
            this.tabPageBasicSettings = new System.Windows.Forms.TabPage();
            this.gbResultGroup = new System.Windows.Forms.GroupBox();
            this.btnManageResultGroups = new System.Windows.Forms.Button();
            this.cmbResultGroups = new System.Windows.Forms.ComboBox();
            this.gbContourSettings = new System.Windows.Forms.GroupBox();
            this.tbRoundness = new System.Windows.Forms.TrackBar();
            this.tbSmoothing = new System.Windows.Forms.TrackBar();
            this.tbMaxInterpolated = new System.Windows.Forms.TrackBar();
            this.lblSmoothing = new System.Windows.Forms.Label();
            this.lblRoundness = new System.Windows.Forms.Label();
            this.tbThresholdRange = new System.Windows.Forms.TrackBar();
            this.lblMaxInterpolated = new System.Windows.Forms.Label();
            this.lblThresholdRange = new System.Windows.Forms.Label();
            this.lblContourMode = new System.Windows.Forms.Label();
            this.cmbContourMode = new System.Windows.Forms.ComboBox();
            this.gbHaloConstraints = new System.Windows.Forms.GroupBox();
            this.txtMinHaloDiameter = new System.Windows.Forms.TextBox();
            this.lblMinHaloDiameter = new System.Windows.Forms.Label();
            this.txtMaxHaloDiameter = new System.Windows.Forms.TextBox();
            this.lblMaxHaloDiameter = new System.Windows.Forms.Label();
            this.txtRecipeComment = new System.Windows.Forms.TextBox();
            this.lblRecipeComments = new System.Windows.Forms.Label();
            this.txtRecipeName = new System.Windows.Forms.TextBox();
            this.lblRecipeName = new System.Windows.Forms.Label();
            this.tabPageLayout = new System.Windows.Forms.TabPage();
            this.cmbFirstHaloOrientation = new System.Windows.Forms.ComboBox();
            this.txtLayoutTolerance = new System.Windows.Forms.TextBox();
            this.lblLayoutTolerance = new System.Windows.Forms.Label();
            this.txtLayoutDiameter = new System.Windows.Forms.TextBox();
            this.lblLayoutDiameter = new System.Windows.Forms.Label();
            this.lblFirstHaloOrientation = new System.Windows.Forms.Label();
            this.txtHalosCount = new System.Windows.Forms.TextBox();
            this.lblHalosCount = new System.Windows.Forms.Label();
            this.tabPageImageCapture = new System.Windows.Forms.TabPage();
            this.gbExposure = new System.Windows.Forms.GroupBox();
            this.txtExposureTime = new System.Windows.Forms.TextBox();
            this.lblExposureTime = new System.Windows.Forms.Label();
            this.cbAutoExposure = new System.Windows.Forms.CheckBox();
            this.gbLighting = new System.Windows.Forms.GroupBox();
            this.rbLighting_Both = new System.Windows.Forms.RadioButton();
            this.rbLighting_Reflected = new System.Windows.Forms.RadioButton();
            this.rbLighting_Transmitted = new System.Windows.Forms.RadioButton();
            this.txtImageOffsetY = new System.Windows.Forms.TextBox();
            this.lblImageOffsetY = new System.Windows.Forms.Label();
            this.txtImageOffsetX = new System.Windows.Forms.TextBox();
            this.lblImageOffsetX = new System.Windows.Forms.Label();
            this.txtImageDiameter = new System.Windows.Forms.TextBox();
            this.lblImageDiameter = new System.Windows.Forms.Label();
            this.txtPlateDiameter = new System.Windows.Forms.TextBox();
            this.lblPlateDiameter = new System.Windows.Forms.Label();
            this.tabPageAdvanced = new System.Windows.Forms.TabPage();
            this.chkAutoIncrement = new System.Windows.Forms.CheckBox();
            this.gbColorSelection = new System.Windows.Forms.GroupBox();
            this.tlpVisualColorSelection = new System.Windows.Forms.TableLayoutPanel();
            this.lblRejectedColors = new System.Windows.Forms.Label();
            this.lblAcceptedColors = new System.Windows.Forms.Label();
            this.txtDefaultThreshold = new System.Windows.Forms.TextBox();
            this.lblDefaultThreshold = new System.Windows.Forms.Label();
            this.txtDiameterOversize = new System.Windows.Forms.TextBox();
            this.lblDiameterOversize = new System.Windows.Forms.Label();
            this.txtTangentBase = new System.Windows.Forms.TextBox();
            this.lblTangentBase = new System.Windows.Forms.Label();
            this.txtTangentTolerance = new System.Windows.Forms.TextBox();
            this.lblTangentTolerance = new System.Windows.Forms.Label();
            this.txtMinPeakDistance = new System.Windows.Forms.TextBox();
            this.lblMinPeakDistance = new System.Windows.Forms.Label();
            this.txtMaxPeakRatio = new System.Windows.Forms.TextBox();
            this.lblMaxPeakRatio = new System.Windows.Forms.Label();
            this.tabColoring = new System.Windows.Forms.TabPage();
            this.pbExpectedCenterAreaColor = new System.Windows.Forms.PictureBox();
            this.btnExpectedCenterAreaColor = new System.Windows.Forms.Button();
            this.lblExpectedCentersAreaColor = new System.Windows.Forms.Label();
            this.pbImageDiameterColor = new System.Windows.Forms.PictureBox();
            this.btnImageDiameterColor = new System.Windows.Forms.Button();
            this.lblImageDiameterColor = new System.Windows.Forms.Label();
            this.pbPlateDiameterColor = new System.Windows.Forms.PictureBox();
            this.btnPlateDiameterColor = new System.Windows.Forms.Button();
            this.lblPlateDiameterColor = new System.Windows.Forms.Label();
            this.pbHaloTag = new System.Windows.Forms.PictureBox();
            this.pbManuallyDrawnHalo = new System.Windows.Forms.PictureBox();
            this.pbAutomaticallyProcessedHalo = new System.Windows.Forms.PictureBox();
            this.btnHaloTag = new System.Windows.Forms.Button();
            this.btnManuallyDrawnHalo = new System.Windows.Forms.Button();
            this.btnAutomaticallyProcessedHalo = new System.Windows.Forms.Button();
            this.lblHaloTagColor = new System.Windows.Forms.Label();
            this.lblManuallyDrawnHaloColor = new System.Windows.Forms.Label();
            this.lblAutomaticallyProcessedHaloColor = new System.Windows.Forms.Label();
            this.btnClose = new System.Windows.Forms.Button();
            this.lblRecipeSettings = new System.Windows.Forms.Label();
            this.gbDiameters.SuspendLayout();
            this.tlpButtons.SuspendLayout();
            this.tabRecipeSettings.SuspendLayout();
            this.tabPageBasicSettings.SuspendLayout();
            this.gbResultGroup.SuspendLayout();
            this.gbContourSettings.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.tbRoundness)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.tbSmoothing)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.tbMaxInterpolated)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.tbThresholdRange)).BeginInit();
            this.gbHaloConstraints.SuspendLayout();
            this.tabPageLayout.SuspendLayout();
            this.tabPageImageCapture.SuspendLayout();
            this.gbExposure.SuspendLayout();
            this.gbLighting.SuspendLayout();
            this.tabPageAdvanced.SuspendLayout();
            this.gbColorSelection.SuspendLayout();
            this.tabColoring.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pbExpectedCenterAreaColor)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbImageDiameterColor)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbPlateDiameterColor)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbHaloTag)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbManuallyDrawnHalo)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbAutomaticallyProcessedHalo)).BeginInit();
            this.SuspendLayout();
            // 
            // gbDiameters
            // 
            this.gbDiameters.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.gbDiameters.Controls.Add(this.txtD08);
            this.gbDiameters.Controls.Add(this.lblD08);
            this.gbDiameters.Controls.Add(this.txtD07);
            this.gbDiameters.Controls.Add(this.lblD07);
            this.gbDiameters.Controls.Add(this.txtD06);
            this.gbDiameters.Controls.Add(this.lblD06);
            this.gbDiameters.Controls.Add(this.txtD05);
            this.gbDiameters.Controls.Add(this.lblD05);
            this.gbDiameters.Controls.Add(this.txtD04);
            this.gbDiameters.Controls.Add(this.lblD04);
            this.gbDiameters.Controls.Add(this.txtD03);
            this.gbDiameters.Controls.Add(this.lblD03);
            this.gbDiameters.Controls.Add(this.txtD02);
            this.gbDiameters.Controls.Add(this.lblD02);
            this.gbDiameters.Controls.Add(this.txtD01);
            this.gbDiameters.Controls.Add(this.lblD01);
            this.gbDiameters.Font = new System.Drawing.Font("Arial", 12F);
            this.gbDiameters.Location = new System.Drawing.Point(8, 553);
            this.gbDiameters.Margin = new System.Windows.Forms.Padding(2);
            this.gbDiameters.Name = "gbDiameters";
            this.gbDiameters.Padding = new System.Windows.Forms.Padding(2);
            this.gbDiameters.Size = new System.Drawing.Size(373, 85);
            this.gbDiameters.TabIndex = 22;
            this.gbDiameters.TabStop = false;
            this.gbDiameters.Text = "Diameters (mm)";
            // 
            // txtD08
            // 
            this.txtD08.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.txtD08.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtD08.Location = new System.Drawing.Point(322, 53);
            this.txtD08.Margin = new System.Windows.Forms.Padding(2);
            this.txtD08.Name = "txtD08";
            this.txtD08.ReadOnly = true;
            this.txtD08.Size = new System.Drawing.Size(46, 26);
            this.txtD08.TabIndex = 15;
            this.txtD08.Text = "88.88";
            // 
            // lblD08
            // 
            this.lblD08.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lblD08.AutoSize = true;
            this.lblD08.Font = new System.Drawing.Font("Arial", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblD08.Location = new System.Drawing.Point(283, 54);
            this.lblD08.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.lblD08.Name = "lblD08";
            this.lblD08.Size = new System.Drawing.Size(37, 22);
            this.lblD08.TabIndex = 14;
            this.lblD08.Text = "08:";
            this.lblD08.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // txtD07
            // 
            this.txtD07.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.txtD07.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtD07.Location = new System.Drawing.Point(234, 53);
            this.txtD07.Margin = new System.Windows.Forms.Padding(2);
            this.txtD07.Name = "txtD07";
            this.txtD07.ReadOnly = true;
            this.txtD07.Size = new System.Drawing.Size(46, 26);
            this.txtD07.TabIndex = 13;
            this.txtD07.Text = "88.88";
            // 
            // lblD07
            // 
            this.lblD07.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lblD07.AutoSize = true;
            this.lblD07.Font = new System.Drawing.Font("Arial", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblD07.Location = new System.Drawing.Point(196, 54);
            this.lblD07.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.lblD07.Name = "lblD07";
            this.lblD07.Size = new System.Drawing.Size(37, 22);
            this.lblD07.TabIndex = 12;
            this.lblD07.Text = "07:";
            this.lblD07.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // txtD06
            // 
            this.txtD06.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.txtD06.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtD06.Location = new System.Drawing.Point(146, 53);
            this.txtD06.Margin = new System.Windows.Forms.Padding(2);
            this.txtD06.Name = "txtD06";
            this.txtD06.ReadOnly = true;
            this.txtD06.Size = new System.Drawing.Size(46, 26);
            this.txtD06.TabIndex = 11;
            this.txtD06.Text = "88.88";
            // 
            // lblD06
            // 
            this.lblD06.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lblD06.AutoSize = true;
            this.lblD06.Font = new System.Drawing.Font("Arial", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblD06.Location = new System.Drawing.Point(108, 54);
            this.lblD06.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.lblD06.Name = "lblD06";
            this.lblD06.Size = new System.Drawing.Size(37, 22);
            this.lblD06.TabIndex = 10;
            this.lblD06.Text = "06:";
            this.lblD06.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // txtD05
            // 
            this.txtD05.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.txtD05.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtD05.Location = new System.Drawing.Point(58, 53);
            this.txtD05.Margin = new System.Windows.Forms.Padding(2);
            this.txtD05.Name = "txtD05";
            this.txtD05.ReadOnly = true;
            this.txtD05.Size = new System.Drawing.Size(46, 26);
            this.txtD05.TabIndex = 9;
            this.txtD05.Text = "88.88";
            // 
            // lblD05
            // 
            this.lblD05.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lblD05.AutoSize = true;
            this.lblD05.Font = new System.Drawing.Font("Arial", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblD05.Location = new System.Drawing.Point(20, 54);
            this.lblD05.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.lblD05.Name = "lblD05";
            this.lblD05.Size = new System.Drawing.Size(37, 22);
            this.lblD05.TabIndex = 8;
            this.lblD05.Text = "05:";
            this.lblD05.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // txtD04
            // 
            this.txtD04.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.txtD04.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtD04.Location = new System.Drawing.Point(322, 24);
            this.txtD04.Margin = new System.Windows.Forms.Padding(2);
            this.txtD04.Name = "txtD04";
            this.txtD04.ReadOnly = true;
            this.txtD04.Size = new System.Drawing.Size(46, 26);
            this.txtD04.TabIndex = 7;
            this.txtD04.Text = "88.88";
            // 
            // lblD04
            // 
            this.lblD04.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lblD04.AutoSize = true;
            this.lblD04.Font = new System.Drawing.Font("Arial", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblD04.Location = new System.Drawing.Point(283, 24);
            this.lblD04.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.lblD04.Name = "lblD04";
            this.lblD04.Size = new System.Drawing.Size(37, 22);
            this.lblD04.TabIndex = 6;
            this.lblD04.Text = "04:";
            this.lblD04.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // txtD03
            // 
            this.txtD03.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.txtD03.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtD03.Location = new System.Drawing.Point(234, 24);
            this.txtD03.Margin = new System.Windows.Forms.Padding(2);
            this.txtD03.Name = "txtD03";
            this.txtD03.ReadOnly = true;
            this.txtD03.Size = new System.Drawing.Size(46, 26);
            this.txtD03.TabIndex = 5;
            this.txtD03.Text = "88.88";
            // 
            // lblD03
            // 
            this.lblD03.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lblD03.AutoSize = true;
            this.lblD03.Font = new System.Drawing.Font("Arial", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblD03.Location = new System.Drawing.Point(196, 24);
            this.lblD03.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.lblD03.Name = "lblD03";
            this.lblD03.Size = new System.Drawing.Size(37, 22);
            this.lblD03.TabIndex = 4;
            this.lblD03.Text = "03:";
            this.lblD03.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // txtD02
            // 
            this.txtD02.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.txtD02.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtD02.Location = new System.Drawing.Point(146, 24);
            this.txtD02.Margin = new System.Windows.Forms.Padding(2);
            this.txtD02.Name = "txtD02";
            this.txtD02.ReadOnly = true;
            this.txtD02.Size = new System.Drawing.Size(46, 26);
            this.txtD02.TabIndex = 3;
            this.txtD02.Text = "88.88";
            // 
            // lblD02
            // 
            this.lblD02.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lblD02.AutoSize = true;
            this.lblD02.Font = new System.Drawing.Font("Arial", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblD02.Location = new System.Drawing.Point(108, 24);
            this.lblD02.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.lblD02.Name = "lblD02";
            this.lblD02.Size = new System.Drawing.Size(37, 22);
            this.lblD02.TabIndex = 2;
            this.lblD02.Text = "02:";
            this.lblD02.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // txtD01
            // 
            this.txtD01.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.txtD01.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtD01.Location = new System.Drawing.Point(58, 24);
            this.txtD01.Margin = new System.Windows.Forms.Padding(2);
            this.txtD01.Name = "txtD01";
            this.txtD01.ReadOnly = true;
            this.txtD01.Size = new System.Drawing.Size(46, 26);
            this.txtD01.TabIndex = 1;
            this.txtD01.Text = "88.88";
            // 
            // lblD01
            // 
            this.lblD01.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lblD01.AutoSize = true;
            this.lblD01.Font = new System.Drawing.Font("Arial", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblD01.Location = new System.Drawing.Point(20, 24);
            this.lblD01.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.lblD01.Name = "lblD01";
            this.lblD01.Size = new System.Drawing.Size(37, 22);
            this.lblD01.TabIndex = 0;
            this.lblD01.Text = "01:";
            this.lblD01.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // tlpButtons
            // 
            this.tlpButtons.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tlpButtons.BackColor = System.Drawing.Color.White;
            this.tlpButtons.ColumnCount = 3;
            this.tlpButtons.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 33.33F));
            this.tlpButtons.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 33.33F));
            this.tlpButtons.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 33.33F));
            this.tlpButtons.Controls.Add(this.btnDiscardChanges, 2, 0);
            this.tlpButtons.Controls.Add(this.btnSaveChanges, 1, 0);
            this.tlpButtons.Controls.Add(this.btnPlay, 0, 0);
            this.tlpButtons.Location = new System.Drawing.Point(0, 634);
            this.tlpButtons.Margin = new System.Windows.Forms.Padding(2);
            this.tlpButtons.Name = "tlpButtons";
            this.tlpButtons.RowCount = 1;
            this.tlpButtons.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tlpButtons.Size = new System.Drawing.Size(388, 39);
            this.tlpButtons.TabIndex = 6;
            // 
            // btnDiscardChanges
            // 
            this.btnDiscardChanges.Dock = System.Windows.Forms.DockStyle.Fill;
            this.btnDiscardChanges.FlatAppearance.BorderSize = 0;
            this.btnDiscardChanges.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnDiscardChanges.Image = global::Halos.Properties.Resources.UndoImg;
            this.btnDiscardChanges.Location = new System.Drawing.Point(260, 2);
            this.btnDiscardChanges.Margin = new System.Windows.Forms.Padding(2);
            this.btnDiscardChanges.Name = "btnDiscardChanges";
            this.btnDiscardChanges.Size = new System.Drawing.Size(126, 35);
            this.btnDiscardChanges.TabIndex = 2;
            this.btnDiscardChanges.UseVisualStyleBackColor = true;
            this.btnDiscardChanges.Click += new System.EventHandler(this.btnDiscard_Click);
            // 
            // btnSaveChanges
            // 
            this.btnSaveChanges.Dock = System.Windows.Forms.DockStyle.Fill;
            this.btnSaveChanges.FlatAppearance.BorderSize = 0;
            this.btnSaveChanges.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnSaveChanges.Image = global::Halos.Properties.Resources.SaveImg;
            this.btnSaveChanges.Location = new System.Drawing.Point(131, 2);
            this.btnSaveChanges.Margin = new System.Windows.Forms.Padding(2);
            this.btnSaveChanges.Name = "btnSaveChanges";
            this.btnSaveChanges.Size = new System.Drawing.Size(125, 35);
            this.btnSaveChanges.TabIndex = 1;
            this.btnSaveChanges.UseVisualStyleBackColor = true;
            // 
            // btnPlay
            // 
            this.btnPlay.Dock = System.Windows.Forms.DockStyle.Fill;
            this.btnPlay.FlatAppearance.BorderSize = 0;
            this.btnPlay.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnPlay.Image = global::Halos.Properties.Resources.PlayImg;
            this.btnPlay.Location = new System.Drawing.Point(2, 2);
            this.btnPlay.Margin = new System.Windows.Forms.Padding(2);
            this.btnPlay.Name = "btnPlay";
            this.btnPlay.Size = new System.Drawing.Size(125, 35);
            this.btnPlay.TabIndex = 0;
            this.btnPlay.UseVisualStyleBackColor = true;
            this.btnPlay.Click += new System.EventHandler(this.btnPlay_Click);
            // 
            // btnDeleteRecipe
            // 
            this.btnDeleteRecipe.Dock = System.Windows.Forms.DockStyle.Fill;
            this.btnDeleteRecipe.Location = new System.Drawing.Point(293, 2);
            this.btnDeleteRecipe.Margin = new System.Windows.Forms.Padding(2);
            this.btnDeleteRecipe.Name = "btnDeleteRecipe";
            this.btnDeleteRecipe.Size = new System.Drawing.Size(93, 35);
            this.btnDeleteRecipe.TabIndex = 3;
            this.btnDeleteRecipe.Text = "Delete Recipe";
            this.btnDeleteRecipe.UseVisualStyleBackColor = true;
            this.btnDeleteRecipe.Click += new System.EventHandler(this.btnDelete_Click);
            // 
            // tabRecipeSettings
            // 
            this.tabRecipeSettings.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tabRecipeSettings.Controls.Add(this.tabPageBasicSettings);
            this.tabRecipeSettings.Controls.Add(this.tabPageLayout);
            this.tabRecipeSettings.Controls.Add(this.tabPageImageCapture);
            this.tabRecipeSettings.Controls.Add(this.tabPageAdvanced);
            this.tabRecipeSettings.Controls.Add(this.tabColoring);
            this.tabRecipeSettings.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.tabRecipeSettings.Location = new System.Drawing.Point(0, 41);
            this.tabRecipeSettings.Margin = new System.Windows.Forms.Padding(2);
            this.tabRecipeSettings.Name = "tabRecipeSettings";
            this.tabRecipeSettings.SelectedIndex = 0;
            this.tabRecipeSettings.Size = new System.Drawing.Size(388, 506);
            this.tabRecipeSettings.TabIndex = 5;
            // 
            // tabPageBasicSettings
            // 
            this.tabPageBasicSettings.Controls.Add(this.gbResultGroup);
            this.tabPageBasicSettings.Controls.Add(this.gbContourSettings);
            this.tabPageBasicSettings.Controls.Add(this.gbHaloConstraints);
            this.tabPageBasicSettings.Controls.Add(this.txtRecipeComment);
            this.tabPageBasicSettings.Controls.Add(this.lblRecipeComments);
            this.tabPageBasicSettings.Controls.Add(this.txtRecipeName);
            this.tabPageBasicSettings.Controls.Add(this.lblRecipeName);
            this.tabPageBasicSettings.Location = new System.Drawing.Point(4, 25);
            this.tabPageBasicSettings.Margin = new System.Windows.Forms.Padding(2);
            this.tabPageBasicSettings.Name = "tabPageBasicSettings";
            this.tabPageBasicSettings.Padding = new System.Windows.Forms.Padding(2);
            this.tabPageBasicSettings.Size = new System.Drawing.Size(380, 477);
            this.tabPageBasicSettings.TabIndex = 0;
            this.tabPageBasicSettings.Text = "Basic Settings";
            this.tabPageBasicSettings.UseVisualStyleBackColor = true;
            // 
            // gbResultGroup
            // 
            this.gbResultGroup.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.gbResultGroup.Controls.Add(this.btnManageResultGroups);
            this.gbResultGroup.Controls.Add(this.cmbResultGroups);
            this.gbResultGroup.Font = new System.Drawing.Font("Arial", 14.25F);
            this.gbResultGroup.Location = new System.Drawing.Point(4, 109);
            this.gbResultGroup.Name = "gbResultGroup";
            this.gbResultGroup.Size = new System.Drawing.Size(373, 87);
            this.gbResultGroup.TabIndex = 24;
            this.gbResultGroup.TabStop = false;
            this.gbResultGroup.Text = "Result Group";
            // 
            // btnManageResultGroups
            // 
            this.btnManageResultGroups.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.btnManageResultGroups.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnManageResultGroups.Location = new System.Drawing.Point(17, 52);
            this.btnManageResultGroups.Name = "btnManageResultGroups";
            this.btnManageResultGroups.Size = new System.Drawing.Size(341, 29);
            this.btnManageResultGroups.TabIndex = 283;
            this.btnManageResultGroups.Text = "Create Result Group";
            this.btnManageResultGroups.UseVisualStyleBackColor = true;
            this.btnManageResultGroups.Click += new System.EventHandler(this.btnManageResultGroups_Click);
            // 
            // cmbResultGroups
            // 
            this.cmbResultGroups.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.cmbResultGroups.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbResultGroups.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cmbResultGroups.FormattingEnabled = true;
            this.cmbResultGroups.Location = new System.Drawing.Point(17, 24);
            this.cmbResultGroups.Name = "cmbResultGroups";
            this.cmbResultGroups.Size = new System.Drawing.Size(341, 24);
            this.cmbResultGroups.TabIndex = 282;
            // 
            // gbContourSettings
            // 
            this.gbContourSettings.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.gbContourSettings.Controls.Add(this.tbRoundness);
            this.gbContourSettings.Controls.Add(this.tbSmoothing);
            this.gbContourSettings.Controls.Add(this.tbMaxInterpolated);
            this.gbContourSettings.Controls.Add(this.lblSmoothing);
            this.gbContourSettings.Controls.Add(this.lblRoundness);
            this.gbContourSettings.Controls.Add(this.tbThresholdRange);
            this.gbContourSettings.Controls.Add(this.lblMaxInterpolated);
            this.gbContourSettings.Controls.Add(this.lblThresholdRange);
            this.gbContourSettings.Controls.Add(this.lblContourMode);
            this.gbContourSettings.Controls.Add(this.cmbContourMode);
            this.gbContourSettings.Font = new System.Drawing.Font("Arial", 12F);
            this.gbContourSettings.Location = new System.Drawing.Point(4, 285);
            this.gbContourSettings.Margin = new System.Windows.Forms.Padding(2);
            this.gbContourSettings.Name = "gbContourSettings";
            this.gbContourSettings.Padding = new System.Windows.Forms.Padding(2);
            this.gbContourSettings.Size = new System.Drawing.Size(373, 187);
            this.gbContourSettings.TabIndex = 20;
            this.gbContourSettings.TabStop = false;
            this.gbContourSettings.Text = "Contour Settings";
            // 
            // tbRoundness
            // 
            this.tbRoundness.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tbRoundness.AutoSize = false;
            this.tbRoundness.BackColor = System.Drawing.Color.White;
            this.tbRoundness.Location = new System.Drawing.Point(237, 91);
            this.tbRoundness.Margin = new System.Windows.Forms.Padding(2);
            this.tbRoundness.Maximum = 100;
            this.tbRoundness.Minimum = 10;
            this.tbRoundness.Name = "tbRoundness";
            this.tbRoundness.Size = new System.Drawing.Size(132, 25);
            this.tbRoundness.TabIndex = 25;
            this.tbRoundness.TickFrequency = 5;
            this.tbRoundness.Value = 10;
            // 
            // tbSmoothing
            // 
            this.tbSmoothing.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tbSmoothing.AutoSize = false;
            this.tbSmoothing.BackColor = System.Drawing.Color.White;
            this.tbSmoothing.LargeChange = 1;
            this.tbSmoothing.Location = new System.Drawing.Point(237, 120);
            this.tbSmoothing.Margin = new System.Windows.Forms.Padding(2);
            this.tbSmoothing.Maximum = 9;
            this.tbSmoothing.Name = "tbSmoothing";
            this.tbSmoothing.Size = new System.Drawing.Size(132, 25);
            this.tbSmoothing.TabIndex = 21;
            // 
            // tbMaxInterpolated
            // 
            this.tbMaxInterpolated.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tbMaxInterpolated.AutoSize = false;
            this.tbMaxInterpolated.BackColor = System.Drawing.Color.White;
            this.tbMaxInterpolated.Location = new System.Drawing.Point(237, 62);
            this.tbMaxInterpolated.Margin = new System.Windows.Forms.Padding(2);
            this.tbMaxInterpolated.Maximum = 90;
            this.tbMaxInterpolated.Name = "tbMaxInterpolated";
            this.tbMaxInterpolated.Size = new System.Drawing.Size(132, 25);
            this.tbMaxInterpolated.TabIndex = 21;
            this.tbMaxInterpolated.TickFrequency = 5;
            // 
            // lblSmoothing
            // 
            this.lblSmoothing.Font = new System.Drawing.Font("Arial", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblSmoothing.Location = new System.Drawing.Point(4, 120);
            this.lblSmoothing.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.lblSmoothing.Name = "lblSmoothing";
            this.lblSmoothing.Size = new System.Drawing.Size(229, 22);
            this.lblSmoothing.TabIndex = 22;
            this.lblSmoothing.Text = "Smoothing:";
            this.lblSmoothing.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lblRoundness
            // 
            this.lblRoundness.Font = new System.Drawing.Font("Arial", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblRoundness.Location = new System.Drawing.Point(4, 91);
            this.lblRoundness.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.lblRoundness.Name = "lblRoundness";
            this.lblRoundness.Size = new System.Drawing.Size(229, 22);
            this.lblRoundness.TabIndex = 24;
            this.lblRoundness.Text = "Roundness (%):";
            this.lblRoundness.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // tbThresholdRange
            // 
            this.tbThresholdRange.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tbThresholdRange.AutoSize = false;
            this.tbThresholdRange.BackColor = System.Drawing.Color.White;
            this.tbThresholdRange.Location = new System.Drawing.Point(237, 149);
            this.tbThresholdRange.Margin = new System.Windows.Forms.Padding(2);
            this.tbThresholdRange.Maximum = 150;
            this.tbThresholdRange.Name = "tbThresholdRange";
            this.tbThresholdRange.Size = new System.Drawing.Size(132, 25);
            this.tbThresholdRange.TabIndex = 16;
            this.tbThresholdRange.TickFrequency = 5;
            // 
            // lblMaxInterpolated
            // 
            this.lblMaxInterpolated.Font = new System.Drawing.Font("Arial", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblMaxInterpolated.Location = new System.Drawing.Point(4, 62);
            this.lblMaxInterpolated.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.lblMaxInterpolated.Name = "lblMaxInterpolated";
            this.lblMaxInterpolated.Size = new System.Drawing.Size(229, 22);
            this.lblMaxInterpolated.TabIndex = 22;
            this.lblMaxInterpolated.Text = "Max. Interpolated (%):";
            this.lblMaxInterpolated.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lblThresholdRange
            // 
            this.lblThresholdRange.Font = new System.Drawing.Font("Arial", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblThresholdRange.Location = new System.Drawing.Point(4, 149);
            this.lblThresholdRange.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.lblThresholdRange.Name = "lblThresholdRange";
            this.lblThresholdRange.Size = new System.Drawing.Size(229, 22);
            this.lblThresholdRange.TabIndex = 20;
            this.lblThresholdRange.Text = "Threshold Range:";
            this.lblThresholdRange.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lblContourMode
            // 
            this.lblContourMode.Font = new System.Drawing.Font("Arial", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblContourMode.Location = new System.Drawing.Point(0, 22);
            this.lblContourMode.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.lblContourMode.Name = "lblContourMode";
            this.lblContourMode.Size = new System.Drawing.Size(233, 24);
            this.lblContourMode.TabIndex = 38;
            this.lblContourMode.Text = "Contour mode:";
            this.lblContourMode.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // cmbContourMode
            // 
            this.cmbContourMode.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.cmbContourMode.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbContourMode.FormattingEnabled = true;
            this.cmbContourMode.Location = new System.Drawing.Point(237, 23);
            this.cmbContourMode.Margin = new System.Windows.Forms.Padding(2);
            this.cmbContourMode.Name = "cmbContourMode";
            this.cmbContourMode.Size = new System.Drawing.Size(128, 26);
            this.cmbContourMode.TabIndex = 39;
            // 
            // gbHaloConstraints
            // 
            this.gbHaloConstraints.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.gbHaloConstraints.Controls.Add(this.txtMinHaloDiameter);
            this.gbHaloConstraints.Controls.Add(this.lblMinHaloDiameter);
            this.gbHaloConstraints.Controls.Add(this.txtMaxHaloDiameter);
            this.gbHaloConstraints.Controls.Add(this.lblMaxHaloDiameter);
            this.gbHaloConstraints.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.gbHaloConstraints.Location = new System.Drawing.Point(4, 200);
            this.gbHaloConstraints.Margin = new System.Windows.Forms.Padding(2);
            this.gbHaloConstraints.Name = "gbHaloConstraints";
            this.gbHaloConstraints.Padding = new System.Windows.Forms.Padding(2);
            this.gbHaloConstraints.Size = new System.Drawing.Size(373, 81);
            this.gbHaloConstraints.TabIndex = 17;
            this.gbHaloConstraints.TabStop = false;
            this.gbHaloConstraints.Text = "Halos Constraints";
            // 
            // txtMinHaloDiameter
            // 
            this.txtMinHaloDiameter.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtMinHaloDiameter.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtMinHaloDiameter.Location = new System.Drawing.Point(237, 48);
            this.txtMinHaloDiameter.Margin = new System.Windows.Forms.Padding(2);
            this.txtMinHaloDiameter.Name = "txtMinHaloDiameter";
            this.txtMinHaloDiameter.Size = new System.Drawing.Size(128, 26);
            this.txtMinHaloDiameter.TabIndex = 21;
            this.txtMinHaloDiameter.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // lblMinHaloDiameter
            // 
            this.lblMinHaloDiameter.Font = new System.Drawing.Font("Arial", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblMinHaloDiameter.Location = new System.Drawing.Point(4, 50);
            this.lblMinHaloDiameter.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.lblMinHaloDiameter.Name = "lblMinHaloDiameter";
            this.lblMinHaloDiameter.Size = new System.Drawing.Size(229, 22);
            this.lblMinHaloDiameter.TabIndex = 20;
            this.lblMinHaloDiameter.Text = "Min. Halo Diameter (mm):";
            this.lblMinHaloDiameter.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtMaxHaloDiameter
            // 
            this.txtMaxHaloDiameter.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtMaxHaloDiameter.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtMaxHaloDiameter.Location = new System.Drawing.Point(237, 18);
            this.txtMaxHaloDiameter.Margin = new System.Windows.Forms.Padding(2);
            this.txtMaxHaloDiameter.Name = "txtMaxHaloDiameter";
            this.txtMaxHaloDiameter.Size = new System.Drawing.Size(128, 26);
            this.txtMaxHaloDiameter.TabIndex = 19;
            this.txtMaxHaloDiameter.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // lblMaxHaloDiameter
            // 
            this.lblMaxHaloDiameter.Font = new System.Drawing.Font("Arial", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblMaxHaloDiameter.Location = new System.Drawing.Point(4, 21);
            this.lblMaxHaloDiameter.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.lblMaxHaloDiameter.Name = "lblMaxHaloDiameter";
            this.lblMaxHaloDiameter.Size = new System.Drawing.Size(229, 22);
            this.lblMaxHaloDiameter.TabIndex = 18;
            this.lblMaxHaloDiameter.Text = "Max. Halo Diameter (mm):";
            this.lblMaxHaloDiameter.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtRecipeComment
            // 
            this.txtRecipeComment.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtRecipeComment.Location = new System.Drawing.Point(4, 50);
            this.txtRecipeComment.Margin = new System.Windows.Forms.Padding(2);
            this.txtRecipeComment.Multiline = true;
            this.txtRecipeComment.Name = "txtRecipeComment";
            this.txtRecipeComment.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.txtRecipeComment.Size = new System.Drawing.Size(373, 57);
            this.txtRecipeComment.TabIndex = 22;
            // 
            // lblRecipeComments
            // 
            this.lblRecipeComments.Font = new System.Drawing.Font("Arial", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblRecipeComments.Location = new System.Drawing.Point(4, 25);
            this.lblRecipeComments.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.lblRecipeComments.Name = "lblRecipeComments";
            this.lblRecipeComments.Size = new System.Drawing.Size(216, 22);
            this.lblRecipeComments.TabIndex = 23;
            this.lblRecipeComments.Text = "Recipe Comments:";
            this.lblRecipeComments.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtRecipeName
            // 
            this.txtRecipeName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtRecipeName.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtRecipeName.Location = new System.Drawing.Point(224, 2);
            this.txtRecipeName.Margin = new System.Windows.Forms.Padding(2);
            this.txtRecipeName.Name = "txtRecipeName";
            this.txtRecipeName.Size = new System.Drawing.Size(153, 26);
            this.txtRecipeName.TabIndex = 19;
            this.txtRecipeName.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // lblRecipeName
            // 
            this.lblRecipeName.Font = new System.Drawing.Font("Arial", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblRecipeName.Location = new System.Drawing.Point(4, 3);
            this.lblRecipeName.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.lblRecipeName.Name = "lblRecipeName";
            this.lblRecipeName.Size = new System.Drawing.Size(216, 22);
            this.lblRecipeName.TabIndex = 18;
            this.lblRecipeName.Text = "Recipe Name:";
            this.lblRecipeName.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // tabPageLayout
            // 
            this.tabPageLayout.Controls.Add(this.cmbFirstHaloOrientation);
            this.tabPageLayout.Controls.Add(this.txtLayoutTolerance);
            this.tabPageLayout.Controls.Add(this.lblLayoutTolerance);
            this.tabPageLayout.Controls.Add(this.txtLayoutDiameter);
            this.tabPageLayout.Controls.Add(this.lblLayoutDiameter);
            this.tabPageLayout.Controls.Add(this.lblFirstHaloOrientation);
            this.tabPageLayout.Controls.Add(this.txtHalosCount);
            this.tabPageLayout.Controls.Add(this.lblHalosCount);
            this.tabPageLayout.Location = new System.Drawing.Point(4, 25);
            this.tabPageLayout.Margin = new System.Windows.Forms.Padding(2);
            this.tabPageLayout.Name = "tabPageLayout";
            this.tabPageLayout.Padding = new System.Windows.Forms.Padding(2);
            this.tabPageLayout.Size = new System.Drawing.Size(380, 477);
            this.tabPageLayout.TabIndex = 1;
            this.tabPageLayout.Text = "Layout Settings";
            this.tabPageLayout.UseVisualStyleBackColor = true;
            // 
            // cmbFirstHaloOrientation
            // 
            this.cmbFirstHaloOrientation.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.cmbFirstHaloOrientation.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbFirstHaloOrientation.FormattingEnabled = true;
            this.cmbFirstHaloOrientation.Location = new System.Drawing.Point(290, 34);
            this.cmbFirstHaloOrientation.Margin = new System.Windows.Forms.Padding(2);
            this.cmbFirstHaloOrientation.Name = "cmbFirstHaloOrientation";
            this.cmbFirstHaloOrientation.Size = new System.Drawing.Size(89, 24);
            this.cmbFirstHaloOrientation.TabIndex = 26;
            // 
            // txtLayoutTolerance
            // 
            this.txtLayoutTolerance.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtLayoutTolerance.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtLayoutTolerance.Location = new System.Drawing.Point(290, 91);
            this.txtLayoutTolerance.Margin = new System.Windows.Forms.Padding(2);
            this.txtLayoutTolerance.Name = "txtLayoutTolerance";
            this.txtLayoutTolerance.Size = new System.Drawing.Size(89, 26);
            this.txtLayoutTolerance.TabIndex = 25;
            this.txtLayoutTolerance.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // lblLayoutTolerance
            // 
            this.lblLayoutTolerance.Font = new System.Drawing.Font("Arial", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblLayoutTolerance.Location = new System.Drawing.Point(4, 93);
            this.lblLayoutTolerance.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.lblLayoutTolerance.Name = "lblLayoutTolerance";
            this.lblLayoutTolerance.Size = new System.Drawing.Size(282, 23);
            this.lblLayoutTolerance.TabIndex = 24;
            this.lblLayoutTolerance.Text = "Layout Tolerance (mm):";
            this.lblLayoutTolerance.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtLayoutDiameter
            // 
            this.txtLayoutDiameter.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtLayoutDiameter.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtLayoutDiameter.Location = new System.Drawing.Point(290, 62);
            this.txtLayoutDiameter.Margin = new System.Windows.Forms.Padding(2);
            this.txtLayoutDiameter.Name = "txtLayoutDiameter";
            this.txtLayoutDiameter.Size = new System.Drawing.Size(89, 26);
            this.txtLayoutDiameter.TabIndex = 23;
            this.txtLayoutDiameter.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // lblLayoutDiameter
            // 
            this.lblLayoutDiameter.Font = new System.Drawing.Font("Arial", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblLayoutDiameter.Location = new System.Drawing.Point(4, 62);
            this.lblLayoutDiameter.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.lblLayoutDiameter.Name = "lblLayoutDiameter";
            this.lblLayoutDiameter.Size = new System.Drawing.Size(280, 23);
            this.lblLayoutDiameter.TabIndex = 22;
            this.lblLayoutDiameter.Text = "Layout Diameter (mm):";
            this.lblLayoutDiameter.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lblFirstHaloOrientation
            // 
            this.lblFirstHaloOrientation.Font = new System.Drawing.Font("Arial", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblFirstHaloOrientation.Location = new System.Drawing.Point(4, 34);
            this.lblFirstHaloOrientation.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.lblFirstHaloOrientation.Name = "lblFirstHaloOrientation";
            this.lblFirstHaloOrientation.Size = new System.Drawing.Size(280, 23);
            this.lblFirstHaloOrientation.TabIndex = 20;
            this.lblFirstHaloOrientation.Text = "1st Halo Orientation:";
            this.lblFirstHaloOrientation.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtHalosCount
            // 
            this.txtHalosCount.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtHalosCount.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtHalosCount.Location = new System.Drawing.Point(290, 5);
            this.txtHalosCount.Margin = new System.Windows.Forms.Padding(2);
            this.txtHalosCount.Name = "txtHalosCount";
            this.txtHalosCount.Size = new System.Drawing.Size(89, 26);
            this.txtHalosCount.TabIndex = 19;
            this.txtHalosCount.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // lblHalosCount
            // 
            this.lblHalosCount.Font = new System.Drawing.Font("Arial", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblHalosCount.Location = new System.Drawing.Point(4, 5);
            this.lblHalosCount.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.lblHalosCount.Name = "lblHalosCount";
            this.lblHalosCount.Size = new System.Drawing.Size(280, 23);
            this.lblHalosCount.TabIndex = 18;
            this.lblHalosCount.Text = "Halos Quantity:";
            this.lblHalosCount.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // tabPageImageCapture
            // 
            this.tabPageImageCapture.Controls.Add(this.gbExposure);
            this.tabPageImageCapture.Controls.Add(this.gbLighting);
            this.tabPageImageCapture.Controls.Add(this.txtImageOffsetY);
            this.tabPageImageCapture.Controls.Add(this.lblImageOffsetY);
            this.tabPageImageCapture.Controls.Add(this.txtImageOffsetX);
            this.tabPageImageCapture.Controls.Add(this.lblImageOffsetX);
            this.tabPageImageCapture.Controls.Add(this.txtImageDiameter);
            this.tabPageImageCapture.Controls.Add(this.lblImageDiameter);
            this.tabPageImageCapture.Controls.Add(this.txtPlateDiameter);
            this.tabPageImageCapture.Controls.Add(this.lblPlateDiameter);
            this.tabPageImageCapture.Location = new System.Drawing.Point(4, 25);
            this.tabPageImageCapture.Margin = new System.Windows.Forms.Padding(2);
            this.tabPageImageCapture.Name = "tabPageImageCapture";
            this.tabPageImageCapture.Size = new System.Drawing.Size(380, 477);
            this.tabPageImageCapture.TabIndex = 3;
            this.tabPageImageCapture.Text = "ImageCapture";
            this.tabPageImageCapture.UseVisualStyleBackColor = true;
            // 
            // gbExposure
            // 
            this.gbExposure.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.gbExposure.Controls.Add(this.txtExposureTime);
            this.gbExposure.Controls.Add(this.lblExposureTime);
            this.gbExposure.Controls.Add(this.cbAutoExposure);
            this.gbExposure.Font = new System.Drawing.Font("Arial", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.gbExposure.Location = new System.Drawing.Point(3, 129);
            this.gbExposure.Margin = new System.Windows.Forms.Padding(2);
            this.gbExposure.Name = "gbExposure";
            this.gbExposure.Padding = new System.Windows.Forms.Padding(2);
            this.gbExposure.Size = new System.Drawing.Size(374, 84);
            this.gbExposure.TabIndex = 43;
            this.gbExposure.TabStop = false;
            this.gbExposure.Text = "Exposure";
            // 
            // txtExposureTime
            // 
            this.txtExposureTime.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtExposureTime.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtExposureTime.Location = new System.Drawing.Point(256, 55);
            this.txtExposureTime.Margin = new System.Windows.Forms.Padding(2);
            this.txtExposureTime.Name = "txtExposureTime";
            this.txtExposureTime.Size = new System.Drawing.Size(116, 26);
            this.txtExposureTime.TabIndex = 43;
            this.txtExposureTime.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // lblExposureTime
            // 
            this.lblExposureTime.Font = new System.Drawing.Font("Arial", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblExposureTime.Location = new System.Drawing.Point(4, 55);
            this.lblExposureTime.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.lblExposureTime.Name = "lblExposureTime";
            this.lblExposureTime.Size = new System.Drawing.Size(248, 24);
            this.lblExposureTime.TabIndex = 42;
            this.lblExposureTime.Text = "Tiempo de Exposición (ms):";
            this.lblExposureTime.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // cbAutoExposure
            // 
            this.cbAutoExposure.AutoSize = true;
            this.cbAutoExposure.Location = new System.Drawing.Point(15, 28);
            this.cbAutoExposure.Margin = new System.Windows.Forms.Padding(2);
            this.cbAutoExposure.Name = "cbAutoExposure";
            this.cbAutoExposure.Size = new System.Drawing.Size(197, 26);
            this.cbAutoExposure.TabIndex = 0;
            this.cbAutoExposure.Text = "Automatic exposure";
            this.cbAutoExposure.UseVisualStyleBackColor = true;
            // 
            // gbLighting
            // 
            this.gbLighting.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.gbLighting.Controls.Add(this.rbLighting_Both);
            this.gbLighting.Controls.Add(this.rbLighting_Reflected);
            this.gbLighting.Controls.Add(this.rbLighting_Transmitted);
            this.gbLighting.Font = new System.Drawing.Font("Arial", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.gbLighting.Location = new System.Drawing.Point(3, 219);
            this.gbLighting.Margin = new System.Windows.Forms.Padding(2);
            this.gbLighting.Name = "gbLighting";
            this.gbLighting.Padding = new System.Windows.Forms.Padding(2);
            this.gbLighting.Size = new System.Drawing.Size(374, 118);
            this.gbLighting.TabIndex = 42;
            this.gbLighting.TabStop = false;
            this.gbLighting.Text = "Lighting";
            // 
            // rbLighting_Both
            // 
            this.rbLighting_Both.Location = new System.Drawing.Point(15, 86);
            this.rbLighting_Both.Margin = new System.Windows.Forms.Padding(2);
            this.rbLighting_Both.Name = "rbLighting_Both";
            this.rbLighting_Both.Size = new System.Drawing.Size(131, 24);
            this.rbLighting_Both.TabIndex = 2;
            this.rbLighting_Both.TabStop = true;
            this.rbLighting_Both.Text = "Both";
            this.rbLighting_Both.UseVisualStyleBackColor = true;
            this.rbLighting_Both.CheckedChanged += new System.EventHandler(this.cbLighting_CheckedChanged);
            // 
            // rbLighting_Reflected
            // 
            this.rbLighting_Reflected.Location = new System.Drawing.Point(15, 57);
            this.rbLighting_Reflected.Margin = new System.Windows.Forms.Padding(2);
            this.rbLighting_Reflected.Name = "rbLighting_Reflected";
            this.rbLighting_Reflected.Size = new System.Drawing.Size(131, 24);
            this.rbLighting_Reflected.TabIndex = 1;
            this.rbLighting_Reflected.TabStop = true;
            this.rbLighting_Reflected.Text = "Reflected";
            this.rbLighting_Reflected.UseVisualStyleBackColor = true;
            this.rbLighting_Reflected.CheckedChanged += new System.EventHandler(this.cbLighting_CheckedChanged);
            // 
            // rbLighting_Transmitted
            // 
            this.rbLighting_Transmitted.Location = new System.Drawing.Point(15, 28);
            this.rbLighting_Transmitted.Margin = new System.Windows.Forms.Padding(2);
            this.rbLighting_Transmitted.Name = "rbLighting_Transmitted";
            this.rbLighting_Transmitted.Size = new System.Drawing.Size(131, 24);
            this.rbLighting_Transmitted.TabIndex = 0;
            this.rbLighting_Transmitted.TabStop = true;
            this.rbLighting_Transmitted.Text = "Transmitted";
            this.rbLighting_Transmitted.UseVisualStyleBackColor = true;
            this.rbLighting_Transmitted.CheckedChanged += new System.EventHandler(this.cbLighting_CheckedChanged);
            // 
            // txtImageOffsetY
            // 
            this.txtImageOffsetY.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtImageOffsetY.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtImageOffsetY.Location = new System.Drawing.Point(259, 100);
            this.txtImageOffsetY.Margin = new System.Windows.Forms.Padding(2);
            this.txtImageOffsetY.Name = "txtImageOffsetY";
            this.txtImageOffsetY.Size = new System.Drawing.Size(119, 26);
            this.txtImageOffsetY.TabIndex = 41;
            this.txtImageOffsetY.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // lblImageOffsetY
            // 
            this.lblImageOffsetY.Font = new System.Drawing.Font("Arial", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblImageOffsetY.Location = new System.Drawing.Point(5, 99);
            this.lblImageOffsetY.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.lblImageOffsetY.Name = "lblImageOffsetY";
            this.lblImageOffsetY.Size = new System.Drawing.Size(247, 24);
            this.lblImageOffsetY.TabIndex = 40;
            this.lblImageOffsetY.Text = "Offset Y (mm):";
            this.lblImageOffsetY.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtImageOffsetX
            // 
            this.txtImageOffsetX.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtImageOffsetX.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtImageOffsetX.Location = new System.Drawing.Point(259, 71);
            this.txtImageOffsetX.Margin = new System.Windows.Forms.Padding(2);
            this.txtImageOffsetX.Name = "txtImageOffsetX";
            this.txtImageOffsetX.Size = new System.Drawing.Size(119, 26);
            this.txtImageOffsetX.TabIndex = 39;
            this.txtImageOffsetX.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // lblImageOffsetX
            // 
            this.lblImageOffsetX.Font = new System.Drawing.Font("Arial", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblImageOffsetX.Location = new System.Drawing.Point(5, 70);
            this.lblImageOffsetX.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.lblImageOffsetX.Name = "lblImageOffsetX";
            this.lblImageOffsetX.Size = new System.Drawing.Size(247, 24);
            this.lblImageOffsetX.TabIndex = 38;
            this.lblImageOffsetX.Text = "Offset X (mm):";
            this.lblImageOffsetX.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtImageDiameter
            // 
            this.txtImageDiameter.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtImageDiameter.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtImageDiameter.Location = new System.Drawing.Point(259, 41);
            this.txtImageDiameter.Margin = new System.Windows.Forms.Padding(2);
            this.txtImageDiameter.Name = "txtImageDiameter";
            this.txtImageDiameter.Size = new System.Drawing.Size(119, 26);
            this.txtImageDiameter.TabIndex = 37;
            this.txtImageDiameter.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // lblImageDiameter
            // 
            this.lblImageDiameter.Font = new System.Drawing.Font("Arial", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblImageDiameter.Location = new System.Drawing.Point(5, 41);
            this.lblImageDiameter.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.lblImageDiameter.Name = "lblImageDiameter";
            this.lblImageDiameter.Size = new System.Drawing.Size(247, 24);
            this.lblImageDiameter.TabIndex = 36;
            this.lblImageDiameter.Text = "Image Diameter (mm):";
            this.lblImageDiameter.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtPlateDiameter
            // 
            this.txtPlateDiameter.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtPlateDiameter.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtPlateDiameter.Location = new System.Drawing.Point(259, 11);
            this.txtPlateDiameter.Margin = new System.Windows.Forms.Padding(2);
            this.txtPlateDiameter.Name = "txtPlateDiameter";
            this.txtPlateDiameter.Size = new System.Drawing.Size(119, 26);
            this.txtPlateDiameter.TabIndex = 35;
            this.txtPlateDiameter.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // lblPlateDiameter
            // 
            this.lblPlateDiameter.Font = new System.Drawing.Font("Arial", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblPlateDiameter.Location = new System.Drawing.Point(5, 11);
            this.lblPlateDiameter.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.lblPlateDiameter.Name = "lblPlateDiameter";
            this.lblPlateDiameter.Size = new System.Drawing.Size(247, 24);
            this.lblPlateDiameter.TabIndex = 34;
            this.lblPlateDiameter.Text = "Plate Diameter (mm):";
            this.lblPlateDiameter.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // tabPageAdvanced
            // 
            this.tabPageAdvanced.Controls.Add(this.chkAutoIncrement);
            this.tabPageAdvanced.Controls.Add(this.gbColorSelection);
            this.tabPageAdvanced.Controls.Add(this.txtDefaultThreshold);
            this.tabPageAdvanced.Controls.Add(this.lblDefaultThreshold);
            this.tabPageAdvanced.Controls.Add(this.txtDiameterOversize);
            this.tabPageAdvanced.Controls.Add(this.lblDiameterOversize);
            this.tabPageAdvanced.Controls.Add(this.txtTangentBase);
            this.tabPageAdvanced.Controls.Add(this.lblTangentBase);
            this.tabPageAdvanced.Controls.Add(this.txtTangentTolerance);
            this.tabPageAdvanced.Controls.Add(this.lblTangentTolerance);
            this.tabPageAdvanced.Controls.Add(this.txtMinPeakDistance);
            this.tabPageAdvanced.Controls.Add(this.lblMinPeakDistance);
            this.tabPageAdvanced.Controls.Add(this.txtMaxPeakRatio);
            this.tabPageAdvanced.Controls.Add(this.lblMaxPeakRatio);
            this.tabPageAdvanced.Location = new System.Drawing.Point(4, 25);
            this.tabPageAdvanced.Margin = new System.Windows.Forms.Padding(2);
            this.tabPageAdvanced.Name = "tabPageAdvanced";
            this.tabPageAdvanced.Padding = new System.Windows.Forms.Padding(2);
            this.tabPageAdvanced.Size = new System.Drawing.Size(380, 477);
            this.tabPageAdvanced.TabIndex = 2;
            this.tabPageAdvanced.Text = "Advanced";
            this.tabPageAdvanced.UseVisualStyleBackColor = true;
            // 
            // chkAutoIncrement
            // 
            this.chkAutoIncrement.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.chkAutoIncrement.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.chkAutoIncrement.Font = new System.Drawing.Font("Arial", 14.25F);
            this.chkAutoIncrement.Location = new System.Drawing.Point(41, 179);
            this.chkAutoIncrement.Name = "chkAutoIncrement";
            this.chkAutoIncrement.Size = new System.Drawing.Size(337, 27);
            this.chkAutoIncrement.TabIndex = 38;
            this.chkAutoIncrement.Text = "Autoincremented Plate Id:";
            this.chkAutoIncrement.UseVisualStyleBackColor = true;
            // 
            // gbColorSelection
            // 
            this.gbColorSelection.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.gbColorSelection.Controls.Add(this.tlpVisualColorSelection);
            this.gbColorSelection.Controls.Add(this.lblRejectedColors);
            this.gbColorSelection.Controls.Add(this.lblAcceptedColors);
            this.gbColorSelection.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.gbColorSelection.Location = new System.Drawing.Point(4, 211);
            this.gbColorSelection.Margin = new System.Windows.Forms.Padding(2);
            this.gbColorSelection.Name = "gbColorSelection";
            this.gbColorSelection.Padding = new System.Windows.Forms.Padding(2);
            this.gbColorSelection.Size = new System.Drawing.Size(373, 94);
            this.gbColorSelection.TabIndex = 16;
            this.gbColorSelection.TabStop = false;
            this.gbColorSelection.Text = "Color Selection";
            // 
            // tlpVisualColorSelection
            // 
            this.tlpVisualColorSelection.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tlpVisualColorSelection.ColumnCount = 2;
            this.tlpVisualColorSelection.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tlpVisualColorSelection.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tlpVisualColorSelection.Location = new System.Drawing.Point(4, 46);
            this.tlpVisualColorSelection.Margin = new System.Windows.Forms.Padding(2);
            this.tlpVisualColorSelection.Name = "tlpVisualColorSelection";
            this.tlpVisualColorSelection.RowCount = 1;
            this.tlpVisualColorSelection.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tlpVisualColorSelection.Size = new System.Drawing.Size(364, 37);
            this.tlpVisualColorSelection.TabIndex = 19;
            // 
            // lblRejectedColors
            // 
            this.lblRejectedColors.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lblRejectedColors.AutoSize = true;
            this.lblRejectedColors.Font = new System.Drawing.Font("Arial", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblRejectedColors.Location = new System.Drawing.Point(189, 21);
            this.lblRejectedColors.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.lblRejectedColors.Name = "lblRejectedColors";
            this.lblRejectedColors.Size = new System.Drawing.Size(148, 22);
            this.lblRejectedColors.TabIndex = 18;
            this.lblRejectedColors.Text = "Rejected Colors";
            this.lblRejectedColors.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.lblRejectedColors.Click += new System.EventHandler(this.lblRejectedColors_Click);
            // 
            // lblAcceptedColors
            // 
            this.lblAcceptedColors.AutoSize = true;
            this.lblAcceptedColors.Font = new System.Drawing.Font("Arial", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblAcceptedColors.Location = new System.Drawing.Point(4, 21);
            this.lblAcceptedColors.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.lblAcceptedColors.Name = "lblAcceptedColors";
            this.lblAcceptedColors.Size = new System.Drawing.Size(153, 22);
            this.lblAcceptedColors.TabIndex = 17;
            this.lblAcceptedColors.Text = "Accepted Colors";
            this.lblAcceptedColors.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.lblAcceptedColors.Click += new System.EventHandler(this.lblAcceptedColors_Click);
            // 
            // txtDefaultThreshold
            // 
            this.txtDefaultThreshold.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtDefaultThreshold.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtDefaultThreshold.Location = new System.Drawing.Point(318, 151);
            this.txtDefaultThreshold.Margin = new System.Windows.Forms.Padding(2);
            this.txtDefaultThreshold.Name = "txtDefaultThreshold";
            this.txtDefaultThreshold.Size = new System.Drawing.Size(60, 26);
            this.txtDefaultThreshold.TabIndex = 37;
            this.txtDefaultThreshold.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // lblDefaultThreshold
            // 
            this.lblDefaultThreshold.Font = new System.Drawing.Font("Arial", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblDefaultThreshold.Location = new System.Drawing.Point(4, 150);
            this.lblDefaultThreshold.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.lblDefaultThreshold.Name = "lblDefaultThreshold";
            this.lblDefaultThreshold.Size = new System.Drawing.Size(310, 24);
            this.lblDefaultThreshold.TabIndex = 36;
            this.lblDefaultThreshold.Text = "Default Threshold (%):";
            this.lblDefaultThreshold.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtDiameterOversize
            // 
            this.txtDiameterOversize.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtDiameterOversize.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtDiameterOversize.Location = new System.Drawing.Point(318, 122);
            this.txtDiameterOversize.Margin = new System.Windows.Forms.Padding(2);
            this.txtDiameterOversize.Name = "txtDiameterOversize";
            this.txtDiameterOversize.Size = new System.Drawing.Size(60, 26);
            this.txtDiameterOversize.TabIndex = 35;
            this.txtDiameterOversize.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // lblDiameterOversize
            // 
            this.lblDiameterOversize.Font = new System.Drawing.Font("Arial", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblDiameterOversize.Location = new System.Drawing.Point(4, 121);
            this.lblDiameterOversize.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.lblDiameterOversize.Name = "lblDiameterOversize";
            this.lblDiameterOversize.Size = new System.Drawing.Size(310, 24);
            this.lblDiameterOversize.TabIndex = 34;
            this.lblDiameterOversize.Text = "Diameter Oversize (mm):";
            this.lblDiameterOversize.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtTangentBase
            // 
            this.txtTangentBase.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtTangentBase.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtTangentBase.Location = new System.Drawing.Point(318, 93);
            this.txtTangentBase.Margin = new System.Windows.Forms.Padding(2);
            this.txtTangentBase.Name = "txtTangentBase";
            this.txtTangentBase.Size = new System.Drawing.Size(60, 26);
            this.txtTangentBase.TabIndex = 33;
            this.txtTangentBase.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // lblTangentBase
            // 
            this.lblTangentBase.Font = new System.Drawing.Font("Arial", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblTangentBase.Location = new System.Drawing.Point(4, 92);
            this.lblTangentBase.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.lblTangentBase.Name = "lblTangentBase";
            this.lblTangentBase.Size = new System.Drawing.Size(310, 24);
            this.lblTangentBase.TabIndex = 32;
            this.lblTangentBase.Text = "Tangent Base (px):";
            this.lblTangentBase.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtTangentTolerance
            // 
            this.txtTangentTolerance.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtTangentTolerance.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtTangentTolerance.Location = new System.Drawing.Point(318, 63);
            this.txtTangentTolerance.Margin = new System.Windows.Forms.Padding(2);
            this.txtTangentTolerance.Name = "txtTangentTolerance";
            this.txtTangentTolerance.Size = new System.Drawing.Size(60, 26);
            this.txtTangentTolerance.TabIndex = 31;
            this.txtTangentTolerance.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // lblTangentTolerance
            // 
            this.lblTangentTolerance.Font = new System.Drawing.Font("Arial", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblTangentTolerance.Location = new System.Drawing.Point(4, 63);
            this.lblTangentTolerance.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.lblTangentTolerance.Name = "lblTangentTolerance";
            this.lblTangentTolerance.Size = new System.Drawing.Size(310, 24);
            this.lblTangentTolerance.TabIndex = 30;
            this.lblTangentTolerance.Text = "Tangent Tolerance:";
            this.lblTangentTolerance.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtMinPeakDistance
            // 
            this.txtMinPeakDistance.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtMinPeakDistance.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtMinPeakDistance.Location = new System.Drawing.Point(318, 34);
            this.txtMinPeakDistance.Margin = new System.Windows.Forms.Padding(2);
            this.txtMinPeakDistance.Name = "txtMinPeakDistance";
            this.txtMinPeakDistance.Size = new System.Drawing.Size(60, 26);
            this.txtMinPeakDistance.TabIndex = 29;
            this.txtMinPeakDistance.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // lblMinPeakDistance
            // 
            this.lblMinPeakDistance.Font = new System.Drawing.Font("Arial", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblMinPeakDistance.Location = new System.Drawing.Point(4, 33);
            this.lblMinPeakDistance.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.lblMinPeakDistance.Name = "lblMinPeakDistance";
            this.lblMinPeakDistance.Size = new System.Drawing.Size(310, 24);
            this.lblMinPeakDistance.TabIndex = 28;
            this.lblMinPeakDistance.Text = "Min. Peak Distance (mm):";
            this.lblMinPeakDistance.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtMaxPeakRatio
            // 
            this.txtMaxPeakRatio.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtMaxPeakRatio.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtMaxPeakRatio.Location = new System.Drawing.Point(318, 5);
            this.txtMaxPeakRatio.Margin = new System.Windows.Forms.Padding(2);
            this.txtMaxPeakRatio.Name = "txtMaxPeakRatio";
            this.txtMaxPeakRatio.Size = new System.Drawing.Size(60, 26);
            this.txtMaxPeakRatio.TabIndex = 27;
            this.txtMaxPeakRatio.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // lblMaxPeakRatio
            // 
            this.lblMaxPeakRatio.Font = new System.Drawing.Font("Arial", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblMaxPeakRatio.Location = new System.Drawing.Point(4, 4);
            this.lblMaxPeakRatio.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.lblMaxPeakRatio.Name = "lblMaxPeakRatio";
            this.lblMaxPeakRatio.Size = new System.Drawing.Size(310, 24);
            this.lblMaxPeakRatio.TabIndex = 26;
            this.lblMaxPeakRatio.Text = "Max. Peak Ratio:";
            this.lblMaxPeakRatio.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // tabColoring
            // 
            this.tabColoring.Controls.Add(this.pbExpectedCenterAreaColor);
            this.tabColoring.Controls.Add(this.btnExpectedCenterAreaColor);
            this.tabColoring.Controls.Add(this.lblExpectedCentersAreaColor);
            this.tabColoring.Controls.Add(this.pbImageDiameterColor);
            this.tabColoring.Controls.Add(this.btnImageDiameterColor);
            this.tabColoring.Controls.Add(this.lblImageDiameterColor);
            this.tabColoring.Controls.Add(this.pbPlateDiameterColor);
            this.tabColoring.Controls.Add(this.btnPlateDiameterColor);
            this.tabColoring.Controls.Add(this.lblPlateDiameterColor);
            this.tabColoring.Controls.Add(this.pbHaloTag);
            this.tabColoring.Controls.Add(this.pbManuallyDrawnHalo);
            this.tabColoring.Controls.Add(this.pbAutomaticallyProcessedHalo);
            this.tabColoring.Controls.Add(this.btnHaloTag);
            this.tabColoring.Controls.Add(this.btnManuallyDrawnHalo);
            this.tabColoring.Controls.Add(this.btnAutomaticallyProcessedHalo);
            this.tabColoring.Controls.Add(this.lblHaloTagColor);
            this.tabColoring.Controls.Add(this.lblManuallyDrawnHaloColor);
            this.tabColoring.Controls.Add(this.lblAutomaticallyProcessedHaloColor);
            this.tabColoring.Location = new System.Drawing.Point(4, 25);
            this.tabColoring.Name = "tabColoring";
            this.tabColoring.Padding = new System.Windows.Forms.Padding(3);
            this.tabColoring.Size = new System.Drawing.Size(380, 477);
            this.tabColoring.TabIndex = 4;
            this.tabColoring.Text = "Coloring";
            this.tabColoring.UseVisualStyleBackColor = true;
            // 
            // pbExpectedCenterAreaColor
            // 
            this.pbExpectedCenterAreaColor.BackColor = System.Drawing.Color.Black;
            this.pbExpectedCenterAreaColor.Location = new System.Drawing.Point(330, 126);
            this.pbExpectedCenterAreaColor.Name = "pbExpectedCenterAreaColor";
            this.pbExpectedCenterAreaColor.Size = new System.Drawing.Size(22, 21);
            this.pbExpectedCenterAreaColor.TabIndex = 44;
            this.pbExpectedCenterAreaColor.TabStop = false;
            // 
            // btnExpectedCenterAreaColor
            // 
            this.btnExpectedCenterAreaColor.Image = global::Halos.Properties.Resources.newProcess_petit;
            this.btnExpectedCenterAreaColor.Location = new System.Drawing.Point(352, 125);
            this.btnExpectedCenterAreaColor.Name = "btnExpectedCenterAreaColor";
            this.btnExpectedCenterAreaColor.Size = new System.Drawing.Size(25, 23);
            this.btnExpectedCenterAreaColor.TabIndex = 43;
            this.btnExpectedCenterAreaColor.UseVisualStyleBackColor = true;
            this.btnExpectedCenterAreaColor.Click += new System.EventHandler(this.btnExpectedCenterAreaColor_Click);
            // 
            // lblExpectedCentersAreaColor
            // 
            this.lblExpectedCentersAreaColor.Font = new System.Drawing.Font("Arial", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblExpectedCentersAreaColor.Location = new System.Drawing.Point(5, 122);
            this.lblExpectedCentersAreaColor.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.lblExpectedCentersAreaColor.Name = "lblExpectedCentersAreaColor";
            this.lblExpectedCentersAreaColor.Size = new System.Drawing.Size(328, 24);
            this.lblExpectedCentersAreaColor.TabIndex = 42;
            this.lblExpectedCentersAreaColor.Text = "Expected Center Area:";
            this.lblExpectedCentersAreaColor.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // pbImageDiameterColor
            // 
            this.pbImageDiameterColor.BackColor = System.Drawing.Color.Black;
            this.pbImageDiameterColor.Location = new System.Drawing.Point(330, 79);
            this.pbImageDiameterColor.Name = "pbImageDiameterColor";
            this.pbImageDiameterColor.Size = new System.Drawing.Size(22, 21);
            this.pbImageDiameterColor.TabIndex = 41;
            this.pbImageDiameterColor.TabStop = false;
            // 
            // btnImageDiameterColor
            // 
            this.btnImageDiameterColor.Image = global::Halos.Properties.Resources.newProcess_petit;
            this.btnImageDiameterColor.Location = new System.Drawing.Point(352, 78);
            this.btnImageDiameterColor.Name = "btnImageDiameterColor";
            this.btnImageDiameterColor.Size = new System.Drawing.Size(25, 23);
            this.btnImageDiameterColor.TabIndex = 40;
            this.btnImageDiameterColor.UseVisualStyleBackColor = true;
            this.btnImageDiameterColor.Click += new System.EventHandler(this.btnImageDiameterColor_Click);
            // 
            // lblImageDiameterColor
            // 
            this.lblImageDiameterColor.Font = new System.Drawing.Font("Arial", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblImageDiameterColor.Location = new System.Drawing.Point(5, 75);
            this.lblImageDiameterColor.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.lblImageDiameterColor.Name = "lblImageDiameterColor";
            this.lblImageDiameterColor.Size = new System.Drawing.Size(328, 24);
            this.lblImageDiameterColor.TabIndex = 39;
            this.lblImageDiameterColor.Text = "Image Diameter:";
            this.lblImageDiameterColor.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // pbPlateDiameterColor
            // 
            this.pbPlateDiameterColor.BackColor = System.Drawing.Color.Black;
            this.pbPlateDiameterColor.Location = new System.Drawing.Point(330, 102);
            this.pbPlateDiameterColor.Name = "pbPlateDiameterColor";
            this.pbPlateDiameterColor.Size = new System.Drawing.Size(22, 21);
            this.pbPlateDiameterColor.TabIndex = 38;
            this.pbPlateDiameterColor.TabStop = false;
            // 
            // btnPlateDiameterColor
            // 
            this.btnPlateDiameterColor.Image = global::Halos.Properties.Resources.newProcess_petit;
            this.btnPlateDiameterColor.Location = new System.Drawing.Point(352, 101);
            this.btnPlateDiameterColor.Name = "btnPlateDiameterColor";
            this.btnPlateDiameterColor.Size = new System.Drawing.Size(25, 23);
            this.btnPlateDiameterColor.TabIndex = 37;
            this.btnPlateDiameterColor.UseVisualStyleBackColor = true;
            this.btnPlateDiameterColor.Click += new System.EventHandler(this.btnPlateDiameterColor_Click);
            // 
            // lblPlateDiameterColor
            // 
            this.lblPlateDiameterColor.Font = new System.Drawing.Font("Arial", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblPlateDiameterColor.Location = new System.Drawing.Point(5, 98);
            this.lblPlateDiameterColor.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.lblPlateDiameterColor.Name = "lblPlateDiameterColor";
            this.lblPlateDiameterColor.Size = new System.Drawing.Size(328, 24);
            this.lblPlateDiameterColor.TabIndex = 36;
            this.lblPlateDiameterColor.Text = "Plate Diameter:";
            this.lblPlateDiameterColor.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // pbHaloTag
            // 
            this.pbHaloTag.BackColor = System.Drawing.Color.Black;
            this.pbHaloTag.Location = new System.Drawing.Point(330, 55);
            this.pbHaloTag.Name = "pbHaloTag";
            this.pbHaloTag.Size = new System.Drawing.Size(22, 21);
            this.pbHaloTag.TabIndex = 35;
            this.pbHaloTag.TabStop = false;
            // 
            // pbManuallyDrawnHalo
            // 
            this.pbManuallyDrawnHalo.BackColor = System.Drawing.Color.Black;
            this.pbManuallyDrawnHalo.Location = new System.Drawing.Point(330, 31);
            this.pbManuallyDrawnHalo.Name = "pbManuallyDrawnHalo";
            this.pbManuallyDrawnHalo.Size = new System.Drawing.Size(22, 21);
            this.pbManuallyDrawnHalo.TabIndex = 34;
            this.pbManuallyDrawnHalo.TabStop = false;
            // 
            // pbAutomaticallyProcessedHalo
            // 
            this.pbAutomaticallyProcessedHalo.BackColor = System.Drawing.Color.Black;
            this.pbAutomaticallyProcessedHalo.Location = new System.Drawing.Point(330, 7);
            this.pbAutomaticallyProcessedHalo.Name = "pbAutomaticallyProcessedHalo";
            this.pbAutomaticallyProcessedHalo.Size = new System.Drawing.Size(22, 21);
            this.pbAutomaticallyProcessedHalo.TabIndex = 33;
            this.pbAutomaticallyProcessedHalo.TabStop = false;
            // 
            // btnHaloTag
            // 
            this.btnHaloTag.Image = global::Halos.Properties.Resources.newProcess_petit;
            this.btnHaloTag.Location = new System.Drawing.Point(352, 54);
            this.btnHaloTag.Name = "btnHaloTag";
            this.btnHaloTag.Size = new System.Drawing.Size(25, 23);
            this.btnHaloTag.TabIndex = 32;
            this.btnHaloTag.UseVisualStyleBackColor = true;
            this.btnHaloTag.Click += new System.EventHandler(this.btnHaloTag_Click);
            // 
            // btnManuallyDrawnHalo
            // 
            this.btnManuallyDrawnHalo.Image = global::Halos.Properties.Resources.newProcess_petit;
            this.btnManuallyDrawnHalo.Location = new System.Drawing.Point(352, 30);
            this.btnManuallyDrawnHalo.Name = "btnManuallyDrawnHalo";
            this.btnManuallyDrawnHalo.Size = new System.Drawing.Size(25, 23);
            this.btnManuallyDrawnHalo.TabIndex = 31;
            this.btnManuallyDrawnHalo.UseVisualStyleBackColor = true;
            this.btnManuallyDrawnHalo.Click += new System.EventHandler(this.btnManuallyDrawnHalo_Click);
            // 
            // btnAutomaticallyProcessedHalo
            // 
            this.btnAutomaticallyProcessedHalo.Image = global::Halos.Properties.Resources.newProcess_petit;
            this.btnAutomaticallyProcessedHalo.Location = new System.Drawing.Point(352, 6);
            this.btnAutomaticallyProcessedHalo.Name = "btnAutomaticallyProcessedHalo";
            this.btnAutomaticallyProcessedHalo.Size = new System.Drawing.Size(25, 23);
            this.btnAutomaticallyProcessedHalo.TabIndex = 30;
            this.btnAutomaticallyProcessedHalo.UseVisualStyleBackColor = true;
            this.btnAutomaticallyProcessedHalo.Click += new System.EventHandler(this.btnAutomaticallyProcessedHalo_Click);
            // 
            // lblHaloTagColor
            // 
            this.lblHaloTagColor.Font = new System.Drawing.Font("Arial", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblHaloTagColor.Location = new System.Drawing.Point(5, 51);
            this.lblHaloTagColor.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.lblHaloTagColor.Name = "lblHaloTagColor";
            this.lblHaloTagColor.Size = new System.Drawing.Size(328, 24);
            this.lblHaloTagColor.TabIndex = 29;
            this.lblHaloTagColor.Text = "Halo Tag:";
            this.lblHaloTagColor.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lblManuallyDrawnHaloColor
            // 
            this.lblManuallyDrawnHaloColor.Font = new System.Drawing.Font("Arial", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblManuallyDrawnHaloColor.Location = new System.Drawing.Point(5, 27);
            this.lblManuallyDrawnHaloColor.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.lblManuallyDrawnHaloColor.Name = "lblManuallyDrawnHaloColor";
            this.lblManuallyDrawnHaloColor.Size = new System.Drawing.Size(328, 24);
            this.lblManuallyDrawnHaloColor.TabIndex = 28;
            this.lblManuallyDrawnHaloColor.Text = "Manually Drawn Halo:";
            this.lblManuallyDrawnHaloColor.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lblAutomaticallyProcessedHaloColor
            // 
            this.lblAutomaticallyProcessedHaloColor.Font = new System.Drawing.Font("Arial", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblAutomaticallyProcessedHaloColor.Location = new System.Drawing.Point(5, 3);
            this.lblAutomaticallyProcessedHaloColor.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.lblAutomaticallyProcessedHaloColor.Name = "lblAutomaticallyProcessedHaloColor";
            this.lblAutomaticallyProcessedHaloColor.Size = new System.Drawing.Size(328, 24);
            this.lblAutomaticallyProcessedHaloColor.TabIndex = 27;
            this.lblAutomaticallyProcessedHaloColor.Text = "Automatically Processed Halo:";
            this.lblAutomaticallyProcessedHaloColor.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // btnClose
            // 
            this.btnClose.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnClose.FlatAppearance.BorderSize = 0;
            this.btnClose.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnClose.Image = global::Halos.Properties.Resources.DiscardImg;
            this.btnClose.Location = new System.Drawing.Point(352, 2);
            this.btnClose.Margin = new System.Windows.Forms.Padding(2);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(33, 36);
            this.btnClose.TabIndex = 4;
            this.btnClose.UseVisualStyleBackColor = true;
            this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
            // 
            // lblRecipeSettings
            // 
            this.lblRecipeSettings.Font = new System.Drawing.Font("Arial", 20.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblRecipeSettings.Location = new System.Drawing.Point(2, 2);
            this.lblRecipeSettings.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.lblRecipeSettings.Name = "lblRecipeSettings";
            this.lblRecipeSettings.Size = new System.Drawing.Size(340, 36);
            this.lblRecipeSettings.TabIndex = 3;
            this.lblRecipeSettings.Text = "Configuración de Receta";
            this.lblRecipeSettings.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // ctrlRecipeSettings
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.gbDiameters);
            this.Controls.Add(this.tlpButtons);
            this.Controls.Add(this.tabRecipeSettings);
            this.Controls.Add(this.btnClose);
            this.Controls.Add(this.lblRecipeSettings);
            this.Margin = new System.Windows.Forms.Padding(2);
            this.Name = "ctrlRecipeSettings";
            this.Size = new System.Drawing.Size(388, 673);
            this.gbDiameters.ResumeLayout(false);
            this.gbDiameters.PerformLayout();
            this.tlpButtons.ResumeLayout(false);
            this.tabRecipeSettings.ResumeLayout(false);
            this.tabPageBasicSettings.ResumeLayout(false);
            this.tabPageBasicSettings.PerformLayout();
            this.gbResultGroup.ResumeLayout(false);
            this.gbContourSettings.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.tbRoundness)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.tbSmoothing)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.tbMaxInterpolated)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.tbThresholdRange)).EndInit();
            this.gbHaloConstraints.ResumeLayout(false);
            this.gbHaloConstraints.PerformLayout();
            this.tabPageLayout.ResumeLayout(false);
            this.tabPageLayout.PerformLayout();
            this.tabPageImageCapture.ResumeLayout(false);
            this.tabPageImageCapture.PerformLayout();
            this.gbExposure.ResumeLayout(false);
            this.gbExposure.PerformLayout();
            this.gbLighting.ResumeLayout(false);
            this.tabPageAdvanced.ResumeLayout(false);
            this.tabPageAdvanced.PerformLayout();
            this.gbColorSelection.ResumeLayout(false);
            this.gbColorSelection.PerformLayout();
            this.tabColoring.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pbExpectedCenterAreaColor)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbImageDiameterColor)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbPlateDiameterColor)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbHaloTag)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbManuallyDrawnHalo)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbAutomaticallyProcessedHalo)).EndInit();
            this.ResumeLayout(false);

        }

        private System.Windows.Forms.Button btnClose;
        private System.Windows.Forms.Label lblRecipeSettings;
        private System.Windows.Forms.TabControl tabRecipeSettings;
        private System.Windows.Forms.TabPage tabPageLayout;
        private System.Windows.Forms.TableLayoutPanel tlpButtons;
        private System.Windows.Forms.Button btnDiscardChanges;
        private System.Windows.Forms.Button btnSaveChanges;
        private System.Windows.Forms.Button btnPlay;
        private System.Windows.Forms.TabPage tabPageBasicSettings;
        private System.Windows.Forms.TextBox txtRecipeName;
        private System.Windows.Forms.Label lblRecipeName;
        private System.Windows.Forms.GroupBox gbHaloConstraints;
        private System.Windows.Forms.TextBox txtMinHaloDiameter;
        private System.Windows.Forms.Label lblMinHaloDiameter;
        private System.Windows.Forms.TextBox txtMaxHaloDiameter;
        private System.Windows.Forms.Label lblMaxHaloDiameter;
        private System.Windows.Forms.GroupBox gbColorSelection;
        /// <summary>
        /// Handed to the model view's color selection on the first SetBindings. Its contents are
        /// filled from the parsed filter string there.
        /// </summary>
        private System.Windows.Forms.TableLayoutPanel tlpVisualColorSelection;
        private System.Windows.Forms.Label lblRejectedColors;
        private System.Windows.Forms.Label lblAcceptedColors;
        /// <summary>
        /// The designer gives this slider a range of 0 to 150. It is bound to ThresholdRange, and
        /// hovering over it shows the selected-color overlay.
        /// </summary>
        private System.Windows.Forms.TrackBar tbThresholdRange;
        private System.Windows.Forms.GroupBox gbContourSettings;
        private System.Windows.Forms.Label lblRoundness;
        private System.Windows.Forms.Label lblMaxInterpolated;
        private System.Windows.Forms.Label lblThresholdRange;
        private System.Windows.Forms.Label lblFirstHaloOrientation;
        private System.Windows.Forms.TextBox txtHalosCount;
        private System.Windows.Forms.Label lblHalosCount;
        private System.Windows.Forms.TextBox txtLayoutTolerance;
        private System.Windows.Forms.Label lblLayoutTolerance;
        private System.Windows.Forms.TextBox txtLayoutDiameter;
        private System.Windows.Forms.Label lblLayoutDiameter;
        private System.Windows.Forms.TabPage tabPageAdvanced;
        private System.Windows.Forms.TextBox txtDiameterOversize;
        private System.Windows.Forms.Label lblDiameterOversize;
        private System.Windows.Forms.TextBox txtTangentBase;
        private System.Windows.Forms.Label lblTangentBase;
        private System.Windows.Forms.TextBox txtTangentTolerance;
        private System.Windows.Forms.Label lblTangentTolerance;
        private System.Windows.Forms.TextBox txtMinPeakDistance;
        private System.Windows.Forms.Label lblMinPeakDistance;
        private System.Windows.Forms.TextBox txtMaxPeakRatio;
        private System.Windows.Forms.Label lblMaxPeakRatio;
        private System.Windows.Forms.Button btnDeleteRecipe;
        private System.Windows.Forms.TabPage tabPageImageCapture;
        private System.Windows.Forms.TextBox txtImageOffsetY;
        private System.Windows.Forms.Label lblImageOffsetY;
        private System.Windows.Forms.TextBox txtImageOffsetX;
        private System.Windows.Forms.Label lblImageOffsetX;
        private System.Windows.Forms.TextBox txtImageDiameter;
        private System.Windows.Forms.Label lblImageDiameter;
        private System.Windows.Forms.TextBox txtPlateDiameter;
        private System.Windows.Forms.Label lblPlateDiameter;
        private System.Windows.Forms.TextBox txtDefaultThreshold;
        private System.Windows.Forms.Label lblDefaultThreshold;
        private System.Windows.Forms.GroupBox gbLighting;
        /// <summary>
        /// All three lighting buttons sit in gbLighting, so checking one unchecks the others. Each
        /// of them raises CheckedChanged into cbLighting_CheckedChanged.
        /// </summary>
        private System.Windows.Forms.RadioButton rbLighting_Both;
        private System.Windows.Forms.RadioButton rbLighting_Reflected;
        private System.Windows.Forms.RadioButton rbLighting_Transmitted;
        private System.Windows.Forms.Label lblRecipeComments;
        private System.Windows.Forms.TextBox txtRecipeComment;
        /// <summary>
        /// Holds the eight read-only result boxes. Boxes 01 to 04 form the top row and 05 to 08 the
        /// second row.
        /// </summary>
        private System.Windows.Forms.GroupBox gbDiameters;
        private System.Windows.Forms.TextBox txtD08;
        private System.Windows.Forms.Label lblD08;
        private System.Windows.Forms.TextBox txtD07;
        private System.Windows.Forms.Label lblD07;
        private System.Windows.Forms.TextBox txtD06;
        private System.Windows.Forms.Label lblD06;
        private System.Windows.Forms.TextBox txtD05;
        private System.Windows.Forms.Label lblD05;
        private System.Windows.Forms.TextBox txtD04;
        private System.Windows.Forms.Label lblD04;
        private System.Windows.Forms.TextBox txtD03;
        private System.Windows.Forms.Label lblD03;
        private System.Windows.Forms.TextBox txtD02;
        private System.Windows.Forms.Label lblD02;
        private System.Windows.Forms.TextBox txtD01;
        private System.Windows.Forms.Label lblD01;
        /// <summary>
        /// The DropDownList style means only the four orientation entries can be chosen, never a
        /// typed angle.
        /// </summary>
        private System.Windows.Forms.ComboBox cmbFirstHaloOrientation;
        private System.Windows.Forms.TrackBar tbRoundness;
        private System.Windows.Forms.TrackBar tbMaxInterpolated;
        private System.Windows.Forms.Label lblSmoothing;
        private System.Windows.Forms.TrackBar tbSmoothing;
        private System.Windows.Forms.GroupBox gbExposure;
        /// <summary>
        /// Not data-bound. It is kept in step by hand in SetBindings, the exposure handlers and the
        /// ExposureTime case of _modelView_PropertyChanged.
        /// </summary>
        private System.Windows.Forms.TextBox txtExposureTime;
        private System.Windows.Forms.Label lblExposureTime;
        private System.Windows.Forms.CheckBox cbAutoExposure;
        /// <summary>
        /// Its DataSource must be a DataTable with enumerated and description columns, as
        /// SetBindings and SetSelectedContourMode assume.
        /// </summary>
        private System.Windows.Forms.ComboBox cmbContourMode;
        private System.Windows.Forms.Label lblContourMode;
        private System.Windows.Forms.TabPage tabColoring;
        private System.Windows.Forms.PictureBox pbHaloTag;
        private System.Windows.Forms.PictureBox pbManuallyDrawnHalo;
        private System.Windows.Forms.PictureBox pbAutomaticallyProcessedHalo;
        private System.Windows.Forms.Button btnHaloTag;
        private System.Windows.Forms.Button btnManuallyDrawnHalo;
        private System.Windows.Forms.Button btnAutomaticallyProcessedHalo;
        private System.Windows.Forms.Label lblHaloTagColor;
        private System.Windows.Forms.Label lblManuallyDrawnHaloColor;
        private System.Windows.Forms.Label lblAutomaticallyProcessedHaloColor;
        private System.Windows.Forms.PictureBox pbExpectedCenterAreaColor;
        private System.Windows.Forms.Button btnExpectedCenterAreaColor;
        private System.Windows.Forms.Label lblExpectedCentersAreaColor;
        private System.Windows.Forms.PictureBox pbImageDiameterColor;
        private System.Windows.Forms.Button btnImageDiameterColor;
        private System.Windows.Forms.Label lblImageDiameterColor;
        private System.Windows.Forms.PictureBox pbPlateDiameterColor;
        private System.Windows.Forms.Button btnPlateDiameterColor;
        private System.Windows.Forms.Label lblPlateDiameterColor;
        private System.Windows.Forms.GroupBox gbResultGroup;
        private System.Windows.Forms.Button btnManageResultGroups;
        /// <summary>
        /// Its DataSource is itself bound to the context's group list rather than assigned once, so
        /// it reloads when the context replaces that list.
        /// </summary>
        private System.Windows.Forms.ComboBox cmbResultGroups;
        /// <summary>
        /// Bound two-way to AutoInc in SetBindings, and unbound in ClearBindings.
        /// </summary>
        private System.Windows.Forms.CheckBox chkAutoIncrement;

        #endregion
    }
}
