using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;

namespace HalosProcessTools.HalosMap
{
    /// <summary>
    /// Turns a plate image into halo diameters: scale, smooth, segment, Hough transform, centre
    /// candidates on the layout circle, candidate contours, interpolated contours and valid
    /// contours, in that order. Pixel data travels as ARGB ints, y * width + x.
    /// </summary>
    public static partial class HalosMapProcess
    {
        public static HalosMapResult Run(Bitmap captured, HalosMapSettings settings)
        {
            Bitmap scaled = Scale(captured, settings.ScaledWidth, settings.MmImageHeight);
            int width = scaled.Width;
            int height = scaled.Height;
            float pxlPerMm = height / settings.MmImageHeight;
            int[] smoothed = Smooth(ReadPixels(scaled), width, height, settings.Smoothing);

            // Plate centre in image pixels, y down.
            PointF plateOffset = new PointF(settings.MmPlateOffsetX * pxlPerMm, -settings.MmPlateOffsetY * pxlPerMm);
            PointF plateCenter = new PointF(width / 2F + plateOffset.X, height / 2F + plateOffset.Y);
            ImageRoi plate = ImageRoi.Circle(scaled.Size, plateOffset, (float)settings.ImageDiameter * pxlPerMm);
            int[] map = Segment(smoothed, width, plate, settings);

            List<EdgePoint> edges = GetEdges(map, width, height, plate, settings.TangentBase);
            float minRad = (float)settings.MinHaloDiam / 2 * pxlPerMm;
            float maxRad = (float)(settings.MaxHaloDiam + settings.Oversize) / 2 * pxlPerMm;
            float[] votes = HoughTransform(edges, width, height, minRad, maxRad);
            List<Peak> centers = GetCenterCandidates(votes, width, height, plateCenter, pxlPerMm, settings);

            HalosMapResult result = new HalosMapResult()
            {
                ScaledImage = scaled,
                SmoothedImage = ToBitmap(smoothed, width, height, scaled.HorizontalResolution),
                HoughMapImage = ToBitmap(HoughPicture(votes), width, height, scaled.HorizontalResolution),
                CandidateContours = new List<List<PointF>>(),
                Diameters = new float[settings.HalosCount],
                Contours = new PointF[settings.HalosCount][]
            };
            float[] slotStrength = new float[settings.HalosCount];
            PointF painterOrigin = new PointF(width / 2, height / 2);
            PointF pathOrigin = new PointF(width / 2F, height / 2F);
            foreach (Peak center in centers)
            {
                List<EdgePoint> candidates = GetCandidateContour(edges, center, minRad, maxRad, (float)settings.TangentTol);
                result.CandidateContours.AddRange(SplitPolylines(candidates, center, painterOrigin));
                PointF[] contour = Interpolate(candidates, center, settings.MaxInterpolated, settings.Roudness);
                if (contour == null || settings.HalosCount <= 0)
                    continue;
                float diameter = (float)(2 * Math.Sqrt(PolygonArea(contour) / Math.PI) / pxlPerMm);
                if (diameter < settings.MinHaloDiam || diameter > settings.MaxHaloDiam)
                    continue;
                int slot = GetSlot(center.X - pathOrigin.X, center.Y - pathOrigin.Y, settings.FirstHaloOrientation, settings.HalosCount);
                // Each disc has one slot; the stronger centre keeps it.
                if (result.Contours[slot] != null && slotStrength[slot] >= center.Votes)
                    continue;
                for (int i = 0; i < contour.Length; i++)
                    contour[i] = new PointF(contour[i].X - pathOrigin.X, contour[i].Y - pathOrigin.Y);
                result.Contours[slot] = contour;
                result.Diameters[slot] = diameter;
                slotStrength[slot] = center.Votes;
            }
            return result;
        }

        /// <summary>
        /// Uniform resize to scaledWidth, so the scaled image covers exactly the captured field.
        /// Its DPI is the pixels per millimetre at the plate times 25.4, taking the image height as
        /// mmImageHeight millimetres.
        /// </summary>
        public static Bitmap Scale(Bitmap captured, int scaledWidth, float mmImageHeight)
        {
            int scaledHeight = Math.Max(1, (int)Math.Round((double)captured.Height * scaledWidth / captured.Width));
            int[] pixels = Resample(ReadPixels(captured), captured.Width, captured.Height, scaledWidth, scaledHeight);
            return ToBitmap(pixels, scaledWidth, scaledHeight, scaledHeight / mmImageHeight * 25.4F);
        }

        /// <summary>
        /// Separable resampling with a triangle filter as wide as the size ratio, so shrinking
        /// averages every source pixel and enlarging interpolates linearly. Alpha becomes opaque.
        /// </summary>
        private static int[] Resample(int[] src, int srcWidth, int srcHeight, int dstWidth, int dstHeight)
        {
            int[][] xIndex, yIndex;
            float[][] xWeight, yWeight;
            FilterTaps(srcWidth, dstWidth, out xIndex, out xWeight);
            FilterTaps(srcHeight, dstHeight, out yIndex, out yWeight);

            float[] rows = new float[dstWidth * srcHeight * 3];
            for (int y = 0; y < srcHeight; y++)
            {
                for (int x = 0; x < dstWidth; x++)
                {
                    float r = 0, g = 0, b = 0;
                    for (int k = 0; k < xIndex[x].Length; k++)
                    {
                        int argb = src[y * srcWidth + xIndex[x][k]];
                        float weight = xWeight[x][k];
                        r += ((argb >> 16) & 0xFF) * weight;
                        g += ((argb >> 8) & 0xFF) * weight;
                        b += (argb & 0xFF) * weight;
                    }
                    int i = (y * dstWidth + x) * 3;
                    rows[i] = r;
                    rows[i + 1] = g;
                    rows[i + 2] = b;
                }
            }

            int[] dst = new int[dstWidth * dstHeight];
            for (int y = 0; y < dstHeight; y++)
            {
                for (int x = 0; x < dstWidth; x++)
                {
                    float r = 0, g = 0, b = 0;
                    for (int k = 0; k < yIndex[y].Length; k++)
                    {
                        int i = (yIndex[y][k] * dstWidth + x) * 3;
                        float weight = yWeight[y][k];
                        r += rows[i] * weight;
                        g += rows[i + 1] * weight;
                        b += rows[i + 2] * weight;
                    }
                    dst[y * dstWidth + x] = Argb(r, g, b);
                }
            }
            return dst;
        }

        /// <summary>
        /// For each destination pixel, the source pixels it takes and their weights, summing to 1.
        /// Taps beyond the border fall on the border pixel.
        /// </summary>
        private static void FilterTaps(int srcLength, int dstLength, out int[][] index, out float[][] weight)
        {
            double ratio = (double)srcLength / dstLength;
            double support = Math.Max(1.0, ratio);
            index = new int[dstLength][];
            weight = new float[dstLength][];
            for (int i = 0; i < dstLength; i++)
            {
                double center = (i + 0.5) * ratio;
                int first = (int)Math.Floor(center - support);
                int last = (int)Math.Ceiling(center + support);
                List<int> taps = new List<int>();
                List<float> weights = new List<float>();
                double sum = 0;
                for (int s = first; s <= last; s++)
                {
                    double w = 1 - Math.Abs(s + 0.5 - center) / support;
                    if (w <= 0)
                        continue;
                    taps.Add(Math.Min(srcLength - 1, Math.Max(0, s)));
                    weights.Add((float)w);
                    sum += w;
                }
                for (int k = 0; k < weights.Count; k++)
                    weights[k] = (float)(weights[k] / sum);
                index[i] = taps.ToArray();
                weight[i] = weights.ToArray();
            }
        }

        /// <summary>
        /// Separable integer Gaussian of the given radius in pixels, with the kernel of
        /// CalibrationProcess (tail at 1/4 of the centre weight, weights summing to 256). Radius 0
        /// returns the pixels unchanged.
        /// </summary>
        private static int[] Smooth(int[] src, int width, int height, int radius)
        {
            if (radius <= 0)
                return (int[])src.Clone();
            int[] coefs = CalibrationProcess.GaussCoefs(4, radius, 256);
            int[] rows = new int[src.Length * 3];
            for (int y = 0; y < height; y++)
            {
                for (int x = 0; x < width; x++)
                {
                    int r = 0, g = 0, b = 0;
                    for (int k = -radius; k <= radius; k++)
                    {
                        int argb = src[y * width + Math.Min(width - 1, Math.Max(0, x + k))];
                        int c = coefs[Math.Abs(k)];
                        r += ((argb >> 16) & 0xFF) * c;
                        g += ((argb >> 8) & 0xFF) * c;
                        b += (argb & 0xFF) * c;
                    }
                    int i = (y * width + x) * 3;
                    rows[i] = r;
                    rows[i + 1] = g;
                    rows[i + 2] = b;
                }
            }
            int[] dst = new int[src.Length];
            for (int y = 0; y < height; y++)
            {
                for (int x = 0; x < width; x++)
                {
                    int r = 0, g = 0, b = 0;
                    for (int k = -radius; k <= radius; k++)
                    {
                        int i = (Math.Min(height - 1, Math.Max(0, y + k)) * width + x) * 3;
                        int c = coefs[Math.Abs(k)];
                        r += rows[i] * c;
                        g += rows[i + 1] * c;
                        b += rows[i + 2] * c;
                    }
                    dst[y * width + x] = Argb(r / 65536F, g / 65536F, b / 65536F);
                }
            }
            return dst;
        }

        private static int Argb(float r, float g, float b)
        {
            return unchecked((int)0xFF000000) | (ToByte(r) << 16) | (ToByte(g) << 8) | ToByte(b);
        }

        private static int ToByte(float value)
        {
            return value <= 0 ? 0 : value >= 255 ? 255 : (int)(value + 0.5F);
        }

        private static int[] ReadPixels(Bitmap bitmap)
        {
            int[] pixels = new int[bitmap.Width * bitmap.Height];
            BitmapData data = bitmap.LockBits(new Rectangle(Point.Empty, bitmap.Size), ImageLockMode.ReadOnly, PixelFormat.Format32bppArgb);
            try
            {
                for (int y = 0; y < bitmap.Height; y++)
                    Marshal.Copy(data.Scan0 + y * data.Stride, pixels, y * bitmap.Width, bitmap.Width);
            }
            finally
            {
                bitmap.UnlockBits(data);
            }
            return pixels;
        }

        private static Bitmap ToBitmap(int[] pixels, int width, int height, float dpi)
        {
            Bitmap bitmap = new Bitmap(width, height, PixelFormat.Format32bppArgb);
            BitmapData data = bitmap.LockBits(new Rectangle(0, 0, width, height), ImageLockMode.WriteOnly, PixelFormat.Format32bppArgb);
            try
            {
                for (int y = 0; y < height; y++)
                    Marshal.Copy(pixels, y * width, data.Scan0 + y * data.Stride, width);
            }
            finally
            {
                bitmap.UnlockBits(data);
            }
            bitmap.SetResolution(dpi, dpi);
            return bitmap;
        }
    }
}
