/*
 * Runs the main window's startup and session work: it migrates the stored result-view definitions
 * one step at a time with SQL batches, warns when free disk space is low compared with the
 * database sizes, copies missing default databases and recipes, and adds missing languages to the
 * language table. OnLoad wires the context events, paints the window and then blocks in
 * waitForLogin, which repeats the login dialog until access is granted, records a Session row and
 * then chooses whether images come from files or from the camera. For camera use,
 * SetImageAdquisition checks the license key and calls SetDevice again for as long as the user
 * picks Retry. SetDevice relies on DiscoverFlashAndSetIpToImagingDevice, which broadcasts on every
 * interface and then reads the replies that udpDiscovery_ReaderFound has gathered into
 * dictOfDiscoveredReaders. Grid column widths are read from and saved to the Columns table under a
 * view number that GetViewIndex parses from the bound table's name.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Data.SQLite;
using System.Text;
using System.Windows.Forms;
using System.Management;
using System.IO;
using System.Runtime.Serialization.Json;
using System.Linq;
using System.Text.RegularExpressions;
using Halos.Data;
using Halos.HalosProcessParameters;
using Halos.Data.UVCameraSettings;
using Halos.myExtensions;
using System.Configuration.Install;
using halos.myExtensions;

namespace Halos
{
    public partial class Halos : Form
    {
        /// <summary>
        /// View 1's DATASOURCE becomes a comment line, a line feed (the blob literal x'0A') and
        /// then view 0's query. Because the text is rebuilt from view 0 each time, running the
        /// statement again replaces view 1's text instead of stacking prefixes. The connection
        /// comes from ViewsStorage and is handed back through Disconnect once the command has run.
        /// </summary>
        private void UpdateViewsFrom_1_to_2()
        {
            string updateBloq = "\n--Makes ProcessResultsLite view datasource different than ProcessResults in order to diferentiate from other customs views.\n";
            string updateViewsFrom_1_to_2 = updateBloq + "UPDATE Views set DATASOURCE = '-- Lite Version' || x'0A' || (SELECT DATASOURCE from Views where Id=0) Where Id = 1;";
            HalosContext.Execute(_context.ViewsStorage, updateViewsFrom_1_to_2);
        }
        /// <summary>
        /// Adds one Columns row that shows the Comments field in view 3 at position 7, 160 pixels
        /// wide. Nothing checks for an existing row first, so every run inserts another row.
        /// </summary>
        private void UpdateViewsFrom_2_to_3()
        {
            string updateBloq = "\n-- Add Comments column to Calibration view.\n";
            string updateViewFrom_2_to_3 = updateBloq + "insert into Columns (View,Width,HeaderText,FieldOnSource,Type,Format,Visible,Position,IdResources) VALUES (3,160,'Comments','Comments','STRING','G','YES',7,null);";
            HalosContext.Execute(_context.ViewsStorage, updateViewFrom_2_to_3);
        }
        private void UpdateViewsFrom_3_to_4()
        {
            // The view's query is stored as data, so it is passed as the @dataSource parameter
            // instead of being spliced into the INSERT text, where its double quotes and semicolon
            // would need escaping.
            string dataSource = "select \"Id\", \"TimeStamp\", Pharma, \"Name\", Comment_01, Comment_02, Comment_03, NRepetitions, NUnknown, UserName from APT_TestLayout order by \"TimeStamp\" desc;";
            string updateBloq = "\n-- Add AntibioticPotencyTest View.\n";
            // One batch creates view 4 and its ten columns. Positions 0 to 9 follow the field
            // order of dataSource, and Id is stored with Visible 'NO', so it is loaded but hidden.
            string updateViewFrom_3_to_4 = updateBloq +
                "Insert into Views (\"Id\", \"Name\", \"Description\", DataSource) Values(4, 'Antibiotic Potency Test', 'Antibiotic Potency Test', @dataSource);\n" +
                "insert into Columns (View,Width,HeaderText,FieldOnSource,Type,Format,Visible,Position,IdResources) VALUES (4,160,'Id','Id','INTEGER','G','NO',0,'ht_CreationTime');\n" +
                "insert into Columns (View,Width,HeaderText,FieldOnSource,Type,Format,Visible,Position,IdResources) VALUES (4,160,'TimeStamp','TimeStamp','TIMESTAMP','G','YES',1,'ht_CreationTime');\n" +
                "insert into Columns (View,Width,HeaderText,FieldOnSource,Type,Format,Visible,Position,IdResources) VALUES (4,160,'Pharma','Pharma','STRING','G','YES',2,null);\n" +
                "insert into Columns (View,Width,HeaderText,FieldOnSource,Type,Format,Visible,Position,IdResources) VALUES (4,160,'Name','Name','STRING','G','YES',3,null);\n" +
                "insert into Columns (View,Width,HeaderText,FieldOnSource,Type,Format,Visible,Position,IdResources) VALUES (4,160,'Comment 01','Comment_01','STRING','G','YES',4,null);\n" +
                "insert into Columns (View,Width,HeaderText,FieldOnSource,Type,Format,Visible,Position,IdResources) VALUES (4,160,'Comment 02','Comment_02','STRING','G','YES',5,null);\n" +
                "insert into Columns (View,Width,HeaderText,FieldOnSource,Type,Format,Visible,Position,IdResources) VALUES (4,160,'Comment 03','Comment_03','STRING','G','YES',6,null);\n" +
                "insert into Columns (View,Width,HeaderText,FieldOnSource,Type,Format,Visible,Position,IdResources) VALUES (4,160,'N Repetitions','NRepetitions','STRING','G','YES',7,null);\n" +
                "insert into Columns (View,Width,HeaderText,FieldOnSource,Type,Format,Visible,Position,IdResources) VALUES (4,160,'N Unknowns','NUnknown','STRING','G','YES',8,null);\n" +
                "insert into Columns (View,Width,HeaderText,FieldOnSource,Type,Format,Visible,Position,IdResources) VALUES (4,160,'User Name','UserName','STRING','G','YES',9,null);\n";

            // System.Data.SQLite runs every statement in the command text in order within this
            // single ExecuteNonQuery, and the parameter binds to the INSERT into Views that
            // names it.
            HalosContext.Execute(_context.ViewsStorage, updateViewFrom_3_to_4, new SQLiteParameter("@dataSource", dataSource));
        }
        private void UpdateViewsFrom_4_to_5()
        {
            // Rows are matched by view number and FieldOnSource rather than by Id, so the keys
            // land on the right columns whatever Ids the earlier inserts received. A WHERE that
            // matches no row simply updates nothing.
            string updateBloq = "\n-- Update string resource identifiers of the Antibiotic Potency Test view fields.\n";
            string updateViewFrom_4_to_5 = updateBloq +
                "UPDATE Columns SET IdResources = 'ht_CreationTime' WHERE View = 2 AND FieldOnSource = 'CreationTime';\n" +
                "UPDATE Columns SET IdResources = 'ht_Comment' WHERE View = 3 AND FieldOnSource = 'Comments';\n" +
                "UPDATE Columns SET IdResources = 'ht_Id' WHERE View = 4 AND FieldOnSource = 'Id';\n" +
                "UPDATE Columns SET IdResources = 'Comment01' WHERE View = 4 AND FieldOnSource = 'Comment_01';\n" +
                "UPDATE Columns SET IdResources = 'Comment02' WHERE View = 4 AND FieldOnSource = 'Comment_02';\n" +
                "UPDATE Columns SET IdResources = 'Comment03' WHERE View = 4 AND FieldOnSource = 'Comment_03';\n" +
                "UPDATE Columns SET IdResources = 'ht_Pharma' WHERE View = 4 AND FieldOnSource = 'Pharma';\n" +
                "UPDATE Columns SET IdResources = 'ht_Name' WHERE View = 4 AND FieldOnSource = 'Name';\n" +
                "UPDATE Columns SET IdResources = 'NRepetitions' WHERE View = 4 AND FieldOnSource = 'NRepetitions';\n" +
                "UPDATE Columns SET IdResources = 'NUnknowns' WHERE View = 4 AND FieldOnSource = 'NUnknown';\n" +
                "UPDATE Columns SET IdResources = 'ht_UserName' WHERE View = 4 AND FieldOnSource = 'UserName';\n";

            HalosContext.Execute(_context.ViewsStorage, updateViewFrom_4_to_5);
        }
        /// <summary>
        /// Adds the file sizes of the settings, images and results databases under the data path
        /// and compares the total with the free space on the drive that holds that path.
        /// FileInfo.Length throws FileNotFoundException if any of the three files is missing, so
        /// this check needs the databases to exist already.
        /// </summary>
        private void VerifyDiskSpace()
        {
            string dataPath = DataPathProvider.Instance.GetDataPath();
            string currentSettingsFile = Path.Combine(dataPath, SETTINGS_NAME);
            string currentImagesFile = Path.Combine(dataPath, IMAGES_NAME);
            string currentResultsFile = Path.Combine(dataPath, RESULTS_NAME);
            FileInfo currentSettingsInfo = new FileInfo(currentSettingsFile);
            long currentSettingsInfoLenght = currentSettingsInfo.Length;
            FileInfo currentImagesInfo = new FileInfo(currentImagesFile);
            long currentImagesInfoLenght = currentImagesInfo.Length;
            FileInfo currentResultsInfo = new FileInfo(currentResultsFile);
            long currentResultsInfoLenght = currentResultsInfo.Length;
            long currentDatabasesSizeInBytes = currentSettingsInfoLenght + currentImagesInfoLenght + currentResultsInfoLenght;
            DriveInfo driveInfo = new DriveInfo(dataPath);
            long availableFreeSpace = driveInfo.AvailableFreeSpace;
            // The threshold is seven times the current total: with 200 MB of databases at least
            // 1.4 GB must be free, so 1 GB free shows the warning and 2 GB does not.
            if (currentDatabasesSizeInBytes * 7 > availableFreeSpace)
            {
                MessageBox.Show(this, Properties.Resources.TooLowDiskSpace, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }
        /// <summary>
        /// Most buttons fill the AccessToPanel format with their panel name. The control-panel
        /// button uses IsCurrentPanel instead, and the About button joins its word with the product
        /// name.
        /// </summary>
        private void SetToolTips() 
        {
            toolTip.SetToolTip(btnLogout, Properties.Resources.CurrentUserLogout);
            toolTip.SetToolTip(btnControlPanel, String.Format(Properties.Resources.IsCurrentPanel, Properties.Resources.ControlPanel));
            toolTip.SetToolTip(btnHalosProcess, String.Format(Properties.Resources.AccessToPanel, Properties.Resources.ProcessHalos));
            toolTip.SetToolTip(btnVerification, String.Format(Properties.Resources.AccessToPanel, Properties.Resources.Verification));
            toolTip.SetToolTip(btnCalibration, String.Format(Properties.Resources.AccessToPanel, Properties.Resources.Calibration));
            toolTip.SetToolTip(btnViewResults, String.Format(Properties.Resources.AccessToPanel, Properties.Resources.ViewResults));
            toolTip.SetToolTip(btnUsersManagement, String.Format(Properties.Resources.AccessToPanel, Properties.Resources.UserManagement));
            toolTip.SetToolTip(btnEnvironment, String.Format(Properties.Resources.AccessToPanel, Properties.Resources.Environment)); 
            toolTip.SetToolTip(btnPharmacopeia, String.Format(Properties.Resources.AccessToPanel, Properties.Resources.AntibioticPotencyTest));
            toolTip.SetToolTip(btnAbout, String.Format("{0} {1}", Properties.Resources.About, Application.ProductName));
        }
        /// <summary>
        /// Each *.sqlite file in the DefaultDatabases folder next to the executable is copied into
        /// the data path only when no file with that name is there yet, so existing databases are
        /// never overwritten.
        /// </summary>
        private void CopyDefaultDB()
        {
            try
            {
                //Create Default Databases if does not exist .................
                string path = Application.StartupPath;
                string[] existingDatabases = Directory.GetFiles(Path.Combine(path, "DefaultDatabases"), "*.sqlite", SearchOption.TopDirectoryOnly);
                foreach (string database in existingDatabases)
                {
                    string name = Path.GetFileName(database);
                    string destination = Path.Combine(Data.DataPathProvider.Instance.GetDataPath(), name);
                    // This inner catch lets one failed copy fall through to the next file. The
                    // outer catch covers a missing DefaultDatabases folder, for which
                    // Directory.GetFiles throws.
                    try
                    {
                        if (!File.Exists(destination))
                        {
                            File.Copy(database, destination);
                        }
                    }
                    catch { }
                }
            }
            catch { }
        }
        /// <summary>
        /// The recipe file is resolved against the executable's folder, not against the data path
        /// used for the databases, and repeated recipes are skipped.
        /// </summary>
        private void ImportDefaultRecipes()
        {
            string path = Application.StartupPath;
            this.ImportRecipe(System.IO.Path.Combine(path, "DefaultRecipes\\exported_main_recipes (v1).xml"), true);
        }
        /// <summary>
        /// Parses the XML into Recipe objects with RecipeImport.getRecipe and then saves each one
        /// through a new RecipeFiller_string_XMLNode, passing skipRepeated along. The final
        /// saveRecipe argument is always true here, and an empty list saves nothing.
        /// </summary>
        public void ImportRecipe(string path2XML, Boolean skipRepeated)
        {
            List<Recipe> recipesFromXml = global::Halos.Data.RecipeImport.getRecipe(path2XML, this._context);
            foreach (var recipe in recipesFromXml)
            {
                RecipeFiller_string_XMLNode recipeFiller = new RecipeFiller_string_XMLNode();
                recipeFiller.saveRecipe(recipe, _context, skipRepeated, true);
            }
        }
        /// <summary>
        /// The camera serial comes from whichever source ImageAcquisition currently holds, file or
        /// camera, as SetImageAdquisition assigned it. DeviceSN is set only when discovery found a
        /// reader that matches the connected camera.
        /// </summary>
        private void btnAbout_Click(object sender, EventArgs e)
        {
            About form = new About();
            form.TopMost = false;
            form.BringToFront();
            form.StartPosition = FormStartPosition.CenterScreen;
            form.DeviceSerialNumber = _context.DeviceSN;
            form.CameraSerialNumber = _context.ImageAcquisition?.GetSerialNumber();
            form.ShowDialog(this);
        }
        /// <summary>
        /// Reads the Environment object from the settings storage through the SQLite writer and
        /// stores it on the shared context.
        /// </summary>
        private void SetEnvironment()
        {
            EnvironmentWriter IEnv = new EnvironmentWriter_SQLite();
            this._context.Environment = IEnv.ReadObjectFromStorage(_context.SettingsStorage);
        }
        /// <summary>
        /// Builds a fresh Permission from the settings storage and the context, replacing any
        /// earlier one.
        /// </summary>
        private void SetPermissions()
        {
            _context.Permission = new Permission(_context.SettingsStorage, _context);
        }        
        /// <summary>
        /// Runs in a fixed order. Languages are synced first, then the context gets the cursor and
        /// re-login hooks, and the window is made visible and laid out before waitForLogin, so the
        /// modal login dialog opens over a painted window.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            updateAvalaibleLanguagesFromResources();

            _context.ChangeCursor += new Action<Cursor>(ChangeCursor);            
            this.dgvDataView.AutoSize = false;    
            _context.RefreshDataToShow();
            int previousDistance = splitContainerAll.SplitterDistance;
            // With this subscription the context can force a new login at any time; waitForLogin
            // then clears the current user and closes the session before asking again.
            _context.BroadCastWaitForLogin += new Action(waitForLogin);
            Visible = true;
            Refresh();
            ResizePanels();

            waitForLogin();

            // If login ended without access, the application exits and returns early, so the final
            // Refresh is not reached.
            if (!_context.Acceso) { Application.Exit(); this.Close(); this.Dispose(); return; }

            Refresh();
        }
        /// <summary>
        /// For each language that LanguageList reports, its Name is looked up as a Code in the
        /// Language table, and any missing one is inserted with the next Id. For example, a
        /// resource row with Name "es" and NativeName "español" that is not yet stored becomes Id
        /// n, Name 'español', Code 'es'.
        /// </summary>
        private void updateAvalaibleLanguagesFromResources()
        {
            DataTable resourcesLanguages = LanguageList.getLanguages();
            DataTable par_language = _context.SettingsStorage.ReadTable("Language", "Select * from Language;");
            foreach (DataRow row in resourcesLanguages.Rows)
            {
                if (par_language.Select("Code='" + row.Field<string>("Name") + "'").Length == 0)
                {
                    long id = _context.SettingsStorage.getNextId("Language");
                    // InsertInto takes SQL literal text, so the string values are wrapped in
                    // single quotes here while the numeric Id is passed bare.
                    _context.SettingsStorage.InsertInto("Language", new string[] { "Id", "Name", "Code" }, new string[] { id.ToString(), "'" + row.Field<string>("NativeName") + "'", "'" + row.Field<string>("Name") + "'" });
                }
            }
        }

        /// <summary>
        /// Handler for the context's ChangeCursor event, so code that only holds the context can
        /// set this window's cursor.
        /// </summary>
        private void ChangeCursor(Cursor c)
        {
            this.Cursor = c;
        }
        private void dgvDataView_DataSourceChanged(object sender, EventArgs e)
        {
            // When avoidRefresh is set, a data-source change leaves the grid untouched, which
            // keeps a camera view that was already set up.
            if (avoidRefresh == true) { return; } //To avoid overwriting defined camera view
            dgvDataView.AutoSize = false; 
            GetViewIndex();
            dgvDataView.ColumnHeadersHeight = 26;
        }
        /// <summary>
        /// The width-changed handler is detached while widths are set, so these changes made in
        /// code are not saved back to the Columns table. The finally block attaches it again even
        /// when reading the settings fails. Without a view number, every column gets defaultValue.
        /// </summary>
        private void AdjustColumnsWidth(Int32 defaultValue, Int32? view)
        {
            DataTable columnSettings = null;
            this.dgvDataView.ColumnWidthChanged -= new DataGridViewColumnEventHandler(this.dgvDataView_ColumnWidthChanged);
            try
            {
                if (view != null)
                {
                    columnSettings = _context.ViewsStorage.ReadTable("ColumnsDefinition", "Select Id, View, Width, HeaderText, FieldOnSource, IdResources from Columns where View=" + view + ";");
                    foreach (DataGridViewColumn dgvColumn in this.dgvDataView.Columns)
                    {
                        // Grid columns are matched to Columns rows by name equal to FieldOnSource.
                        // Only the first match is used, and a column with no match or a null Width
                        // falls back to defaultValue.
                        DataRow[] foundRows = columnSettings.Select("FieldOnSource = '" + dgvColumn.Name + "'");
                        if (foundRows.Length != 0)
                        {
                            if (foundRows[0]["Width"] != DBNull.Value)
                            {
                                // SQLite INTEGER values come back boxed as Int64, so the value is
                                // unboxed as long before it is narrowed to int. A direct (Int32)
                                // cast on the boxed long would throw InvalidCastException.
                                dgvColumn.Width = (Int32)(Int64)foundRows[0]["Width"];
                            }
                            else
                            {
                                dgvColumn.Width = defaultValue;
                            }
                        }
                        else
                        {
                            dgvColumn.Width = defaultValue;
                        }
                    }
                }
                else
                {
                    foreach (var item in this.dgvDataView.Columns)
                    {
                        ((DataGridViewColumn)item).Width = defaultValue;
                    }
                }
            }
            catch { }
            finally
            {
                this.dgvDataView.ColumnWidthChanged += new DataGridViewColumnEventHandler(this.dgvDataView_ColumnWidthChanged);
            }
        }
        /// <summary>
        /// Saves a width the user has set, keyed by both the view number and FieldOnSource, and only
        /// when the bound table's name yields a view number.
        /// </summary>
        private void dgvDataView_ColumnWidthChanged(object sender, DataGridViewColumnEventArgs e)
        {
            String changedField = e.Column.Name;
            int newWidth = e.Column.Width;
            Int32? view = GetViewIndex();
            if (view != null)
            {
                HalosContext.Execute(_context.ViewsStorage, "UPDATE Columns SET Width = @width WHERE View = @view AND FieldOnSource = @field;",
                    new SQLiteParameter("@width", newWidth), new SQLiteParameter("@view", view.Value), new SQLiteParameter("@field", changedField));
            }
        }
        /// <summary>
        /// Takes the view number from the digits after the last underscore in the bound DataTable's
        /// name. "Results_4" gives 4, "A_1_2" gives 2 because .+ is greedy, and "Results" or
        /// "Results_4a" give null. A DataSource that is not a DataTable makes the cast throw, and a
        /// digit run beyond the int range makes Int32.Parse throw OverflowException.
        /// </summary>
        private int? GetViewIndex()
        {
            int? result = null;
            if (this.dgvDataView.DataSource != null)
            {
                string pattern = "^.+_(\\d+)$";
                Regex r = new Regex(pattern);
                MatchCollection mc = r.Matches(((DataTable)this.dgvDataView.DataSource).TableName);
                if (mc.Count > 0)
                {
                    GroupCollection gc = mc[0].Groups;
                    result = Int32.Parse(gc[1].Value);
                }
            }
            return result;
        }
        /// <summary>
        /// Only a user with a non-blank UserName gets a Session row holding the user id, the user's
        /// GUID and the local and UTC start times in "yyyy-MM-dd HH:mm:ss" form. The text values
        /// are quoted as SQL literals and UserId goes in bare. Afterwards the caption is refreshed
        /// and the password lapse check runs for the user's Id.
        /// </summary>
        private void RegisterNewSesion()
        {
            try
            {
                if (!String.IsNullOrWhiteSpace(_context.UserName))
                {
                    List<String> fields = new List<string>();
                    List<String> values = new List<string>();
                    fields.Add("UserId"); values.Add(_context.UserID.ToString());
                    fields.Add("UserGUID"); values.Add("'" + _context.CurrentUser.Guid + "'");
                    fields.Add("StartTime"); values.Add("'" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "'");
                    fields.Add("UTCStartTime"); values.Add("'" + DateTime.UtcNow.ToString("yyyy-MM-dd HH:mm:ss") + "'");
                    _context.ResultsStorage.InsertInto("Session", fields.ToArray(), values.ToArray());
                    RefreshCaption();
                    isPwdLapsed((int)_context.CurrentUser.Id);
                }
            }
            catch (Exception ex)
            {
                // Any failure while recording the session or checking the password shows the
                // message and shuts the application down.
                MessageBox.Show(this, ex.Message, Application.ProductName, MessageBoxButtons.OK);
                Application.Exit();
                this.Close(); this.Dispose();
            }
        }
        /// <summary>
        /// First clears the current user and closes the session, so the same method serves both the
        /// first login and a re-login the context asks for. The login dialog is shown again while
        /// Acceso is false. A dialog that closes without access exits the application, while an
        /// exception shows its message and the loop asks again.
        /// </summary>
        private void waitForLogin()
        {
            try
            {
                btnEnvironment.Visible = true;
                _context.CurrentUser = null;
                RefreshCaption();
                _context.CloseSesion();
                while (!_context.Acceso)
                {
                    try
                    {
                        this.ShowLoginDialog();
                        if (!_context.Acceso)
                        {
                            Application.Exit();
                            this.Close(); this.Dispose();
                            return;
                        }

                    }
                    catch (Exception ee)
                    {
                        Console.Write("|--> " + ee.Message);
                        MessageBox.Show(this, ee.Message, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }
                }

                RegisterNewSesion();
                // Any user name other than the exact text "S.A.T." gets live camera acquisition.
                // For those users, calibration, processing and verification are disabled when
                // FindCamera reports no devices or throws. "S.A.T." works from files, skips the
                // camera lookup and has calibration and processing enabled.
                if (_context.UserName.CompareTo("S.A.T.") != 0 )
                {
                    _context.From_file = false;
                    try
                    {
                        if (FindCamera().Devices.Length == 0)
                        {
                            btnCalibration.Enabled = false;
                            btnHalosProcess.Enabled = false;
                            btnVerification.Enabled = false;
                            MessageBox.Show(this, Properties.Resources.OperationsWithSphereFlashDisable, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        }
                        else
                        {
                            SetImageAdquisition();
                        }
                    }
                    catch (Exception ex)
                    {
                        btnCalibration.Enabled = false;
                        btnHalosProcess.Enabled = false;
                        btnVerification.Enabled = false;
                        MessageBox.Show(this, Properties.Resources.OperationsWithSphereFlashDisable + "\n\n" + ex.Message, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    }
                }
                else
                {
                    btnEnvironment.Visible = true;
                    _context.From_file = true;
                    SetImageAdquisition();
                    btnCalibration.Enabled = true;
                    btnHalosProcess.Enabled = true;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(this, ex.Message, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Information);
                waitForLogin();
            }
        }
        /// <summary>
        /// Returns Retry only when the user picks Retry in the "not discovered" message, and
        /// SetImageAdquisition repeats the call on that. With a valid key and a camera serial, all
        /// three buttons follow the discovery result. With a serial but no valid key, success
        /// enables only calibration and verification. With no serial, everything is disabled and
        /// None is returned.
        /// </summary>
        private DialogResult SetDevice()
        {
            DialogResult result = DialogResult.None;
            if (_context.ValidKey && !String.IsNullOrEmpty(_context.ConnectedCamSn))
            {
                int discovered = DiscoverFlashAndSetIpToImagingDevice();
                if (!_context.ReaderDetected)
                {
                    // The bracketed number counts the readers examined, not matches. For example,
                    // "[2]" means two replies came in and neither belonged to this camera.
                    result = MessageBox.Show(this, Properties.Resources.DeviceNotDiscovered + "\n" + Properties.Resources.OperationsWithSphereFlashDisable + "\n[" + discovered + "]", Application.ProductName, MessageBoxButtons.RetryCancel, MessageBoxIcon.Warning);
                    btnCalibration.Enabled = false;
                    btnHalosProcess.Enabled = false;
                    btnVerification.Enabled = false;
                }
                else
                {
                    btnCalibration.Enabled = true;
                    btnVerification.Enabled = true;
                    btnHalosProcess.Enabled = true;
                }
            }
            else if (!String.IsNullOrWhiteSpace(_context.ConnectedCamSn))
            {
                int discovered = DiscoverFlashAndSetIpToImagingDevice();
                if (!_context.ReaderDetected)
                {
                    result = MessageBox.Show(this, Properties.Resources.DeviceNotDiscovered + "\n" + Properties.Resources.OperationsWithSphereFlashDisable + "\n[" + discovered + "]", Application.ProductName, MessageBoxButtons.RetryCancel, MessageBoxIcon.Warning);
                    btnCalibration.Enabled = false;
                    btnHalosProcess.Enabled = false;
                    btnVerification.Enabled = false;
                }
                else
                {
                    btnCalibration.Enabled = true;
                    btnVerification.Enabled = true;
                }
            }
            else
            {
                MessageBox.Show(this, Properties.Resources.OperationsWithSphereFlashDisable, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                btnCalibration.Enabled = false;
                btnHalosProcess.Enabled = false;
                btnVerification.Enabled = false;
            }
            return result;
        }
        /// <summary>
        /// Clears earlier replies, registers the UDPDiscovery singleton as a context observer,
        /// resets ReaderDetected and sends a broadcast from each interface address that WMI
        /// reports. The 1250 ms sleep on the calling thread gives replies time to reach
        /// udpDiscovery_ReaderFound before the dictionary is scanned.
        /// </summary>
        private Int32 DiscoverFlashAndSetIpToImagingDevice()
        {
            Int32 discovered = 0;

            try
            {
                this.dictOfDiscoveredReaders.Clear();

                this.udpDiscovery = UDPDiscovery.Instance;
                _context.RegisterObserver(this.udpDiscovery);
                _context.ReaderDetected = false;
                this.udpDiscovery.ReaderFound += new UDPDiscovery.ReaderFoundEventHandler(this.udpDiscovery_ReaderFound);

                foreach (Object ip in _context.GetListOfInterfaces_WMI())
                {
                    String _ip = (String)ip;
                    udpDiscovery.BroadcastAddress = _ip;
                    this.udpDiscovery.SendBroadcast();
                }
                System.Threading.Thread.Sleep(1250);

                // The count includes every reply examined up to and including the match, because
                // break stops the loop there. With three replies where the second one matches, the
                // method returns 2.
                foreach (KeyValuePair<String, DiscoverMessage> pair in dictOfDiscoveredReaders)
                {
                    discovered++;
                    try
                    {
                        // A reply missing any of the three fields is counted but can never match.
                        // A matching reply supplies the address, which is the dictionary key
                        // holding the sender's IP, and the device serial.
                        if (pair.Value.camera_sn != null && pair.Value.sphereflash != null && pair.Value.r_sn != null)
                        {
                            if (pair.Value.camera_sn.CompareTo(_context.ConnectedCamSn) == 0)
                            {
                                _context.ReaderDetected = true;
                                _context.DeviceIpAddress = pair.Key;
                                _context.DeviceSN = pair.Value.sphereflash;
                                break;
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show(this, Properties.Resources.ErrorGettingValuesFromDiscoveredDevice + "\n\n" + ex.Message, Application.ProductName, MessageBoxButtons.OK);
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(this, "** " + Properties.Resources.ErrorDiscoveringDevice + "\n\n" + ex.Message, Application.ProductName, MessageBoxButtons.OK);
            }
            return discovered;
        }
        /// <summary>
        /// Removes line breaks, then reads the payload as ASCII JSON into a DiscoverMessage. Only
        /// the first valid reply from each IP is kept, and a payload that fails to parse is written
        /// to the console and dropped.
        /// </summary>
        private void udpDiscovery_ReaderFound(String IP, String Message)
        {
            Message = Message.Replace("\n", "");
            DiscoverMessage msg=null;
            DataContractJsonSerializer serializer = new DataContractJsonSerializer(typeof(DiscoverMessage));
            try
            {
                MemoryStream stream1 = new MemoryStream(Encoding.ASCII.GetBytes(Message));
                msg = (DiscoverMessage)serializer.ReadObject(stream1);
                if (!(((Dictionary<String, DiscoverMessage>)this.dictOfDiscoveredReaders).Keys.Contains(IP)) && msg!=null)
                    this.dictOfDiscoveredReaders.Add(IP, msg);
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
        }
        /// <summary>
        /// The dialog is modal and centred on this window, and it receives the context and the
        /// user-name dictionary. waitForLogin reads the outcome from _context.Acceso, not from the
        /// dialog's return value.
        /// </summary>
        private void ShowLoginDialog()
        {
            using (global::Halos.LoginAndSessions.frmLogin loginForm = new global::Halos.LoginAndSessions.frmLogin(false, _context))
            {
                loginForm.Context = _context;
                loginForm.Visible = false;
                loginForm.UsersDictionary = this.getUsersDictionary();
                loginForm.StartPosition = FormStartPosition.CenterParent;
                loginForm.ShowDialog(this);
            }
        }
        /// <summary>
        /// The dictionary is keyed by user name, so Dictionary.Add throws ArgumentException if two
        /// existing users share a name.
        /// </summary>
        public Dictionary<String, String> getUsersDictionary()
        {
            Dictionary<String, String> usersDictionary = new Dictionary<string, string>();
            foreach (User user in _context.ExistingUsers)
            {
                usersDictionary.Add(user.Name, user.Password);
            }
            return usersDictionary;
        }
        /// <summary>
        /// In file mode the file source is used and the last calibration and verification are
        /// loaded without any license check. In camera mode the camera is found and its license key
        /// checked. A valid key selects the camera source, loads calibration and verification and
        /// then repeats SetDevice until the answer is not Retry; an invalid key disables the three
        /// operation buttons.
        /// </summary>
        private void SetImageAdquisition()
        {
            this.Cursor = Cursors.WaitCursor;
            if (_context.From_file)
            {
                _context.ImageAcquisition = _context.ImageFromFile;
                GetLastCalibration();
                GetLastVerification();
            }
            else
            {
                IcTools.IcManager.IcControl ic = this.FindCamera();
                this.CheckLicenseKey(ic);
                if (_context.ValidKey)
                {
                    _context.ImageAcquisition = _context.ImageFromCamera;
                    this.GetLastCalibration();
                    this.GetLastVerification();
                    Boolean exit = false;
                    while (!exit)
                    {
                        if (this.SetDevice() != DialogResult.Retry)
                        {
                            exit = true;
                        }
                    }
                }
                else
                {
                    btnCalibration.Enabled = false;
                    btnHalosProcess.Enabled = false;
                    btnVerification.Enabled = false;
                    MessageBox.Show(this, Properties.Resources.OperationsWithSphereFlashDisable, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
            }
            this.Cursor = Cursors.Default;
        }
        /// <summary>
        /// When the context reports that no calibration exists, the user is told and
        /// CurrentCalibration is replaced with a new, empty Calibration.
        /// </summary>
        private void GetLastCalibration()
        {
            _context.GetLastCalibration();
            if (!_context.ExistsCalibration)
            {
                MessageBox.Show(this, Properties.Resources.CalibrationIsNeeded, Application.ProductName, MessageBoxButtons.OK);
                _context.CurrentCalibration = new Calibration();
            }
        }
        /// <summary>
        /// Thin wrapper, so file and camera setup load the verification through the same call path
        /// as the calibration.
        /// </summary>
        private void GetLastVerification()
        {
            _context.GetLastVerification();
        }
        /// <summary>
        /// Builds a new strip on each call and assigns it to pbImageView, replacing the previous
        /// one. The "view defined" entry is added only in the RecipeSettings or Run state, so the
        /// menu has to be rebuilt after a state change for that entry to appear or disappear.
        /// </summary>
        private void CreateImageContextMenuStrip()
        {
            this._imageContextMenuStrip = new System.Windows.Forms.ContextMenuStrip();
            this._imageContextMenuStrip.Items.Add(new ToolStripMenuItem(Properties.Resources.ViewProcessed, Properties.Resources.processedImage0, new System.EventHandler(this.viewProcessedMenuItem_Click)));
            if (_context.State == HalosContext.ProcessState.RecipeSettings || _context.State == HalosContext.ProcessState.Run)
            {
                this._imageContextMenuStrip.Items.Add(new ToolStripMenuItem(Properties.Resources.ViewDefined, Properties.Resources.definedImage0, new System.EventHandler(this.viewDefinedMenuItem_Click)));
            }
            this._imageContextMenuStrip.Items.Add(new ToolStripMenuItem(Properties.Resources.ViewCaptured, Properties.Resources.capturedImage0, new System.EventHandler(this.viewCapturedMenuItem_Click)));
            this._imageContextMenuStrip.Items.Add(new ToolStripMenuItem(Properties.Resources.FitWidth, Properties.Resources.ZoomCursor1, new System.EventHandler(this.zoomFitWidthMenuItem_Click)));
            this._imageContextMenuStrip.Items.Add(new ToolStripMenuItem(Properties.Resources.FitHeight, Properties.Resources.ZoomCursor1, new System.EventHandler(this.zoomFitHeighMenuItem_Click)));
            this._imageContextMenuStrip.Items.Add(new ToolStripMenuItem(Properties.Resources.Fill, Properties.Resources.ZoomCursor1, new System.EventHandler(this.zoomFillMenuItem_Click)));
            this._imageContextMenuStrip.Items.Add(new ToolStripMenuItem(Properties.Resources.SaveToFile, Properties.Resources.SaveImg, new System.EventHandler(this.saveImagesToFileMenuItem_Click)));
            this._imageContextMenuStrip.Items.Add(new ToolStripMenuItem(Properties.Resources.CopyToClipboard, Properties.Resources.clipboard0, new System.EventHandler(this.copyImageToClipboardMenuItem_Click)));

            this.pbImageView.ContextMenuStrip = this._imageContextMenuStrip;
        }
    }
   
}
