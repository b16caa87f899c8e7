-- Settings database at version 0 (no DbVersion table): the program's UpdateSettingsStorage
-- steps add the later columns, tables and access rows on the first start.
CREATE TABLE Recipes(Id INTEGER PRIMARY KEY, Guid TEXT, Name TEXT, Comment TEXT, CreatedBy INTEGER, Parent INTEGER, CreationTime DATETIME, UTCCreationTime DATETIME DEFAULT CURRENT_TIMESTAMP, UTCDiscardedTime DATETIME, WorkFlow INTEGER);
CREATE TABLE CandidateContoursSettings(Id INTEGER PRIMARY KEY, Recipe INTEGER, TangentTol REAL);
CREATE TABLE CaptureSettings(Id INTEGER PRIMARY KEY, Recipe INTEGER, ImageDiameter REAL, PlateDiameter REAL, PlateOffsetX REAL, PlateOffsetY REAL, PxlScaledSize REAL, Smoothing INTEGER, LightingMode INTEGER, AutoExposure BOOLEAN, ExposureValue REAL);
CREATE TABLE CenterCandidatesSettings(Id INTEGER PRIMARY KEY, Recipe INTEGER, LayoutDiameter REAL, LayoutTolerance REAL, MaxPeakRatio REAL, MinPeakDistance REAL);
CREATE TABLE HougTransformSettings(Id INTEGER PRIMARY KEY, Recipe INTEGER, Oversize REAL, TangentBase REAL);
CREATE TABLE InterpolatedContoursSettings(Id INTEGER PRIMARY KEY, Recipe INTEGER, MaxInterpolated REAL, Roudness REAL);
CREATE TABLE SegmentationSettings(Id INTEGER PRIMARY KEY, Recipe INTEGER, FilterString TEXT, Threshold REAL, ThresholdRange REAL);
CREATE TABLE ValidContoursSettings(Id INTEGER PRIMARY KEY, Recipe INTEGER, FirstHaloOrientation REAL, HalosCount INTEGER, MaxHaloDiam REAL, MinHaloDiam REAL);
CREATE TABLE RecipeSignatures(Id INTEGER PRIMARY KEY, Recipe INTEGER, CreationTime DATETIME, User INTEGER, UtcCreationTime DATETIME, WorkFlow INTEGER);
CREATE TABLE LightingMode(Id INTEGER PRIMARY KEY, Name TEXT);
CREATE TABLE ProtectedMethods(Name TEXT);
CREATE TABLE Roles(Id INTEGER PRIMARY KEY, Name TEXT);
CREATE TABLE Users(Id INTEGER PRIMARY KEY, Guid TEXT, Name TEXT, Password TEXT, Role INTEGER, TimesToBlock INTEGER, CreatedBy INTEGER, UTCCreationTime DATETIME DEFAULT CURRENT_TIMESTAMP, DiscardedBy INTEGER, DiscardedTime DATETIME, UTCDiscardedTime DATETIME);
CREATE TABLE AccessList(Resource TEXT, Role INTEGER, Permissions INTEGER);
CREATE TABLE Environment(Id INTEGER PRIMARY KEY, CreatedBy INTEGER, UTCCreationTime DATETIME DEFAULT CURRENT_TIMESTAMP, PreviousVersion INTEGER, ReasonForChange TEXT, MinutesForAutomaticLogout REAL, DaysToLapsePwd REAL, DaysCalibrationExpirationTime REAL, DaysBetweenVerifications REAL, ForceVerifications BOOLEAN, UTCDiscardedTime DATETIME, DiscardedBy INTEGER);
CREATE TABLE CalibrationSettings(Id INTEGER PRIMARY KEY, GUID TEXT, CreatedBy INTEGER, UTCCreationTime DATETIME, CreationTime DATETIME, WorkFlow INTEGER, OffsetX REAL, OffsetY REAL, OffsetZ REAL, ImageHeight INTEGER, DeviceSerialNumber TEXT, TRedLevel REAL, TBlueLevel REAL, TIntensity REAL, RRedLevel REAL, RBlueLevel REAL, RIntensity REAL);
CREATE TABLE ApplicationSettings(Name TEXT PRIMARY KEY, Value TEXT);

-- Capture lights: bit 0 reflected (top) light, bit 1 transmitted (back) light.
INSERT INTO LightingMode(Id, Name) VALUES (0, 'None'), (1, 'Reflected'), (2, 'Transmitted'), (3, 'Both');
INSERT INTO ProtectedMethods(Name) VALUES ('Template 6 discs 90 mm - reflected light'), ('Template 6 discs 90 mm - transmitted light'), ('Verification');

INSERT INTO Roles(Id, Name) VALUES (0, 'Administrator'), (1, 'Programmer'), (2, 'Operator');

-- Passwords are kept as typed (the users screens store them so). "S.A.T." is the service user
-- that works from image files instead of the camera.
INSERT INTO Users(Id, Guid, Name, Password, Role, TimesToBlock, CreatedBy, UTCCreationTime) VALUES
    (1, '6f1c2a0e-3b4d-4c5e-8f60-7a8b9c0d1e2f', 'Administrator', 'admin', 0, 0, 0, '2000-01-01 00:00:00'),
    (2, '0a9b8c7d-6e5f-4a3b-9c2d-1e0f2a3b4c5d', 'S.A.T.', 'sat', 0, 0, 0, '2000-01-01 00:00:00');

-- Resources the steps do not grant: recipe changes, purging results and user/environment
-- management for the administrator; recipe changes for the programmer.
INSERT INTO AccessList(Resource, Role, Permissions) VALUES
    ('ModifyRecipe', 0, 3),
    ('PurgeOldResults', 0, 3),
    ('ctrl_btnAddNewUser', 0, 3),
    ('ModifyRecipe', 1, 3);

INSERT INTO Environment(Id, CreatedBy, UTCCreationTime, PreviousVersion, ReasonForChange, MinutesForAutomaticLogout, DaysToLapsePwd, DaysCalibrationExpirationTime, DaysBetweenVerifications, ForceVerifications)
    VALUES (1, 0, '2000-01-01 00:00:00', NULL, 'Initial values', 10, 90, 365, 7, 0);
