/*
 * Maps Calibration to and from rows of a CalibrationSettings table through IStorage, building its
 * SQL text itself. Writing fills a one-row DataTable with a locally declared schema and passes the
 * row to storage.CreateRow. Reading runs a SELECT through storage.ReadTable and, for a single
 * calibration, parses the newest matching row into a new Calibration.
 */
using System;
using System.Data;

namespace Halos.Data {
  public class CalibrationWritter_SQLite : CalibrationWritter {
    /// <summary>
    /// Returns the id from storage.CreateRow, or -1 when that call reports a negative value;
    /// context.CurrentUser must be non-null to fill CreatedBy.
    /// </summary>
    public override long WriteCalibrationToStorage(Calibration value, IStorage storage, HalosContext context) {
      long screeningId = -1;

      DataTable table = GetEmptyCalibrationDataTable();
      DataRow row = table.NewRow();
      // Each call takes a fresh GUID and clock timestamps, so writing the same Calibration twice
      // yields two rows; the reader later picks the newest by UTCCreationTime.
      row["GUID"] = Guid.NewGuid().ToString();
      row["CreatedBy"] = context.CurrentUser.Id;
      row["UTCCreationTime"] = DateTime.UtcNow;
      row["CreationTime"] = DateTime.Now;
      row["WorkFlow"] = 0;

      row["OffsetX"] = value.MmOffsetX;
      row["OffsetY"] = value.MmOffsetY;
      row["OffsetZ"] = value.MmOffsetZ;

      // The ImageHeight column is typed Int64 while the property is a float, so the DataRow
      // converts the value on assignment.
      row["ImageHeight"] = value.mmNominalImageHeight;
      // The serial comes from the context, not value.DeviceSerialNumber; MmNominalDistance,
      // Circularity70mm and the exposure values are not stored.
      row["DeviceSerialNumber"] = context.CameraSerialNumber;
      row["TRedLevel"] = value.TRedLevel;
      row["TBlueLevel"] = value.TBlueLevel;
      row["TIntensity"] = value.TIntensity;
      row["RRedLevel"] = value.RRedLevel;
      row["RBlueLevel"] = value.RBlueLevel;
      row["RIntensity"] = value.RIntensity;

      row["Comments"] = value.Comments;
      table.Rows.Add(row);
      table.AcceptChanges();

      long tempScreeningId = storage.CreateRow("CalibrationSettings", row);

      // Any negative id leaves the -1 default, so callers only need to test for -1.
      if (tempScreeningId >= 0) {
        screeningId = tempScreeningId;
      }

      return screeningId;
    }

    /// <summary>
    /// Column types come from sample values: string, Int64, DateTime and double. These names must
    /// match the keys used when filling and reading rows, or DataRow indexing throws.
    /// </summary>
    private System.Data.DataTable GetEmptyCalibrationDataTable() {
      System.Data.DataTable table = new System.Data.DataTable("CalibrationSettings");

      table.Columns.Add(new System.Data.DataColumn("GUID", string.Empty.GetType()));
      table.Columns.Add(new System.Data.DataColumn("CreatedBy", ((Int64)2).GetType()));
      table.Columns.Add(new System.Data.DataColumn("UTCCreationTime", (DateTime.Now).GetType()));
      table.Columns.Add(new System.Data.DataColumn("CreationTime", (DateTime.Now).GetType()));
      table.Columns.Add(new System.Data.DataColumn("WorkFlow", ((Int64)2).GetType()));

      table.Columns.Add(new System.Data.DataColumn("OffsetX", ((double)2).GetType()));
      table.Columns.Add(new System.Data.DataColumn("OffsetY", ((double)2).GetType()));
      table.Columns.Add(new System.Data.DataColumn("OffsetZ", ((double)2).GetType()));

      table.Columns.Add(new System.Data.DataColumn("ImageHeight", ((Int64)2).GetType()));
      table.Columns.Add(new System.Data.DataColumn("DeviceSerialNumber", string.Empty.GetType()));
      table.Columns.Add(new System.Data.DataColumn("TRedLevel", ((double)2).GetType()));
      table.Columns.Add(new System.Data.DataColumn("TBlueLevel", ((double)2).GetType()));
      table.Columns.Add(new System.Data.DataColumn("TIntensity", ((double)2).GetType()));
      table.Columns.Add(new System.Data.DataColumn("RRedLevel", ((double)2).GetType()));
      table.Columns.Add(new System.Data.DataColumn("RBlueLevel", ((double)2).GetType()));
      table.Columns.Add(new System.Data.DataColumn("RIntensity", ((double)2).GetType()));
      table.Columns.Add(new System.Data.DataColumn("Comments", String.Empty.GetType()));

      return table;
    }

    /// <summary>
    /// Returns every stored calibration, highest Id first.
    /// </summary>
    public override DataTable ReadCalibrationTableFromStorage(IStorage storage) {
      string balanceSQL
        = @"Select * FROM CalibrationSettings order by Id DESC;";

      DataTable resultsTable = storage.ReadTable("CalibrationSettings", balanceSQL);
      return resultsTable;
    }

    public override Calibration ReadCalibrationObjectFromStorage(string SerialNumber, IStorage storage) {
      Calibration result = null;

      // Doubling single quotes keeps the serial inside the SQL string literal, e.g. AB'7 is sent
      // as 'AB''7'; a null serial is queried as an empty string.
      string safeSerialNumber = (SerialNumber ?? string.Empty).Replace("'", "''");
      string SQL = "Select * from CalibrationSettings where DeviceSerialNumber='" + safeSerialNumber + "' order by UTCCreationTime Desc Limit 1;";
      DataTable dataTable = storage.ReadTable("CalibrationSettings", SQL);

      // With no matching row the method returns null, so callers must handle a missing
      // calibration.
      if (dataTable.Rows.Count > 0) {
        result = new Calibration();
        result.Circularity70mm = 0;
        result.DeviceSerialNumber = SerialNumber;
        result.LastCalculatedExposure = 0;
        // Each value goes through ToString and float.Parse, which uses the current culture and
        // narrows doubles to float precision; MmNominalDistance, LastRealExposure and Comments
        // keep their Calibration defaults.
        result.MmOffsetX = float.Parse(dataTable.Rows[0]["OffsetX"].ToString());
        result.MmOffsetY = float.Parse(dataTable.Rows[0]["OffsetY"].ToString());
        result.MmOffsetZ = float.Parse(dataTable.Rows[0]["OffsetZ"].ToString());
        result.RBlueLevel = float.Parse(dataTable.Rows[0]["RBlueLevel"].ToString());
        result.RIntensity = float.Parse(dataTable.Rows[0]["RIntensity"].ToString());
        result.RRedLevel = float.Parse(dataTable.Rows[0]["RRedLevel"].ToString());
        result.TBlueLevel = float.Parse(dataTable.Rows[0]["TBlueLevel"].ToString());
        result.TIntensity = float.Parse(dataTable.Rows[0]["TIntensity"].ToString());
        result.TRedLevel = float.Parse(dataTable.Rows[0]["TRedLevel"].ToString());
        // A direct cast, so storage must return this column as DateTime.
        result.UtcCreatedTime = (DateTime)dataTable.Rows[0]["UTCCreationTime"];
        result.mmNominalImageHeight = float.Parse(dataTable.Rows[0]["ImageHeight"].ToString());
      }

      return result;
    }
  }
}
