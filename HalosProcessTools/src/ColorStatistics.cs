using System;
using System.Drawing;
using System.Drawing.Imaging;

namespace HalosProcessTools
{
    /// <summary>
    /// Mean red, green and blue of the usable pixels of a region, and the fraction of the region's
    /// pixels that were usable. A pixel is usable when its mean level is neither too dark nor too
    /// light to carry colour (MinLevel to MaxLevel).
    /// </summary>
    public class ColorStatistics
    {
        private const int MinLevel = 32;
        private const int MaxLevel = 224;
        // The calibration pattern carries a 70 mm ring.
        private const float RingRadiusMm = 35;
        // The plate offsets a recipe can correct are ±3 mm, so a hole further off than that is
        // refused.
        private const float MaxExcentricityMm = 3;
        private const float SearchOffsetMm = 10;

        public double rAvg;
        public double gAvg;
        public double bAvg;
        public float countedFraction;

        /// <summary>
        /// The region's runs are offsets into the bitmap's pixels, so the region must have been
        /// made for the bitmap's size.
        /// </summary>
        public unsafe ColorStatistics(Bitmap bitmap, ImageRoi region)
        {
            long r = 0, g = 0, b = 0;
            int counted = 0, total = 0;
            BitmapData data = bitmap.LockBits(new Rectangle(Point.Empty, bitmap.Size), ImageLockMode.ReadOnly, PixelFormat.Format32bppArgb);
            try
            {
                int* scan0 = (int*)data.Scan0;
                int[] runs = region.PxlRunX;
                for (int l = 0; l + 1 < runs.Length; l += 2)
                {
                    for (int i = runs[l]; i < runs[l + 1]; i++)
                    {
                        int argb = scan0[i];
                        int red = (argb >> 16) & 0xFF, green = (argb >> 8) & 0xFF, blue = argb & 0xFF;
                        int level = (red + green + blue) / 3;
                        total++;
                        if (level < MinLevel || level > MaxLevel)
                            continue;
                        r += red;
                        g += green;
                        b += blue;
                        counted++;
                    }
                }
            }
            finally
            {
                bitmap.UnlockBits(data);
            }
            if (counted > 0)
            {
                rAvg = (double)r / counted;
                gAvg = (double)g / counted;
                bAvg = (double)b / counted;
            }
            countedFraction = total > 0 ? (float)counted / total : 0;
        }

        /// <summary>
        /// Finds the 70 mm ring of the calibration pattern in a reflected-light image and turns it
        /// into the offsets of the plate hole: X right and Y up in millimetres, Z the change of
        /// distance that makes the image height differ from nominalHeightMm (the inverse of
        /// height = nominal * (distance - Z) / distance), and circ70 the spread of the ring radius
        /// in millimetres.
        /// </summary>
        public void CalibrationOffsets(Bitmap reflImg, int nominalHeightMm, float nominalDistanceMm, out float offsetX, out float offsetY, out float offsetZ, out float circ70)
        {
            float pxlPerMm = (float)reflImg.Height / nominalHeightMm;
            CalibrationProcess process = new CalibrationProcess()
            {
                maxOff = SearchOffsetMm * pxlPerMm,
                radTol_pc = 10,
                circError_pc = 5,
                gradThr_pc = 50,
                smoothing = 2
            };
            process.CircleCalibration(reflImg, RingRadiusMm * pxlPerMm, out float offX, out float offY, out float minRad, out float maxRad);
            if (maxRad <= 0)
                throw new ApplicationException("Calibration ring of 70 mm not found");

            float mmImageHeight = RingRadiusMm * reflImg.Height / ((minRad + maxRad) / 2);
            float mmPerPxl = mmImageHeight / reflImg.Height;
            offsetX = offX * mmPerPxl;
            offsetY = -offY * mmPerPxl;
            offsetZ = nominalDistanceMm * (1 - mmImageHeight / nominalHeightMm);
            circ70 = (maxRad - minRad) * mmPerPxl;
            if (Math.Sqrt(offsetX * offsetX + offsetY * offsetY) > MaxExcentricityMm)
                throw new ApplicationException(string.Format("Hole excentricity of {0:0.00} mm exceeds {1} mm", Math.Sqrt(offsetX * offsetX + offsetY * offsetY), MaxExcentricityMm));
        }
    }
}
