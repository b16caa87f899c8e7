/*
 * Migrates the settings and views SQLite databases one schema version at a time. Each
 * UpdateSettingsFrom_N_to_M method holds a fixed SQL script. It opens a connection from
 * _context.SettingsStorage, runs the whole script through a single ExecuteNonQuery and returns the
 * connection with Disconnect. The views step does the same against _context.ViewsStorage.
 * UpdateViewsStorage reads the stored views version, runs exactly the one step that starts there
 * and then stores the next number. Steps must run in ascending order and only once: later scripts
 * rely on columns added earlier, and SQLite rejects adding a column or table that already exists.
 */
using System.Windows.Forms;

namespace Halos
{
  public partial class Halos : Form
  {
    /// <summary>
    /// Creates AuditTrail_Recipes, a view that pairs every recipe with its own settings rows and
    /// with the matching settings of its parent recipe. It also adds ReasonForChange to Recipes.
    /// Both statements sit inside one transaction, so a successful run commits them together.
    /// </summary>
    private void UpdateSettingsFrom_3_to_4()
    {
      // recipeSonId is a scalar subquery that picks a recipe whose Parent is this recipe's Id. It
      // gives NULL when there is none and a single row when there are several. Every settings
      // table uses an inner JOIN, so a recipe missing a row in any of them is left out of the
      // view. The Parent* copies use LEFT JOIN on Recipes.Parent, so a root recipe still appears.
      // For example, a recipe with Parent NULL yields ParentThreshold NULL, while its own
      // Threshold comes from SegmentationSettings.
      var sqlQuery = "\n--Add AuditTrail_Recipes View.\n" +
                    "-- Add ReasonForChange to table Recipes. \n" +
                    "Begin Transaction;\n" +
                    "CREATE View if not exists AuditTrail_Recipes AS " +
                    "SELECT (Select id from Recipes as Son where son.parent = recipes.id) as recipeSonId, Recipes.*, " +
                    "(Select Name from Users where id = Recipes.CreatedBy) as CreatedByName, " +
                    "Parent.Name as ParentName, Parent.CreationTime as ParentCreationTime, Parent.WorkFlow as ParentWorkFlow, Parent.Comment as ParentComment, Parent.ResultGroup as ParentResultGroup, " +
                    "CandidateContoursSettings.*, ParentCandidateContoursSettings.TangentTol as ParentTangentTol, " +
                    "CaptureSettings.*, ParentCaptureSettings.ImageDiameter as ParentImageDiameter, ParentCaptureSettings.PlateDiameter as ParentPlateDiameter, ParentCaptureSettings.PlateOffsetX as ParentPlateOffsetX, ParentCaptureSettings.PlateOffsetY as ParentPlateOffsetY, ParentCaptureSettings.LightingMode as ParentLightingMode, ParentCaptureSettings.Smoothing as ParentSmoothing,ParentCaptureSettings.AutoExposure as ParentAutoexposure, ParentCaptureSettings.ExposureValue as ParentExposureValue, " +
                    "CenterCandidatesSettings.*, ParentCenterCandidatesSettings.LayoutDiameter as ParentLayoutDiameter, ParentCenterCandidatesSettings.LayoutTolerance as ParentLayoutTolerance, ParentCenterCandidatesSettings.MaxPeakRatio as ParentMaxPeakRatio, ParentCenterCandidatesSettings.MinPeakDistance as ParentMinPeakDistance, " +
                    "HougTransformSettings.*, ParentHougTransformSettings.Oversize as ParentOversize, ParentHougTransformSettings.TangentBase as ParentTangentBase, " +
                    "InterpolatedContoursSettings.*, ParentInterpolatedContoursSettings.MaxInterpolated as ParentMaxInterpolated, ParentInterpolatedContoursSettings.Roudness as ParentRoudness, LightingMode.Name as LightingModeName, ParentLightingMode.Name as ParentLightingModeName, " +
                    "SegmentationSettings.*, ParentSegmentationSettings.FilterString as ParentFilterString, ParentSegmentationSettings.Threshold as ParentThreshold, ParentSegmentationSettings.ThresholdRange as ParentThresholdRange, " +
                    "ValidContoursSettings.*, ParentValidContoursSettings.FirstHaloOrientation as ParentFirstHaloOrientation, ParentValidContoursSettings.HalosCount as ParentHalosCount, ParentValidContoursSettings.MaxHaloDiam as ParentMaxHaloDiam, ParentValidContoursSettings.MinHaloDiam as ParentMinHaloDiam " +
                    "FROM Recipes " +
                    "LEFT JOIN Recipes as Parent " +
                    "ON Recipes.Parent = Parent.Id " +
                    "JOIN CandidateContoursSettings " +
                    "ON Recipes.Id = CandidateContoursSettings.Recipe " +
                    "LEFT JOIN CandidateContoursSettings as ParentCandidateContoursSettings " +
                    "ON Recipes.Parent = ParentCandidateContoursSettings.Recipe " +
                    "JOIN CaptureSettings " +
                    "ON Recipes.Id = CaptureSettings.Recipe " +
                    "LEFT JOIN CaptureSettings as ParentCaptureSettings " +
                    "ON Recipes.Parent = ParentCaptureSettings.Recipe " +
                    "JOIN CenterCandidatesSettings " +
                    "ON Recipes.Id = CenterCandidatesSettings.Recipe " +
                    "LEFT JOIN CenterCandidatesSettings as ParentCenterCandidatesSettings " +
                    "ON Recipes.Parent = ParentCenterCandidatesSettings.Recipe " +
                    "JOIN HougTransformSettings " +
                    "ON Recipes.Id = HougTransformSettings.Recipe " +
                    "LEFT JOIN HougTransformSettings as ParentHougTransformSettings " +
                    "ON Recipes.Parent = ParentHougTransformSettings.Recipe " +
                    "JOIN InterpolatedContoursSettings " +
                    "ON Recipes.Id = InterpolatedContoursSettings.Recipe " +
                    "LEFT JOIN InterpolatedContoursSettings as ParentInterpolatedContoursSettings " +
                    "ON Recipes.Parent = ParentInterpolatedContoursSettings.Recipe " +
                    "JOIN LightingMode " +
                    "ON CaptureSettings.LightingMode = LightingMode.Id " +
                    "LEFT JOIN LightingMode as ParentLightingMode " +
                    "ON ParentLightingMode = ParentLightingMode.Id " +
                    "JOIN SegmentationSettings " +
                    "ON Recipes.Id = SegmentationSettings.Recipe " +
                    "LEFT JOIN SegmentationSettings as ParentSegmentationSettings " +
                    "ON Recipes.Parent = ParentSegmentationSettings.Recipe " +
                    "JOIN ValidContoursSettings " +
                    "On ValidContoursSettings.Recipe = Recipes.Id " +
                    "LEFT JOIN ValidContoursSettings as ParentValidContoursSettings " +
                    "on ParentValidContoursSettings.Recipe = Recipes.Parent;\n" +
                    "Alter table Recipes add column ReasonForChange TEXT DEFAULT NULL;\n" +
                    "COMMIT;\n";
      // The cast assumes SettingsStorage hands out an SQLiteConnection; any other runtime type
      // throws InvalidCastException in Execute.
      // System.Data.SQLite runs every semicolon-separated statement of the command text in turn,
      // so this one call applies the whole script. If a statement throws, the statements before
      // it have already run, and the connection is still handed back through Disconnect.
      HalosContext.Execute( _context.SettingsStorage , sqlQuery );
    }

    /// <summary>
    /// Adds forced password and calibration flags and serial barcode reader settings to
    /// Environment. It also grants role 0 two AccessList resources with Permissions 3.
    /// </summary>
    private void UpdateSettingsFrom_4_to_5()
    {
      // Both flags default to 0, so existing Environment rows start with them cleared. The barcode
      // reader columns stay NULL until something writes them. BarcodeReaderStopBits is REAL, so a
      // fractional value such as 1.5 can be stored.
      var sqlQuery = "\n--Add Some fields to environment table.\n" +
                   "Begin Transaction;\n" +
                   "Alter table Environment add column ForceChangePassword BOOLEAN DEFAULT 0;\n" +
                   "Alter table Environment add column ForceNewCalibration BOOLEAN DEFAULT 0;\n" +
                   "Alter table Environment add column BarcodeReaderPortName Text DEFAULT NULL;\n" +
                   "Alter table Environment add column BarcodeReaderBaudRate INTEGER DEFAULT NULL;\n" +
                   "Alter table Environment add column BarcodeReaderParity TEXT DEFAULT NULL;\n" +
                   "Alter table Environment add column BarcodeReaderDataBits INTEGER DEFAULT NULL;\n" +
                   "Alter table Environment add column BarcodeReaderStopBits REAL DEFAULT NULL;\n" +
                   "Alter table Environment add column BarcodeReaderFlowControl TEXT DEFAULT NULL;\n" +
                   "--\n" +
                   "Insert into AccessList (Resource,Role,Permissions) VALUES('btn_AuditTrail',0,3);\n" +
                   "Insert into AccessList (Resource,Role,Permissions) VALUES('createResultgroup',0,3);\n" +
                   "COMMIT;\n";
      HalosContext.Execute( _context.SettingsStorage , sqlQuery );
    }

    /// <summary>
    /// Adds a single column, so the script has no explicit transaction; SQLite applies the lone
    /// ALTER TABLE atomically. Existing rows get 0 in AdmitOnlyStrongPasswords.
    /// </summary>
    private void UpdateSettingsFrom_5_to_6()
    {
      var sqlQuery = "\n--Add AdmitOnlyStrongPasswords field to environment table.\n" +
                   "Alter table Environment add column AdmitOnlyStrongPasswords BOOLEAN DEFAULT 0;\n";
      HalosContext.Execute( _context.SettingsStorage , sqlQuery );
    }

    /// <summary>
    /// ResultsExportFolder has no DEFAULT clause, so existing Environment rows read NULL, while
    /// ExportResults starts at 0.
    /// </summary>
    private void UpdateSettingsFrom_6_to_7()
    {
      var sqlQuery = "\n--Add Some fields to environment table.\n" +
                   "Begin Transaction;\n" +
                   "Alter table Environment add column ResultsExportFolder TEXT;\n" +
                   "Alter table Environment add column ExportResults BOOLEAN DEFAULT 0;\n" +
                   "COMMIT;\n";
      HalosContext.Execute( _context.SettingsStorage , sqlQuery );
    }

    /// <summary>
    /// Adds RemoteInputFolder to Environment; with no DEFAULT clause, existing rows read NULL.
    /// </summary>
    private void UpdateSettingsFrom_7_to_8()
    {
      var sqlQuery = "\n--Add Some fields to environment table.\n" +
                   "Begin Transaction;\n" +
                   "Alter table Environment add column RemoteInputFolder TEXT;\n" +
                   "COMMIT;\n";
      HalosContext.Execute( _context.SettingsStorage , sqlQuery );
    }

    /// <summary>
    /// Creates DateAndTimeFormat with a plain CREATE TABLE, without IF NOT EXISTS, so SQLite raises
    /// an error if the table already exists. UpdatedTime is filled by current_timestamp, which
    /// SQLite produces as UTC text. UTCUpdatedTime stays NULL unless an insert supplies it.
    /// </summary>
    private void UpdateSettingsFrom_8_to_9()
    {
      var sqlQuery = "\n--Add Add table DateAndTimeFormat.\n" +
                   "Begin Transaction;\n" + 
                   "CREATE TABLE DateAndTimeFormat (DateSorting TEXT NOT NULL, DateSeparator TEXT NOT NULL, TimeSeparator TEXT NOT NULL, TimeFormat TEXT NOT NULL, UpdatedTime  DATETIME DEFAULT current_timestamp, UTCUpdatedTime  DATETIME DEFAULT NULL);\n" + 
                   "COMMIT;\n";
      HalosContext.Execute( _context.SettingsStorage , sqlQuery );
    }

    /// <summary>
    /// Adds list separator settings to Environment. Unlike the flags added in other steps,
    /// UseSystemListSeparator has no default, so existing rows read NULL rather than 0.
    /// </summary>
    private void UpdateSettingsFrom_9_to_10()
    {
      var sqlQuery = "\n--Add Some fields to environment table.\n" +
                   "Begin Transaction;\n" +
                   "Alter table Environment add column ListSeparator TEXT;\n" + 
                   "Alter table Environment add column UseSystemListSeparator BOOLEAN;\n" +
                   "COMMIT;\n";
      HalosContext.Execute( _context.SettingsStorage , sqlQuery );
    }

    /// <summary>
    /// The new SelectedLanguage column defaults to 0, and the same transaction inserts a Language
    /// row with Id 0. Right after this step, every existing Environment row therefore points at a
    /// language that exists. That row's Code takes the column default ''.
    /// </summary>
    private void UpdateSettingsFrom_10_to_11()
    {
      var sqlQuery = "\n--Add table language.\n" +
                   "Begin Transaction;\n" +
                   "Alter table Environment add column SelectedLanguage INTEGER DEFAULT 0;\n" +
                   "CREATE TABLE Language(Id INTEGER PRIMARY KEY ,Name TEXT, Code TEXT Default '');\n" +
                   "INSERT INTO Language (Id, Name) VALUES(0, 'Invariant Language (Invariant Country)');\n" +
                   "COMMIT;\n";
      HalosContext.Execute( _context.SettingsStorage , sqlQuery );
    }

    /// <summary>
    /// Creates Worksheets and grants role 0 the four worksheet button resources with Permissions 3.
    /// Threshold, PreviousVersion and the Discarded* columns default to NULL. A new row must supply
    /// only Plate_Id, Recipe_Name, name, CreatedBy, CreatedTime and UTCCreatedTime.
    /// </summary>
    private void UpdateSettingsFrom_11_to_12()
    {
      // The last INSERT ends with a semicolon but no newline; the semicolon alone separates it
      // from COMMIT.
      var sqlQuery = "\n--Add table Worksheets and permissions to create worksheets.\n" +
                   "Begin Transaction;\n" +
                   "CREATE TABLE Worksheets(\n" +
                   "    Id INTEGER PRIMARY KEY,\n" +
                   "    Plate_Id TEXT not null,\n" +
                   "    Recipe_Name TEXT not null,\n" +
                   "    Threshold real default null,\n" +
                   "    name TEXT not null,\n" +
                   "    CreatedBy Integer not null,\n" +
                   "    CreatedTime DateTime NOT NULL,\n" +
                   "    UTCCreatedTime DateTime NOT NULL,\n" +
                   "    DiscardedTime DateTime Default NULL,\n" +
                   "    UTCDiscardedTime DateTime Default NULL,\n" +
                   "    DiscardedBy Integer Default NULL,\n" +
                   "    PreviousVersion Integer Default NULL\n" +
                   ");\n" +
                   "Insert into AccessList (Resource,Role,Permissions) values('ctrl_btnCreateWorkSheet',0,3);\n" +
                   "Insert into AccessList (Resource,Role,Permissions) values('ctrl_btnDeleteWorkSheet',0,3);\n" +
                   "Insert into AccessList (Resource,Role,Permissions) values('ctrl_btnEditWorkSheet',0,3);\n" +
                   "Insert into AccessList (Resource,Role,Permissions) values('ctrl_btnImportWorkSheet',0,3);" +
                   "COMMIT;\n";
      HalosContext.Execute( _context.SettingsStorage , sqlQuery );
    }

    /// <summary>
    /// Adds ContourMode to SegmentationSettings, so existing rows take 3, and grants role 0 the
    /// CustomViews resource. SQLite accepts ADD without the COLUMN keyword.
    /// </summary>
    private void UpdateSettingsFrom_12_to_13()
    {
      var sqlQuery = "\n--Add ContourMode to SegmentationSettings.\n" +
                   "Begin Transaction;\n" +
                   "Alter table SegmentationSettings add \n" +
                   "    ContourMode INTEGER DEFAULT 3;\n" +
                   "Insert into AccessList (Resource,Role,Permissions) values('CustomViews',0,3);\n" +
                   "COMMIT;\n";
      HalosContext.Execute( _context.SettingsStorage , sqlQuery );
    }

    /// <summary>
    /// Adds DrawingColors to Recipes, NULL for existing recipes. UpdateSettingsFrom_14_to_15
    /// rebuilds AuditTrail_Recipes to select Parent.DrawingColors, so this step must run before it.
    /// </summary>
    private void UpdateSettingsFrom_13_to_14()
    {
      var sqlQuery = "\n--Add Drawing colors to Recipes.\n" +
                   "Begin Transaction;\n" +
                   "Alter table Recipes add \n" +
                   "    DrawingColors TEXT DEFAULT null" + ";\n" +
                   "COMMIT;\n";
      HalosContext.Execute( _context.SettingsStorage , sqlQuery );
    }

    /// <summary>
    /// Rebuilds AuditTrail_Recipes with the same joins as UpdateSettingsFrom_3_to_4, plus
    /// Parent.DrawingColors as ParentDrawingColors. The view must be dropped first. It already
    /// exists from the 3 to 4 step, and CREATE VIEW IF NOT EXISTS would otherwise keep the old
    /// definition. Drop and create share one transaction, so the view is replaced in a single
    /// commit.
    /// </summary>
    private void UpdateSettingsFrom_14_to_15()
    {
      // As in the earlier view, Parent is LEFT JOINed. ParentDrawingColors is therefore NULL for a
      // recipe whose Parent is NULL or matches no recipe.
      var sqlQuery = "\n--Alter AuditTrail_Recipes View.\n" +
                   "-- Add ReasonForChange to table Recipes. \n" +
                   "Begin Transaction;\n" +
                   "Drop View if exists AuditTrail_Recipes;" +
                   "CREATE View if not exists AuditTrail_Recipes AS " +
                   "SELECT (Select id from Recipes as Son where son.parent = recipes.id) as recipeSonId, Recipes.*, " +
                   "(Select Name from Users where id = Recipes.CreatedBy) as CreatedByName, " +
                   "Parent.Name as ParentName, Parent.CreationTime as ParentCreationTime, Parent.WorkFlow as ParentWorkFlow, Parent.Comment as ParentComment, Parent.ResultGroup as ParentResultGroup, Parent.DrawingColors as ParentDrawingColors, " +
                   "CandidateContoursSettings.*, ParentCandidateContoursSettings.TangentTol as ParentTangentTol, " +
                   "CaptureSettings.*, ParentCaptureSettings.ImageDiameter as ParentImageDiameter, ParentCaptureSettings.PlateDiameter as ParentPlateDiameter, ParentCaptureSettings.PlateOffsetX as ParentPlateOffsetX, ParentCaptureSettings.PlateOffsetY as ParentPlateOffsetY, ParentCaptureSettings.LightingMode as ParentLightingMode, ParentCaptureSettings.Smoothing as ParentSmoothing,ParentCaptureSettings.AutoExposure as ParentAutoexposure, ParentCaptureSettings.ExposureValue as ParentExposureValue, " +
                   "CenterCandidatesSettings.*, ParentCenterCandidatesSettings.LayoutDiameter as ParentLayoutDiameter, ParentCenterCandidatesSettings.LayoutTolerance as ParentLayoutTolerance, ParentCenterCandidatesSettings.MaxPeakRatio as ParentMaxPeakRatio, ParentCenterCandidatesSettings.MinPeakDistance as ParentMinPeakDistance, " +
                   "HougTransformSettings.*, ParentHougTransformSettings.Oversize as ParentOversize, ParentHougTransformSettings.TangentBase as ParentTangentBase, " +
                   "InterpolatedContoursSettings.*, ParentInterpolatedContoursSettings.MaxInterpolated as ParentMaxInterpolated, ParentInterpolatedContoursSettings.Roudness as ParentRoudness, LightingMode.Name as LightingModeName, ParentLightingMode.Name as ParentLightingModeName, " +
                   "SegmentationSettings.*, ParentSegmentationSettings.FilterString as ParentFilterString, ParentSegmentationSettings.Threshold as ParentThreshold, ParentSegmentationSettings.ThresholdRange as ParentThresholdRange, " +
                   "ValidContoursSettings.*, ParentValidContoursSettings.FirstHaloOrientation as ParentFirstHaloOrientation, ParentValidContoursSettings.HalosCount as ParentHalosCount, ParentValidContoursSettings.MaxHaloDiam as ParentMaxHaloDiam, ParentValidContoursSettings.MinHaloDiam as ParentMinHaloDiam " +
                   "FROM Recipes " +
                   "LEFT JOIN Recipes as Parent " +
                   "ON Recipes.Parent = Parent.Id " +
                   "JOIN CandidateContoursSettings " +
                   "ON Recipes.Id = CandidateContoursSettings.Recipe " +
                   "LEFT JOIN CandidateContoursSettings as ParentCandidateContoursSettings " +
                   "ON Recipes.Parent = ParentCandidateContoursSettings.Recipe " +
                   "JOIN CaptureSettings " +
                   "ON Recipes.Id = CaptureSettings.Recipe " +
                   "LEFT JOIN CaptureSettings as ParentCaptureSettings " +
                   "ON Recipes.Parent = ParentCaptureSettings.Recipe " +
                   "JOIN CenterCandidatesSettings " +
                   "ON Recipes.Id = CenterCandidatesSettings.Recipe " +
                   "LEFT JOIN CenterCandidatesSettings as ParentCenterCandidatesSettings " +
                   "ON Recipes.Parent = ParentCenterCandidatesSettings.Recipe " +
                   "JOIN HougTransformSettings " +
                   "ON Recipes.Id = HougTransformSettings.Recipe " +
                   "LEFT JOIN HougTransformSettings as ParentHougTransformSettings " +
                   "ON Recipes.Parent = ParentHougTransformSettings.Recipe " +
                   "JOIN InterpolatedContoursSettings " +
                   "ON Recipes.Id = InterpolatedContoursSettings.Recipe " +
                   "LEFT JOIN InterpolatedContoursSettings as ParentInterpolatedContoursSettings " +
                   "ON Recipes.Parent = ParentInterpolatedContoursSettings.Recipe " +
                   "JOIN LightingMode " +
                   "ON CaptureSettings.LightingMode = LightingMode.Id " +
                   "LEFT JOIN LightingMode as ParentLightingMode " +
                   "ON ParentLightingMode = ParentLightingMode.Id " +
                   "JOIN SegmentationSettings " +
                   "ON Recipes.Id = SegmentationSettings.Recipe " +
                   "LEFT JOIN SegmentationSettings as ParentSegmentationSettings " +
                   "ON Recipes.Parent = ParentSegmentationSettings.Recipe " +
                   "JOIN ValidContoursSettings " +
                   "On ValidContoursSettings.Recipe = Recipes.Id " +
                   "LEFT JOIN ValidContoursSettings as ParentValidContoursSettings " +
                   "on ParentValidContoursSettings.Recipe = Recipes.Parent;\n" +
                   "COMMIT;\n";
      HalosContext.Execute( _context.SettingsStorage , sqlQuery );
    }

    /// <summary>
    /// Grants role 1 the four worksheet resources that UpdateSettingsFrom_11_to_12 gave role 0,
    /// with the same Permissions value 3. The statements carry no newlines, but their semicolons
    /// separate them.
    /// </summary>
    private void UpdateSettingsFrom_15_to_16()
    {
      var sqlQuery = "\n--Update accesslist.\n" +
                   "Begin Transaction;\n" +
                   "INSERT INTO AccessList(Resource, Role, Permissions) VALUES('ctrl_btnCreateWorkSheet',1,3);" +
                   "INSERT INTO AccessList(Resource, Role, Permissions) VALUES('ctrl_btnImportWorkSheet',1,3);" +
                   "INSERT INTO AccessList(Resource, Role, Permissions) VALUES('ctrl_btnEditWorkSheet',1,3);" +
                   "INSERT INTO AccessList(Resource, Role, Permissions) VALUES('ctrl_btnDeleteWorkSheet',1,3);" +
                   "COMMIT;\n";
      HalosContext.Execute( _context.SettingsStorage , sqlQuery );
    }

    /// <summary>
    /// Marks recipes as discarded instead of deleting them. Rows whose Name starts with 'Template'
    /// or equals 'Verification' get UTCDiscardedTime set to SQLite's current UTC time. By default
    /// SQLite's LIKE ignores ASCII case, so names such as 'template A' or 'TEMPLATE-2' match as
    /// well.
    /// </summary>
    private void UpdateSettingsFrom_16_to_17()
    {
      var sqlQuery = "\n--Delete Templates and Verification recipes to import from xml.\n" +
                   "Begin Transaction;\n" +
                   "UPDATE RECIPES SET UTCDiscardedTime = CURRENT_TIMESTAMP where Name like ('Template%') or Name = 'Verification';" +
                   "COMMIT;\n";
      HalosContext.Execute( _context.SettingsStorage , sqlQuery );
    }

    /// <summary>
    /// Adds AutoInc to Recipes as NOT NULL with default 1. SQLite allows adding a NOT NULL column
    /// only when a non-NULL default is given, and every existing recipe receives that 1.
    /// </summary>
    private void UpdateSettingsFrom_17_to_18()
    {
      var sqlQuery = "\n--Add autoInc.\n" +
                   "Begin Transaction;\n" +
                   "Alter Table Recipes Add Column AutoInc Boolean Default 1 Not Null;" +
                   "COMMIT;\n";
      HalosContext.Execute( _context.SettingsStorage , sqlQuery );
    }

    /// <summary>
    /// Adds Comments to CalibrationSettings; existing rows get the empty string rather than NULL.
    /// </summary>
    private void UpdateSettingsFrom_18_to_19()
    {
      var sqlQuery = "\n--Add Comments to Calibration table.\n" +
                   "Begin Transaction;\n" +
                   "Alter Table CalibrationSettings Add Column Comments TEXT Default '';" +
                   "COMMIT;\n";
      HalosContext.Execute(_context.SettingsStorage, sqlQuery);
    }

    /// <summary>
    /// Runs the same discard update as UpdateSettingsFrom_16_to_17 again. Rows stamped in that step
    /// match once more, so this run overwrites their UTCDiscardedTime. Recipes with matching names
    /// created since then are stamped as well.
    /// </summary>
    private void UpdateSettingsFrom_19_to_20()
    {
      var sqlQuery = "\n--Delete Templates and Verification recipes to import from xml.\n" +
                   "Begin Transaction;\n" +
                   "UPDATE RECIPES SET UTCDiscardedTime = CURRENT_TIMESTAMP where Name like ('Template%') or Name = 'Verification';" +
                   "COMMIT;\n";
      HalosContext.Execute(_context.SettingsStorage, sqlQuery);
    }

    /// <summary>
    /// Grants role 1 the CustomViews resource with Permissions 3, matching what
    /// UpdateSettingsFrom_12_to_13 gave role 0.
    /// </summary>
    private void UpdateSettingsFrom_20_to_21()
    {
      var sqlQuery = "\n--Add Programmer to CustomViews resource access.\n" +
                     "Begin Transaction;\n" +
                     "Insert into AccessList (Resource,Role,Permissions) values('CustomViews',1,3);\n" +
                     "COMMIT;\n";
      HalosContext.Execute(_context.SettingsStorage, sqlQuery);
    }

    /// <summary>
    /// Removes the ApplicationSettings row named exactly 'PrintReportForm.xml'. When no such row
    /// exists, the DELETE affects nothing and the step still completes.
    /// </summary>
    private void UpdateSettingsFrom_21_to_22()
    {
      var sqlQuery = "\n--Delete stored PrintReportForm.xml'.\n" +
                     "Begin Transaction;\n" +
                     "Delete from ApplicationSettings where name = 'PrintReportForm.xml';\n" +
                     "COMMIT;\n";
      HalosContext.Execute(_context.SettingsStorage, sqlQuery);
    }

    /// <summary>
    /// Grants role 2 only the import worksheet resource. The create, edit and delete worksheet
    /// entries inserted by these steps stay with roles 0 and 1.
    /// </summary>
    private void UpdateSettingsFrom_22_to_23()
    {
      var sqlQuery = "\n--Allow Operator role to import/export worksheets.\n" +
                     "Begin Transaction;\n" +
                     "INSERT INTO AccessList (Resource, Role, Permissions) VALUES ('ctrl_btnImportWorkSheet', 2, 3);\n" +
                     "COMMIT;\n";
      HalosContext.Execute(_context.SettingsStorage, sqlQuery);
    }

    /// <summary>
    /// Deletes every ApplicationSettings row whose name ends in '.xml', which covers the name
    /// removed in UpdateSettingsFrom_21_to_22. With SQLite's default case-insensitive LIKE,
    /// 'Report.XML' is removed too. 'report.xml.bak' is kept, because the pattern requires '.xml'
    /// at the very end.
    /// </summary>
    private void UpdateSettingsFrom_23_to_24()
    {
      var sqlQuery = "\n--Delete all stored report templates.\n" +
                     "BEGIN TRANSACTION;\n" +
                     "DELETE FROM ApplicationSettings WHERE name LIKE '%.xml';\n" +
                     "COMMIT;\n";
      HalosContext.Execute(_context.SettingsStorage, sqlQuery);
    }

    /// <summary>
    /// Adds IncludeImages to Environment; existing rows take the TRUE default.
    /// </summary>
    private void UpdateSettingsFrom_24_to_25()
    {
      var sqlQuery = "\n--Add IncludeImages column to Environment table.\n" +
                     "BEGIN TRANSACTION;\n" +
                     "ALTER TABLE Environment ADD COLUMN IncludeImages BOOLEAN DEFAULT TRUE;\n" +
                     "COMMIT;\n";
      HalosContext.Execute(_context.SettingsStorage, sqlQuery);
    }

    /// <summary>
    /// Advances the views database by exactly one version per call. It reads the stored version,
    /// runs the matching step, and calls SetVersion only after that step returns. A step that
    /// throws therefore leaves the stored version unchanged. The method returns true when a step
    /// ran, so calling it until it returns false walks the database up to version 5. Example:
    /// stored version 2 runs UpdateViewsFrom_2_to_3, stores 3 and returns true; the next call runs
    /// the 3 to 4 step.
    /// </summary>
    private bool UpdateViewsStorage(int targetVersion)
    {
      switch ( _context.ViewsStorage.GetVersion() )
      {
        case 0:
          UpdateViewsFrom_0_to_1();
          _context.ViewsStorage.SetVersion( 1 );
          return true;
        case 1:
          UpdateViewsFrom_1_to_2();
          _context.ViewsStorage.SetVersion( 2 );
          return true;
        case 2:
          UpdateViewsFrom_2_to_3();
          _context.ViewsStorage.SetVersion( 3 );
          return true;
        case 3:
          UpdateViewsFrom_3_to_4();
          _context.ViewsStorage.SetVersion( 4 );
          return true;
        case 4:
          UpdateViewsFrom_4_to_5();
          _context.ViewsStorage.SetVersion( 5 );
          return true;
        // Covers version 5, any higher number and negative values alike; none of them touches the
        // database.
        default:
          return false;
      }
    }

    /// <summary>
    /// Creates the DbVersion table, points views 0 and 1 at a ProcessResults query that adds
    /// ResultGroupName, and registers that column for view 0.
    /// </summary>
    private void UpdateViewsFrom_0_to_1()
    {
      // The new DataSource looks up each result's group name with a scalar subquery on
      // ResultsGroup, which gives NULL when no group matches, and orders rows newest first by
      // UTCCreationTime. Only view 0 gets the Columns entry, at Position 26; the tabs between
      // values are just whitespace to SQLite. There is no BEGIN/COMMIT, so each statement commits
      // on its own, and a failure in a later one leaves the earlier ones applied.
      var sqlQuery = "\n--Add table for Db versioning.\n" +
                   "Create table if not exists DbVersion (Version integer not null, RegisterUTCTimestamp timestamp not null default CURRENT_TIMESTAMP);\n" +
                   "Update Views set DataSource = 'SELECT (Select Name from ResultsGroup where ProcessResults.ResultsGroup = ResultsGroup.Id) as ResultGroupName,* From ProcessResults order by ProcessResults.UTCCreationTime DESC;' where Id in(0,1);\n" +
                   "Insert into Columns (View,\tWidth,\tHeaderText,\tFieldOnSource,\tType,\tFormat,\tVisible,\tPosition,\tIdResources) VALUES(0,\t117,\t'ResultGroupName',\t'ResultGroupName',\t'String',\t'G',\t'YES',\t26,\t'ht_ResultGroupName');\n";
      // Uses ViewsStorage rather than SettingsStorage, so this script runs against the views
      // database.
      HalosContext.Execute( _context.ViewsStorage , sqlQuery );
    }
  }
}
