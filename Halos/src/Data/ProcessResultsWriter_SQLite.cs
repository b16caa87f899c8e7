/*
 * Turns process results and last-verification records into single DataRows and passes each one to
 * IStorage.CreateRow. Each write returns the id the storage assigns, or -1 when that id is
 * negative. The results row takes its shape from GetEmptyResultsDataTable. Status marks from the
 * context and the results object are put in front of its comment, diameters and recipe fields are
 * added, and on success the new id is written back into the results object. Reading returns a
 * fixed subset of the ProcessResults columns, newest first.
 */
using Halos.Properties;
using System;
using System.Data;

namespace Halos.Data
{
    /// <summary>
    /// SQLite-oriented implementation of ProcessResultsWriter; every storage access goes through
    /// the IStorage passed to each call, and the class keeps no state between calls.
    /// </summary>
    public class ProcessResultsWriter_SQLite : ProcessResultsWriter
    {
        /// <summary>
        /// Stores the pair (process results id, camera serial) in the LastVerification table and
        /// returns the new row id, or -1 when the storage reports a negative id.
        /// </summary>
        public override long WriteLastVerificationToStorage(long ProcessResults, string CameraSN, IStorage storage)
        {
            long returnValue = -1;
            // Create new row
            DataTable _dt = new DataTable("lastVerif") { Columns = { { "ResultId", (2L).GetType() }, { "CameraSN", "".GetType() }, } };
            // _dt gives the row its two columns, ResultId typed long and CameraSN typed string;
            // the GetType calls on literals are only a way of naming those types.
            DataRow dr = _dt.NewRow();
            dr["ResultId"] = ProcessResults;
            dr["CameraSN"] = CameraSN;
            _dt.Rows.Add(dr);
            // Adding the row and accepting changes leaves it attached to _dt in the Unchanged
            // state before the storage reads it.
            _dt.AcceptChanges();
            // Write row
            long NewID = storage.CreateRow("LastVerification", dr);
            // Zero counts as a valid id; only a negative result falls back to -1.
            if (NewID >= 0)
            {
                returnValue = NewID;
            }
            return returnValue;
        }

        /// <summary>
        /// Returns the stored id, or -1 if the storage gives a negative one; appliedRecipe must
        /// have Id and ResultGroup set, because their Value calls below throw
        /// InvalidOperationException when null.
        /// </summary>
        public override long WriteProcessResultsToStorage(ProcessResults value, Recipe appliedRecipe, IStorage storage, HalosContext context)
        {
            long returnValue = -1;

            #region processing
            DataTable _dt = GetEmptyResultsDataTable();
            // Create new row
            DataRow dr = _dt.NewRow();
            dr["GUID"] = value.Guid;
            dr["PlateId"] = value.PlateId;
            // The comment starts as value.Comments, and each of the four checks that follow puts a
            // <<...>> mark from Resources in front, in the order verification needed, interactive
            // changes, calibration out of date, reprocessed. Because every mark is prepended, the
            // last one applied reads first: with all four true the text begins with the
            // reprocessed mark and ends with the verification mark followed by the original
            // comment.
            dr["Comment"] = value.Comments;

            #region Verification is needed comment
            // If verification is needed, add a mark to the comments to highlight it, the user is notified on starting the system and when creating the results
            if (context.UpdateVerificationIsNeeded())
                dr["Comment"] = "<<" + Resources.VerificationIsNeeded + ">>" + dr["Comment"]?.ToString();
            #endregion

            #region interactive changes comment
            // If interactive changes have been made, add a mark to the comments to highlight it
            if (value.InteractiveChanges)
                dr["Comment"] = "<<" + Resources.InteractiveChangesHaveBeenDone + ">>" + dr["Comment"]?.ToString();
            #endregion interactive changes comment

            #region Calibration out of date comment
            // If calibration is out of date, add a mark to the comments to highlight it
            if (context.CalIsNeeded)
                dr["Comment"] = "<<" + Resources.CalibrationOutOfDate + ">>" + dr["Comment"]?.ToString();
            #endregion Calibration out of date comment

            #region Re-Processed comment
            // If process results were re-processed, add a mark to the comments to highlight it
            if (value.Reprocessed)
                dr["Comment"] =  "<<" + Resources.Reprocessed + ">>" + dr["Comment"]?.ToString();
            #endregion

            dr["CreatedBy"] = value.CreatedBy;
            dr["CreatedByGUID"] = value.CreatedByGUID;
            // Creation time is the local clock at write time, not a time carried by value.
            dr["CreationTime"] = System.DateTime.Now;
            // Threshold comes from the applied recipe's segmentation settings rather than from the
            // results object.
            dr["Threshold"] = appliedRecipe.SegmentationSettings.Threshold;
            dr["ScaledImageWidth"] = value.ScaledImageWidth;
            dr["CapturedImage"] = value.CapturedImageGUID;
            dr["ProcessedImage"] = value.ProcessedImageGUID;
            dr["UserName"] = value.UserName;
            dr["RecipeName"] = value.RecipeName;

            // Diameters map by index to zero-padded column names: index 0 goes to D01 and index 11
            // to D12. The table has no D13, so an array longer than twelve makes the row indexer
            // throw.
            for (int i = 0; i < value.Diameters.Length; i++)
            {
                dr["D" + (i + 1).ToString("00")] = value.Diameters[i];
            }
            dr["RecipeId"] = appliedRecipe.Id.Value;
            dr["ResultsGroup"] = appliedRecipe.ResultGroup.Value;
            dr["RecipeGUID"] = appliedRecipe.Guid;
            dr["kVerification"] = value.K;

            _dt.Rows.Add(dr);
            _dt.AcceptChanges();

            // Write row
            long NewID = storage.CreateRow("ProcessResults", dr);
            // The new id is copied back into value.Id only on success, so a failed write leaves
            // the caller's object with its previous Id.
            if (NewID >= 0)
            {
                returnValue = NewID;
                value.Id = returnValue;
            }
            #endregion

            return returnValue;
        }

        /// <summary>
        /// Gets an empty <see cref="DataTable"/> with the propper <see cref="DataColumn"/> definitions for <see cref="ProcessResults"/>
        /// </summary>
        /// <returns></returns>
        private DataTable GetEmptyResultsDataTable()
        {
            // Column names and types here must match every key assigned in
            // WriteProcessResultsToStorage, since assigning to an unknown column throws;
            // CapturedImage and ProcessedImage hold GUID strings, not image bytes.
            var result = new DataTable("ProcessResults")
                                            {
                                                Columns = {
                                                                new DataColumn("GUID", "".GetType()),
                                                                new DataColumn("PlateId", "".GetType()),
                                                                new DataColumn("Comment", "".GetType()),
                                                                new DataColumn("CreationTime", System.DateTime.Now.GetType()),
                                                                new DataColumn("Threshold", (1.0).GetType()),
                                                                new DataColumn("CapturedImage", "".GetType()),
                                                                new DataColumn("ProcessedImage", "".GetType()),
                                                                new DataColumn("ScaledImageWidth", 2L.GetType()),
                                                                new DataColumn("D01", 1.0.GetType()),
                                                                new DataColumn("D02", 1.0.GetType()),
                                                                new DataColumn("D03", 1.0.GetType()),
                                                                new DataColumn("D04", 1.0.GetType()),
                                                                new DataColumn("D05", 1.0.GetType()),
                                                                new DataColumn("D06", 1.0.GetType()),
                                                                new DataColumn("D07", 1.0.GetType()),
                                                                new DataColumn("D08", 1.0.GetType()),
                                                                new DataColumn("D09", 1.0.GetType()),
                                                                new DataColumn("D10", 1.0.GetType()),
                                                                new DataColumn("D11", 1.0.GetType()),
                                                                new DataColumn("D12", 1.0.GetType()),
                                                                new DataColumn("RecipeId",2L.GetType()), 
                                                                new DataColumn("RecipeGUID", "".GetType()),
                                                                new DataColumn("CreatedBy",2L.GetType()), 
                                                                new DataColumn("UserName", "".GetType()),
                                                                new DataColumn("RecipeName", "".GetType()),
                                                                new DataColumn("CreatedByGUID", "".GetType()),
                                                                new DataColumn("ResultsGroup",2L.GetType()),
                                                                new DataColumn("kVerification", 1.0.GetType())
                                                             }
                                            };
            return result;
        }

        public override DataTable ReadProcessResultsFromStorage(IStorage storage)
        {
            // Read ProcessResults
            string _cmdResults = "Select CreationTime, PlateId, Comment, RecipeName, D01, D02, D03, D04, D05, D06, D07, D08, D09, D10, D11, D12, Threshold, UserName ,Id,GUID FROM ProcessResults order by Id DESC;";
            // Only the listed columns come back, newest first by Id; the first argument names the
            // returned table.
            return storage.ReadTable("ProcessResults", _cmdResults);
        }
    }
}
