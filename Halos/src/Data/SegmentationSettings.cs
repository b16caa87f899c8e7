using System;
using System.Data;
using HalosProcessTools.HalosMap;

namespace Halos.Data
{
    /// <summary>
    /// Settings for splitting the plate into halo and lawn, tied to a stored row by Id and Recipe.
    /// FilterString holds the accepted and rejected colours as "acc;acc|rej;rej" ARGB integers.
    /// </summary>
    public class SegmentationSettings : ICloneable, IComparable<SegmentationSettings>
    {
        private long? _id;
        private long? _recipe;
        private string _filterString = string.Empty;
        private double _threshold;
        private double _thresholdRange;
        // Rows stored before the mode existed take 3 (Statistical), so a new object does too.
        private HalosContourMode _contourMode = HalosContourMode.Statistical;

        public long? Id { get => _id; set => _id = value; }
        public long? Recipe { get => _recipe; set => _recipe = value; }
        public string FilterString { get => _filterString; set => _filterString = value; }
        public double Threshold { get => _threshold; set => _threshold = value; }
        public double ThresholdRange { get => _thresholdRange; set => _thresholdRange = value; }
        public HalosContourMode ContourMode { get => _contourMode; set => _contourMode = value; }

        public SegmentationSettings()
        {
        }

        /// <summary>
        /// ContourMode is an INTEGER column, read as Int64 and then converted to the enum. A null
        /// FilterString becomes empty.
        /// </summary>
        public SegmentationSettings(DataRow row) : this()
        {
            Id = (long)row["Id"];
            Recipe = (long)row["Recipe"];
            FilterString = row["FilterString"].ToString();
            Threshold = (double)row["Threshold"];
            ThresholdRange = (double)row["ThresholdRange"];
            ContourMode = (HalosContourMode)(long)row["ContourMode"];
        }

        public object Clone()
        {
            return new SegmentationSettings()
            {
                Id = this.Id,
                Recipe = this.Recipe,
                FilterString = this.FilterString,
                Threshold = this.Threshold,
                ThresholdRange = this.ThresholdRange,
                ContourMode = this.ContourMode
            };
        }

        /// <summary>
        /// 0 when filter, threshold, range and mode match, otherwise -1; Id and Recipe are ignored.
        /// </summary>
        public int CompareTo(SegmentationSettings other)
        {
            bool toCompare = other.FilterString != this.FilterString ||
                                other.Threshold != this.Threshold ||
                                other.ThresholdRange != this.ThresholdRange ||
                                other.ContourMode != this.ContourMode;
            return toCompare ? -1 : 0;
        }
    }
}
