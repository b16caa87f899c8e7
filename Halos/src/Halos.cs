/*
 * Main window of the halo-measurement program: its constructor opens four SQLite stores under the
 * data path, wraps them in one shared HalosContext, and then loads recipes, report templates,
 * bindings and a first-run checklist. The data grid's context menu is rebuilt from the context's
 * State and ViewResultsSelectedView, and each menu item acts on the grid's selected rows to
 * export, import, delete or print. PrintReport gathers one placeholder dictionary per selected
 * row, filled by the Add…FromSelection helpers according to the fields ticked in the print setup
 * dialog. It turns each dictionary into a DrawableForm from an XML template and hands them all to
 * ReportPrinter. The window size and the checklist flag are kept as Configuration values.
 */
namespace Halos
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Data;
    using System.Drawing;
    using System.IO;
    using System.Linq;
    using System.Runtime.Remoting.Metadata.W3cXsd2001;
    using System.Text;
    using System.Windows.Forms;
    using CommonTools;
    using global::Halos.Data;
    using global::Halos.Device;
    using HalosProcessTools;
    using global::Halos.Properties;
    using global::Halos.UserControls;
    using System.Threading;
    using Microsoft.Win32;
    using global::Halos.PrintingForms;
    using System.Runtime.Serialization.Formatters.Binary;
    using System.Configuration;

    public partial class Halos : Form
    {
        /// <summary>
        /// The constructor assigns this, so the property returns the most recently constructed main
        /// window.
        /// </summary>
        public static Halos Instance
        {
            get
            {
                return _instance;
            }
            set
            {
                _instance = value;
            }
        }
        private bool _resizePanels = false;
        private bool avoidRefresh = false;
        /// <summary>
        /// Each name is joined to DataPathProvider's data path in the constructor, and each file
        /// gets its own StorageSQLite.
        /// </summary>
        private const string SETTINGS_NAME = "Jalmeno.Halos.Settings.sqlite";
        private const string RESULTS_NAME = "Jalmeno.Halos.Results.sqlite";
        private const string VIEWS_NAME = "Jalmeno.Halos.Views.sqlite";
        private const string IMAGES_NAME = "Jalmeno.Halos.Images.sqlite";
        private ContextMenuStrip _dataPanelContextMenu;
        private ContextMenuStrip _dataPanelContextMenu_Results;
        private UDPDiscovery udpDiscovery;
        public ContextMenuStrip DataPanelContextMenu
        {
            get
            {
                return this._dataPanelContextMenu;
            }
            set
            {
                this._dataPanelContextMenu = value;
            }
        }
        /// <summary>
        /// Built lazily on first read and then reused; a change of State or selected view only
        /// shows in the menu after RefreshDataPanelContextMenu_Results runs again.
        /// </summary>
        public ContextMenuStrip DataPanelContextMenu_Results
        {
            get
            {
                if (this._dataPanelContextMenu_Results == null)
                {
                    RefreshDataPanelContextMenu_Results();
                }

                return this._dataPanelContextMenu_Results;
            }
            set
            { this._dataPanelContextMenu_Results = value; }
        }
        /// <summary>
        /// The single HalosContext shared by every handler here; it is only created in the
        /// constructor.
        /// </summary>
        private HalosContext _context;
        /// <summary>
        /// Stays true until the first Shown event, so the saved window size is applied once.
        /// </summary>
        private bool _starting = true;
        private HalosContext.PresentationMode PresentationMode { get { return _context.CurrentPresentationMode; } set { _context.CurrentPresentationMode = value; } }
        private List<ctrlBase> openedControls = new List<ctrlBase>();
        private Dictionary<string, DiscoverMessage> dictOfDiscoveredReaders = new Dictionary<string, DiscoverMessage>();
        private MouseButtons moveButton = MouseButtons.Middle;
        public string initSessionState = "-";
        int currentX = 0;
        int currentY = 0;
        float XInImage;
        float YInImage;
        private ContextMenuStrip _imageContextMenuStrip;
        private bool isPrinting;
        int lastX;
        int lastY;
        private IContainer components;
        private SplitContainer splitContainerAll;
        private SplitContainer splitContainerImageAndData;
        private Button btnImagePanel;
        private PictureBox pbImageView;
        private Button btnDataPanel;
        private DataGridView dgvDataView;
        private Button btnLogout;
        private Button btnControlPanel;
        private Button btnHalosProcess;
        private Button btnUsersManagement;
        private Button btnCalibration;
        private Button btnVerification;
        private Button btnViewResults;
        private Button btnEnvironment;
        private Button btnPharmacopeia;
        private Button btnAbout;
        private ToolTip toolTip;

        /// <summary>
        /// Order matters: the storages and context must exist before recipes, bindings and the menu
        /// are read, and the checklist dialog comes last.
        /// </summary>
        public Halos()
        {
            InitializeComponent();
            this.Shown += new EventHandler(Halos_Shown);
            this.splitContainerAll.SplitterMoved += new SplitterEventHandler(this.splitContainerAll_SplitterMoved);
            this.splitContainerImageAndData.SplitterMoved += new SplitterEventHandler(this.splitContainerImageAndData_SplitterMoved);
            this.Resize += new EventHandler(Halos_Resize);

            Halos.Instance = this;

            SetGlobalizationText();
            SetToolTips();
            // Runs before the StorageSQLite objects below are opened on the same data path.
            CopyDefaultDB();
            // The field has no value yet in a constructor, so this block runs on every
            // construction.
            if (this._context == null)
            {
                StorageSQLite settingsStorage = new StorageSQLite(Path.Combine(DataPathProvider.Instance.GetDataPath(), SETTINGS_NAME));
                StorageSQLite resultsStorage = new StorageSQLite(Path.Combine(DataPathProvider.Instance.GetDataPath(), RESULTS_NAME));
                StorageSQLite imagesStorage = new StorageSQLite(Path.Combine(DataPathProvider.Instance.GetDataPath(), IMAGES_NAME));
                StorageSQLite viewStorage = new StorageSQLite(Path.Combine(DataPathProvider.Instance.GetDataPath(), VIEWS_NAME));
                this._context = new HalosContext(settingsStorage, resultsStorage, imagesStorage, viewStorage);
                // Records the current SynchronizationContext; on a form built on the UI thread
                // this is the Windows Forms one.
                this._context.SyncContext = SynchronizationContext.Current;

                // Each call is repeated until it returns false; the lone semicolon is the empty
                // loop body. Images, results, settings and views are updated in that order, all
                // before any handler or data read below.
                while (UpdateImagesStorage(1))
                    ;
                while (UpdateResultsStorage(9))
                    ;
                while (UpdateSettingsStorage(25))
                    ;
                while (UpdateViewsStorage(5))
                    ;
                // Attached after the update loops, so the handler sees no events raised during
                // those updates.
                this._context.PropertyChanged += new PropertyChangedEventHandler(_context_PropertyChanged);
                SetEnvironment();
                // The new object is not kept; only what its constructor does with the context is
                // used.
                new DateTimeFormatSelector_Context(this._context);
                this._context.RefreshDataToShow();
                CreateImageContextMenuStrip();
                SetPermissions();
                // PrintReport later asks DrawableFormReader for PrintReportForm.xml and
                // PrintRevReportForm.xml by these same names.
                _context.LoadReportTemplateIntoDatabase("PrintReportForm.xml");
                _context.LoadReportTemplateIntoDatabase("PrintRevReportForm.xml");
                _context.LoadReportTemplateIntoDatabase("PrintTableForm.xml");
                _context.LoadReportTemplateIntoDatabase("APT_Report.xml");
            }
            btnAbout.Click += new EventHandler(btnAbout_Click);
            // Default recipes are imported before ReadRecipes, so the list that is read includes
            // them, and SetDefaultRecipe then chooses from that list.
            ImportDefaultRecipes();
            _context.ReadRecipes();
            _context.SetDefaultRecipe();
            SetBindings();
            VerifyDiskSpace();

            // The first read of the getter builds the menu for the current state, and the same
            // menu object becomes both the panel menu and the grid's menu.
            DataPanelContextMenu = DataPanelContextMenu_Results;
            dgvDataView.ContextMenuStrip = DataPanelContextMenu;

            // The checklist is modal, so the constructor does not return until the user closes it.
            ShowInitialChecklist();

            // SystemEvents is static and would keep this form reachable, which is why
            // Halos_FormClosing removes the handler.
            SystemEvents.UserPreferenceChanged += new UserPreferenceChangedEventHandler(SystemEvents_UserPreferenceChanged);
        }

        /// <summary>
        /// Shown whenever showInitialChecklist is null, empty or whitespace. When the dialog
        /// reports ShowAgain as true, "No" is stored, and any non-blank value suppresses the dialog
        /// on later starts.
        /// </summary>
        private void ShowInitialChecklist()
        {
            if (string.IsNullOrWhiteSpace(_context.Configuration.GetValue("showInitialChecklist")))
            {
                InitialChecklist leftPanel = new InitialChecklist();
                leftPanel.ShowDialog(this);
                if (leftPanel.ShowAgain)
                    _context.Configuration.SetValue("showInitialChecklist", "No");
            }
        }

        /// <summary>
        /// On the first show only, restores the saved window state. Example: Form1WindowState
        /// "Normal", Form1Width "800", Form1Height "600" gives an 800×600 window.
        /// </summary>
        void Halos_Shown(object sender, EventArgs e)
        {
            if (_starting)
            {
                if (_context.Configuration.GetValue("Form1WindowState") == "Maximized")
                {
                    this.WindowState = FormWindowState.Maximized;
                }
                else
                {
                    this.WindowState = FormWindowState.Normal;
                    int width = 600;
                    int height = 600;
                    string wss = _context.Configuration.GetValue("Form1Width");
                    string hss = _context.Configuration.GetValue("Form1Height");

                    // If either value fails to parse, the catch leaves the designer size. Both
                    // parses come before any assignment, so a bad height also discards a good
                    // width.
                    try
                    {
                        width = Int32.Parse(wss);
                        height = Int32.Parse(hss);

                        // The non-short-circuit | still yields true when either dimension differs
                        // from the saved one.
                        if (!(this.Width == width) | (!(this.Height == height)))
                        {
                            this.Width = width;
                            this.Height = height;
                        }
                    }
                    catch { }
                }
            }
            // Cleared after every Shown, so showing the form again never reapplies the saved size.
            _starting = false;
        }

        /// <summary>
        /// Only the Window category resets the font, to bold 9 pt; all other preference changes are
        /// ignored.
        /// </summary>
        void SystemEvents_UserPreferenceChanged(object sender, UserPreferenceChangedEventArgs e)
        {
            if (e.Category == UserPreferenceCategory.Window) // Some user preference has changed
            {
                this.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            }
        }

        private void Halos_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Removal matches delegates by target and method, so this new delegate removes the one
            // added in the constructor.
            SystemEvents.UserPreferenceChanged -= new UserPreferenceChangedEventHandler(SystemEvents_UserPreferenceChanged);
        }

        /// <summary>
        /// Replaces the menu with a new one on every call. The branches are tested in order and the
        /// first match wins; &amp;&amp; binds tighter than ||. Example: ViewResults with view 2
        /// gets the recipe items, Calibration with view 3 gets Export and Print table, and
        /// AntibioticPotencyTest gets the APT items in any view.
        /// </summary>
        private void RefreshDataPanelContextMenu_Results()
        {
            this.DataPanelContextMenu_Results = new System.Windows.Forms.ContextMenuStrip();

            if (this._context.State == HalosContext.ProcessState.ViewResults && this._context.ViewResultsSelectedView == 2)
            {
                this.DataPanelContextMenu_Results.Items.Add(new ToolStripMenuItem(Resources.ExportRecipes, Resources.ExportBar1, this.ExportRecipesMenuItem_Click));
                this.DataPanelContextMenu_Results.Items.Add(new ToolStripMenuItem(Resources.ImportRecipes, Resources.ExportBar1, this.ImportRecipesMenuItem_Click));
                this.DataPanelContextMenu_Results.Items.Add(new ToolStripMenuItem(Resources.DeleteRecipe, Resources.DiscardImg, this.DeleteRecipeMenuItem_Click));
                this.DataPanelContextMenu_Results.Items.Add(new ToolStripMenuItem(Resources.PrintTable, Resources.print0, this.PrintTableMenuItem_Click));
            }
            else if (this._context.State == HalosContext.ProcessState.Calibration && this._context.ViewResultsSelectedView == 3 ||
                     this._context.State == HalosContext.ProcessState.ViewResults && this._context.ViewResultsSelectedView == 3)
            {
                this.DataPanelContextMenu_Results.Items.Add(new ToolStripMenuItem(Resources.Export, Resources.ExportBar1, this.ExportDataMenuItem_Click));
                this.DataPanelContextMenu_Results.Items.Add(new ToolStripMenuItem(Resources.PrintTable, Resources.print0, this.PrintTableMenuItem_Click));
            }
            else if (this._context.State == HalosContext.ProcessState.RecipeSettings && this._context.ViewResultsSelectedView == 0 ||
                this._context.State == HalosContext.ProcessState.Run && this._context.ViewResultsSelectedView == 0)
            {
                this.DataPanelContextMenu_Results.Items.Add(new ToolStripMenuItem(Resources.Export, Resources.ExportBar1, this.ExportDataMenuItem_Click));
                this.DataPanelContextMenu_Results.Items.Add(new ToolStripMenuItem(Resources.ExportWithImages, Resources.ExportBar1, this.ExportWithImagesMenuItem_Click));
                this.DataPanelContextMenu_Results.Items.Add(new ToolStripMenuItem(Resources.Print, Resources.print0, this.PrintReportMenuItem_Click));
                this.DataPanelContextMenu_Results.Items.Add(new ToolStripMenuItem(Resources.PrintReviewedReport, Resources.print0, this.PrintReviewedReportMenuItem_Click));
                this.DataPanelContextMenu_Results.Items.Add(new ToolStripMenuItem(Resources.PrintTable, Resources.print0, this.PrintTableMenuItem_Click));
                this.DataPanelContextMenu_Results.Items.Add(new ToolStripMenuItem(Resources.ReprocessImage, Resources.processedImage0, this.ReprocessImageMenuItem_Click));
            }
            else if (this._context.State == HalosContext.ProcessState.AntibioticPotencyTest ||
                this._context.State == HalosContext.ProcessState.ViewResults && this._context.ViewResultsSelectedView == 4)
            {
                this.DataPanelContextMenu_Results.Items.Add(new ToolStripMenuItem(Resources.Export, Resources.ExportBar1, this.ExportDataMenuItem_Click));
                this.DataPanelContextMenu_Results.Items.Add(new ToolStripMenuItem(Resources.Print, Resources.print0, this.PrintAPT_ReportMenuItem_Click));
            }
            else
            {
                this.DataPanelContextMenu_Results.Items.Add(new ToolStripMenuItem(Resources.Export, Resources.ExportBar1, this.ExportDataMenuItem_Click));
                this.DataPanelContextMenu_Results.Items.Add(new ToolStripMenuItem(Resources.ExportWithImages, Resources.ExportBar1, this.ExportWithImagesMenuItem_Click));
                this.DataPanelContextMenu_Results.Items.Add(new ToolStripMenuItem(Resources.Print, Resources.print0, this.PrintReportMenuItem_Click));
                this.DataPanelContextMenu_Results.Items.Add(new ToolStripMenuItem(Resources.PrintReviewedReport, Resources.print0, this.PrintReviewedReportMenuItem_Click));
                this.DataPanelContextMenu_Results.Items.Add(new ToolStripMenuItem(Resources.PrintTable, Resources.print0, this.PrintTableMenuItem_Click));
            }
            // Appended after every branch, so Copy to clipboard and Clear filter are always the
            // last two items.
            this.DataPanelContextMenu_Results.Items.Add(new ToolStripMenuItem(Resources.CopyToClipboard, Resources.clipboard0, this.CopyToClipboardMenuItem_Click));
            this.DataPanelContextMenu_Results.Items.Add(new ToolStripMenuItem(Resources.ClearFilter, null, this.ClearFilterMenuItem_Click));
        }

        /// <summary>
        /// Opens the save dialog in the recipes folder under the data path. Cancelling does
        /// nothing. Any failure, including one while building the selection table, is shown in a
        /// message box, and the cursor is reset in finally.
        /// </summary>
        private void ExportRecipesMenuItem_Click(object sender, EventArgs e)
        {
            this.Cursor = Cursors.WaitCursor;
            try
            {
                SaveFileDialog saveFileDialog = new SaveFileDialog();
                saveFileDialog.InitialDirectory = Path.Combine(DataPathProvider.Instance.GetDataPath(), "recipes");
                saveFileDialog.AddExtension = true;
                saveFileDialog.DefaultExt = ".xml";
                saveFileDialog.Filter = "XML Files(*.xml)|*.xml";
                if (saveFileDialog.ShowDialog(this) == DialogResult.OK)
                {
                    RecipeExport recipeExport = new RecipeExport(
                        getTableRecipes2ExportFromSelection(),
                        this._context.SettingsStorage,
                        this._context.ResultsStorage,
                        saveFileDialog.FileName
                    );
                    recipeExport.createXML();
                }
            }
            catch (Exception exc)
            {
                MessageBox.Show(this, Resources.ErrorExportingData + "\n\n" + exc.Message, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
            finally
            {
                this.Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// Builds an Id/Name table with one row per selected grid row, in SelectedRows order. The
        /// Id cell must hold a boxed int or the cast throws, which the caller's catch reports.
        /// AcceptChanges leaves every row in the Unchanged state.
        /// </summary>
        private DataTable getTableRecipes2ExportFromSelection()
        {
            string name = "ExportingRecipies";
            DataTable tableRecipes2Export = new DataTable(name);
            tableRecipes2Export.Columns.Add(new DataColumn("Id", typeof(int)));
            tableRecipes2Export.Columns.Add(new DataColumn("Name", typeof(string)));
            foreach (DataGridViewRow row in this.dgvDataView.SelectedRows)
            {
                DataRow tableRow = tableRecipes2Export.NewRow();
                foreach (DataGridViewColumn dataCell in this.dgvDataView.Columns)
                {
                    tableRow.SetField<int>("Id", (int)row.Cells["Id"].Value);
                    tableRow.SetField<string>("Name", row.Cells["Name"].Value.ToString());
                }
                tableRecipes2Export.Rows.Add(tableRow);
            }
            tableRecipes2Export.AcceptChanges();
            return tableRecipes2Export;
        }

        private void ImportRecipesMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                // The ModifyRecipe permission is checked before any dialog opens.
                if (!_context.Permission.AccessPermissionCurrentUser("ModifyRecipe"))
                {
                    MessageBox.Show(Resources.NotEnoughPermissions, Application.ProductName, MessageBoxButtons.OK);
                    return;
                }
                OpenFileDialog openFileDialog = new OpenFileDialog();
                openFileDialog.AddExtension = true;
                openFileDialog.DefaultExt = ".xml";
                openFileDialog.Filter = "XML Files(*.xml)|*.xml";
                if (openFileDialog.ShowDialog() == DialogResult.OK)
                {
                    _context.ImportMethod(openFileDialog.FileName, false, _context);
                }
                // The grid is refreshed even when the file dialog is cancelled.
                RefreshDataGridViewContents();
                dgvDataView.Refresh();
            }
            catch (Exception exc)
            {
                MessageBox.Show(this, Resources.ErrorExportingData + "\n\n" + exc.Message, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
        }

        /// <summary>
        /// Requires the ModifyRecipe permission. Protected recipes are reported and skipped, and
        /// every other selected row asks for its own confirmation.
        /// </summary>
        private void DeleteRecipeMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                if (!_context.Permission.AccessPermissionCurrentUser("ModifyRecipe"))
                {
                    MessageBox.Show(Resources.NotEnoughPermissions, Application.ProductName, MessageBoxButtons.OK);
                    return;
                }
                foreach (DataGridViewRow row in this.dgvDataView.SelectedRows)
                {
                    int id = (int)row.Cells["Id"].Value;
                    bool protectedRecipe = _context.checkIfProtectedRecipe(row.Cells["Name"].Value.ToString());

                    if (protectedRecipe)
                    {
                        MessageBox.Show(Resources.NotAllowedToChangeThisRecipe + " '" + row.Cells["Name"].Value.ToString() + "'.", Application.ProductName, MessageBoxButtons.OK);
                        continue;
                    }
                    if (!_context.GetUserConfirmationToDeleteRecipe(this))
                        return;
                    // The default recipe is set before the delete, then ReadRecipes reloads the
                    // list so the grid no longer shows the deleted recipe.
                    _context.SetDefaultRecipe();
                    _context.DeleteRecipeById(id, (int)_context.CurrentUser.Id);
                    _context.ReadRecipes();
                    RefreshDataGridViewContents();
                }
                dgvDataView.Refresh();
            }
            catch (Exception exc)
            {
                MessageBox.Show(this, Resources.ErrorExportingData + "\n\n" + exc.Message, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
        }

        /// <summary>
        /// View 4 uses the antibiotic-potency export and every other view uses ExportData. There is
        /// no catch here, so exceptions reach the caller while finally still restores the cursor.
        /// </summary>
        private void ExportDataMenuItem_Click(object sender, EventArgs e)
        {
            this.Cursor = Cursors.WaitCursor;
            try
            {
                if (this._context.ViewResultsSelectedView == 4)
                {
                    ExportDataAntibioticPotencyTest();
                }
                else
                {
                    ExportData();
                }
            }
            finally
            {
                this.Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// Exports the table first and then writes images for each selected row into a folder next
        /// to the export file. Example: C:\out\run.csv gives C:\out\run_Images\.
        /// </summary>
        private void ExportWithImagesMenuItem_Click(object sender, EventArgs e)
        {
            this.Cursor = Cursors.WaitCursor;
            try
            {
                string fileName = ExportData();
                // A blank file name from ExportData ends the export with no images written;
                // finally still resets the cursor.
                if (String.IsNullOrWhiteSpace(fileName))
                    return;
                string imgPath = Path.Combine(Path.GetDirectoryName(fileName), Path.GetFileNameWithoutExtension(fileName) + "_Images\\");
                if (!Directory.Exists(imgPath))
                    Directory.CreateDirectory(imgPath);
                foreach (DataGridViewRow row in this.dgvDataView.SelectedRows)
                {
                    string quid = row.Cells["GUID"].Value.ToString();
                    // Rows whose GUID cell is blank or whitespace are skipped.
                    if (!String.IsNullOrWhiteSpace(quid))
                        _context.ExportProcessResultImages(quid, imgPath);
                }
            }
            finally
            {
                this.Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// Maps each localized header text to its table-qualified column name, in the fixed order
        /// used by AddPropertiesDataFromSelection.
        /// </summary>
        private Dictionary<string, string> GetPropertiesAliasNamePairs(Dictionary<string, string> replacements)
        {
            return new Dictionary<string, string>()
            {
                { Resources.ht_PlateId , "ProcessResults.PlateId" },
                { Resources.ht_RecipeName , "ProcessResults.RecipeName" },
                { Resources.ht_CreationTime , "ProcessResults.CreationTime" },
                { Resources.ht_UserName , "ProcessResults.UserName" },
                { Resources.ht_ResultGroupName , "ResultsGroup.Name" }
            };
        }

        /// <summary>
        /// Maps the localized headers of D01 to D08 to their column names and also registers a
        /// {ht_Dnn} placeholder for each. Dictionary.Add throws on a duplicate key, so this must
        /// run only once per replacements dictionary.
        /// </summary>
        private Dictionary<string, string> GetDiametersAliasNamePairs(Dictionary<string, string> replacements)
        {
            Dictionary<string, string> dic = new Dictionary<string, string>();
            string key = Resources.ht_D01;
            dic.Add(key, "D01"); replacements.Add("{ht_D01}", key);
            key = Resources.ht_D02;
            dic.Add(key, "D02"); replacements.Add("{ht_D02}", key);
            key = Resources.ht_D03;
            dic.Add(key, "D03"); replacements.Add("{ht_D03}", key);
            key = Resources.ht_D04;
            dic.Add(key, "D04"); replacements.Add("{ht_D04}", key);
            key = Resources.ht_D05;
            dic.Add(key, "D05"); replacements.Add("{ht_D05}", key);
            key = Resources.ht_D06;
            dic.Add(key, "D06"); replacements.Add("{ht_D06}", key);
            key = Resources.ht_D07;
            dic.Add(key, "D07"); replacements.Add("{ht_D07}", key);
            key = Resources.ht_D08;
            dic.Add(key, "D08"); replacements.Add("{ht_D08}", key);
            return dic;
        }

        /// <summary>
        /// Builds a comma-separated SQL select-list fragment such as "ProcessResults.PlateId AS
        /// 'Plate:', ProcessResults.UserName AS 'User:'" for the ticked properties, or an empty
        /// string when none are ticked. Indexing fields throws if a header is missing, so the
        /// caller's Fields must contain all five keys.
        /// </summary>
        private void AddPropertiesDataFromSelection(Dictionary<string, bool> fields, Dictionary<string, string> replacements)
        {
            Dictionary<string, string> dicPropertiesAliasNamePairs = GetPropertiesAliasNamePairs(replacements); // Key = Laguage dependant header text; Value = real db field name
            StringBuilder properties = new StringBuilder();
            foreach (KeyValuePair<string, string> keyValue in dicPropertiesAliasNamePairs)
            {
                if (fields[keyValue.Key])
                {
                    string coma = properties.Length > 0 ? ", " : string.Empty;
                    properties.Append(coma + keyValue.Value + " AS " + @"'" + keyValue.Key + ":" + @"'");
                }
            }
            replacements.Add("{PropertiesData}", properties.ToString());
        }

        /// <summary>
        /// When Input values is ticked, the fragment uses SQL || to prefix the Threshold column
        /// with its localized label. Otherwise {InputValuesText} is empty.
        /// </summary>
        private void AddInputValuesTextFromSelection(Dictionary<string, bool> fields, Dictionary<string, string> replacements)
        {
            StringBuilder inputValues = new StringBuilder();
            if ((bool)fields[Resources.InputValues])
            {
                inputValues.Append("'" + Resources.Threshold + ": '" + " || Threshold AS " + @"'" + Resources.InputValues + @"'");
            }
            replacements.Add("{InputValuesText}", inputValues.ToString());
        }

        /// <summary>
        /// Selects the Comment column under its localized header when ticked; otherwise
        /// {CommentText} is empty.
        /// </summary>
        private void AddCommentTextFromSelection(Dictionary<string, bool> fields, Dictionary<string, string> replacements)
        {
            StringBuilder comment = new StringBuilder();
            if ((bool)fields[Resources.ht_Comment])
            {
                comment.Append("Comment AS " + @"'" + Resources.ht_Comment + @"'");
            }
            replacements.Add("{CommentText}", comment.ToString());
        }

        /// <summary>
        /// Either all eight diameter columns are added or none are. The {ht_Dnn} placeholders exist
        /// only when diameters are ticked.
        /// </summary>
        private void AddDiametersTextFromSelection(Dictionary<string, bool> fields, Dictionary<string, string> replacements)
        {
            StringBuilder diameters = new StringBuilder();
            if ((bool)fields[Resources.ht_Diameters])
            {
                Dictionary<string, string> dicDiametersAliasNamePairs = GetDiametersAliasNamePairs(replacements); // Key = Laguage dependant header text; Value = real db field name
                foreach (KeyValuePair<string, string> keyValue in dicDiametersAliasNamePairs)
                {
                    string coma = diameters.Length > 0 ? ", " : string.Empty;
                    diameters.Append(coma + keyValue.Value + " AS " + @"'" + keyValue.Key + @"'");
                }
            }
        
            replacements.Add("{DiametersText}", diameters.ToString());
        }

        /// <summary>
        /// Renders one report page per selected row from the normal or reviewed template and prints
        /// them all as one job. Selecting more than 28 rows asks first, and any answer other than
        /// OK aborts.
        /// </summary>
        private void PrintReport(bool reviewed)
        {
            if (this.dgvDataView.SelectedRows.Count > 28 && MessageBox.Show(this, Resources.LargeTableWarning, Application.ProductName, MessageBoxButtons.OKCancel, MessageBoxIcon.Information) != DialogResult.OK)
                return;

            ReportPrintSetup printSetupDialog = new ReportPrintSetup();
            printSetupDialog.Text = string.Format("{0} - {1}", Resources.Report, Resources.PrintSetup);
            printSetupDialog.TitleLabel = Resources.ReportTitle + ":";
            printSetupDialog.Title = string.Format("SphereFlash® {0}", Resources.HaloMeasurement);

            // These indices count positions in the Fields list assigned just below.
            printSetupDialog.BlockedFieldIndices.AddRange(new int[] { 0, 6 });
            printSetupDialog.FieldsLabel = Resources.ReportFields + ":";
            printSetupDialog.Fields = new Dictionary<string, bool>()
            {
                { Resources.ht_PlateId, true},
                { Resources.ht_RecipeName, true},
                { Resources.ht_CreationTime, true},
                { Resources.ht_UserName, true},
                { Resources.ht_ResultGroupName, true},
                { Resources.InputValues, true},
                { Resources.ht_Comment, true},
                { Resources.ht_Diameters, true}
            };
            // Loads the previously ticked fields before the dialog opens and saves them only after
            // OK, so a cancelled dialog changes nothing that is stored.
            printSetupDialog.LoadCheckedFieldIndices();
            if (printSetupDialog.ShowDialog() != DialogResult.OK)
                return;
            printSetupDialog.SaveCheckedFieldIndices();

            this.Cursor = Cursors.WaitCursor;

            List<DrawableForm> drawableFormsReport = new List<DrawableForm>();

            //FOR EACH SELECTED ROW
            foreach (DataGridViewRow row in this.dgvDataView.SelectedRows)
            {
                // A fresh dictionary for each row, so the Add calls below never meet keys from an
                // earlier row. Each cell adds "{HeaderText}", so two columns with the same header
                // text would throw.
                Dictionary<string, string> replacements = new Dictionary<string, string>();
                foreach (DataGridViewCell cell in row.Cells)
                {
                    string header = cell.OwningColumn.HeaderText;
                    string val = cell.Value.ToString();
                    replacements.Add("{" + header + "}", val);
                }
                replacements.Add("{HaloMeasurementLabel}", Resources.HaloMeasurement);

                // print by user and time
                string userName = _context.SettingsStorage.ReadString(string.Format("SELECT Name FROM Users WHERE Id = {0};", _context.UserID));
                string printedDateTime = DateTime.Now.ToString("F");
                replacements.Add("{PrintedByText}", Resources.PrintedBy + ":  " + userName + "  " + printedDateTime);
                replacements.Add("{ReportTitleLabel}", Resources.ReportTitle);
                replacements.Add("{ReportTitleText}", printSetupDialog.Title);

                // Reviewed report?
                if (reviewed)
                {
                    replacements.Add("{DocumentNumberLabel}", Resources.DocumentNumber);
                    replacements.Add("{DocumentNumberText}", "");
                    replacements.Add("{OperatorLabel}", Resources.Operator);
                    replacements.Add("{OperatorText}", Resources.SignatureDate);
                    replacements.Add("{SupervisorLabel}", Resources.Supervisor);
                    replacements.Add("{SupervisorText}", Resources.SignatureDate);
                }
                // Each helper adds fixed keys, so each must run exactly once per row dictionary.
                AddPropertiesDataFromSelection(printSetupDialog.Fields, replacements);
                AddInputValuesTextFromSelection(printSetupDialog.Fields, replacements);
                AddCommentTextFromSelection(printSetupDialog.Fields, replacements);
                AddDiametersTextFromSelection(printSetupDialog.Fields, replacements);

                replacements.Add("{CapturedImageLabel}", Resources.ht_CapturedImage);
                replacements.Add("{ProcessedImageLabel}", Resources.ht_ProcessedImage);
                // The reviewed flag chooses between the two templates loaded in the constructor.
                DrawableForm currentForm = DrawableFormReader.GetDrawableForm(
                    _context.Configuration,
                    reviewed ? "PrintRevReportForm.xml" : "PrintReportForm.xml",
                    _context.ResultsStorage,
                    replacements);
                drawableFormsReport.Add(currentForm);
            }
            // The cursor is reset before printing, because ReportPrinter shows its own
            // interaction.
            this.Cursor = Cursors.Default;
            ReportPrinter printer = new ReportPrinter(_context);
            printer.PrintReport(this, printSetupDialog.Title, drawableFormsReport);
        }
    }
}
