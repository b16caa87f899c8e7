/*
 * Holds everything needed to process a plate image: identity and lineage (Id, Guid, Parent),
 * authoring metadata, seven settings objects and six drawing colours stored as ARGB integers. A
 * recipe can be built empty, from a guid, or from a single Recipes row that fills only identity,
 * metadata and colours. It can also be built from a DataSet, which reads that row first and then
 * adds signatures and each settings table. Clone deep-copies settings and signatures while keeping
 * identity, and GetSon builds on Clone to produce an unsaved child. CompareTo serves as a
 * content-equality check over most fields.
 */
using System;
using TIS.Imaging;
using System.Collections.Generic;
using System.Data;
using System.Drawing;

using Halos.Properties;

namespace Halos.Data
{
    /// <summary>
    /// Represents all the parameters needed for processing an image of a plate.
    /// </summary>
    public class Recipe : System.ICloneable, System.IComparable<Recipe>
    {
        #region private variables
        /// <summary>
        /// AutoInc defaults to true; Clone copies it and CompareTo counts it.
        /// </summary>
        private bool _autoInc = true;
        private long? _id;
        private string _guid;
        private long? parent;
        private string _name;
        private long? _createdBy;
        private DateTime _utcCreationTime;
        private DateTime _creationTime;
        private DateTime _utcDiscardedTime;
        private long? _workFlow;
        /// <summary>
        /// ResultGroup starts at 0 rather than null, so its Value can be read even when no stored
        /// value has been loaded.
        /// </summary>
        private long? _resultGroup = 0;
        private string _comment = string.Empty;
        /// <summary>
        /// Created on the first read of RecipeSignatures, so that property never returns null, even
        /// after null has been assigned.
        /// </summary>
        private List<RecipeSignature> _recipeSignatures;
        /// <summary>
        /// Null until assigned; AutoExposure, Clone and CompareTo all dereference it, so a recipe
        /// built only from a row, or with no settings at all, throws there.
        /// </summary>
        private CaptureSettings _captureSettings;
        private SegmentationSettings _segmentationSettings;
        private HougTransformSettings _hougTransformSettings;
        private CenterCandidatesSettings _centerCandidatesSettings;
        /// <summary>
        /// Drawing colours are held as packed ARGB integers; these defaults apply until a stored
        /// DrawingColors entry overrides them.
        /// </summary>
        private int _colorForAutomaticHalo = Color.Turquoise.ToArgb();
        private int _colorForManualHalo = Color.Orange.ToArgb();
        private int _colorForHaloNumber = Color.LimeGreen.ToArgb();
        private int _colorForImageDiameter = Color.Yellow.ToArgb();
        private int _colorForPlateDiameter = Color.Cyan.ToArgb();
        private int _colorForExpectedCenterArea = Color.NavajoWhite.ToArgb();
        private CandidateContoursSettings _candidateContoursSettings;
        private InterpolatedContoursSettings _interpolatedContoursSettings;
        private ValidContoursSettings _validContoursSettings;
        #endregion

        public bool AutoInc
        {
            get
            {
                return _autoInc;
            }
            set
            {
                _autoInc = value;
            }
        }

        /// <summary>
        /// AutoExposure has no field of its own: it reads and writes CaptureSettings, which must be
        /// set first.
        /// </summary>
        public bool AutoExposure
        {
            get
            {
                return CaptureSettings.AutoExposure;
            }
            set
            {
                CaptureSettings.AutoExposure = value;
            }
        }
        /// <summary>
        /// Id is null for a recipe not yet stored, which is what GetSon produces.
        /// </summary>
        public long? Id
        {
            get
            {
                return _id;
            }
            set
            {
                _id = value;
            }
        }
        public string Guid
        {
            get
            {
                return _guid;
            }
            set
            {
                _guid = value;
            }
        }

        /// <summary>
        /// Parent holds the Id of the recipe this one was derived from; GetSon sets it.
        /// </summary>
        public long? Parent
        {
            get
            {
                return parent;
            }
            set
            {
                parent = value;
            }
        }
        public string Name
        {
            get
            {
                return _name;
            }
            set
            {
                _name = value;
            }
        }
        public long? CreatedBy
        {
            get
            {
                return _createdBy;
            }
            set
            {
                _createdBy = value;
            }
        }
        /// <summary>
        /// UtcCreationTime and CreationTime are stored separately; neither is derived from the
        /// other in this class.
        /// </summary>
        public DateTime UtcCreationTime
        {
            get
            {
                return _utcCreationTime;
            }
            set
            {
                _utcCreationTime = value;
            }
        }
        public DateTime CreationTime
        {
            get
            {
                return _creationTime;
            }
            set
            {
                _creationTime = value;
            }
        }
        public DateTime UtcDiscardedTime
        {
            get
            {
                return _utcDiscardedTime;
            }
            set
            {
                _utcDiscardedTime = value;
            }
        }

        public long? WorkFlow
        {
            get
            {
                return _workFlow;
            }
            set
            {
                _workFlow = value;
            }
        }
        public long? ResultGroup
        {
            get
            {
                return _resultGroup;
            }
            set
            {
                _resultGroup = value;
            }
        }
        public string Comment
        {
            get
            {
                return _comment;
            }
            set
            {
                _comment = value;
            }
        }
        public List<RecipeSignature> RecipeSignatures
        {
            get
            {
                if (_recipeSignatures == null)
                    _recipeSignatures = new List<RecipeSignature>();
                return _recipeSignatures;
            }
            set
            {
                _recipeSignatures = value;
            }
        }
        public CaptureSettings CaptureSettings
        {
            get
            {
                return _captureSettings;
            }
            set
            {
                _captureSettings = value;
            }
        }
        public SegmentationSettings SegmentationSettings
        {
            get
            {
                return _segmentationSettings;
            }
            set
            {
                _segmentationSettings = value;
            }
        }
        public HougTransformSettings HougTransformSettings
        {
            get
            {
                return _hougTransformSettings;
            }
            set
            {
                _hougTransformSettings = value;
            }
        }
        public CenterCandidatesSettings CenterCandidatesSettings
        {
            get
            {
                return _centerCandidatesSettings;
            }
            set
            {
                _centerCandidatesSettings = value;
            }
        }

        public int ColorForAutomaticHalo
        {
            get
            {
                return _colorForAutomaticHalo;
            }

            set
            {
                _colorForAutomaticHalo = value;
            }
        }

        public int ColorForManualHalo
        {
            get
            {
                return _colorForManualHalo;
            }

            set
            {
                _colorForManualHalo = value;
            }
        }

        public int ColorForHaloNumber
        {
            get
            {
                return _colorForHaloNumber;
            }

            set
            {
                _colorForHaloNumber = value;
            }
        }

        public int ColorForImageDiameter
        {
            get
            {
                return _colorForImageDiameter;
            }

            set
            {
                _colorForImageDiameter = value;
            }
        }

        public int ColorForPlateDiameter
        {
            get
            {
                return _colorForPlateDiameter;
            }

            set
            {
                _colorForPlateDiameter = value;
            }
        }

        public int ColorForExpectedCenterArea
        {
            get
            {
                return _colorForExpectedCenterArea;
            }

            set
            {
                _colorForExpectedCenterArea = value;
            }
        }
        public CandidateContoursSettings CandidateContoursSettings
        {
            get
            {
                return _candidateContoursSettings;
            }
            set
            {
                _candidateContoursSettings = value;
            }
        }

        public InterpolatedContoursSettings InterpolatedContoursSettings
        {
            get
            {
                return _interpolatedContoursSettings;
            }
            set
            {
                _interpolatedContoursSettings = value;
            }
        }

        public ValidContoursSettings ValidContoursSettings
        {
            get
            {
                return _validContoursSettings;
            }
            set
            {
                _validContoursSettings = value;
            }
        }
        /// <summary>
        /// Creates a new instance.
        /// </summary>
        public Recipe() { }

        /// <summary>
        /// Creates a new empty recipe and sets the given guid.
        /// </summary>
        public Recipe(string guid) : this()
        {
            // Only Guid is set; every other member keeps its default, and the settings objects
            // stay null.
            this.Guid = guid;
        }

        /// <summary>
        /// Gets a row from the database "Recipes" table
        /// </summary>
        /// <param name="row"></param>
        public Recipe(System.Data.DataRow row) : this()
        {
            // Each cast to long or DateTime unboxes the stored value directly, so those columns
            // must hold exactly those types and must not be DBNull; only Parent and
            // UTCDiscardedTime may be null.
            this.Id = (long)row["Id"];
            this.Guid = row["GUID"].ToString();
            this.Comment = row["Comment"].ToString();
            if (row["Parent"] != DBNull.Value)
                this.Parent = (long)row["Parent"];
            this.Name = row["Name"].ToString();
            this.CreatedBy = (long)row["CreatedBy"];
            this.UtcCreationTime = (System.DateTime)row["UTCCreationTime"];
            // A null discarded time is recognised by the value's type name containing DBNULL, and
            // UtcDiscardedTime then stays at default(DateTime).
            if (!row["UTCDiscardedTime"].GetType().ToString().ToUpper().Contains("DBNULL"))
                this.UtcDiscardedTime = (System.DateTime)row["UTCDiscardedTime"];
            this.CreationTime = (System.DateTime)row["CreationTime"];
            this.WorkFlow = (long)row["WorkFlow"];
            this.ResultGroup = (long)row["ResultGroup"];

            // Get the colors
            string[] str = row["DrawingColors"].ToString().Split('#');
            // DrawingColors holds up to six '#'-separated integers, assigned in order to automatic
            // halo, manual halo, halo number, image diameter, plate diameter and expected centre
            // area. Example: "100##300" splits into "100", "" and "300", which sets the automatic
            // halo to 100, skips the blank manual halo so its default stays, and sets the halo
            // number to 300; the remaining three keep their defaults. A DBNull value becomes an
            // empty string and changes nothing, and a non-numeric part makes int.Parse throw.
            if (str.Length >= 1)
                if (!string.IsNullOrWhiteSpace(str[0]))
                    this.ColorForAutomaticHalo = int.Parse(str[0]);
            if (str.Length >= 2)
                if (!string.IsNullOrWhiteSpace(str[1]))
                    this.ColorForManualHalo = int.Parse(str[1]);
            if (str.Length >= 3)
                if (!string.IsNullOrWhiteSpace(str[2]))
                    this.ColorForHaloNumber = int.Parse(str[2]);
            if (str.Length >= 4)
                if (!string.IsNullOrWhiteSpace(str[3]))
                    this.ColorForImageDiameter = int.Parse(str[3]);
            if (str.Length >= 5)
                if (!string.IsNullOrWhiteSpace(str[4]))
                    this.ColorForPlateDiameter = int.Parse(str[4]);
            if (str.Length >= 6)
                if (!string.IsNullOrWhiteSpace(str[5]))
                    this.ColorForExpectedCenterArea = int.Parse(str[5]);
        }

        /// <summary>
        /// Gets a set of tables
        /// </summary>
        /// <param name="set"></param>
        public Recipe(System.Data.DataSet set) : this(set.Tables["Recipes"].Rows[0])
        {
            // The Recipes row has already been read by the chained constructor; each
            // RecipeSignatures row is now appended, and an empty table leaves an empty list.
            foreach (System.Data.DataRow r1 in set.Tables["RecipeSignatures"].Rows)
            {
                if (this.RecipeSignatures == null)
                    this.RecipeSignatures = new List<RecipeSignature>();
                this.RecipeSignatures.Add(new RecipeSignature(r1));
            }
            // Each settings table must exist and hold at least one row; only row 0 is read and any
            // further rows are ignored.
            this.CaptureSettings = new CaptureSettings(set.Tables["CaptureSettings"].Rows[0]);
            this.SegmentationSettings = new SegmentationSettings(set.Tables["SegmentationSettings"].Rows[0]);
            this.HougTransformSettings = new HougTransformSettings(set.Tables["HougTransformSettings"].Rows[0]);
            this.CenterCandidatesSettings = new CenterCandidatesSettings(set.Tables["CenterCandidatesSettings"].Rows[0]);
            this.CandidateContoursSettings = new CandidateContoursSettings(set.Tables["CandidateContoursSettings"].Rows[0]);
            this.InterpolatedContoursSettings = new InterpolatedContoursSettings(set.Tables["InterpolatedContoursSettings"].Rows[0]);
            this.ValidContoursSettings = new ValidContoursSettings(set.Tables["ValidContoursSettings"].Rows[0]);

        }
        /// <summary>
        /// Gets a copy of the current recipe
        /// </summary>
        /// <returns></returns>
        public object Clone()
        {
            // Settings and signatures are copied through their own Clone methods, while Id, Guid
            // and Parent are kept, so the copy has the same identity as the source. Every settings
            // object and Name must be non-null, or Clone throws.
            Recipe copy = new Recipe();
            copy.CandidateContoursSettings = (CandidateContoursSettings)CandidateContoursSettings.Clone();
            copy.CaptureSettings = (CaptureSettings)CaptureSettings.Clone();
            copy.CenterCandidatesSettings = (CenterCandidatesSettings)CenterCandidatesSettings.Clone();
            copy.CreatedBy = CreatedBy;
            copy.CreationTime = CreationTime;
            copy.Guid = Guid;
            copy.HougTransformSettings = (HougTransformSettings)HougTransformSettings.Clone();
            copy.Id = Id;
            copy.InterpolatedContoursSettings = (InterpolatedContoursSettings)InterpolatedContoursSettings.Clone();
            copy.Name = (string)Name.Clone();
            copy.Parent = parent;
            copy.AutoInc = AutoInc;
            // Items go into the copy's lazily created list, so the copy's signatures are separate
            // objects from the source's.
            foreach (RecipeSignature item in RecipeSignatures)
                copy.RecipeSignatures.Add((RecipeSignature)item.Clone());
            copy.SegmentationSettings = (SegmentationSettings)SegmentationSettings.Clone();
            copy.UtcCreationTime = UtcCreationTime;
            copy.UtcDiscardedTime = UtcDiscardedTime;
            copy.ValidContoursSettings = (ValidContoursSettings)ValidContoursSettings.Clone();
            copy.WorkFlow = WorkFlow;
            copy.Comment = Comment;
            copy.ResultGroup = ResultGroup;
            copy.ColorForAutomaticHalo = ColorForAutomaticHalo;
            copy.ColorForExpectedCenterArea = ColorForExpectedCenterArea;
            copy.ColorForHaloNumber = ColorForHaloNumber;
            copy.ColorForImageDiameter = ColorForImageDiameter;
            copy.ColorForManualHalo = ColorForManualHalo;
            copy.ColorForPlateDiameter = ColorForPlateDiameter;
            return copy;
        }

        /// <summary>
        /// Gets a new recipe ready to be inserted into the database as the son of the current recipe object
        /// </summary>
        /// <returns></returns>
        public Recipe GetSon()
        {
            // Example: a stored recipe with Id 7 gives a son with Id null, Parent 7, a new random
            // Guid, and settings and metadata cloned from the source, ready to be inserted as a
            // new row.
            Recipe res = (Recipe)this.Clone();
            res.Id = null;
            res.Parent = this.Id;
            res.Guid = System.Guid.NewGuid().ToString();
            return res;
        }

        #region IComparable<Recipe> Members

        /// <summary>
        /// Compares settings, creator, name, workflow, comment, result group, colours and AutoInc;
        /// Id, Guid, Parent, the three times and the signatures are left out. other and each of its
        /// settings objects must be non-null, since their CompareTo is called on them.
        /// </summary>
        public int CompareTo(Recipe other)
        {
            bool firstBigger = false;
            if (
                (other.CandidateContoursSettings.CompareTo(this.CandidateContoursSettings) != 0) ||
                (other.CaptureSettings.CompareTo(this.CaptureSettings) != 0) ||
                (other.CenterCandidatesSettings.CompareTo(this.CenterCandidatesSettings) != 0) ||
                (other.CreatedBy != CreatedBy) ||
                (other.HougTransformSettings.CompareTo(this.HougTransformSettings) != 0) ||
                (other.InterpolatedContoursSettings.CompareTo(this.InterpolatedContoursSettings) != 0) ||
                (other.Name != Name) ||
                (other.SegmentationSettings.CompareTo(this.SegmentationSettings) != 0) ||
                (other.ValidContoursSettings.CompareTo(this.ValidContoursSettings) != 0) ||
                (other.WorkFlow != WorkFlow) ||
                (other.Comment != Comment) ||
                (other.ResultGroup != ResultGroup) ||
                (other.ColorForAutomaticHalo != ColorForAutomaticHalo) ||
                (other.ColorForExpectedCenterArea != ColorForExpectedCenterArea) ||
                (other.ColorForHaloNumber != ColorForHaloNumber) ||
                (other.ColorForImageDiameter != ColorForImageDiameter) ||
                (other.ColorForManualHalo != ColorForManualHalo) ||
                (other.ColorForPlateDiameter != ColorForPlateDiameter) ||
                (other.AutoInc != AutoInc))
            {
                // firstBigger stays false, so any difference returns -1; the result tells equal
                // from different but gives no ordering.
                if (firstBigger)
                {
                    return 1;
                }
                else
                {
                    return -1;
                }
            }
            else
            {
                return 0;
            }
        }
        #endregion
    }
}
