/*
 * Stores one plate's id, a GUID string, six diameter values by default and a list of integers
 * called InvalidDiameters. Clone returns a copy that has its own array and its own list.
 */
using System;
using System.Collections.Generic;

namespace Halos.Pharmacopoeia
{
    public class Plate : ICloneable
    {
        #region Fields

        private int _id;
        private string _GUID = string.Empty;
        private List<Int32> _invalidDiameters = new List<Int32>();

        /// <summary>
        /// The array has six slots by default, but the setter can replace it with an array of any
        /// length.
        /// </summary>
        private double[] _diameters = new double[6];

        #endregion Fields

        #region Properties

        public int Id
        {
            get { return _id; }
            set { _id = value; }
        }

        public string GUID
        {
            get { return _GUID; }
            set { _GUID = value; }
        }

        public List<Int32> InvalidDiameters
        {
            get { return _invalidDiameters; }
            set { _invalidDiameters = value; }
        }

        public double[] Diameters
        {
            get { return _diameters; }
            set { _diameters = value; }
        }

        #endregion Properties

        #region Constructors

        #endregion Constructors

        #region Methods

        public object Clone()
        {
            Plate clone = new Plate();
            clone.Id = this.Id;
            // GUID must not be null, or this line throws NullReferenceException. string.Clone
            // returns the same immutable string instance.
            clone.GUID = (string)this.GUID.Clone();
            // Values are copied into the clone's default six-slot array, so Diameters may hold at
            // most six entries here. A longer array raises IndexOutOfRangeException.
            for (int i = 0; i < this.Diameters.Length; i++)
            {
                clone.Diameters[i] = this.Diameters[i];
            }
            for (int i = 0; i < InvalidDiameters.Count; i++)
            {
                clone.InvalidDiameters.Add(InvalidDiameters[i]);
            }

            return clone;
        }

        #endregion Methods
    }
}
