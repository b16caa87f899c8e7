/*
 * Describes one sample: an id, a concentration, whether it is the reference, the id of its
 * reference, an optional array of Plate objects, and two sets of mean, standard deviation and
 * percent RSD values. Clone makes a deep copy by calling Plate.Clone on each plate, so the copy
 * and the source share no plate arrays or lists.
 */
using System;

namespace Halos.Pharmacopoeia
{
    public class Sample : ICloneable
    {
        #region Fields

        private string _id = string.Empty;

        /// <summary>
        /// The array is null until assigned, because no constructor here creates it.
        /// </summary>
        private Plate[] _plates;
        private double _concentration;
        private bool _isReference;
        /// <summary>
        /// Holds the Id of the reference sample. PharmacopoeiaDefinition sets it to S3 for each of
        /// its default standards.
        /// </summary>
        private string _referenceName = string.Empty;
        private double _mean;
        private double _sd;
        private double _percentRSD;
        private double _mean_sample;
        private double _sd_sample;
        private double _percentRSD_sample;

        #endregion Fields

        #region Properties

        public Plate[] Plates
        {
            get { return _plates; }
            set { _plates = value; }
        }


        public string Id
        {
            get { return _id; }
            set { _id = value; }
        }


        public double Concentration
        {
            get { return _concentration; }
            set { _concentration = value; }
        }


        public bool IsReference
        {
            get { return _isReference; }
            set { _isReference = value; }
        }


        public string ReferenceName
        {
            get { return _referenceName; }
            set { _referenceName = value; }
        }


        public double Mean
        {
            get { return _mean; }
            set { _mean = value; }
        }


        public double Sd
        {
            get { return _sd; }
            set { _sd = value; }
        }


        public double PercentRSD
        {
            get { return _percentRSD; }
            set { _percentRSD = value; }
        }


        public double Mean_sample
        {
            get { return _mean_sample; }
            set { _mean_sample = value; }
        }


        public double Sd_sample
        {
            get { return _sd_sample; }
            set { _sd_sample = value; }
        }


        public double PercentRSD_sample
        {
            get { return _percentRSD_sample; }
            set { _percentRSD_sample = value; }
        }

        #endregion Properties

        #region Constructors

        #endregion Constructors

        #region Methods

        public object Clone()
        {
            Sample clone = new Sample();
            // A null Plates array stays null in the copy. A non-null array is copied into a new
            // array of the same length with each element cloned, so a null element throws
            // NullReferenceException.
            if (this.Plates != null)
            {
                clone.Plates = new Plate[this.Plates.Length];
                for (int i = 0; i < this.Plates.Length; i++)
                {
                    clone.Plates[i] = (Plate)this.Plates[i].Clone();
                }
            }
            clone.Id = this.Id;
            clone.Concentration = this.Concentration;
            clone.IsReference = this.IsReference;
            clone.ReferenceName = this.ReferenceName;
            // The six statistic values are copied as stored. Clone does not recompute them from
            // the plates.
            clone.Mean = this.Mean;
            clone.Mean_sample = this.Mean_sample;
            clone.Sd = this.Sd;
            clone.Sd_sample = this.Sd_sample;
            clone.PercentRSD = this.PercentRSD;
            clone.PercentRSD_sample = this.PercentRSD_sample;
            return clone;
        }

        #endregion Methods
    }
}
