using System;
using System.Data;

namespace Halos.Data
{
    /// <summary>
    /// Settings of the Hough transform that votes for halo centres, tied to a stored row by Id and
    /// Recipe. Oversize (mm) widens the searched radii beyond the largest valid halo; TangentBase
    /// (pixels) is the half-length of the chord that gives each boundary point its tangent.
    /// </summary>
    public class HougTransformSettings : ICloneable, IComparable<HougTransformSettings>
    {
        private long? _id;
        private long? _recipe;
        private double _oversize;
        private double _tangentBase;

        public long? Id { get => _id; set => _id = value; }
        public long? Recipe { get => _recipe; set => _recipe = value; }
        public double Oversize { get => _oversize; set => _oversize = value; }
        public double TangentBase { get => _tangentBase; set => _tangentBase = value; }

        public HougTransformSettings()
        {
        }

        public HougTransformSettings(DataRow row) : this()
        {
            Id = (long)row["Id"];
            Recipe = (long)row["Recipe"];
            Oversize = (double)row["Oversize"];
            TangentBase = (double)row["TangentBase"];
        }

        public object Clone()
        {
            return new HougTransformSettings()
            {
                Id = this.Id,
                Recipe = this.Recipe,
                Oversize = this.Oversize,
                TangentBase = this.TangentBase
            };
        }

        /// <summary>
        /// 0 when both values match, otherwise -1; Id and Recipe are ignored.
        /// </summary>
        public int CompareTo(HougTransformSettings other)
        {
            bool toCompare = other.Oversize != this.Oversize ||
                                other.TangentBase != this.TangentBase;
            return toCompare ? -1 : 0;
        }
    }
}
