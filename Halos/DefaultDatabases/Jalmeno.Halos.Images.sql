-- Images database at version 0 (no DbVersion table). Image GUIDs are those stored in
-- ProcessResults.CapturedImage/ProcessedImage; ImageType is 'Captured' or 'ResultsProcess'.
CREATE TABLE Images(Id INTEGER PRIMARY KEY, GUID TEXT, ProcessResultGUID TEXT, ImageType TEXT, Image BLOB);
