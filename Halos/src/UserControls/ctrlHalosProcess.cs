/*
 * Drives the halo processing panel: the operator enters a plate id and comments, picks a recipe
 * and a results group, then Play captures and processes through the model view, and up to eight
 * measured diameters appear on the Results tab until Accept or Discard. State is shared between
 * the inherited Context and a lazily created HalosProcess_MV, and both raise PropertyChanged
 * events that this control turns into label colours, combo selections, threshold text and tab
 * colours. SetBindings must run before any interaction, because most handlers use the model view,
 * and ClearBindings must run before the next SetBindings. The Remote tab switches remote input
 * between folder and worksheet mode and manages worksheets through dialogs and
 * Context.WorksheetContext.
 */
using Halos.Data;
using Halos.Properties;
using Halos.UserControls.AuxiliaryForms;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Linq;
using System.Timers;
using System.Windows.Forms;
using TIS.Imaging;
using Halos.UserControls.ModelViews;

namespace Halos.UserControls
{
    public partial class ctrlHalosProcess : ctrlBase
    {
        /// <summary>
        /// Parallel to Diameters: index i of both arrays is the same result slot, so the two arrays
        /// must keep the same length and order.
        /// </summary>
        private Label[] LblDiameters;
        /// <summary>
        /// Eight read-only boxes that show diameters; RefreshResults fills them from
        /// Context.Results.Diameters by position.
        /// </summary>
        private TextBox[] Diameters;
        private int? _haloToRemove;
        /// <summary>
        /// One menu shared by every diameter label; its checked item marks the current interaction
        /// mode.
        /// </summary>
        private ContextMenuStrip _contextMenu;
        /// <summary>
        /// Created once by the first SetBindings and reused afterwards; it stays null until then,
        /// so the tab drawing handler paints nothing before that call.
        /// </summary>
        private HalosProcess_MV _modelView;
        /// <summary>
        /// Fill colour for each tab header, read by tabCtrlHalosProcess_DrawItem; every page must
        /// have an entry before a paint happens, or the dictionary lookup throws.
        /// </summary>
        private Dictionary<TabPage, Color> TabColors = new Dictionary<TabPage, Color>();

        private int? HaloToRemove
        {
            get { return _haloToRemove; }
            set { _haloToRemove = value; }
        }
        /// <summary>
        /// Passes Context.ExistingResultGroups straight through, so callers see the context's list
        /// and not a copy made here.
        /// </summary>
        public List<ResultsGroup> ExistingResultsGroups
        {
            get
            {
                return Context.ExistingResultGroups;
            }
        }

        #region Constructor, Destructor
        public ctrlHalosProcess()
        {
            // The designer controls must exist before the arrays below can reference them, and the
            // arrays must exist before ResultsToInvisible and AddContextMenuToResults index into
            // them.
            InitializeComponent();
            LblDiameters = new Label[] { 
                lblD01,
                lblD02,
                lblD03,
                lblD04,
                lblD05,
                lblD06,
                lblD07,
                lblD08,
            };
            Diameters = new TextBox[] { 
                txtD01,
                txtD02,
                txtD03,
                txtD04,
                txtD05,
                txtD06,
                txtD07,
                txtD08                 
            };
            ResultsToInvisible();
            AddContextMenuToResults();
            SetGlobalizationText();
            SetToolTips();
            // Discard Changes gets its Click handler here; the other buttons are wired in
            // InitializeComponent.
            btnDiscardChanges.Click += new System.EventHandler(btnDiscardChanges_Click);
            // OwnerDrawFixed leaves header painting to DrawItem, which is how the Remote tab can
            // turn orange while remote input is on.
            tabCtrlHalosProcess.DrawMode = TabDrawMode.OwnerDrawFixed;
            tabCtrlHalosProcess.DrawItem += new DrawItemEventHandler(tabCtrlHalosProcess_DrawItem);

            // Registers all three pages in TabColors so the dictionary lookup in DrawItem never
            // misses.
            SetTabHeader(tabOperationData, Color.AliceBlue);
            SetTabHeader(tabResults, Color.AliceBlue);
            SetTabHeader(tabRemote, Color.AliceBlue);
            // With the trackbar range of 0 to 100, an arrow key moves the threshold by 1% and Page
            // Up or Page Down moves it by 5%, matching the tick spacing of 5.
            tbThreshold.SmallChange = 1;
            tbThreshold.LargeChange = 5;

        }

        /// <summary>
        /// Replaces the designer's fixed captions with resource strings; the labels get a colon
        /// added, so a resource value "Plate Id" shows as "Plate Id:".
        /// </summary>
        private void SetGlobalizationText()
        {
            tabOperationData.Text = Properties.Resources.OperationData;
            tabResults.Text = Properties.Resources.Results;
            tabRemote.Text = Properties.Resources.Remote;
            lblHalosProcess.Text = Properties.Resources.ProcessHalos;
            tabOperationData.Text = Properties.Resources.OperationData;
            tabResults.Text = Properties.Resources.Results;
            tabRemote.Text = Properties.Resources.Remote;
            lblPlateId_01.Text = Properties.Resources.PlateId +":";
            lblPlateId_02.Text = Properties.Resources.PlateId+":";
            lblPlateComments_01.Text = Properties.Resources.PlateComments +":";
            lblPlateComments_02.Text = Properties.Resources.PlateComments +":";
            lblRecipe.Text = Properties.Resources.Recipe +":";
            lblRecipeComments.Text = Properties.Resources.RecipeComments +":";
            gbResultGroup.Text = Properties.Resources.ResultGroup;
            btnManageResultGroups.Text = Properties.Resources.ManageResultGroups;
            btnSaveChanges.Text = Properties.Resources.SaveChanges;
            btnDiscardChanges.Text = Properties.Resources.DiscardChanges;
            gbInputValues.Text = Properties.Resources.InputValues;
            gbDiameters.Text = Properties.Resources.Diameters;
            chkRemoteInputEnabled.Text = Properties.Resources.RemoteInputEnabled;
            gbRemoteInputMode.Text = Properties.Resources.RemoteInputMode;
            rbInputFolder.Text = Properties.Resources.InputFolder;
            rbWorksheet.Text = Properties.Resources.Worksheet;
            gbWorksheetManagement.Text = Properties.Resources.WorksheetManagement;
            btnReadWorksheet.Text = Properties.Resources.ReadWorksheet;
            btnCreateWorksheet.Text = Properties.Resources.Create;
            btnDelete.Text = Properties.Resources.Delete;
            btnEditWorksheet.Text = Properties.Resources.Edit;
            btnImportWorksheet.Text = Properties.Resources.Import;
            btnExportWorksheet.Text = Properties.Resources.Export;
        }
        /// <summary>
        /// Only records the colour and asks for a repaint; the actual fill happens in DrawItem.
        /// </summary>
        private void SetTabHeader(TabPage page, Color color)
        {
            TabColors[page] = color;
            tabCtrlHalosProcess.Invalidate();
        }
        /// <summary>
        /// Paints one tab header. Each call recolours the Remote entry from the model view's
        /// RemoteInputEnabled, so the header follows that flag as soon as the tab control is
        /// invalidated.
        /// </summary>
        private void tabCtrlHalosProcess_DrawItem(object sender, DrawItemEventArgs e)
        {
            if (_modelView != null)
            {
                if (_modelView.RemoteInputEnabled)
                {
                    TabColors[tabRemote] = Color.Orange;
                }
                else
                {
                    TabColors[tabRemote] = Color.AliceBlue;
                }
                // The brush is disposed at the end of the using block, so painting each header
                // does not leave a GDI brush behind.
                using (Brush br = new SolidBrush(TabColors[tabCtrlHalosProcess.TabPages[e.Index]]))
                {
                    e.Graphics.FillRectangle(br, e.Bounds);
                    SizeF sz = e.Graphics.MeasureString(tabCtrlHalosProcess.TabPages[e.Index].Text, e.Font);
                    // Centres the caption: for bounds 100 wide and text 60 wide, x = Left + 20;
                    // the extra 1 pixel nudges the text down.
                    e.Graphics.DrawString(tabCtrlHalosProcess.TabPages[e.Index].Text, e.Font, Brushes.Black, e.Bounds.Left + (e.Bounds.Width - sz.Width) / 2, e.Bounds.Top + (e.Bounds.Height - sz.Height) / 2 + 1);

                    // Offset(0, 1) then Inflate(0, -1) moves the top edge down 2 pixels in total
                    // and takes 2 pixels off the height, so the border sits inside the header
                    // bounds.
                    Rectangle rect = e.Bounds;
                    rect.Offset(0, 1);
                    rect.Inflate(0, -1);
                    e.Graphics.DrawRectangle(Pens.DarkGray, rect);
                    e.DrawFocusRectangle();
                }
            }
        }

        /// <summary>
        /// Each button gets its own ToolTip instance carrying a resource text.
        /// </summary>
        private void SetToolTips()
        {
            ToolTip btnCloseToolTip = new ToolTip();
            btnCloseToolTip.SetToolTip(btnClose, Resources.CloseCurrentPanel);

            ToolTip btnPlayToolTip = new ToolTip();
            btnPlayToolTip.SetToolTip(btnPlay, Resources.CaptureAndProcess);

            ToolTip btnAcceptResultsToolTip = new ToolTip();
            btnAcceptResultsToolTip.SetToolTip(btnAcceptResults, Resources.SaveResults);

            ToolTip btnDiscardResultsToolTip = new ToolTip();
            btnDiscardResultsToolTip.SetToolTip(btnDiscardResults, Resources.DiscardResults);

            ToolTip btnRecipeSettingsToolTip = new ToolTip();
            btnRecipeSettingsToolTip.SetToolTip(btnRecipeSettings, Resources.ChangeRecipeSettings);

            ToolTip btnDiscardChangesToolTip = new ToolTip();
            btnDiscardChangesToolTip.SetToolTip(btnDiscardChanges, Resources.DiscardInputValues);

            ToolTip btnSaveChangesToolTip = new ToolTip();
            btnSaveChangesToolTip.SetToolTip(btnSaveChanges, Resources.SaveInputValues);

        }
        /// <summary>
        /// The next four handlers are the context menu actions. Each one unchecks every menu item,
        /// checks the item that was clicked and sets the model view's interaction mode;
        /// Context_PropertyChanged then recolours the diameter labels for that mode.
        /// </summary>
        private void RemoveHalo(object sender, EventArgs e)
        {
            ClearChecksOnInteractionMenuItems();
            ((ToolStripMenuItem)sender).Checked = true;
            _modelView.InteractionMode = HalosContext.InteractionModeEnum.RejectHalo;
        }
        private void AddCircularHalo(object sender, EventArgs e)
        {
            ClearChecksOnInteractionMenuItems();
            ((ToolStripMenuItem)sender).Checked = true;
            _modelView.InteractionMode = HalosContext.InteractionModeEnum.AddCircularHalo;
        }
        private void AddFreeFormHalo(object sender, EventArgs e)
        {
            ClearChecksOnInteractionMenuItems();
            ((ToolStripMenuItem)sender).Checked = true;
            _modelView.InteractionMode = HalosContext.InteractionModeEnum.AddFreeFormHalo;
        }
        /// <summary>
        /// Leaves all items unchecked, which is how the menu shows that no interaction is active.
        /// </summary>
        private void DisableInteraction(object sender, EventArgs e)
        {
            ClearChecksOnInteractionMenuItems();
            _modelView.InteractionMode = HalosContext.InteractionModeEnum.NoInteraction;
        }
        private void ClearChecksOnInteractionMenuItems()
        {
            // The separator added by AddContextMenuToResults is not a ToolStripMenuItem; the 'as'
            // cast gives null for it, and it is skipped.
            foreach (var item in _contextMenu.Items)
            {
                ToolStripMenuItem interactionModeItem = item as ToolStripMenuItem;
                if (interactionModeItem == null) continue;
                interactionModeItem.Checked = false;
            }
        }

        /// <summary>
        /// Only asks the model view to restore halos; the menu checks and the interaction mode stay
        /// as they were.
        /// </summary>
        private void RestoreHalos(object sender, EventArgs e)
        {
            _modelView.RestoreHalos();
        }
        #endregion

        #region Methods

        /// <summary>
        /// Prepares the panel each time it is shown. It resets the context's run state, results,
        /// captured image and overlay, re-reads recipes, then binds the controls to the model view
        /// and the context. WinForms refuses a second binding to the same control property, so
        /// ClearBindings must run between two calls of this method.
        /// </summary>
        public override void SetBindings()
        {
            Context.State = HalosContext.ProcessState.Run;
            // The model view and its PropertyChanged subscription are created only on the first
            // call; later calls reuse them together with their state.
            if (_modelView == null)
            {
                _modelView = new HalosProcess_MV();
                _modelView.Context = Context;
                _modelView.PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(_modelView_PropertyChanged);
                _modelView.RemoteInputMode = Context.RemoteInputMode;
            }
            if(Context.ViewResultsSelectedView != 0)
            {
                Context.ViewResultsSelectedView = 0;
            }
            Context.ReadRecipes();
            Context.LastImageCapturedPath = string.Empty;
            Context.ColorOverlay = null;
            Context.SendToHome();
            // Start with a red plate id label; the ForeColor binding added below then follows
            // LabelPlateIdColor.
            lblPlateId_01.ForeColor = Color.Red;
            lblPlateId_02.ForeColor = Color.Red;
            // Subscribed again on every call; ClearBindings removes it, which keeps one handler
            // attached at a time.
            Context.PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(Context_PropertyChanged);
            Context.CurrentPresentationMode = HalosContext.PresentationMode.captured;
            Context.ClearResults();            
            Context.CapturedImage = null;


            lblPlateId_01.DataBindings.Add("ForeColor", _modelView, "LabelPlateIdColor", true, DataSourceUpdateMode.OnPropertyChanged);
            lblPlateId_02.DataBindings.Add("ForeColor", _modelView, "LabelPlateIdColor", true, DataSourceUpdateMode.OnPropertyChanged);
            // Accept and Discard follow one model view flag, so they are always enabled or
            // disabled together.
            btnAcceptResults.DataBindings.Add("Enabled", _modelView, "AcceptDiscardEnabled", false, DataSourceUpdateMode.OnPropertyChanged);
            btnDiscardResults.DataBindings.Add("Enabled", _modelView, "AcceptDiscardEnabled", false, DataSourceUpdateMode.OnPropertyChanged);
            // Both tabs bind to the same PlateId and PlateComments, so typing on either tab
            // updates the other through the model view.
            txtPlateId_01.DataBindings.Add("Text", _modelView, "PlateId", false, DataSourceUpdateMode.OnPropertyChanged);
            txtPlateId_02.DataBindings.Add("Text", _modelView, "PlateId", false, DataSourceUpdateMode.OnPropertyChanged);
            txtPlateComments_01.DataBindings.Add("Text", _modelView, "PlateComments", true, DataSourceUpdateMode.OnPropertyChanged);
            txtPlateComments_02.DataBindings.Add("Text", _modelView, "PlateComments", true, DataSourceUpdateMode.OnPropertyChanged);

            txtRecipeComments.DataBindings.Add("Text",Context, "RecipeComment", true, DataSourceUpdateMode.OnPropertyChanged);


            // The recipe list comes from the model view, while the recipe comment text is bound to
            // Context directly.
            cmbRecipe.DataBindings.Add("DataSource", _modelView, "ExistingRecipes_UserMode", true, DataSourceUpdateMode.OnPropertyChanged);
            chkRemoteInputEnabled.DataBindings.Add("Checked", _modelView, "RemoteInputEnabled", true, DataSourceUpdateMode.OnPropertyChanged);
            cmbRecipe.DisplayMember = "Name";
            cmbRecipe.ValueMember = "Id";
            // Selection is synced before SelectedIndexChanged is attached, so this initial sync
            // does not write Context.CurrentRecipe back through the handler.
            RefreshCmbRecipe();
            cmbRecipe.SelectedIndexChanged += new System.EventHandler(cmbRecipe_SelectedIndexChanged);

            RefreshInputValues();
            // Shows the resource text followed by the value, e.g. a threshold of 45 gives " (45%)"
            // after the text.
            lblThreshold.Text = Resources.Threshold + " (" + _modelView.Threshold.ToString() + "%)";
            tbThreshold.DataBindings.Add("Value", _modelView, "Threshold", true, DataSourceUpdateMode.OnPropertyChanged);

            // DataSourceUpdateMode.Never: the model view drives the button's Enabled state, and
            // the control never writes it back.
            btnPlay.DataBindings.Add("Enabled", _modelView, "PlayEnabled", false, DataSourceUpdateMode.Never);

            cmbResultGroups.ValueMember = "id";
            cmbResultGroups.DisplayMember = "name";
            // The group list is bound to Context, and ValueMember "id" is what
            // cmbResultsGroup_SelectedValueChanged later parses as a long.
            cmbResultGroups.DataBindings.Add("DataSource", Context, "ExistingResultGroups", false, DataSourceUpdateMode.OnPropertyChanged);
            // Runs before the SelectedValueChanged subscription on the next lines, so moving the
            // selection here does not fire that handler.
            SelectResultGroup();
            // Lets the context start a capture from outside the UI; ExternalTrigger handles the
            // thread switch.
            Context.ExtTrigger += new Action(ExternalTrigger);
            cmbResultGroups.SelectedValueChanged += new System.EventHandler(cmbResultsGroup_SelectedValueChanged);
            // The recipe combo is disabled while remote input is enabled, so recipe choice then
            // comes only through the model view.
            cmbRecipe.DataBindings.Add("Enabled", Context, "NotRemoteInputEnabled", true, DataSourceUpdateMode.OnPropertyChanged);
            // Attached last, after every binding has been set, so setting up the bindings does not
            // raise mode changes.
            rbInputFolder.CheckedChanged += new System.EventHandler(rbInputFolder_CheckedChanged);
            rbWorksheet.CheckedChanged += new System.EventHandler(rbWorksheet_CheckedChanged);
            // The recipes were read again above: the shown plate id is looked up once more.
            if (Context.RemoteInputEnabled)
            {
                _modelView.TryToSelectCurrentPlateId();
            }
        }

        /// <summary>
        /// Both radio buttons are in one group, so one click fires this handler and
        /// rbInputFolder_CheckedChanged once each, and both write the same mode; either handler
        /// alone would keep the model view in sync.
        /// </summary>
        private void rbWorksheet_CheckedChanged(object sender, EventArgs e)
        {
            if (rbWorksheet.Checked)
            {
                _modelView.RemoteInputMode = HalosContext.eRemoteInputMode.eWorksheet;
            }
            else
            {
                _modelView.RemoteInputMode = HalosContext.eRemoteInputMode.eFolder;
            }
        }

        private void rbInputFolder_CheckedChanged(object sender, EventArgs e)
        {
            if (rbInputFolder.Checked)
            {
                _modelView.RemoteInputMode = HalosContext.eRemoteInputMode.eFolder;
            }
            else
            {
                _modelView.RemoteInputMode = HalosContext.eRemoteInputMode.eWorksheet;
            }
        }

        /// <summary>
        /// Selects the combo item whose id equals the current recipe's ResultGroup. With no match,
        /// it calls the change handler directly, which writes whatever the combo currently shows
        /// back into the recipe. Example: the recipe holds 7 and the list has ids 3 and 5 with 3
        /// shown, so the recipe's group becomes 3; with an empty list SelectedValue is null and the
        /// recipe is left as it was.
        /// </summary>
        private void SelectResultGroup()
        {
            foreach (ResultsGroup item in cmbResultGroups.Items)
            {
                // Convert.ToInt32 throws OverflowException for a ResultGroup outside the int
                // range.
                if(item.id ==Convert.ToInt32(Context.CurrentRecipe.ResultGroup))
                {
                    cmbResultGroups.SelectedItem = item;
                    return;
                }
            }
            cmbResultsGroup_SelectedValueChanged(null, null);
        }

        private void cmbResultsGroup_SelectedValueChanged(object sender, EventArgs e)
        {
            if(this.cmbResultGroups.SelectedValue == null)
            {
                return;
            }
            // Parses the selected value's text, e.g. id 12 becomes the long 12, and stores it on
            // the current recipe.
            Context.CurrentRecipe.ResultGroup = long.Parse(this.cmbResultGroups.SelectedValue.ToString());
        }

        /// <summary>
        /// Matches the combo to Context.CurrentRecipe: it returns at once if the selected item
        /// already has the same Id, otherwise it selects the first item with the same Name, and if
        /// no name matches it lets the context choose its default recipe. The cast assumes the
        /// combo has a selected Recipe.
        /// </summary>
        private void RefreshCmbRecipe()
        {
            if (((Recipe)cmbRecipe.SelectedItem).Id == Context.CurrentRecipe.Id)
            {
                return;
            }
            foreach (Recipe item in cmbRecipe.Items)
            {
                if (item.Name == Context.CurrentRecipe.Name)
                {
                    cmbRecipe.SelectedItem = item;
                    return;
                }
            }
            Context.SetDefaultRecipe();
        }
        /// <summary>
        /// May be raised off the UI thread; BeginInvoke queues the same method on the UI thread
        /// without waiting, and the second pass runs the rest.
        /// </summary>
        private void ExternalTrigger()
        {
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new MethodInvoker(ExternalTrigger));
                return;
            }
            // A trigger counts only when Play is enabled, so the bound PlayEnabled state also
            // gates external captures.
            if (btnPlay.Enabled)
            {
                btnPlay_Click(this, null);
            }
        }

        /// <summary>
        /// Undoes what SetBindings attached, so a later SetBindings can add the bindings and
        /// subscriptions again without duplicates. The model view and its PropertyChanged
        /// subscription are kept.
        /// </summary>
        public override void ClearBindings()
        {
            Context.PropertyChanged -= Context_PropertyChanged;
            Context.ExtTrigger -= ExternalTrigger;
            btnPlay.DataBindings.Clear();
            txtPlateId_01.DataBindings.Clear();
            txtPlateId_02.DataBindings.Clear();
            lblPlateId_01.DataBindings.Clear();
            lblPlateId_02.DataBindings.Clear();
            cmbRecipe.DataBindings.Clear();
            // Clearing cmbRecipe's bindings above also drops its Enabled binding to
            // NotRemoteInputEnabled.
            tbThreshold.DataBindings.Clear();
            txtPlateComments_01.DataBindings.Clear();
            txtPlateComments_02.DataBindings.Clear();
            btnAcceptResults.DataBindings.Clear();
            btnDiscardResults.DataBindings.Clear();
            txtRecipeComments.DataBindings.Clear();
            cmbResultGroups.DataBindings.Clear();
            chkRemoteInputEnabled.DataBindings.Clear();
            // Removing a newly built delegate works because delegates compare equal when target
            // and method match.
            cmbResultGroups.SelectedValueChanged -= new System.EventHandler(cmbResultsGroup_SelectedValueChanged);
            cmbRecipe.SelectedIndexChanged -= new System.EventHandler(cmbRecipe_SelectedIndexChanged);
            rbInputFolder.CheckedChanged -= new System.EventHandler(rbInputFolder_CheckedChanged);
            rbWorksheet.CheckedChanged -= new System.EventHandler(rbWorksheet_CheckedChanged);

        }

        /// <summary>
        /// Pushes the model view's threshold to the trackbar and its caption; TrackBar.Value throws
        /// ArgumentOutOfRangeException for values outside 0 to 100.
        /// </summary>
        public void RefreshInputValues()
        {
            tbThreshold.Value = _modelView.Threshold;
            lblThreshold.Text = Resources.Threshold + " (" + _modelView.Threshold.ToString() + "%)";

        }

        private void SetBackgroundLblDiameters(Color color)
        {
            for (int i = 0; i < LblDiameters.Length; i++)
            {
                LblDiameters[i].BackColor = color;
            }
        }

        /// <summary>
        /// Hides all eight slots first, then shows one slot per result value with two decimals, so
        /// 12.3 becomes "12.30" and 20 becomes "20.00" while the slots after them stay hidden. The
        /// array is expected to hold no more than eight values, one per slot.
        /// </summary>
        private void RefreshResults()
        {
            for (int i = 0; i < Diameters.Length; i++)
            {
                Diameters[i].Visible = false;
                LblDiameters[i].Visible = false;
            }
            // No results, or results without diameters, leave every slot hidden.
            if (Context.Results == null)
            {
                return;
            }
            if (Context.Results.Diameters == null)
            {
                return;
            }
            for (int i = 0; i < Context.Results.Diameters.Length; i++)
            {
                Diameters[i].Visible = true;
                LblDiameters[i].Visible = true;
                Diameters[i].Text = Context.Results.Diameters[i].ToString("0.00");
            }
        }

        /// <summary>
        /// Starts with all slots hidden and stores each label's zero-based position in its Tag,
        /// e.g. the "03:" label gets 2.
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
        /// Builds the interaction menu once and hangs it on every diameter label, so right-clicking
        /// any label opens the same menu with the same check state.
        /// </summary>
        private void AddContextMenuToResults()
        {
             _contextMenu = new ContextMenuStrip();
            _contextMenu.Items.Add(Resources.DisableInteraction, null, DisableInteraction);
             _contextMenu.Items.Add(Resources.AddCircularHalos, null, AddCircularHalo);
             _contextMenu.Items.Add(Resources.AddFreeFormHalos, null, AddFreeFormHalo);
             _contextMenu.Items.Add(Resources.RemoveHalos, null, RemoveHalo);
             // A ContextMenuStrip turns the text "-" into a separator line, which separates the
             // restore action from the modes above.
             _contextMenu.Items.Add("-");
             _contextMenu.Items.Add(Resources.RestoreHalos, null, RestoreHalos);
            for (int i = 0; i < Diameters.Length; i++)
            {
                LblDiameters[i].ContextMenuStrip = _contextMenu;
            }
        }
        #endregion

        #region Event Handlers
        /// <summary>
        /// Reacts to model view changes. Each event first restarts the session timer, and any
        /// exception is shown in a message box so a failing reaction cannot escape the binding that
        /// raised it.
        /// </summary>
        private void _modelView_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            Context.reInitSessionTimer();
            try
            {
                switch (e.PropertyName)
                {
                    // The invalidate repaints the Remote tab header in orange or AliceBlue. Remote
                    // input disables Play and tries to find the current plate id; turning it off
                    // enables Play again.
                    case "RemoteInputEnabled": tabCtrlHalosProcess.Invalidate();
                        if (Context.RemoteInputEnabled == false)
                        {
                            _modelView.BtnPlayEnabled = true;
                        }
                        else
                        {
                            _modelView.BtnPlayEnabled = false;
                            _modelView.TryToSelectCurrentPlateId();
                        }
                        break;
                    case "RemoteInputMode":
                        switch (_modelView.RemoteInputMode)
                        {           
                            case HalosContext.eRemoteInputMode.eFolder:
                                // Checks the radio only when it is not checked yet. Checking it
                                // raises CheckedChanged, which writes the same mode back into the
                                // model view.
                                if(!this.rbInputFolder.Checked)
                                {
                                    this.rbInputFolder.Checked = true;
                                }
                                if (Context.RemoteInputEnabled)
                                {
                                    _modelView.TryToSelectCurrentPlateId();
                                }
                                break;

                            case HalosContext.eRemoteInputMode.eWorksheet:
                                if (this.rbWorksheet.Checked == false)
                                {
                                    this.rbWorksheet.Checked = true;
                                }
                                if (Context.RemoteInputEnabled)
                                {
                                    _modelView.TryToSelectCurrentPlateId();
                                }
                                break;
                        }
                        break;
                    case "Threshold":
                        lblThreshold.Text = Resources.Threshold + " (" + _modelView.Threshold.ToString() + "%)";
                        break;       
                    case "PlateIdIsNotNull":
                        // Black when a plate id is present, red otherwise, on both tabs at once.
                        if (_modelView.PlateIdIsNotNull)
                        {
                            lblPlateId_01.ForeColor = Color.Black;
                            lblPlateId_02.ForeColor = Color.Black;
                        }
                        else
                        {
                            lblPlateId_01.ForeColor = Color.Red;
                            lblPlateId_02.ForeColor = Color.Red;
                        }
                        break;
                    case "PlateId":
                        // Plate id lookups run only while remote input is on; a failure here is
                        // shown on its own and ends only this case.
                        if (!Context.RemoteInputEnabled)
                        {
                            break;
                        }
                        try
                        {
                            _modelView.TryToSelectCurrentPlateId();
                        }
                        catch (Exception ex)
                        {
                            MessageBox.Show(ex.Message, Application.ProductName, MessageBoxButtons.OK);
                        }
                        break;
                }
            }
            catch (Exception exc)
            {
                
                MessageBox.Show(this, exc.Message, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }            
        }

        /// <summary>
        /// Every selection change replaces Context.CurrentRecipe with the chosen item and reloads
        /// the threshold from the model view.
        /// </summary>
        private void cmbRecipe_SelectedIndexChanged(object sender, EventArgs e)
        {
            Context.CurrentRecipe = (Recipe)cmbRecipe.Items[cmbRecipe.SelectedIndex];
            RefreshInputValues();
        }
        /// <summary>
        /// Reacts to context changes; as with the model view handler, each event restarts the
        /// session timer.
        /// </summary>
        private void Context_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            Context.reInitSessionTimer();
            switch (e.PropertyName)
            {
                case "ExistingRecipes":
                    // A new recipe list needs a fresh DataSource binding, and the display and
                    // value members are set again for it before the current recipe is reselected.
                    cmbRecipe.DataBindings.Clear();
                    cmbRecipe.DataBindings.Add("DataSource", _modelView, "ExistingRecipes_UserMode", true, DataSourceUpdateMode.OnPropertyChanged);
                    cmbRecipe.DisplayMember = "Name";
                    cmbRecipe.ValueMember = "Id";
                    RefreshCmbRecipe();
                    RefreshInputValues();
                    break;
                case "Results":
                    RefreshResults();
                    break;
                // SelectResultGroup may write a group back into the new recipe when none of the
                // listed ids matches.
                case "CurrentRecipe":                    
                    RefreshCmbRecipe();
                    SelectResultGroup();
                    txtRecipeComments.Text = Context.CurrentRecipe.Comment;
                    break;
                case "InteractionMode":
                    // Tints all diameter labels by mode: white for no interaction and both Add
                    // modes, salmon for rejecting, light yellow for adding circular or free-form
                    // halos. Any other mode leaves the colour as it was.
                    switch (Context.InteractionMode)
                    {
                        case HalosContext.InteractionModeEnum.AddRejected:
                        case HalosContext.InteractionModeEnum.AddAccepted:
                        case HalosContext.InteractionModeEnum.NoInteraction:
                            SetBackgroundLblDiameters(Color.White);
                            break;
                        case HalosContext.InteractionModeEnum.RejectHalo:
                            SetBackgroundLblDiameters(Color.LightSalmon);
                            break;
                        case HalosContext.InteractionModeEnum.AddCircularHalo:
                        case HalosContext.InteractionModeEnum.AddFreeFormHalo:
                            SetBackgroundLblDiameters(Color.LightYellow);
                            break;
                    
                    }
                    break;
            }
            
        }

        /// <summary>
        /// Closing is refused while Context.Results is set, i.e. until the results have been
        /// accepted or discarded.
        /// </summary>
        private void btnClose_Click(object sender, EventArgs e)
        {
            if (Context.Results != null)
            {
                MessageBox.Show(this, Properties.Resources.SaveOrDiscardToContinue, Application.ProductName, MessageBoxButtons.OK,MessageBoxIcon.Asterisk);
                return;
            }
            _modelView.ClosingAction();  
            Closing();
        }
        /// <summary>
        /// Runs one capture: pending results are accepted first, so pressing Play again keeps the
        /// previous plate's results instead of losing them, and then the Results tab is shown. Any
        /// failure is reported and the cursor is reset in finally.
        /// </summary>
        private void btnPlay_Click(object sender, EventArgs e)
        {
            try
            {
                if (Context.Results != null)
                {
                    _modelView.ButtonAccept();
                }
                this.Cursor = Cursors.WaitCursor;
                _modelView.ButtonPlay();
                // Index 1 is the Results tab in the tab control's page order.
                tabCtrlHalosProcess.SelectedIndex = 1;

            }
            catch( Exception exc)
            {
                MessageBox.Show(this, exc.Message, Application.ProductName, MessageBoxButtons.OK);
            }
            finally
            {
                this.Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// After accepting, the panel goes back to Operation Data (index 0) for the next plate.
        /// </summary>
        private void btnAcceptResults_Click(object sender, EventArgs e)
        {
            try
            {
                this.Cursor = Cursors.WaitCursor;
                _modelView.ButtonAccept();
                tabCtrlHalosProcess.SelectedIndex = 0;
            }
            catch( Exception exc)
            {
                MessageBox.Show(this, exc.Message, Application.ProductName, MessageBoxButtons.OK);
            }
            finally
            {
                this.Cursor = Cursors.Default;
            }
            
            
        }

        /// <summary>
        /// Discarding also returns to Operation Data.
        /// </summary>
        private void btnDiscardResults_Click(object sender, EventArgs e)
        {
            try
            {
                this.Cursor = Cursors.WaitCursor;
                _modelView.ButtonDiscardResults();
                tabCtrlHalosProcess.SelectedIndex = 0;
            }
            catch( Exception exc)
            {
                MessageBox.Show(this, exc.Message, Application.ProductName, MessageBoxButtons.OK);
            }
            finally
            {
                this.Cursor = Cursors.Default;
            }            
        }

        /// <summary>
        /// Only users with the ModifyRecipe permission get here. The recipe is first reloaded, then
        /// a child copy of the current recipe, stamped with the current user, becomes the edited
        /// recipe, and the recipe settings control opens as a child of this one.
        /// </summary>
        private void btnSettings_Click(object sender, EventArgs e)
        {
            try
            {
                if (Context.Permission.AccessPermissionCurrentUser("ModifyRecipe"))
                {
                    _modelView.ButtonReloadRecipe();
                    Context.EditedRecipe = Context.CurrentRecipe.GetSon();
                    Context.EditedRecipe.CreatedBy = Context.CurrentUser.Id;
                    ctrlBase ctrl = new ctrlRecipeSettings();
                    OpeningSon(ctrl);
                }
                else
                {
                    MessageBox.Show(this, Properties.Resources.NotEnoughPermissions, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                }
            }
            catch(Exception exc)
            {

                MessageBox.Show(this, exc.Message, Application.ProductName, MessageBoxButtons.OK);
            }
            finally
            {
                this.Cursor = Cursors.Default;
            }
            
        }

        /// <summary>
        /// The overwrite confirmation is shown only after the ModifyRecipe check passes; Cancel
        /// leaves the recipe untouched.
        /// </summary>
        private void btnSaveChanges_Click(object sender, EventArgs e)
        {
            try
            {
                if (Context.Permission.AccessPermissionCurrentUser("ModifyRecipe"))
                {
                    this.Cursor = Cursors.WaitCursor;
                    if (MessageBox.Show(this, Properties.Resources.CurrentRecipeOverwrite, System.Windows.Forms.Application.ProductName, MessageBoxButtons.OKCancel, MessageBoxIcon.Exclamation) == DialogResult.OK)
                        _modelView.ButtonSaveRecipe(); 
                }
                else
                    MessageBox.Show(this, Properties.Resources.NotEnoughPermissions, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
            catch( Exception exc)
            {
                MessageBox.Show(this, exc.Message, Application.ProductName, MessageBoxButtons.OK);
            }
            finally
            {
                this.Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// Asks the model view to reload the recipe, which drops the unsaved threshold edits.
        /// </summary>
        private void btnDiscardChanges_Click(object sender, EventArgs e)
        {
            try
            {
                this.Cursor = Cursors.WaitCursor;
                _modelView.ButtonReloadRecipe();
            }
            catch (Exception exc)
            {
                MessageBox.Show(this, exc.Message, Application.ProductName, MessageBoxButtons.OK);
            }
            finally
            {
                this.Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// The cursor is set through Context rather than on this control. UpdateResultsGroup runs
        /// after the catch, so the group list is refreshed even when creation failed.
        /// </summary>
        private void btnManageResultGroups_Click(object sender, EventArgs e)
        {
            Context.CurrentCursor = Cursors.WaitCursor;
            try
            {
                Context.btnCreateResultsGroup();
            }

            catch (Exception exception)
            {
                MessageBox.Show(Properties.Resources.ErrorCreatingResultGroup + "\n\n" + exception.Message);
            }
            Context.UpdateResultsGroup();
            Context.CurrentCursor = Cursors.Default;
        }

        /// <summary>
        /// Clears the grid, the name and the data before the selection dialog opens, so a cancelled
        /// or empty selection leaves nothing loaded.
        /// </summary>
        private void btnReadWorksheet_Click(object sender, EventArgs e)
        {
            try
            {
                dgWorksheet.DataSource = null;
                context.WorksheetContext.WorksheetName = string.Empty;
                this.lblWorksheetName.Text = this.Context.WorksheetContext.WorksheetName;
                SelectWorksheet selector = new SelectWorksheet(Context.SettingsStorage);
                selector.ShowDialog();
                Context.WorksheetContext.WorksheetData = null;
                LoadWorksheet(selector.SelectedWorksheet);
                selector.Dispose();
            }
            catch (Exception ex)
            {
                MessageBox.Show(Resources.ExceptionCaughtReadingWorksheet + "\n\n" + ex.Message, Application.ProductName, MessageBoxButtons.OK);
            }
        }
        /// <summary>
        /// Loads from the database only for a non-blank name, and shows the data only when it holds
        /// a table named "worksheet"; the label then shows the name held by the worksheet context.
        /// </summary>
        private void LoadWorksheet(string name)
        {
            if (!string.IsNullOrWhiteSpace(name))
            {
                this.Context.WorksheetContext.WorksheetData = this.context.WorksheetContext.GetWorksheetDataFromDataBase(name);
            }
            if (Context.WorksheetContext.WorksheetData != null)
            {
                if (Context.WorksheetContext.WorksheetData.Tables.Contains("worksheet"))
                {
                    dgWorksheet.DataSource = this.context.WorksheetContext.WorksheetData.Tables["worksheet"];
                    this.lblWorksheetName.Text = this.Context.WorksheetContext.WorksheetName;
                }
            }
        }
        /// <summary>
        /// The barcode receiver is unsubscribed while the worksheet dialog is open and subscribed
        /// again in finally, which also runs on the early return below.
        /// </summary>
        private void btnCreateWorksheet_Click(object sender, EventArgs e)
        {
            Data.Permission perm = new Data.Permission(Context.SettingsStorage, Context);
            if (perm.AccessPermissionCurrentUser("ctrl_btnCreateWorkSheet"))
            {
                try
                {
                    context.UnsubscribeBarcodeReceiver(_modelView);
                    EditWorksheet manager = new EditWorksheet(Context.SettingsStorage, null, Context);
                    if (string.IsNullOrWhiteSpace(this.context.WorksheetContext.WorksheetName))
                    {
                        dgWorksheet.DataSource = null;
                        context.WorksheetContext.WorksheetName = string.Empty;
                        this.lblWorksheetName.Text = this.Context.WorksheetContext.WorksheetName;
                        return;
                    }
                    manager.ShowDialog(this);
                    manager.Dispose();
                    // After the dialog the loaded worksheet is cleared, so a newly created one has
                    // to be read before it shows in the grid.
                    context.WorksheetContext.WorksheetName = string.Empty;
                    this.lblWorksheetName.Text = this.Context.WorksheetContext.WorksheetName;
                    dgWorksheet.DataSource = null;
                }
                catch (Exception ex)
                {
                    MessageBox.Show(Resources.ExceptionCaughtCreatingWorksheet + "\n\n" + ex.Message, Application.ProductName, MessageBoxButtons.OK);
                }
                finally
                {
                    context.SubscribeBarcodeReceived(_modelView);
                }
            }
            else
            {
                MessageBox.Show(Resources.NotEnoughPermissions, Application.ProductName, MessageBoxButtons.OK);
                return;
            }
        }

        /// <summary>
        /// The finally block clears the grid and the worksheet name on every path, including a
        /// refused permission and a failed delete.
        /// </summary>
        private void btnDelete_Click(object sender, EventArgs e)
        {
            Context.reInitSessionTimer();
            try
            {

                Data.Permission perm = new Data.Permission(this.context.SettingsStorage, this.context);
                if (perm.AccessPermissionCurrentUser("ctrl_btnDeleteWorkSheet"))
                {
                    DeleteWorkSheet manager = new DeleteWorkSheet(Context.SettingsStorage, Context);
                    manager.ShowDialog();
                    manager.Dispose();
                    Context.WorksheetContext.WorksheetData = null;
                }
                else
                {
                    MessageBox.Show(Resources.NotEnoughPermissions, Application.ProductName, MessageBoxButtons.OK);
                    return;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(Resources.ExceptionCaughtDeletingWorksheet + "\n\n" + ex.Message, Application.ProductName, MessageBoxButtons.OK);
            }
            finally
            {
                dgWorksheet.DataSource = null;
                context.WorksheetContext.WorksheetName = string.Empty;
                this.lblWorksheetName.Text = this.Context.WorksheetContext.WorksheetName;
            }
        }

        /// <summary>
        /// Needs a loaded worksheet name. Barcode input is paused during editing as in create, and
        /// afterwards the same name is reloaded from the database so the grid shows the edits.
        /// </summary>
        private void btnEditWorksheet_Click(object sender, EventArgs e)
        {
            if (string.IsNullOrWhiteSpace(Context.WorksheetContext.WorksheetName))
            {
                MessageBox.Show(Resources.LoadAWorksheet, Application.ProductName, MessageBoxButtons.OK);
                return;
            }
            Data.Permission perm = new Data.Permission(Context.SettingsStorage, this.context);
            if (perm.AccessPermissionCurrentUser("ctrl_btnEditWorkSheet"))
            {
                try
                {
                    context.UnsubscribeBarcodeReceiver(_modelView);
                    EditWorksheet manager = new EditWorksheet(Context.SettingsStorage, Context.WorksheetContext.WorksheetName, Context);
                    manager.ShowDialog(this);
                    manager.Dispose();
                }
                catch (Exception ex)
                {
                    MessageBox.Show(Resources.ExceptionCaughtEditingWorksheet + "\n\n" + ex.Message, Application.ProductName, MessageBoxButtons.OK);
                }
                finally
                {
                    context.SubscribeBarcodeReceived(_modelView);
                }
            }
            else
            {
                MessageBox.Show(Resources.NotEnoughPermissions, Application.ProductName, MessageBoxButtons.OK);
                return;
            }
            LoadWorksheet(Context.WorksheetContext.WorksheetName);
        }

        /// <summary>
        /// Clears the current worksheet, then imports a chosen Excel, XML or CSV file. The data is
        /// shown and saved to the database only when it has a "worksheet" table with at least one
        /// row; otherwise the name is cleared and a message explains that the import failed.
        /// </summary>
        private void btnImportWorksheet_Click(object sender, EventArgs e)
        {
            try
            {
                Context.reInitSessionTimer();
                Data.Permission perm = new Data.Permission(Context.SettingsStorage, this.context);
                if (!perm.AccessPermissionCurrentUser("ctrl_btnImportWorkSheet"))
                {
                    MessageBox.Show(Resources.NotEnoughPermissions, Application.ProductName, MessageBoxButtons.OK);
                    return;
                }
                dgWorksheet.DataSource = null;
                this.context.WorksheetContext.WorksheetName = string.Empty;
                this.lblWorksheetName.Text = this.Context.WorksheetContext.WorksheetName;
                OpenFileDialog file = new OpenFileDialog();
                file.AddExtension = true;
                file.CheckFileExists = true;
                file.DefaultExt = ".xml";
                file.Filter = Resources.Excel8 + " (*.xls, *.xlsx)|*.xls;*.xlsx|XML files (*.xml)|*.xml|CSV (*.csv)|*.csv";
                file.Title = Resources.SelectWorksheetToImport;
                if (file.ShowDialog(this) == DialogResult.OK)
                {
                    this.context.WorksheetContext.GetWorksheetDataFromFile(file.FileName);
                    if ((this.context.WorksheetContext.WorksheetData != null) && (this.context.WorksheetContext.WorksheetData.Tables.Contains("worksheet") && (this.context.WorksheetContext.WorksheetData.Tables["worksheet"].Rows.Count > 0)))
                    {
                        this.dgWorksheet.DataSource = this.context.WorksheetContext.WorksheetData.Tables["worksheet"];
                        this.context.WorksheetContext.SaveWorksheetDataToDataBase();
                    }
                    else
                    {
                        MessageBox.Show(Resources.ImpossibleToImportWorksheet, Application.ProductName, MessageBoxButtons.OK);
                        this.dgWorksheet.DataSource = null;
                        this.context.WorksheetContext.WorksheetName = "";
                    }
                }
                file.Dispose();
            }
            catch (Exception exc)
            {
                MessageBox.Show(exc.Message, Application.ProductName, MessageBoxButtons.OK);
            }
        }

        /// <summary>
        /// Checks the "ctrl_btnImportWorkSheet" permission, then writes the loaded worksheet to a
        /// file named after it, e.g. "Plates" gives "Plates.xlsx", a relative path.
        /// </summary>
        private void btnExportWorksheet_Click(object sender, EventArgs e)
        {
            Context.reInitSessionTimer();
            Data.Permission perm = new Data.Permission(Context.SettingsStorage, this.context);
            if (!perm.AccessPermissionCurrentUser("ctrl_btnImportWorkSheet"))
            {
                MessageBox.Show(Resources.NotEnoughPermissions, Application.ProductName, MessageBoxButtons.OK);
                return;
            }
            try
            {
                this.Cursor = Cursors.WaitCursor;
                context.WorksheetContext.WriteToFile(this.Context.WorksheetContext.WorksheetName + ".xlsx");
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, Application.ProductName, MessageBoxButtons.OK);
            }
            finally
            {
                this.Cursor = Cursors.Default;
            }
        }
        #endregion
    }
}
