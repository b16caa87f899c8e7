/*
 * Holds the settings of one test definition: a name, three free comment lines, reference position
 * and concentration, repetition and unknown counts, user and pharma strings, and two lists of
 * Sample objects, Samples for standards and Unknown for unknowns. A new instance starts with five
 * standards, S1 to S5, in Samples, and every one of them names S3 as its reference. Clone builds a
 * deep copy by cloning each Sample, so the copy's lists share no Sample objects with the source.
 */
using System;
using System.Collections.Generic;

namespace Halos.Pharmacopoeia
{
    public class PharmacopoeiaDefinition : ICloneable 
    {
        #region Enums

        /// <summary>
        /// Odd is the first member, so RefPosition defaults to Odd until it is set.
        /// </summary>
        public enum ReferencePosition { Odd, Even }

        #endregion Enums

        #region Fields
        private string _testName = string.Empty;
        private string _comment_01 = string.Empty;
        private string _comment_02 = string.Empty;
        private string _comment_03 = string.Empty;
        private ReferencePosition _refPosition;
        private double _refConcentration;
        private List<Sample> _samples = new List<Sample>();
        private List<Sample> _unknown = new List<Sample>();
        /// <summary>
        /// Defaults are three repetitions and one unknown. Unknown itself starts empty, and nothing
        /// in this class keeps NUnknown in step with that list.
        /// </summary>
        private int _repetitions = 3;
        private int _nUnknown = 1;
        private String userName = string.Empty, pharma = string.Empty;
        /// <summary>
        /// The constructor reads these five slots in index order, one for each of S1 to S5. For a
        /// new instance every slot is 0, as in any new double array.
        /// </summary>
        public double[] STANDARD_CONCENTRATIONS = new double[5];

        #endregion Fields

        #region Constructors

        public PharmacopoeiaDefinition()
        {
            Sample sample_S1 = new Sample();
            Sample sample_S2 = new Sample();
            Sample sample_S3 = new Sample();
            Sample sample_S4 = new Sample();
            Sample sample_S5 = new Sample();
            // Each concentration is copied from STANDARD_CONCENTRATIONS only once, here, so later
            // writes to the array do not change these samples.
            sample_S1.Concentration = STANDARD_CONCENTRATIONS[0];
            sample_S1.Id = "S1";
            sample_S1.IsReference = false;
            sample_S2.Concentration = STANDARD_CONCENTRATIONS[1];
            sample_S2.Id = "S2";
            sample_S2.IsReference = false;
            sample_S3.Concentration = STANDARD_CONCENTRATIONS[2];
            sample_S3.Id = "S3";
            // S3 is the only sample flagged as the reference.
            sample_S3.IsReference = true;
            sample_S4.Concentration = STANDARD_CONCENTRATIONS[3];
            sample_S4.Id = "S4";
            sample_S4.IsReference = false;
            sample_S5.Concentration = STANDARD_CONCENTRATIONS[4];
            sample_S5.Id = "S5";
            sample_S5.IsReference = false;
            // All five standards, S3 included, point at S3 through its Id.
            sample_S1.ReferenceName = sample_S3.Id;
            sample_S2.ReferenceName = sample_S3.Id;
            sample_S3.ReferenceName = sample_S3.Id;
            sample_S4.ReferenceName = sample_S3.Id;
            sample_S5.ReferenceName = sample_S3.Id;
            // The samples are added in order, so in a fresh instance Samples[2] is the reference
            // S3.
            Samples.Add(sample_S1);
            Samples.Add(sample_S2);
            Samples.Add(sample_S3);
            Samples.Add(sample_S4);
            Samples.Add(sample_S5);
        }

        #endregion Constructors

        #region Properties

        public string TestName
        {
            get { return _testName; }
            set { _testName = value; }
        }


        public string Comment_01
        {
            get { return _comment_01; }
            set { _comment_01 = value; }
        }
        public string Comment_02
        {
            get { return _comment_02; }
            set { _comment_02 = value; }
        }
        public string Comment_03
        {
            get { return _comment_03; }
            set { _comment_03 = value; }
        }

        public ReferencePosition RefPosition
        {
            get { return _refPosition; }
            set { _refPosition = value; }
        }


        public double RefConcentration
        {
            get { return _refConcentration; }
            set { _refConcentration = value; }
        }


        public List<Sample> Samples
        {
            get { return _samples; }
            set { _samples = value; }
        }


        public List<Sample> Unknown
        {
            get { return _unknown; }
            set { _unknown = value; }
        }


        public int Repetitions
        {
            get { return _repetitions; }
            set { _repetitions = value; }
        }


        public int NUnknown
        {
            get { return _nUnknown; }
            set { _nUnknown = value; }
        }

        public String UserName
        {
            get { return userName; }
            set { userName = value; }
        }

        public String Pharma
        {
            get { return pharma; }
            set { pharma = value; }
        }

        #endregion Properties
        #region Methods

        /// <summary>
        /// The constructor fills Samples with five new standards, so both lists are cleared before
        /// the source's samples are copied in. Without the clearing, the copy would hold the
        /// defaults followed by the source's entries.
        /// </summary>
        public object Clone()
        {
            PharmacopoeiaDefinition clone = new PharmacopoeiaDefinition();
            clone.Samples.Clear();
            clone.Unknown.Clear();
            clone.TestName = this.TestName;
            clone.Comment_01 = this.Comment_01;
            clone.Comment_02 = this.Comment_02;
            clone.Comment_03 = this.Comment_03;
            clone.RefPosition = this.RefPosition;
            clone.Repetitions = this.Repetitions;
            clone.NUnknown = this.NUnknown;
            // Each Sample is cloned and list order is kept, so editing a sample in the copy leaves
            // the source's samples unchanged.
            foreach (Sample sample in this.Samples)
            {
                clone.Samples.Add((Sample)sample.Clone());
            }
            foreach (Sample sample in this.Unknown)
            {
                clone.Unknown.Add((Sample)sample.Clone());
            }
            clone.RefConcentration = this.RefConcentration;
            clone.UserName = this.UserName;
            clone.Pharma = this.Pharma;
            return clone;
        }
        #endregion Methods


    }
}
