/*
 * Holds one tangent tolerance tied to a recipe, loadable from a DataRow, copyable through Clone
 * and compared only by TangentTol.
 */
using System;
using System.Data;

namespace Halos.Data {
  public class CandidateContoursSettings : ICloneable, IComparable<CandidateContoursSettings> {
    private Int64? _id;

    public Int64? Id {
      get { return _id; }
      set { _id = value; }
    }

    private Int64? _recipe;

    public Int64? Recipe {
      get { return _recipe; }
      set { _recipe = value; }
    }

    private double _tangentTol;
    public double TangentTol {
      get { return _tangentTol; }
      set { _tangentTol = value; }
    }

    public CandidateContoursSettings() {
    }

    /// <summary>
    /// Direct unboxing casts: a DBNull or differently typed column throws InvalidCastException.
    /// </summary>
    public CandidateContoursSettings(DataRow row) : this() {
      Id = (Int64)row["Id"];
      Recipe = (Int64)row["Recipe"];
      TangentTol = (double)row["TangentTol"];
    }

    public object Clone() {
      var result = new CandidateContoursSettings() {
        Id = Id,
        Recipe= Recipe,
        TangentTol = TangentTol
      };

      return result;
    }

    /// <summary>
    /// Gives 0 when the TangentTol values are equal and -1 otherwise, because toDigitsAreEqual is
    /// never set to true; Id and Recipe play no part.
    /// </summary>
    public int CompareTo(CandidateContoursSettings other) {
      bool toDigitsAreEqual = false;
      if(other.TangentTol!=TangentTol) {
        if (toDigitsAreEqual)
          return 1;

        return -1;
      }

      return 0;
    }
  }
}
