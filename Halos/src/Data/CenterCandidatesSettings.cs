/*
 * Holds one set of center-candidate search parameters that can be read from a DataRow, copied with
 * Clone and checked for changes with CompareTo. The DataRow constructor casts each column
 * directly. Clone copies all six properties. CompareTo looks only at the four numeric settings.
 */
using System;
using System.Data;

namespace Halos.Data
{
    public class CenterCandidatesSettings : ICloneable, IComparable <CenterCandidatesSettings>
    {
        private long? _id;
        private long? _recipe;
        private double _layoutDiameter;
        private double _layoutTolerance;
        private double _maxPeakRatio;
        private double _minPeakDistance;

        public long? Id { get => _id; set => _id = value; }
        public long? Recipe { get => _recipe; set => _recipe = value; }
        public double LayoutDiameter { get => _layoutDiameter; set => _layoutDiameter = value; }
        public double LayoutTolerance { get => _layoutTolerance; set => _layoutTolerance = value; }
        public double MaxPeakRatio { get => _maxPeakRatio; set => _maxPeakRatio = value; }
        public double MinPeakDistance { get => _minPeakDistance; set => _minPeakDistance = value; }

        public CenterCandidatesSettings()
        {
        }

        /// <summary>
        /// No column is checked for DBNull, so each of the six columns must hold a value of the
        /// matching type for its cast.
        /// </summary>
        public CenterCandidatesSettings(DataRow row) : this()
        {
            Id = (long)row["Id"];
            Recipe = (long)row["Recipe"];
            LayoutDiameter = (double)row["LayoutDiameter"];
            LayoutTolerance = (double)row["LayoutTolerance"];
            MaxPeakRatio = (double)row["MaxPeakRatio"];
            MinPeakDistance = (double)row["MinPeakDistance"];
        }

        public object Clone()
        {
            return new CenterCandidatesSettings()
            {
                Id = this.Id,
                LayoutDiameter = this.LayoutDiameter,
                LayoutTolerance = this.LayoutTolerance,
                MaxPeakRatio = this.MaxPeakRatio,
                MinPeakDistance = this.MinPeakDistance,
                Recipe = this.Recipe
            };
        }

        /// <summary>
        /// Returns 0 when LayoutDiameter, LayoutTolerance, MaxPeakRatio and MinPeakDistance all
        /// match, and -1 when any of them differs; for example, a LayoutTolerance of 2 against 5
        /// gives -1. Id and Recipe are not part of the comparison.
        /// </summary>
        public int CompareTo(CenterCandidatesSettings other)
        {
            bool bigger = false;

            bool toCompare = other.LayoutDiameter != this.LayoutDiameter ||
                                other.LayoutTolerance != this.LayoutTolerance ||
                                other.MaxPeakRatio != this.MaxPeakRatio ||
                                other.MinPeakDistance != this.MinPeakDistance;
            if (toCompare)
            {
                if (bigger)
                {
                    return 1;
                }

                return -1;
            }
            return 0;

        }
    }
}
