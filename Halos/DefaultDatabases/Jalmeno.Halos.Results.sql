-- Results database at version 0 (no DbVersion table): the program's UpdateResultsStorage steps
-- add ResultsGroup, the verification, export and antibiotic potency test tables on first start.
CREATE TABLE ProcessResults(Id INTEGER PRIMARY KEY, GUID TEXT, PlateId TEXT, Comment TEXT, CreatedBy INTEGER, CreatedByGUID TEXT, CreationTime DATETIME, UTCCreationTime DATETIME DEFAULT CURRENT_TIMESTAMP, Threshold REAL, ScaledImageWidth INTEGER, CapturedImage TEXT, UserName TEXT, RecipeName TEXT, RecipeId INTEGER, RecipeGUID TEXT, D01 REAL, D02 REAL, D03 REAL, D04 REAL, D05 REAL, D06 REAL, D07 REAL, D08 REAL, D09 REAL, D10 REAL, D11 REAL, D12 REAL);
CREATE TABLE Session(Id INTEGER PRIMARY KEY, UserId INTEGER, UserGUID TEXT, StartTime DATETIME, UTCStartTime DATETIME, EndTime DATETIME, UTCEndTime DATETIME);
CREATE TABLE FailedLogins(UserName TEXT, CreatedTime DATETIME, UTCCreatedTime DATETIME);
