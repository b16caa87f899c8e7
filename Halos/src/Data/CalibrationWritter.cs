/*
 * Abstract contract for persisting calibrations to an IStorage: writing one, reading the whole
 * table, and loading the newest one for a serial number.
 */
using System.Data;

namespace Halos.Data {
  public abstract class CalibrationWritter {
    public abstract long WriteCalibrationToStorage(Calibration value, IStorage storage, HalosContext context);
    public abstract DataTable ReadCalibrationTableFromStorage(IStorage storage);
    public abstract Calibration ReadCalibrationObjectFromStorage(string SerialNumber, IStorage storage);
  }
}
