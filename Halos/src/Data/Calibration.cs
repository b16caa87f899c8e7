/*
 * Holds one device calibration as plain mutable values with built-in defaults.
 * CalibrationWritter_SQLite stores and reloads only part of them. The halo tools read the image
 * height, nominal distance and Z offset to turn pixel sizes into calibrated diameters. No property
 * validates or derives anything, so every consumer sees exactly what was last assigned.
 */
using System;

namespace Halos.Data {
  public class Calibration {
    /// <summary>
    /// Exposed as mmNominalImageHeight. With the defaults here, the halo tools compute 92 * (200 -
    /// (-0.2)) / 200 = 92.092 as the image height corrected for the Z offset.
    /// </summary>
    private float imageHeight = 92;
    /// <summary>
    /// This is the divisor in that scale formula, so zero would give an infinite or NaN scale
    /// rather than an exception.
    /// </summary>
    private float mmNominalDistance = 200;
    private float _mmOffsetZ = -0.2f;
    private float _mmOffsetX;
    private float _mmOffsetY;
    private float _circularity70mm;
    private string _comments = string.Empty;
    private string _deviceSerialNumber = string.Empty;
    private double _tRedLevel = 13.89;
    private double _tBlueLevel = -12.6;
    private double _tIntensity = 172.8;
    private double _rRedLevel = 8.64;
    private double _rBlueLevel = -8.051;
    private double _rIntensity = 37.39;
    /// <summary>
    /// Tick zero, DateTime.MinValue, until a stored row supplies its creation time.
    /// </summary>
    private DateTime _utcCreatedTime = new DateTime(0);
    private double _lastCalculatedExposure = 0;
    private double _lastRealExposure = 0;

    public float mmNominalImageHeight {
      get { return imageHeight; }
      set { imageHeight = value; }
    }

    public float MmNominalDistance {
      get { return mmNominalDistance; }
      set { mmNominalDistance = value; }
    }

    public float MmOffsetZ {
      get { return _mmOffsetZ; }
      set { _mmOffsetZ = value; }
    }

    public float MmOffsetX {
      get { return _mmOffsetX; }
      set { _mmOffsetX = value; }
    }

    public float MmOffsetY {
      get { return _mmOffsetY; }
      set { _mmOffsetY = value; }
    }

    public float Circularity70mm {
      get { return _circularity70mm; }
      set { _circularity70mm = value; }
    }

    public string Comments {
      get { return _comments; }
      set { _comments = value; }
    }

    /// <summary>
    /// The SQLite writer stores the context's camera serial instead of this value; its reader sets
    /// this to the serial that was queried.
    /// </summary>
    public string DeviceSerialNumber {
      get { return _deviceSerialNumber; }
      set { _deviceSerialNumber = value; }
    }

    public double TRedLevel {
      get { return _tRedLevel; }
      set { _tRedLevel = value; }
    }

    public double TBlueLevel {
      get { return _tBlueLevel; }
      set { _tBlueLevel = value; }
    }

    public double TIntensity {
      get { return _tIntensity; }
      set { _tIntensity = value; }
    }

    public double RRedLevel {
      get { return _rRedLevel; }
      set { _rRedLevel = value; }
    }

    public double RBlueLevel {
      get { return _rBlueLevel; }
      set { _rBlueLevel = value; }
    }

    public double RIntensity {
      get { return _rIntensity; }
      set { _rIntensity = value; }
    }

    public DateTime UtcCreatedTime {
      get { return _utcCreatedTime; }
      set { _utcCreatedTime = value; }
    }

    /// <summary>
    /// The SQLite writer stores neither this, LastRealExposure nor Circularity70mm; its reader
    /// resets this and Circularity70mm to 0.
    /// </summary>
    public double LastCalculatedExposure {
      get { return _lastCalculatedExposure;}
      set { _lastCalculatedExposure = value; }
    }

    public double LastRealExposure {
      get { return _lastRealExposure;}
      set { _lastRealExposure = value; }
    }
  }
}
