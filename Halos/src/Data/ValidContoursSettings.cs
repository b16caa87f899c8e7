using System;
using System.Data;

namespace Halos.Data
{
    /// <summary>
    /// Settings that accept halos and place them in result slots, tied to a stored row by Id and
    /// Recipe. Slot 0 lies at FirstHaloOrientation degrees (0 right, 90 back, 180 left, 270
    /// front) and the others follow clockwise; diameters are in millimetres.
    /// </summary>
    public class ValidContoursSettings : ICloneable, IComparable<ValidContoursSettings>
    {
        private long? _id;
        private long? _recipe;
        private double _firstHaloOrientation;
        private long _halosCount;
        private double _maxHaloDiam;
        private double _minHaloDiam;

        public long? Id { get => _id; set => _id = value; }
        public long? Recipe { get => _recipe; set => _recipe = value; }
        public double FirstHaloOrientation { get => _firstHaloOrientation; set => _firstHaloOrientation = value; }
        public long HalosCount { get => _halosCount; set => _halosCount = value; }
        public double MaxHaloDiam { get => _maxHaloDiam; set => _maxHaloDiam = value; }
        public double MinHaloDiam { get => _minHaloDiam; set => _minHaloDiam = value; }

        public ValidContoursSettings()
        {
        }

        public ValidContoursSettings(DataRow row) : this()
        {
            Id = (long)row["Id"];
            Recipe = (long)row["Recipe"];
            FirstHaloOrientation = (double)row["FirstHaloOrientation"];
            HalosCount = (long)row["HalosCount"];
            MaxHaloDiam = (double)row["MaxHaloDiam"];
            MinHaloDiam = (double)row["MinHaloDiam"];
        }

        public object Clone()
        {
            return new ValidContoursSettings()
            {
                Id = this.Id,
                Recipe = this.Recipe,
                FirstHaloOrientation = this.FirstHaloOrientation,
                HalosCount = this.HalosCount,
                MaxHaloDiam = this.MaxHaloDiam,
                MinHaloDiam = this.MinHaloDiam
            };
        }

        /// <summary>
        /// 0 when the four values match, otherwise -1; Id and Recipe are ignored.
        /// </summary>
        public int CompareTo(ValidContoursSettings other)
        {
            bool toCompare = other.FirstHaloOrientation != this.FirstHaloOrientation ||
                                other.HalosCount != this.HalosCount ||
                                other.MaxHaloDiam != this.MaxHaloDiam ||
                                other.MinHaloDiam != this.MinHaloDiam;
            return toCompare ? -1 : 0;
        }
    }
}
