/*
 * Locates a dark calibration ring in a 32-bit bitmap and reports how far its centre sits from the
 * image centre and what range of radii its crossings give. CircleCalibration reads brightness
 * along eight spokes from the image centre. Along each spoke, GradProfile builds a
 * Gaussian-smoothed gradient using GaussCoefs, CollectPeaks turns it into signed edge positions,
 * and GetLines pairs a falling edge with the next rising edge into a dark-line distance. GetCircle
 * then uses PairsInRange to match lines on opposite spokes, combines two such LinePairs into
 * CalCircle candidates, lets each candidate absorb crossings on the remaining spokes, and keeps
 * the one with the most crossings. The static fields and per-spoke lists are filled by
 * CircleCalibration before GetCircle and CalCircle read them, so that call order is required.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;

namespace HalosProcessTools
{
    public class CalibrationProcess
    {
        /// <summary>
        /// Window for the centre offset; CircleCalibration passes it as GetCircle's offTol
        /// argument.
        /// </summary>
        public float maxOff;
        /// <summary>
        /// Percentage of nomRad giving the radius tolerance used to accept the final circle.
        /// </summary>
        public float radTol_pc;
        /// <summary>
        /// Percentage turned into circRat, the relative tolerance for chord compatibility,
        /// duplicate detection and extra-spoke acceptance.
        /// </summary>
        public float circError_pc;
        /// <summary>
        /// Scales minGrad linearly: 50 gives 15 * gradDen, and 100 gives twice that.
        /// </summary>
        public float gradThr_pc;
        /// <summary>
        /// Gaussian half-width in samples; it is also trimmed from the usable length of each
        /// profile.
        /// </summary>
        public int smoothing;

        /// <summary>
        /// Static, so every instance and the nested CalCircle share the values set by the latest
        /// CircleCalibration call.
        /// </summary>
        private static float sqrt2;
        private static float circRat;
        private static int height;
        private static int width;

        /// <summary>
        /// Result of the last CircleCalibration, or null when no circle passed the radius check.
        /// </summary>
        internal CalCircle circle;

        /// <summary>
        /// Sum the integer Gaussian coefficients are normalised to, so gradients are brightness
        /// differences scaled by this value.
        /// </summary>
        private int gradDen;
        private int minGrad;
        /// <summary>
        /// Smoothed gradient per spoke; index d compares pixels at distance d from the centre, and
        /// positive values mean brightness rises outward.
        /// </summary>
        private int[] grad0;
        private int[] grad1;
        private int[] grad2;
        private int[] grad3;
        private int[] grad4;
        private int[] grad5;
        private int[] grad6;
        private int[] grad7;
        /// <summary>
        /// Peak positions as profile indices, negated for falling edges and positive for rising
        /// ones.
        /// </summary>
        private List<float> peaks0;
        private List<float> peaks1;
        private List<float> peaks2;
        private List<float> peaks3;
        private List<float> peaks4;
        private List<float> peaks5;
        private List<float> peaks6;
        private List<float> peaks7;
        /// <summary>
        /// Centre distances of dark lines in spoke steps; one step is one pixel on spokes 0, 2, 4
        /// and 6 and sqrt2 pixels on the diagonals.
        /// </summary>
        private List<float> lines0;
        private List<float> lines1;
        private List<float> lines2;
        private List<float> lines3;
        private List<float> lines4;
        private List<float> lines5;
        private List<float> lines6;
        private List<float> lines7;
        private List<CalCircle> candidates;

        /// <summary>
        /// Lines paired across opposite spokes: 0 with 4, 1 with 5, 2 with 6, and 3 with 7.
        /// </summary>
        private List<LinePair> pairs04;
        private List<LinePair> pairs15;
        private List<LinePair> pairs26;
        private List<LinePair> pairs37;

        public unsafe void CircleCalibration(Bitmap sourceBmp, float nomRad, out float offX, out float offY,
                                    out float minRad, out float maxRad)
        {
            gradDen = 256;
            // With gradThr_pc = 50, minGrad = 15 * 256 * 50 / 50 = 3840.
            minGrad = (int)(15 * gradDen * gradThr_pc / 50);
            circRat = circError_pc / 100;
            sqrt2 = (float)Math.Sqrt(2);

            Rectangle cloneRect = new Rectangle(Point.Empty, sourceBmp.Size);
            // The pixel pointer below is only valid while the bits are locked, so the finally
            // block unlocks them even if an exception is thrown.
            BitmapData data = sourceBmp.LockBits(cloneRect, ImageLockMode.ReadWrite, PixelFormat.Format32bppArgb);
            // Each int is one pixel with blue in the low byte, then green, then red.
            int* pData = (int*)(void*)data.Scan0;
            try
            {
                width = sourceBmp.Width;
                height = sourceBmp.Height;
                // Profile lengths stay within half the image, less the smoothing margin, so the
                // Gaussian spread never reads past the border.
                int gradCount = width / 2 - smoothing;
                int gradCount2 = height / 2 - smoothing;
                // Index of the centre pixel, counted as row * width + column; rows are treated as
                // width ints apart.
                int centDisp = height / 2 * width + width / 2;

                // Spoke increments are +1 (dir 0), +width+1 (dir 1), +width (dir 2), +width-1 (dir
                // 3), and their negations for dirs 4 to 7, so dir and dir+4 point in opposite
                // directions.
                grad0 = GradProfile(pData, centDisp, 1, gradCount, smoothing, gradDen);
                peaks0 = CollectPeaks(grad0, minGrad);
                lines0 = GetLines(true, peaks0);
                grad1 = GradProfile(pData, centDisp, width + 1, Math.Min(gradCount, gradCount2), smoothing, gradDen);
                peaks1 = CollectPeaks(grad1, minGrad);
                lines1 = GetLines(true, peaks1);
                grad2 = GradProfile(pData, centDisp, width, gradCount2, smoothing, gradDen);
                peaks2 = CollectPeaks(grad2, minGrad);
                lines2 = GetLines(true, peaks2);
                grad3 = GradProfile(pData, centDisp, width - 1, gradCount2, smoothing, gradDen);
                peaks3 = CollectPeaks(grad3, minGrad);
                lines3 = GetLines(true, peaks3);
                grad4 = GradProfile(pData, centDisp, -1, gradCount, smoothing, gradDen);
                peaks4 = CollectPeaks(grad4, minGrad);
                lines4 = GetLines(true, peaks4);
                grad5 = GradProfile(pData, centDisp, -width - 1, Math.Min(gradCount, gradCount2), smoothing, gradDen);
                peaks5 = CollectPeaks(grad5, minGrad);
                lines5 = GetLines(true, peaks5);
                grad6 = GradProfile(pData, centDisp, -width, gradCount2, smoothing, gradDen);
                peaks6 = CollectPeaks(grad6, minGrad);
                lines6 = GetLines(true, peaks6);
                grad7 = GradProfile(pData, centDisp, -width + 1, gradCount2, smoothing, gradDen);
                peaks7 = CollectPeaks(grad7, minGrad);
                lines7 = GetLines(true, peaks7);

                // Example: nomRad 200 and radTol_pc 5 give radTol 10; with height 600, height/30 =
                // 20, so offTol = 20.
                float radTol = nomRad * radTol_pc / 100;
                float offTol = Math.Max(radTol, height / 30);
                // Passed positionally, offTol becomes GetCircle's radius window (nomRad ± offTol),
                // and maxOff becomes its offset window around zero.
                circle = GetCircle(nomRad, 0, 0, offTol, maxOff, circRat);
                // The candidate is kept only if its crossing radii overlap nomRad ± radTol.
                if (circle != null && circle.minRad < nomRad + radTol && circle.maxRad > nomRad - radTol)
                {
                    // offs[0] and offs[2] are the horizontal and vertical centre shifts in pixels.
                    offX = circle.offs[0];
                    offY = circle.offs[2];
                    maxRad = circle.maxRad;
                    minRad = circle.minRad;
                }
                else
                {
                    // On rejection every output is zeroed, so callers get the same result as when
                    // no circle is found.
                    circle = null;
                    offX = offY = maxRad = minRad = 0;
                }
            }
            finally
            {
                sourceBmp.UnlockBits(data);
            }
        }

        private bool Compatible(float diam0, float diam1)
        {
            // Relative difference test: with circRat 0.05, diameters 200 and 210 give 10 / 410 ≈
            // 0.024, which is compatible.
            return Math.Abs(diam0 - diam1) / (diam0 + diam1) < circRat;
        }

        private bool IsCandidate(LinePair pair0, int dir0, LinePair pair1, int dir1)
        {
            // Returns true when an existing candidate already has offsets within circRat * its
            // radius on both axes, so the same circle found through another spoke combination is
            // not added again.
            foreach (CalCircle circl in candidates)
            {
                if (Math.Abs(circl.offs[dir0] - pair0.off) < circRat * circl.rad &&
                    Math.Abs(circl.offs[dir1] - pair1.off) < circRat * circl.rad)
                {
                    return true;
                }
            }
            return false;
        }

        private CalCircle GetCircle(float nomRad, float nomOffX, float nomOffY,
            float radTol, float offTol, float circRat)
        {
            // Radius window in pixels; the diagonal versions divide by sqrt2 because a ring of
            // radius R crosses a diagonal spoke after R / sqrt2 steps.
            float minRad = nomRad - radTol;
            float maxRad = nomRad + radTol;
            float minRad2 = minRad / sqrt2;
            float maxRad2 = maxRad / sqrt2;
            float minOffX = nomOffX - offTol;
            float maxOffX = nomOffX + offTol;
            float minOffY = nomOffY - offTol;
            float maxOffY = nomOffY + offTol;
            // Centre offset projected onto the diagonals in diagonal-step units: (ox + oy) / 2 for
            // dir 1 and (-ox + oy) / 2 for dir 3.
            float diagPlus = (nomOffX + nomOffY) / 2;
            float diagMinus = (-nomOffX + nomOffY) / 2;
            float offTol2 = offTol / sqrt2;
            float minDiagPlus = diagPlus - offTol2;
            float maxDiagPlus = diagPlus + offTol2;
            float minDiagMinus = diagMinus - offTol2;
            float maxDiagMinus = diagMinus + offTol2;

            // PairsInRange filters on half-sums and half-differences, so the limits are radii and
            // offsets, not diameters.
            pairs04 = PairsInRange(0, lines0, lines4, minRad, maxRad, minOffX, maxOffX);
            pairs15 = PairsInRange(1, lines1, lines5, minRad2, maxRad2, minDiagPlus, maxDiagPlus);
            pairs26 = PairsInRange(2, lines2, lines6, minRad, maxRad, minOffY, maxOffY);
            pairs37 = PairsInRange(3, lines3, lines7, minRad2, maxRad2, minDiagMinus, maxDiagMinus);

            candidates = new List<CalCircle>();
            CalCircle candid = null;
            CalCircle bestCand;

            // The axis-pair combination runs first and without the duplicate check, so the later
            // combinations are compared against it.
            if (pairs04.Count > 0 && pairs26.Count > 0)
            {
                foreach (LinePair pair0 in pairs04)
                {
                    foreach (LinePair pair2 in pairs26)
                    {
                        if (Compatible(pair0.chord, pair2.chord))
                        {
                            candid = new CalCircle(pair0, 0, pair2, 2);
                            foreach (float spoke in lines1) candid.TryLine(spoke, 1);
                            foreach (float spoke in lines3) candid.TryLine(spoke, 3);
                            foreach (float spoke in lines5) candid.TryLine(spoke, 5);
                            foreach (float spoke in lines7) candid.TryLine(spoke, 7);
                            candidates.Add(candid);
                        }
                    }
                }
            }

            if (pairs15.Count > 0 && pairs37.Count > 0)
            {
                foreach (LinePair pair1 in pairs15)
                {
                    foreach (LinePair pair3 in pairs37)
                    {
                        if (Compatible(pair1.chord, pair3.chord) && !IsCandidate(pair1, 1, pair3, 3))
                        {
                            candid = new CalCircle(pair1, 1, pair3, 3);
                            foreach (float spoke in lines0) candid.TryLine(spoke, 0);
                            foreach (float spoke in lines2) candid.TryLine(spoke, 2);
                            foreach (float spoke in lines4) candid.TryLine(spoke, 4);
                            foreach (float spoke in lines6) candid.TryLine(spoke, 6);
                            candidates.Add(candid);
                        }
                    }
                }
            }

            if (pairs04.Count > 0 && pairs15.Count > 0)
            {
                foreach (LinePair pair0 in pairs04)
                {
                    foreach (LinePair pair1 in pairs15)
                    {
                        // Diagonal chords are in step units, so they are multiplied by sqrt2 to
                        // become pixel lengths before comparing with an axis chord.
                        if (Compatible(pair0.chord, pair1.chord * sqrt2) && !IsCandidate(pair0, 0, pair1, 1))
                        {
                            candid = new CalCircle(pair0, 0, pair1, 1);
                            foreach (float spoke in lines2) candid.TryLine(spoke, 2);
                            foreach (float spoke in lines3) candid.TryLine(spoke, 3);
                            foreach (float spoke in lines6) candid.TryLine(spoke, 6);
                            foreach (float spoke in lines7) candid.TryLine(spoke, 7);
                            candidates.Add(candid);
                        }
                    }
                }
            }

            if (pairs04.Count > 0 && pairs37.Count > 0)
            {
                foreach (LinePair pair0 in pairs04)
                {
                    foreach (LinePair pair3 in pairs37)
                    {
                        if (Compatible(pair0.chord, pair3.chord * sqrt2) && !IsCandidate(pair0, 0, pair3, 3))
                        {
                            candid = new CalCircle(pair0, 0, pair3, 3);
                            foreach (float spoke in lines1) candid.TryLine(spoke, 1);
                            foreach (float spoke in lines2) candid.TryLine(spoke, 2);
                            foreach (float spoke in lines5) candid.TryLine(spoke, 5);
                            foreach (float spoke in lines6) candid.TryLine(spoke, 6);
                            candidates.Add(candid);
                        }
                    }
                }
            }

            if (pairs15.Count > 0 && pairs26.Count > 0)
            {
                foreach (LinePair pair1 in pairs15)
                {
                    foreach (LinePair pair2 in pairs26)
                    {
                        if (Compatible(pair1.chord * sqrt2, pair2.chord) && !IsCandidate(pair1, 1, pair2, 2))
                        {
                            candid = new CalCircle(pair1, 1, pair2, 2);
                            foreach (float spoke in lines0) candid.TryLine(spoke, 0);
                            foreach (float spoke in lines3) candid.TryLine(spoke, 3);
                            foreach (float spoke in lines4) candid.TryLine(spoke, 4);
                            foreach (float spoke in lines7) candid.TryLine(spoke, 7);
                            candidates.Add(candid);
                        }
                    }
                }
            }

            if (pairs26.Count > 0 && pairs37.Count > 0)
            {
                foreach (LinePair pair2 in pairs26)
                {
                    foreach (LinePair pair3 in pairs37)
                    {
                        if (Compatible(pair2.chord, pair3.chord * sqrt2) && !IsCandidate(pair2, 2, pair3, 3))
                        {
                            candid = new CalCircle(pair2, 2, pair3, 3);
                            foreach (float spoke in lines0) candid.TryLine(spoke, 0);
                            foreach (float spoke in lines1) candid.TryLine(spoke, 1);
                            foreach (float spoke in lines4) candid.TryLine(spoke, 4);
                            foreach (float spoke in lines5) candid.TryLine(spoke, 5);
                            candidates.Add(candid);
                        }
                    }
                }
            }

            // With no candidates GetCircle returns null, and CircleCalibration then reports zeros.
            if (candidates.Count == 0)
            {
                return null;
            }
            if (candidates.Count == 1)
            {
                return candidates[0];
            }

            // Most crossings first; among candidates tied with the leader, the loop below picks
            // the radius closest to nomRad.
            candidates.Sort(DecreasingPoints);
            bestCand = candidates[0];
            for (int index = 1; index < candidates.Count && candidates[index].crossCount == bestCand.crossCount;
                    index++)
            {
                candid = candidates[index];
                if (Math.Abs(candid.rad - nomRad) < Math.Abs(bestCand.rad - nomRad)) bestCand = candid;
            }
            return bestCand;
        }

        private int DecreasingPoints(CalCircle circ0, CalCircle circ1)
        {
            // Comparator giving descending crossCount.
            return circ1.crossCount - circ0.crossCount;
        }

        private List<LinePair> PairsInRange(int dir, List<float> rad0List, List<float> rad1List,
            float minRad, float maxRad, float minOff, float maxOff)
        {
            var pairs = new List<LinePair>();
            for (int index0 = 0; index0 < rad0List.Count; index0++)
            {
                for (int index1 = 0; index1 < rad1List.Count; index1++)
                {
                    // Half the sum estimates the radius along this spoke pair; half the difference
                    // is the centre shift toward the positive spoke.
                    float chord = (rad0List[index0] + rad1List[index1]) / 2;
                    float offset = (rad0List[index0] - rad1List[index1]) / 2;
                    if (chord >= minRad && chord <= maxRad && offset >= minOff && offset <= maxOff)
                    {
                        pairs.Add(new LinePair(dir, rad0List[index0], rad1List[index1]));
                    }
                }
            }
            return pairs;
        }

        /// <summary>
        /// Holds one line on spoke dir (pChord) and one on spoke dir+4 (nChord); the chord property
        /// is their full sum, so it estimates a diameter.
        /// </summary>
        internal class LinePair
        {
            internal float pChord;
            internal float nChord;
            internal float chord { get { return pChord + nChord; } }
            internal float off { get { return (pChord - nChord) / 2; } }
            internal int dir;

            internal LinePair(int dir, float rp, float rn)
            {
                this.dir = dir;
                this.pChord = rp;
                this.nChord = rn;
            }
        }

        /// <summary>
        /// Circle hypothesis built from two LinePairs; offs holds the centre shift along dirs 0 to
        /// 3, with x and y in pixels and the diagonals in step units.
        /// </summary>
        internal class CalCircle
        {
            /// <summary>
            /// Per-spoke line distance and derived radius, valid only where the matching mask bit
            /// is set.
            /// </summary>
            internal float[] lines = new float[8];
            internal float[] rads = new float[8];
            internal float[] offs = new float[4];

            internal float rad;
            internal float radTol;
            internal float maxRad;
            internal float minRad;
            /// <summary>
            /// One bit per spoke from flags; crossCount counts the set bits.
            /// </summary>
            internal int mask;
            internal int crossCount;
            /// <summary>
            /// Masks covering both spokes of an opposite pair.
            /// </summary>
            internal const int m04 = 1 + 16;
            internal const int m15 = 2 + 32;
            internal const int m26 = 4 + 64;
            internal const int m37 = 8 + 128;
            internal int mode;
            internal static int[] flags = new int[8] { 1, 2, 4, 8, 16, 32, 64, 128 };

            internal CalCircle(LinePair pair0, int dir0, LinePair pair1, int dir1)
            {
                // Each pair fixes the centre shift along its own axis; the switch derives the
                // other two.
                offs[dir0] = (pair0.pChord - pair0.nChord) / 2;
                offs[dir1] = (pair1.pChord - pair1.nChord) / 2;
                // Subtracting one when dir 0 is involved makes all six pairs distinct: (0,1)=0,
                // (0,2)=1, (0,3)=2, (1,2)=3, (1,3)=4, (2,3)=5.
                mode = dir0 + dir1;
                if (dir0 == 0 || dir1 == 0) { mode--; }
                switch (mode)
                {
                    case 0:
                        offs[2] = 2 * offs[1] - offs[0];
                        offs[3] = offs[1] - offs[0];
                        break;
                    case 1:
                        offs[1] = (offs[0] + offs[2]) / 2;
                        offs[3] = (offs[2] - offs[0]) / 2;
                        break;
                    case 2:
                        offs[1] = offs[0] + offs[3];
                        offs[2] = 2 * offs[3] + offs[0];
                        break;
                    case 3:
                        offs[0] = 2 * offs[1] - offs[2];
                        offs[3] = offs[2] - offs[1];
                        break;
                    case 4:
                        offs[0] = offs[1] - offs[3];
                        offs[2] = offs[1] + offs[3];
                        break;
                    case 5:
                        offs[0] = offs[2] - 2 * offs[3];
                        offs[1] = offs[2] - offs[3];
                        break;
                }

                // Sentinels, so the first AddRad sets both bounds.
                minRad = float.MaxValue;
                maxRad = 0;
                AddLine(pair0.pChord, dir0);
                AddLine(pair0.nChord, dir0 + 4);
                AddLine(pair1.pChord, dir1);
                AddLine(pair1.nChord, dir1 + 4);
                // Mean of the four seeding radii; later TryLine calls are judged against it and do
                // not update it.
                rad = (rads[dir0] + rads[dir1] + rads[dir0 + 4] + rads[dir1 + 4]) / 4;
                radTol = rad * circRat;
            }

            private void AddLine(float line, int dir)
            {
                lines[dir] = line;
                AddRad(GetRad(line, dir), dir);
            }

            private void AddRad(float rad, int dir)
            {
                rads[dir] = rad;
                mask |= flags[dir];
                crossCount++;
                if (rad < minRad) minRad = rad;
                if (rad > maxRad) maxRad = rad;
            }

            internal bool TryLine(float line, int dir)
            {
                // A spoke keeps the first line accepted for it, so any later line on that spoke is
                // ignored but reported as a match.
                if ((mask & flags[dir]) != 0) { return true; }
                float rad = GetRad(line, dir);
                // A line is accepted only if its radius lies within rad * circRat of the seed
                // mean.
                if (Math.Abs(rad - this.rad) < radTol)
                {
                    lines[dir] = line;
                    AddRad(rad, dir);
                    return true;
                }
                return false;
            }

            /// <summary>
            /// Example: ox = 10, oy = 0. GetRad(110, 0) gives l1 = 100, l2 = 0, so 100. GetRad(90,
            /// 4) uses off = -10, giving l1 = 100 and radius 100.
            /// </summary>
            internal float GetRad(float mod, int dir)
            {
                float off = dir < 4 ? offs[dir] : -offs[dir - 4];
                float l1 = mod - off;
                // Offset along the perpendicular axis; its sign does not matter once squared.
                float l2 = offs[(dir + 2) % 4];
                float rad = (float)Math.Sqrt(l1 * l1 + l2 * l2);
                // Odd dirs are diagonal, so step units are converted to pixels.
                if ((dir & 1) != 0) { rad *= sqrt2; }
                return rad;
            }
        }


        /// <summary>
        /// Half of a symmetric integer kernel whose value at distance rad is 1/k of the centre.
        /// Example with k=4, rad=1, weight 256: floats are 1 and 0.25, giving 171 and 43; the total
        /// 257 becomes 256 by reducing the centre to 170.
        /// </summary>
        internal static int[] GaussCoefs(int k, int rad, int weight)
        {
            double[] gaussFloat = new double[rad + 1];
            // When rad is 0 this is -Infinity in double arithmetic, but the loop does not run and
            // the kernel becomes just {weight}.
            double a = -Math.Log(k) / (rad * rad);
            double sum = 1;
            gaussFloat[0] = 1;

            for (int i = 1; i <= rad; i++)
            {
                gaussFloat[i] = Math.Exp(i * i * a);
                sum += 2 * gaussFloat[i];
            }

            double gaussToTal = weight / sum;
            var gaussInt = new int[rad + 1];
            int ctr = gaussInt[0] = (int)Math.Round(gaussToTal);

            for (int index = 1; index <= rad; index++)
            {
                gaussInt[index] = (int)Math.Round(gaussToTal * gaussFloat[index]);
                ctr += 2 * gaussInt[index];
            }
            // Rounding slack goes into the centre tap, so the centre plus twice each side tap
            // equals weight exactly.
            gaussInt[0] += weight - ctr;

            return gaussInt;
        }

        private unsafe int[] GradProfile(int* pBmp, int centDisp, int incD, int count, int rad, int gradDen)
        {
            var gradient = new int[count];
            int[] gaussInt = GaussCoefs(4, rad, gradDen);

            // Negative spokes start one pixel further out. Index d therefore holds pixel d minus
            // pixel d-1 going forward, and pixel -(d+1) minus pixel -d going backward.
            centDisp = incD > 0 ? centDisp + rad * incD : centDisp + (rad + 1) * incD;
            // Brightness is blue + green + red, in the range 0 to 765; alpha is ignored.
            int previou = (byte)pBmp[centDisp] + (byte)(pBmp[centDisp] >> 8) + (byte)(pBmp[centDisp] >> 16);
            int fw = rad + 1;
            int disp = centDisp + incD;
            // Stopping at count - rad keeps fw + rad inside the array; starting at rad + 1 keeps
            // fw - rad at least 1.
            while (fw < count - rad)
            {
                int dta = (byte)pBmp[disp] + (byte)(pBmp[disp] >> 8) + (byte)(pBmp[disp] >> 16);
                int inc = dta - previou;
                // Each raw difference is spread over its neighbours, which equals convolving the
                // difference signal with the kernel.
                gradient[fw] += gaussInt[0] * inc;   //kmax == rad
                for (int i = 1; i <= rad; i++)
                {
                    int incg = gaussInt[i] * inc;
                    gradient[fw - i] += incg;
                    gradient[fw + i] += incg;
                }
                previou = dta;
                fw++;
                disp += incD;
            }
            return gradient;
        }

        private List<float> CollectPeaks(int[] profile, int minLvl)
        {
            var peaks = new List<float>();
            // Same-sign peaks closer than height/50 merge into the stronger one; if height is
            // below 50, every qualifying peak is kept.
            int minDist = height / 50;
            int distOk = minDist;
            int prevSign = 0;

            for (int index = 1; index < profile.Length - 1; index++)
            {
                distOk++;
                int dta = profile[index];
                if (Math.Abs(dta) < Math.Abs(minLvl)) { continue; }
                if (Math.Abs(dta) <= Math.Abs(profile[index - 1])) { continue; }
                if (Math.Abs(dta) < Math.Abs(profile[index + 1])) { continue; }
                // A peak is appended when far enough from the last kept peak or of opposite sign;
                // prevSign holds that peak's gradient value, not only its sign.
                if (distOk > minDist || (prevSign > 0 ^ dta > 0))
                {
                    peaks.Add(dta > 0 ? index : -index);
                    distOk = 0;
                    prevSign = dta;
                }
                else if (Math.Abs(dta) > Math.Abs(prevSign))
                {
                    // A stronger same-sign peak nearby replaces the last entry instead of adding a
                    // new one.
                    peaks[peaks.Count - 1] = dta > 0 ? index : -index;
                    distOk = 0;
                    prevSign = dta;
                }
            }

            return peaks;
        }

        private List<float> GetLines(bool dark, List<float> peaks)
        {
            // A dark line must be narrower than height/50 between its falling and rising edges.
            int minThick = height / 50;
            var lines = new List<float>();
            float firstPk = 0;

            for (int index = 0; index < peaks.Count; index++)
            {
                if (dark)
                {
                    // A falling edge opens a possible line; a later falling edge replaces it
                    // before any rising edge arrives.
                    if (peaks[index] < 0) { firstPk = -peaks[index]; continue; }
                    // Example: peaks -120 then 124 with minThick 10 give a line at 122; any rising
                    // edge clears the open edge.
                    if (firstPk > 0 && peaks[index] - firstPk < minThick)
                    {
                        lines.Add((peaks[index] + firstPk) / 2);
                    }
                    firstPk = 0;
                    continue;
                }
            }
            return lines;
        }
    }
}
