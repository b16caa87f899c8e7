using System.Collections.Generic;
using System.Drawing;

namespace HalosProcessTools.HalosMap
{
    /// <summary>
    /// How the plate image is split into clear zone (halo) and lawn. The threshold modes compare
    /// the brightness, stretched between the darkest and brightest 2 % of the plate, with the
    /// Threshold percentage. Statistical places each colour between the accepted (inside) and
    /// rejected (outside) colour hulls of the filter and compares that position with Threshold.
    /// Recipes stored before the mode existed take 3.
    /// </summary>
    public enum HalosContourMode
    {
        DarkHalo = 1,
        BrightHalo = 2,
        Statistical = 3
    }

    /// <summary>
    /// Everything one processing run needs, as plain numbers: lengths are in millimetres, angles
    /// in degrees, percentages from 0 to 100. Offsets have y pointing up.
    /// </summary>
    public class HalosMapSettings
    {
        public int ScaledWidth = 768;
        /// <summary>Millimetres covered by the image height at the plate.</summary>
        public float MmImageHeight = 92;
        public float MmPlateOffsetX;
        public float MmPlateOffsetY;
        public float ImageDiameter = 80;
        public int Smoothing;
        public HalosContourMode ContourMode = HalosContourMode.Statistical;
        public string FilterString = string.Empty;
        public double Threshold = 50;
        public double ThresholdRange;
        public double Oversize;
        public double TangentBase = 1;
        public double LayoutDiameter;
        public double LayoutTolerance;
        public double MaxPeakRatio = 1;
        public double MinPeakDistance;
        public double TangentTol;
        public double MaxInterpolated;
        public double Roudness;
        public int HalosCount;
        public double FirstHaloOrientation;
        public double MinHaloDiam;
        public double MaxHaloDiam;
    }

    /// <summary>
    /// Output of one run. Points are scaled-image pixels with the origin at the image centre and
    /// y down. Diameters and Contours hold one slot per disc, slot i lying at FirstHaloOrientation
    /// - i * 360 / HalosCount degrees (clockwise on screen); an empty slot has diameter 0 and a
    /// null contour.
    /// </summary>
    public class HalosMapResult
    {
        public Bitmap ScaledImage;
        public Bitmap SmoothedImage;
        public Bitmap HoughMapImage;
        public List<List<PointF>> CandidateContours;
        public float[] Diameters;
        public PointF[][] Contours;
    }
}
