using System;
using System.Drawing;

namespace HalosProcessTools.HalosMap
{
    public static partial class HalosMapProcess
    {
        /// <summary>Map bit of the pixels that belong to a clear zone.</summary>
        internal const int Clear = 1;

        /// <summary>
        /// Flags the clear-zone pixels of the plate region. The threshold modes stretch the
        /// brightness (R + G + B) between its 2nd and 98th percentile over the plate to 0..100 and
        /// compare it with Threshold: at or above for BrightHalo, at or below for DarkHalo.
        /// Statistical places the colour between the filter's accepted hull (0) and rejected hull
        /// (100) and flags it at or below Threshold (see ColorFilter.IsClear).
        /// </summary>
        internal static int[] Segment(int[] pixels, int width, ImageRoi plate, HalosMapSettings settings)
        {
            int[] map = new int[pixels.Length];
            int[] runs = plate.RunX;
            if (settings.ContourMode == HalosContourMode.Statistical)
            {
                ColorFilter filter = new ColorFilter(settings.FilterString, settings.ThresholdRange);
                for (int l = 0; l + 1 < runs.Length; l += 2)
                    for (int i = runs[l]; i < runs[l + 1]; i++)
                        if (filter.IsClear(pixels[i], settings.Threshold))
                            map[i] = Clear;
                return map;
            }

            int[] histogram = new int[766];
            int count = 0;
            for (int l = 0; l + 1 < runs.Length; l += 2)
            {
                for (int i = runs[l]; i < runs[l + 1]; i++)
                {
                    histogram[Brightness(pixels[i])]++;
                    count++;
                }
            }
            int low = Percentile(histogram, count * 0.02);
            int high = Percentile(histogram, count * 0.98);
            double level = low + settings.Threshold / 100 * Math.Max(1, high - low);
            bool bright = settings.ContourMode == HalosContourMode.BrightHalo;
            for (int l = 0; l + 1 < runs.Length; l += 2)
            {
                for (int i = runs[l]; i < runs[l + 1]; i++)
                {
                    int brightness = Brightness(pixels[i]);
                    if (bright ? brightness >= level : brightness <= level)
                        map[i] = Clear;
                }
            }
            return map;
        }

        /// <summary>
        /// Tints each pixel the filter claims: acceptedTint for the accepted (halo) colours,
        /// rejectedTint for the rejected (lawn) ones; every other pixel stays transparent. Same
        /// size and DPI as the smoothed image.
        /// </summary>
        public static Bitmap ColorOverlay(Bitmap smoothed, string filterString, double thresholdRange, Color acceptedTint, Color rejectedTint)
        {
            int[] pixels = ReadPixels(smoothed);
            int[] overlay = new int[pixels.Length];
            ColorFilter filter = new ColorFilter(filterString, thresholdRange);
            for (int i = 0; i < pixels.Length; i++)
            {
                int colorClass = filter.Classify(pixels[i]);
                if (colorClass > 0)
                    overlay[i] = acceptedTint.ToArgb();
                else if (colorClass < 0)
                    overlay[i] = rejectedTint.ToArgb();
            }
            return ToBitmap(overlay, smoothed.Width, smoothed.Height, smoothed.HorizontalResolution);
        }

        private static int Brightness(int argb)
        {
            return ((argb >> 16) & 0xFF) + ((argb >> 8) & 0xFF) + (argb & 0xFF);
        }

        private static int Percentile(int[] histogram, double rank)
        {
            int sum = 0;
            for (int i = 0; i < histogram.Length; i++)
            {
                sum += histogram[i];
                if (sum > rank)
                    return i;
            }
            return histogram.Length - 1;
        }

        /// <summary>
        /// The colour filter "acc;acc|rej;rej" (ARGB integers, alpha ignored) as two colour hulls,
        /// each reaching the given range around its colours.
        /// </summary>
        private class ColorFilter
        {
            private readonly PolyhedronRgb accepted = new PolyhedronRgb();
            private readonly PolyhedronRgb rejected = new PolyhedronRgb();
            private readonly long rangeSqr;

            internal ColorFilter(string filterString, double range)
            {
                string[] parts = (filterString ?? string.Empty).Split('|');
                accepted.SetFromString(parts[0], (int)range);
                rejected.SetFromString(parts.Length > 1 ? parts[1] : string.Empty, (int)range);
                rangeSqr = (long)(range * range);
            }

            /// <summary>
            /// A colour within range of the accepted hull is clear when its distance to it, as a
            /// percentage of its distances to both hulls, is at most threshold; beyond the
            /// rejected hull's range that percentage is 0, and inside both hulls it is 50.
            /// </summary>
            internal bool IsClear(int argb, double threshold)
            {
                long toAccepted = accepted.ProjDistSqr(argb);
                if (toAccepted > rangeSqr)
                    return false;
                double a = Math.Sqrt(toAccepted);
                double r = Math.Sqrt(rejected.ProjDistSqr(argb));
                double position = a + r == 0 ? 50 : 100 * a / (a + r);
                return position <= threshold;
            }

            /// <summary>
            /// +1 for a colour within range of the accepted hull and no nearer the rejected one,
            /// -1 for one within range of the rejected hull and nearer to it, 0 for any other.
            /// </summary>
            internal int Classify(int argb)
            {
                long toAccepted = accepted.ProjDistSqr(argb);
                long toRejected = rejected.ProjDistSqr(argb);
                if (toAccepted <= rangeSqr && toAccepted <= toRejected)
                    return 1;
                if (toRejected <= rangeSqr)
                    return -1;
                return 0;
            }
        }
    }
}
