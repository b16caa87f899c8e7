using System;
using System.Collections.Generic;
using System.Drawing;

namespace HalosProcessTools.HalosMap
{
    public static partial class HalosMapProcess
    {
        /// <summary>Angular bins of an interpolated contour (5° each).</summary>
        private const int ContourBins = 72;

        /// <summary>
        /// A boundary node of the clear zones in image pixels (pixel corners, y down), with the
        /// unit tangent and the unit normal pointing into the clear zone.
        /// </summary>
        internal struct EdgePoint
        {
            internal float X, Y, Tx, Ty, Nx, Ny;
        }

        internal struct Peak
        {
            internal float X, Y, Votes;
        }

        /// <summary>
        /// Outlines of the clear zones within the plate. Each node's tangent is the chord to the
        /// nodes tangentBase steps before and after it; nodes where the clear side is not plain
        /// two pixels either way, and outlines too short for the chord, are left out.
        /// </summary>
        internal static List<EdgePoint> GetEdges(int[] map, int width, int height, ImageRoi plate, double tangentBase)
        {
            List<EdgePoint> edges = new List<EdgePoint>();
            int step = Math.Max(1, (int)Math.Round(tangentBase));
            foreach (List<int> contour in ImageRoi.FromFlag(map, Clear, plate).NodeContours)
            {
                int count = contour.Count;
                if (count < 4 * step)
                    continue;
                for (int i = 0; i < count; i++)
                {
                    int ahead = contour[(i + step) % count];
                    int behind = contour[(i - step + count) % count];
                    float tx = ahead % width - behind % width;
                    float ty = ahead / width - behind / width;
                    float length = (float)Math.Sqrt(tx * tx + ty * ty);
                    if (length == 0)
                        continue;
                    EdgePoint edge = new EdgePoint() { X = contour[i] % width, Y = contour[i] / width, Tx = tx / length, Ty = ty / length };
                    edge.Nx = -edge.Ty;
                    edge.Ny = edge.Tx;
                    bool ahead2 = IsClear(map, width, height, edge.X + 2 * edge.Nx, edge.Y + 2 * edge.Ny);
                    bool behind2 = IsClear(map, width, height, edge.X - 2 * edge.Nx, edge.Y - 2 * edge.Ny);
                    if (ahead2 == behind2)
                        continue;
                    if (behind2)
                    {
                        edge.Nx = -edge.Nx;
                        edge.Ny = -edge.Ny;
                    }
                    edges.Add(edge);
                }
            }
            return edges;
        }

        private static bool IsClear(int[] map, int width, int height, float x, float y)
        {
            int ix = (int)Math.Floor(x);
            int iy = (int)Math.Floor(y);
            return ix >= 0 && iy >= 0 && ix < width && iy < height && (map[iy * width + ix] & Clear) != 0;
        }

        /// <summary>
        /// Every edge node votes along its normal, into the clear zone, for each radius from
        /// minRad to maxRad pixels, so the nodes of a round halo edge pile their votes on its
        /// centre. The votes are then smoothed over a radius of two pixels.
        /// </summary>
        internal static float[] HoughTransform(List<EdgePoint> edges, int width, int height, float minRad, float maxRad)
        {
            float[] votes = new float[width * height];
            foreach (EdgePoint edge in edges)
            {
                for (float r = minRad; r <= maxRad; r++)
                {
                    int x = (int)Math.Floor(edge.X + r * edge.Nx);
                    int y = (int)Math.Floor(edge.Y + r * edge.Ny);
                    if (x >= 0 && y >= 0 && x < width && y < height)
                        votes[y * width + x]++;
                }
            }

            int[] coefs = CalibrationProcess.GaussCoefs(4, 2, 256);
            float[] rows = new float[votes.Length];
            float[] smoothed = new float[votes.Length];
            for (int y = 0; y < height; y++)
                for (int x = 0; x < width; x++)
                    for (int k = -2; k <= 2; k++)
                        if (x + k >= 0 && x + k < width)
                            rows[y * width + x] += votes[y * width + x + k] * coefs[Math.Abs(k)] / 256F;
            for (int y = 0; y < height; y++)
                for (int x = 0; x < width; x++)
                    for (int k = -2; k <= 2; k++)
                        if (y + k >= 0 && y + k < height)
                            smoothed[y * width + x] += rows[(y + k) * width + x] * coefs[Math.Abs(k)] / 256F;
            return smoothed;
        }

        /// <summary>
        /// The votes as a translucent red-to-yellow picture, opaque where the votes peak and
        /// transparent where there are none.
        /// </summary>
        internal static int[] HoughPicture(float[] votes)
        {
            float max = 0;
            foreach (float v in votes)
                max = Math.Max(max, v);
            int[] picture = new int[votes.Length];
            if (max <= 0)
                return picture;
            for (int i = 0; i < votes.Length; i++)
            {
                int level = (int)(255 * votes[i] / max);
                if (level > 0)
                    picture[i] = (level << 24) | (0xFF << 16) | (level << 8);
            }
            return picture;
        }

        /// <summary>
        /// Local maxima of the votes whose distance from the plate centre lies within half the
        /// layout tolerance of the layout radius, holding at least 1/MaxPeakRatio of the strongest
        /// of them, taken strongest first and at least MinPeakDistance apart.
        /// </summary>
        internal static List<Peak> GetCenterCandidates(float[] votes, int width, int height, PointF plateCenter, float pxlPerMm, HalosMapSettings settings)
        {
            float layoutRad = (float)settings.LayoutDiameter / 2 * pxlPerMm;
            float tolerance = (float)settings.LayoutTolerance / 2 * pxlPerMm;
            List<Peak> peaks = new List<Peak>();
            for (int y = 1; y < height - 1; y++)
            {
                for (int x = 1; x < width - 1; x++)
                {
                    float v = votes[y * width + x];
                    if (v <= 0 || !IsLocalMaximum(votes, width, x, y))
                        continue;
                    float cx = x + 0.5F, cy = y + 0.5F;
                    float distance = (float)Math.Sqrt((cx - plateCenter.X) * (cx - plateCenter.X) + (cy - plateCenter.Y) * (cy - plateCenter.Y));
                    if (Math.Abs(distance - layoutRad) <= tolerance)
                        peaks.Add(new Peak() { X = cx, Y = cy, Votes = v });
                }
            }
            peaks.Sort((a, b) => b.Votes.CompareTo(a.Votes));

            List<Peak> centers = new List<Peak>();
            float minDistance = (float)settings.MinPeakDistance * pxlPerMm;
            foreach (Peak peak in peaks)
            {
                if (peak.Votes * settings.MaxPeakRatio < peaks[0].Votes)
                    break;
                bool apart = true;
                foreach (Peak center in centers)
                    if ((peak.X - center.X) * (peak.X - center.X) + (peak.Y - center.Y) * (peak.Y - center.Y) < minDistance * minDistance)
                        apart = false;
                if (apart)
                    centers.Add(peak);
            }
            return centers;
        }

        /// <summary>
        /// Not below any of its eight neighbours, and above those already scanned so a flat top
        /// gives one maximum.
        /// </summary>
        private static bool IsLocalMaximum(float[] votes, int width, int x, int y)
        {
            float v = votes[y * width + x];
            for (int dy = -1; dy <= 1; dy++)
            {
                for (int dx = -1; dx <= 1; dx++)
                {
                    float n = votes[(y + dy) * width + x + dx];
                    bool scanned = dy < 0 || (dy == 0 && dx < 0);
                    if (n > v || (scanned && n == v && (dx != 0 || dy != 0)))
                        return false;
                }
            }
            return true;
        }

        /// <summary>
        /// The edge nodes that can belong to a halo around the centre: within the searched radii,
        /// with the clear zone on the centre's side and a tangent whose cosine with the radius is
        /// at most tangentTol (0 asks for a tangent square to the radius).
        /// </summary>
        internal static List<EdgePoint> GetCandidateContour(List<EdgePoint> edges, Peak center, float minRad, float maxRad, float tangentTol)
        {
            List<EdgePoint> candidates = new List<EdgePoint>();
            foreach (EdgePoint edge in edges)
            {
                float dx = edge.X - center.X;
                float dy = edge.Y - center.Y;
                float rad = (float)Math.Sqrt(dx * dx + dy * dy);
                if (rad < minRad || rad > maxRad)
                    continue;
                if (edge.Nx * dx + edge.Ny * dy >= 0)
                    continue;
                if (Math.Abs(edge.Tx * dx + edge.Ty * dy) / rad > tangentTol)
                    continue;
                candidates.Add(edge);
            }
            return candidates;
        }

        /// <summary>
        /// The candidates ordered round the centre and cut where they jump more than three pixels,
        /// as polylines relative to origin.
        /// </summary>
        private static List<List<PointF>> SplitPolylines(List<EdgePoint> candidates, Peak center, PointF origin)
        {
            List<EdgePoint> sorted = new List<EdgePoint>(candidates);
            sorted.Sort((a, b) => Angle(a, center).CompareTo(Angle(b, center)));
            List<List<PointF>> polylines = new List<List<PointF>>();
            List<PointF> line = null;
            EdgePoint previous = default(EdgePoint);
            foreach (EdgePoint edge in sorted)
            {
                if (line == null || Math.Abs(edge.X - previous.X) > 3 || Math.Abs(edge.Y - previous.Y) > 3)
                {
                    line = new List<PointF>();
                    polylines.Add(line);
                }
                line.Add(new PointF(edge.X - origin.X, edge.Y - origin.Y));
                previous = edge;
            }
            return polylines;
        }

        private static double Angle(EdgePoint edge, Peak center)
        {
            return Math.Atan2(edge.Y - center.Y, edge.X - center.X);
        }

        /// <summary>
        /// Closes the candidate contour round the centre: in each 5° bin it keeps the node whose
        /// radius is nearest the median radius of all candidates, and fills empty bins by
        /// interpolating the radius between the nearest filled ones. Null when more than
        /// maxInterpolated % of the bins are empty or the shortest radius is below roudness % of
        /// the longest.
        /// </summary>
        internal static PointF[] Interpolate(List<EdgePoint> candidates, Peak center, double maxInterpolated, double roudness)
        {
            if (candidates.Count == 0)
                return null;
            float[] radii = new float[candidates.Count];
            for (int i = 0; i < candidates.Count; i++)
                radii[i] = Radius(candidates[i], center);
            float[] ordered = (float[])radii.Clone();
            Array.Sort(ordered);
            float median = ordered[ordered.Length / 2];

            float[] binRad = new float[ContourBins];
            double[] binAngle = new double[ContourBins];
            bool[] filled = new bool[ContourBins];
            for (int i = 0; i < candidates.Count; i++)
            {
                double angle = Angle(candidates[i], center);
                int bin = (int)Math.Floor((angle + Math.PI) / (2 * Math.PI) * ContourBins) % ContourBins;
                if (!filled[bin] || Math.Abs(radii[i] - median) < Math.Abs(binRad[bin] - median))
                {
                    filled[bin] = true;
                    binRad[bin] = radii[i];
                    binAngle[bin] = angle;
                }
            }

            int empty = 0;
            foreach (bool f in filled)
                if (!f)
                    empty++;
            if (empty == ContourBins || 100.0 * empty / ContourBins > maxInterpolated)
                return null;

            for (int bin = 0; bin < ContourBins; bin++)
            {
                if (filled[bin])
                    continue;
                int before = 1, after = 1;
                while (!filled[(bin - before + ContourBins) % ContourBins])
                    before++;
                while (!filled[(bin + after) % ContourBins])
                    after++;
                float radBefore = binRad[(bin - before + ContourBins) % ContourBins];
                float radAfter = binRad[(bin + after) % ContourBins];
                binRad[bin] = radBefore + (radAfter - radBefore) * before / (before + after);
                binAngle[bin] = (bin + 0.5) * 2 * Math.PI / ContourBins - Math.PI;
            }

            float minRad = float.MaxValue, maxRad = 0;
            PointF[] contour = new PointF[ContourBins];
            for (int bin = 0; bin < ContourBins; bin++)
            {
                minRad = Math.Min(minRad, binRad[bin]);
                maxRad = Math.Max(maxRad, binRad[bin]);
                contour[bin] = new PointF(center.X + binRad[bin] * (float)Math.Cos(binAngle[bin]), center.Y + binRad[bin] * (float)Math.Sin(binAngle[bin]));
            }
            if (100.0 * minRad / maxRad < roudness)
                return null;
            return contour;
        }

        private static float Radius(EdgePoint edge, Peak center)
        {
            return (float)Math.Sqrt((edge.X - center.X) * (edge.X - center.X) + (edge.Y - center.Y) * (edge.Y - center.Y));
        }

        /// <summary>Shoelace area of a closed polygon.</summary>
        private static double PolygonArea(PointF[] polygon)
        {
            double sum = 0;
            for (int i = 0; i < polygon.Length; i++)
            {
                PointF a = polygon[i];
                PointF b = polygon[(i + 1) % polygon.Length];
                sum += (double)a.X * b.Y - (double)b.X * a.Y;
            }
            return Math.Abs(sum) / 2;
        }

        /// <summary>
        /// Slot of a centre given relative to the image centre (y down): slot i lies at
        /// firstOrientation - i * 360 / count degrees with y up, so slots run clockwise on screen;
        /// the nearest slot is taken.
        /// </summary>
        internal static int GetSlot(float x, float y, double firstOrientation, int count)
        {
            double angle = Math.Atan2(-y, x) * 180 / Math.PI;
            double steps = (firstOrientation - angle) / (360.0 / count);
            int slot = (int)Math.Round(steps) % count;
            return slot < 0 ? slot + count : slot;
        }
    }
}
