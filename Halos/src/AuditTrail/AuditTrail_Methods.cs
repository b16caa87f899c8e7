/*
 * Turns the recipe version history into a table of audit events. UpdateHistory reads every row of
 * the AuditTrail_Recipes view into recipesHistory. RefreshDataGrid loads that history once, then
 * builds a new event table and walks each version in turn. A version with no parent, or one that
 * was renamed, becomes a creation event. Any other version gets one edited event for each property
 * that differs from its parent, and the newest version of a recipe also adds a discard event.
 * Times are filtered by the inherited dtFrom and dtTo, and load or fill errors go to a message box
 * instead of being thrown.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Halos.Data;
using System.Windows.Forms;
using Halos.Properties;

namespace Halos.AuditTrail
{
    /// <summary>
    /// Recipe history read from the AuditTrail_Recipes view, which supplies each version next to
    /// its parent's Parent* columns.
    /// </summary>
    internal class AuditTrail_Methods:AuditTrail_Abstract
    {
        /// <summary>
        /// This history is cached for the life of the instance. RefreshDataGrid loads it only while
        /// it is null, so later refreshes with a new date range reuse the same rows until
        /// UpdateHistory is called again.
        /// </summary>
        private DataTable recipesHistory;

        /// <summary>
        /// Sets only the storage. dtFrom and dtTo keep the base values until a longer constructor
        /// or the owning model view assigns them.
        /// </summary>
        public AuditTrail_Methods(IStorage storage) : base()
        {
            Storage = storage;
        }

        public AuditTrail_Methods(IStorage storage, DateTime DateTimeFrom) : this(storage)
        {
            dtFrom = DateTimeFrom;
        }

        public AuditTrail_Methods(IStorage storage, DateTime DateTimeFrom, DateTime DateTimeTo) : this(storage, DateTimeFrom)
        {
            dtTo = DateTimeTo;
        }

        /// <summary>
        /// Because this constructor is private, no code outside the class can create an instance
        /// without storage.
        /// </summary>
        private AuditTrail_Methods() { }

        public override void UpdateHistory()
        {
            try
            {
                // The rows come back in whatever order the view returns, and events are added in
                // that order.
                String query = "SELECT * FROM AuditTrail_Recipes;";

                // If ReadTable throws, the field keeps its previous value, so a first load that
                // fails leaves it null.
                recipesHistory = Storage.ReadTable("table", query);

            }
            catch (Exception ex)
            {
                MessageBox.Show(Resources.AuditTrail_MethodsUpdateHistoryError + "\n\n" + ex.Message,
                    Application.ProductName, MessageBoxButtons.OK);
            }
        }

        /// <summary>
        /// The column names here are the keys the Fill methods write to. Renaming one side only
        /// makes the DataRow indexer throw ArgumentException when an event is filled.
        /// </summary>
        private DataTable NewRecipesEventsTable()
        {
            DataTable versionsEvents = new DataTable("RecipesEvents");
            versionsEvents.Columns.Add("Event", typeof(string)).Caption = Resources.Event;
            versionsEvents.Columns.Add("RecipeName", typeof(string)).Caption = Resources.Name;
            versionsEvents.Columns.Add("TimeStamp", typeof(DateTime)).Caption = Resources.Timestamp;
            versionsEvents.Columns.Add("UTCTimeStamp", typeof (DateTime)).Caption = Resources.UTCTimestamp;
            versionsEvents.Columns.Add("ModifiedBy", typeof(string)).Caption = Resources.Performer;
            versionsEvents.Columns.Add("ChangedProperty", typeof(string)).Caption = Resources.ChangedProperty;
            versionsEvents.Columns.Add("PreviousValue", typeof(String)).Caption = Resources.PreviousValue;
            versionsEvents.Columns.Add("NewValue", typeof(String)).Caption = Resources.NewValue;
            versionsEvents.Columns.Add("ReasonForChange", typeof(String)).Caption = Resources.ReasonForChange;
            return versionsEvents;
        }

        private void FillNewRecipeEvent(ref DataRow newEvent, DataRow row)
        {
            newEvent["Event"] = "New Recipe";
            newEvent["RecipeName"] = row["Name"];
            // The local timestamp is taken as stored in the view's CreationTime column, while the
            // discard event converts from UTC.
            newEvent["TimeStamp"] = row["CreationTime"];
            newEvent["UTCTimeStamp"] = row["UTCCreationTime"];
            newEvent["ModifiedBy"] = row["CreatedByName"];
            newEvent["ChangedProperty"] = "New record";
            newEvent["PreviousValue"] = DBNull.Value;
            newEvent["NewValue"] = DBNull.Value;
            newEvent["ReasonForChange"] = row["ReasonForChange"];

        }

        private void FillEditedRecipeEvent(ref DataRow newEvent, DataRow row, DataRow differences)
        {
            newEvent["Event"] = "Recipe Edited";
            newEvent["RecipeName"] = row["Name"];
            newEvent["TimeStamp"] = row["CreationTime"];
            newEvent["UTCTimeStamp"] = row["UTCCreationTime"];
            newEvent["ModifiedBy"] = row["CreatedByName"];
            newEvent["ChangedProperty"] = differences["Property"];
            newEvent["PreviousValue"] = differences["PreviousValue"];
            newEvent["NewValue"] = differences["CurrentValue"];
            newEvent["ReasonForChange"] = row["ReasonForChange"];

        }

        private void FillDiscardedRecipeEvent(ref DataRow newEvent, DataRow row)
        {
            newEvent["Event"] = "Discarded Recipe";
            newEvent["RecipeName"] = row["Name"];
            // SpecifyKind marks the stored value as UTC whatever Kind the reader gave it, so
            // ToLocalTime always shifts it by the machine's offset.
            newEvent["TimeStamp"] = DateTime.SpecifyKind((DateTime)row["UTCDiscardedTime"], DateTimeKind.Utc).ToLocalTime();
            newEvent["UTCTimeStamp"] = row["UTCDiscardedTime"];
            newEvent["ModifiedBy"] = row["CreatedByName"];
            newEvent["ChangedProperty"] = "Discarded record";
            newEvent["PreviousValue"] = DBNull.Value;
            newEvent["NewValue"] = DBNull.Value;

            newEvent["ReasonForChange"] = row["ReasonForChange"];
        }

        /// <summary>
        /// Events are appended in history order, one version at a time: first its creation or edit
        /// rows, then its discard row, so a single version can add both. The discard test sits
        /// outside the creation-range test. A version created before dtFrom can therefore still
        /// report a discard that falls inside the range.
        /// </summary>
        private void FillRecipesEvents(ref DataTable recipesEvents)
        {
            foreach (DataRow row in this.recipesHistory.Rows)
            {
                // The creation time is compared in local time, as dtFrom and dtTo are, up to the
                // end of the dtTo day.
                DateTime rowCreationTime = row.Field<DateTime>("UTCCreationTime").ToLocalTime();
                // The end-of-day span is added to the full dtTo value. If dtTo is midnight at the
                // start of a day, the window ends at 23:59:59.999 that day; if dtTo carries 10:00,
                // it ends at 09:59:59.999 the next day.
                if (this.dtFrom <= rowCreationTime && this.dtTo.Add(new TimeSpan(0, 23, 59, 59, 999)) >= rowCreationTime)
                {

                    DataRow newEvent = recipesEvents.NewRow();
                    if (row["Parent"] == DBNull.Value)
                    {
                        FillNewRecipeEvent(ref newEvent, row);
                        recipesEvents.Rows.Add(newEvent);
                    }
                    else if ((string)row["Name"] != (string)row["ParentName"])
                    {
                        FillNewRecipeEvent(ref newEvent, row);
                        recipesEvents.Rows.Add(newEvent);
                    }
                    else
                    {
                        // Keys are the view's current columns and values its Parent columns. Name
                        // is listed, but it always matches here because of the check above.
                        Dictionary<String, String> candidates = new Dictionary<string, String>();
                        candidates.Add("Name", "ParentName");
                        candidates.Add("WorkFlow", "ParentWorkFlow");
                        candidates.Add("Comment", "ParentComment");
                        candidates.Add("ResultGroup", "ParentResultGroup");
                        candidates.Add("TangentTol", "ParentTangentTol");
                        candidates.Add("ImageDiameter", "ParentImageDiameter");
                        candidates.Add("PlateDiameter", "ParentPlateDiameter");
                        candidates.Add("PlateOffsetX", "ParentPlateOffsetX");
                        candidates.Add("PlateOffsetY", "ParentPlateOffsetY");
                        candidates.Add("LightingMode", "ParentLightingMode");
                        candidates.Add("Smoothing", "ParentSmoothing");
                        candidates.Add("AutoExposure", "ParentAutoExposure");
                        candidates.Add("LayoutDiameter", "ParentLayoutDiameter");
                        candidates.Add("LayoutTolerance", "ParentLayoutTolerance");
                        candidates.Add("MaxPeakRatio", "ParentMaxPeakRatio");
                        candidates.Add("MinPeakDistance", "ParentMinPeakDistance");
                        candidates.Add("Oversize", "ParentOversize");
                        candidates.Add("TangentBase", "ParentTangentBase");
                        candidates.Add("MaxInterpolated", "ParentMaxInterpolated");
                        candidates.Add("Roudness", "ParentRoudness");
                        candidates.Add("LightingModeName", "ParentLightingModeName");
                        candidates.Add("FilterString", "ParentFilterString");
                        candidates.Add("Threshold", "ParentThreshold");
                        candidates.Add("ThresholdRange", "ParentThresholdRange");
                        candidates.Add("FirstHaloOrientation", "ParentFirstHaloOrientation");
                        candidates.Add("HalosCount", "ParentHalosCount");
                        candidates.Add("MaxHaloDiam", "ParentMaxHaloDiam");
                        candidates.Add("MinHaloDiam", "ParentMinHaloDiam");
                        candidates.Add("DrawingColors", "ParentDrawingColors");

                        // Each row GetDifferences returns must carry Property, PreviousValue and
                        // CurrentValue, the columns FillEditedRecipeEvent reads. If it returns no
                        // rows, nothing is added and the row taken from NewRow above stays
                        // detached.
                        foreach (DataRow difference in GetDifferences(row, candidates).Rows)
                        {
                            FillEditedRecipeEvent(ref newEvent, row, difference);
                            recipesEvents.Rows.Add(newEvent);
                            newEvent = recipesEvents.NewRow();
                        }
                    }
                }
                // Only the newest version of a recipe, the one with no recipeSonId, can produce a
                // discard event.
                if (row["UTCDiscardedTime"] != DBNull.Value
                    && ((DateTime)row["UTCDiscardedTime"]).ToLocalTime() >= this.dtFrom
                    && ((DateTime)row["UTCDiscardedTime"]).ToLocalTime() <= this.dtTo.Add(new TimeSpan(0, 23, 59, 59, 999))
                    && row["recipeSonId"] == DBNull.Value
                    )
                {
                    DataRow newEvent = recipesEvents.NewRow();
                    FillDiscardedRecipeEvent(ref newEvent, row);
                    recipesEvents.Rows.Add(newEvent);

                }
            }
        }

        public override DataTable RefreshDataGrid()
        {
            // If this load fails, recipesHistory stays null and FillRecipesEvents throws on it.
            // The catch below then shows a second message and returns null, so callers of Report
            // must handle a null table.
            if (this.recipesHistory == null)
            {
                this.UpdateHistory();
            }
            // A new table is built on each call, so a table returned earlier is not changed by
            // later refreshes.
            DataTable versionsEvents = NewRecipesEventsTable();
            try
            {
                FillRecipesEvents(ref versionsEvents);
            }
            catch (Exception ex)
            {
                MessageBox.Show(Resources.AuditTrail_VersionsRefreshError + "\n\n" + ex.Message,
                    Application.ProductName, MessageBoxButtons.OK);
                return null;
            }
            return versionsEvents;
        }
    }
}
