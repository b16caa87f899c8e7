using System;
using System.Data;

namespace Halos.Data
{
    /// <summary>
    /// Settings for closing a halo contour, tied to a stored row by Id and Recipe. MaxInterpolated
    /// is the largest share (%) of the contour that may be filled in where no edge was found;
    /// Roudness is the smallest ratio (%) of the shortest to the longest radius.
    /// </summary>
    public class InterpolatedContoursSettings : ICloneable, IComparable<InterpolatedContoursSettings>
    {
        private long? _id;
        private long? _recipe;
        private double _maxInterpolated;
        private double _roudness;

        public long? Id { get => _id; set => _id = value; }
        public long? Recipe { get => _recipe; set => _recipe = value; }
        public double MaxInterpolated { get => _maxInterpolated; set => _maxInterpolated = value; }
        public double Roudness { get => _roudness; set => _roudness = value; }

        public InterpolatedContoursSettings()
        {
        }

        public InterpolatedContoursSettings(DataRow row) : this()
        {
            Id = (long)row["Id"];
            Recipe = (long)row["Recipe"];
            MaxInterpolated = (double)row["MaxInterpolated"];
            Roudness = (double)row["Roudness"];
        }

        public object Clone()
        {
            return new InterpolatedContoursSettings()
            {
                Id = this.Id,
                Recipe = this.Recipe,
                MaxInterpolated = this.MaxInterpolated,
                Roudness = this.Roudness
            };
        }

        /// <summary>
        /// 0 when both values match, otherwise -1; Id and Recipe are ignored.
        /// </summary>
        public int CompareTo(InterpolatedContoursSettings other)
        {
            bool toCompare = other.MaxInterpolated != this.MaxInterpolated ||
                                other.Roudness != this.Roudness;
            return toCompare ? -1 : 0;
        }
    }
}
