/*
 * Holds one set of capture parameters that can be filled from a DataRow, copied with Clone and
 * checked for changes with CompareTo. Defaults come from the field initializers. The DataRow
 * constructor reads each column by name and casts it to the property's type. Clone copies every
 * property into a new instance. CompareTo only tells whether the setting values differ, and leaves
 * Id and Recipe out of that check.
 */
using System;
using System.Data;

namespace Halos.Data
{
    public class CaptureSettings : ICloneable, IComparable <CaptureSettings>
    {
        private long? _id;
        /// <summary>
        /// These are the defaults for the parameterless constructor. The DataRow constructor
        /// overwrites all eleven of them. ExposureValue starts null and stays null when it is read
        /// from a DBNull column.
        /// </summary>
        private bool _autoExposure = true;
        private double? _exposureValue = null;
        private long? _recipe = null;
        private long _smoothing = 1;
        private double _imageDiameter = 80;
        private double _plateDiameter = 85;
        private double _plateOffsetX = 0;
        private double _plateOffsetY = 0;
        private double _pxlScaledSize = 1;
        private long _lightingMode = 0;

        public long? Id { get => _id; set => _id = value; }
        public bool AutoExposure { get => _autoExposure; set => _autoExposure = value; }
        public double? ExposureValue { get => _exposureValue; set => _exposureValue = value; }
        public long? Recipe { get => _recipe; set => _recipe = value; }
        public long Smoothing { get => _smoothing; set => _smoothing = value; }
        public double ImageDiameter { get => _imageDiameter; set => _imageDiameter = value; }
        public double PlateDiameter { get => _plateDiameter; set => _plateDiameter = value; }
        public double PlateOffsetX { get => _plateOffsetX; set => _plateOffsetX = value; }
        public double PlateOffsetY { get => _plateOffsetY; set => _plateOffsetY = value; }
        public double PxlScaledSize { get => _pxlScaledSize; set => _pxlScaledSize = value; }
        public long LightingMode { get => _lightingMode; set => _lightingMode = value; }

        public CaptureSettings()
        {
        }

        /// <summary>
        /// Each column is cast directly, so the row must hold longs for Id, Recipe, Smoothing and
        /// LightingMode, doubles for the diameters, offsets and scale, and a bool for Autoexposure.
        /// </summary>
        public CaptureSettings(DataRow row) : this()
        {
            Id = (long)row["Id"];
            Recipe = (long)row["Recipe"];
            ImageDiameter = (double)row["ImageDiameter"];
            PlateDiameter = (double)row["PlateDiameter"];
            PlateOffsetX = (double)row["PlateOffsetX"];
            PlateOffsetY = (double)row["PlateOffsetY"];
            PxlScaledSize = (double)row["PxlScaledSize"];
            Smoothing = (long)row["Smoothing"];
            LightingMode = (long)row["LightingMode"];
            AutoExposure = (bool)row["Autoexposure"];
            // ExposureValue is the only column checked for DBNull, and a database null becomes a
            // null ExposureValue instead of being cast to double.
            if (row["ExposureValue"].GetType() == Type.GetType("System.DBNull"))
            {
                ExposureValue = null;
            }
            else
            {
                ExposureValue = (double)row["ExposureValue"];
            }
        }

        /// <summary>
        /// Every field is a value type or a nullable value type, so the copy shares no state with
        /// the original.
        /// </summary>
        public object Clone()
        {
            return new CaptureSettings()
            {
                Id = this.Id,
                ImageDiameter = this.ImageDiameter,
                PlateDiameter = this.PlateDiameter,
                PlateOffsetX = this.PlateOffsetX,
                PlateOffsetY = this.PlateOffsetY,
                PxlScaledSize = this.PxlScaledSize,
                Recipe = this.Recipe,
                Smoothing = this.Smoothing,
                LightingMode = this.LightingMode,
                AutoExposure = this.AutoExposure,
                ExposureValue = this.ExposureValue
            };
        }

        /// <summary>
        /// Works as a change test rather than an ordering. It returns 0 when all nine compared
        /// settings match and -1 when any of them differs; for example, a Smoothing of 1 against 3
        /// gives -1. Id and Recipe are not compared, so settings from different recipes with equal
        /// values compare as 0.
        /// </summary>
        public int CompareTo(CaptureSettings other)
        {
            bool bigger = false;

            // The lifted != on ExposureValue treats two nulls as equal, and null against any
            // number as different.
            bool toCompare = other.ImageDiameter != this.ImageDiameter ||
                                other.PlateDiameter != this.PlateDiameter ||
                                other.PlateOffsetX != this.PlateOffsetX ||
                                other.PlateOffsetY != this.PlateOffsetY ||
                                other.PxlScaledSize != this.PxlScaledSize ||
                                other.Smoothing != this.Smoothing ||
                                other.LightingMode != this.LightingMode ||
                                other.AutoExposure != this.AutoExposure ||
                                other.ExposureValue != this.ExposureValue;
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
