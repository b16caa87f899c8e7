/*
 * Defines the shared base for the audit-trail reports: it holds the date range and the storage
 * handles that each report reads from, and it compares a current record with its previous version.
 * Subclasses implement UpdateHistory to load their rows and RefreshDataGrid to filter them into a
 * display table. RefreshDataGrid can use GetDifferences to turn each pair of current and previous
 * columns into one row per changed value.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Halos.Data;

namespace Halos.AuditTrail
{
    public abstract class AuditTrail_Abstract : IAuditTrail
    {
        private DateTime _dtFrom = DateTime.MinValue;
        /// <summary>
        /// The default end is held two days short of DateTime.MaxValue because subclasses add
        /// almost a full day to dtTo when they build the inclusive upper bound. Adding that day to
        /// MaxValue itself would throw an ArgumentOutOfRangeException.
        /// </summary>
        private DateTime _dtTo = (DateTime.MaxValue).AddDays(-2);
        private IStorage storage = null;
        private IStorage secondaryStorage = null;

        public abstract void UpdateHistory();

        public abstract DataTable RefreshDataGrid();
        public DateTime dtFrom
        {
            get { return _dtFrom; }
            // Only the date part is kept, so a from-bound always starts at midnight. Subclasses
            // extend dtTo to 23:59:59.999 of its day themselves.
            set { _dtFrom = value.Date; }
        }

        public DateTime dtTo
        {
            get { return _dtTo; }
            set { _dtTo = value.Date; }
        }

        public IStorage Storage
        {
            get { return storage; }
            set { storage = value; }
        }

        public IStorage ResultsStorage
        {
            get { return secondaryStorage; }
            set { secondaryStorage = value; }
        }

        /// <summary>
        /// Each key names a current column and its value names the matching previous-version
        /// column. Both are compared as text, so a row is emitted when both hold values whose text
        /// differs, or when exactly one side is DBNull. When both sides are DBNull, or their text
        /// is equal, no row is emitted. For example, current "30" against previous "45" gives
        /// Property set to the key, PreviousValue "45" and CurrentValue "30". A name that is not a
        /// column of the row makes the DataRow indexer throw.
        /// </summary>
        protected DataTable GetDifferences(DataRow row, Dictionary<String, String> candidates)
        {
            DataTable differences = new DataTable("Diferences");
            differences.Columns.Add("Property", "".GetType());
            differences.Columns.Add("PreviousValue", "".GetType());
            differences.Columns.Add("CurrentValue", "".GetType());

            foreach (string original in candidates.Keys)
            {
                if (row[original] != DBNull.Value
                    && row[candidates[original]] != DBNull.Value
                    && row[original].ToString().CompareTo(row[candidates[original]].ToString()) != 0)
                {
                    DataRow difference = differences.NewRow();
                    difference["Property"] = original;
                    difference["PreviousValue"] = row[candidates[original]];
                    difference["CurrentValue"] = row[original];
                    differences.Rows.Add(difference);

                }
                else if (row[original] != DBNull.Value
                    && row[candidates[original]] == DBNull.Value)
                {
                    DataRow difference = differences.NewRow();
                    difference["Property"] = original;
                    difference["PreviousValue"] = DBNull.Value;
                    difference["CurrentValue"] = row[original];
                    differences.Rows.Add(difference);
                }
                else if (row[original] == DBNull.Value
                    && row[candidates[original]] != DBNull.Value)
                {
                    DataRow difference = differences.NewRow();
                    difference["Property"] = original;
                    difference["PreviousValue"] = row[candidates[original]];
                    difference["CurrentValue"] = DBNull.Value;
                    differences.Rows.Add(difference);
                }
            }

            return differences;
        }

    }
}
