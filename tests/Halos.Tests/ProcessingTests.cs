using System;
using System.Data.SQLite;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using Halos.Data;
using Halos.UserControls.ModelViews;
using HalosProcessTools;
using HalosProcessTools.HalosMap;
using Xunit;

namespace Halos.Tests
{
    // Measuring a plate: a plate image becomes halo diameters in millimetres.
    public class ProcessingTests
    {
        private const int Size = 1536;
        // Image height in mm with the default calibration: 92 * (200 + 0.2) / 200.
        private const float FieldMm = 92.092F;
        private static readonly Color Lawn = Color.FromArgb(200, 190, 150);
        private static readonly Color Agar = Color.FromArgb(110, 100, 70);

        /// <summary>
        /// A lawn on a dark background, with discs 6 mm wide on a 50 mm circle, slot i at
        /// 90 - i * 360 / n degrees, each inside a clear zone of the given diameter (0 = none).
        /// A 10 mm stripe of lawn colour is laid across the first zone, through its disc, when
        /// hideFirst is set: it hides a third of the zone's edge.
        /// </summary>
        internal static Bitmap Plate(float[] zones, bool hideFirst = false)
        {
            float pxlPerMm = Size / FieldMm;
            Bitmap plate = new Bitmap(Size, Size);
            using (Graphics g = Graphics.FromImage(plate))
            {
                g.SmoothingMode = SmoothingMode.AntiAlias;
                g.Clear(Color.FromArgb(48, 48, 48));
                Circle(g, Lawn, Size / 2F, Size / 2F, 88 * pxlPerMm);
                for (int i = 0; i < zones.Length; i++)
                {
                    double angle = (90 - i * 360.0 / zones.Length) * Math.PI / 180;
                    float x = Size / 2F + 25 * pxlPerMm * (float)Math.Cos(angle);
                    float y = Size / 2F - 25 * pxlPerMm * (float)Math.Sin(angle);
                    if (zones[i] > 0)
                        Circle(g, Agar, x, y, zones[i] * pxlPerMm);
                    if (i == 0 && hideFirst)
                        g.FillRectangle(new SolidBrush(Lawn), x - zones[i] * pxlPerMm, y - 5 * pxlPerMm, zones[i] * pxlPerMm * 2, 10 * pxlPerMm);
                    Circle(g, Color.WhiteSmoke, x, y, 6 * pxlPerMm);
                }
            }
            return plate;
        }

        private static void Circle(Graphics g, Color color, float x, float y, float diameter)
        {
            g.FillEllipse(new SolidBrush(color), x - diameter / 2, y - diameter / 2, diameter, diameter);
        }

        private static Recipe Recipe(int halosCount)
        {
            return new Recipe()
            {
                Name = "synthetic",
                CaptureSettings = new CaptureSettings() { Smoothing = 2 },
                SegmentationSettings = new SegmentationSettings()
                {
                    ContourMode = HalosContourMode.Statistical,
                    FilterString = Agar.ToArgb() + "|" + Lawn.ToArgb(),
                    Threshold = 50,
                    ThresholdRange = 100
                },
                HougTransformSettings = new HougTransformSettings() { Oversize = 2, TangentBase = 5 },
                CenterCandidatesSettings = new CenterCandidatesSettings() { LayoutDiameter = 50, LayoutTolerance = 6, MaxPeakRatio = 5, MinPeakDistance = 10 },
                CandidateContoursSettings = new CandidateContoursSettings() { TangentTol = 0.5 },
                InterpolatedContoursSettings = new InterpolatedContoursSettings() { MaxInterpolated = 30, Roudness = 80 },
                ValidContoursSettings = new ValidContoursSettings() { HalosCount = halosCount, FirstHaloOrientation = 90, MinHaloDiam = 10, MaxHaloDiam = 30 }
            };
        }

        private static HalosContext Context(Recipe recipe, Bitmap plate)
        {
            HalosContext context = new HalosContext(null, null, null, null);
            context.CurrentCalibration = new Calibration();
            context.CurrentRecipe = recipe;
            context.CapturedImage = plate;
            return context;
        }

        [Fact]
        public void ProcessGivesOneSlotPerDiscClockwiseWithDiametersInMm()
        {
            float[] zones = { 20, 18, 24, 16, 22, 0 };
            HalosContext context = Context(Recipe(6), Plate(zones));

            context.RunProcess();

            ProcessResults results = context.Results;
            Assert.Equal(6, results.Diameters.Length);
            for (int i = 0; i < zones.Length; i++)
                Assert.InRange(results.Diameters[i], zones[i] - 0.15F, zones[i] + 0.15F);
            Assert.Null(results.PathsAutoGen[5]);
            Assert.NotNull(results.PathsAutoGen[0]);
            // Slot 0 lies straight up from the image centre, in scaled-image pixels.
            RectangleF slot0 = results.PathsAutoGen[0].GetBounds();
            Assert.True(slot0.Bottom < 0 && Math.Abs(slot0.X + slot0.Width / 2) < 2);
            Assert.Equal(768, context.ScaledImage.Width);
        }

        [Fact]
        public void HalosOutsideTheDiameterLimitsLeaveTheirSlotEmpty()
        {
            Recipe recipe = Recipe(6);
            recipe.ValidContoursSettings.MinHaloDiam = 17;
            recipe.ValidContoursSettings.MaxHaloDiam = 23;
            HalosContext context = Context(recipe, Plate(new float[] { 20, 18, 24, 16, 22, 0 }));

            context.RunProcess();

            float[] diameters = context.Results.Diameters;
            Assert.Equal(0, diameters[2]);
            Assert.Equal(0, diameters[3]);
            Assert.InRange(diameters[0], 19.85F, 20.15F);
            Assert.InRange(diameters[4], 21.85F, 22.15F);
        }

        [Fact]
        public void AZoneWithTooMuchOfItsEdgeHiddenIsRejectedUnlessInterpolationAllowsIt()
        {
            Bitmap plate = Plate(new float[] { 20, 20, 20, 20 }, hideFirst: true);
            Recipe recipe = Recipe(4);

            HalosContext context = Context(recipe, plate);
            context.RunProcess();
            Assert.Equal(0, context.Results.Diameters[0]);
            Assert.InRange(context.Results.Diameters[1], 19.85F, 20.15F);

            recipe.InterpolatedContoursSettings.MaxInterpolated = 60;
            recipe.InterpolatedContoursSettings.Roudness = 10;
            context.RunProcess();
            Assert.InRange(context.Results.Diameters[0], 19.5F, 20.5F);
        }

        [Fact]
        public void RestoreHalosAfterAReprocessBringsBackTheReprocessedPlatesHalos()
        {
            HalosContext context = Context(Recipe(4), Plate(new float[] { 20, 20, 20, 20 }));
            HalosProcess_MV processScreen = new HalosProcess_MV { Context = context };
            context.RunProcess();
            // The grid's Reprocess image runs a stored plate's image, then marks the results.
            context.RunProcess(Plate(new float[] { 14, 14, 14, 14 }));
            context.Results.Reprocessed = true;
            context.Results.Diameters[0] = 0;

            processScreen.RestoreHalos();

            Assert.InRange(context.Results.Diameters[0], 13.85F, 14.15F);
            Assert.True(context.Results.Reprocessed);
        }

        [Fact]
        public void AcceptedResultImagesAreStoredAndReadBackByResultGuid()
        {
            string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".sqlite");
            try
            {
                StorageSQLite images = new StorageSQLite(path);
                HalosContext.Execute(images, TestDatabases.Images);
                HalosContext context = new HalosContext(null, null, images, null);
                context.CurrentCalibration = new Calibration();
                context.CurrentRecipe = Recipe(4);
                context.CapturedImage = Plate(new float[] { 20, 20, 20, 20 });
                context.RunProcess();

                new ImageProcessWritter_SQLite().WriteImagesToStorage(context.Results, context.ImagesStorage, context);
                Bitmap[] stored = context.GetStoredImagesByResultGUID(context.Results.Guid);

                Assert.Equal(new Size(Size, Size), stored[0].Size);
                Assert.Equal(context.ScaledImage.Size, stored[1].Size);
                Assert.Null(context.GetStoredImagesByResultGUID(Guid.NewGuid().ToString()));
            }
            finally
            {
                SQLiteConnection.ClearAllPools();
                File.Delete(path);
            }
        }

        [Theory]
        [InlineData(920, 920)]
        [InlineData(2400, 600)]
        public void CalibrationRingGivesHoleOffsetsAndDistance(int width, int height)
        {
            // A 70 mm dark ring, 2 mm right of and 1 mm above the centre, seen 1 % smaller than
            // nominal: the image spans 92.92 mm, so the plate is 2 mm further than nominal. The
            // diagonal profiles stay inside an image wider than it is tall.
            float pxlPerMm = height / 92.92F;
            Bitmap pattern = new Bitmap(width, height);
            using (Graphics g = Graphics.FromImage(pattern))
            {
                g.SmoothingMode = SmoothingMode.AntiAlias;
                g.Clear(Color.FromArgb(180, 180, 180));
                float d = 70 * pxlPerMm;
                g.DrawEllipse(new Pen(Color.Black, 4), width / 2F + 2 * pxlPerMm - d / 2, height / 2F - 1 * pxlPerMm - d / 2, d, d);
            }
            ColorStatistics stats = new ColorStatistics(pattern, ImageRoi.Ring(pattern.Size, 0, 0, height * 30 / 92, height * 10 / 92));

            stats.CalibrationOffsets(pattern, 92, 200, out float x, out float y, out float z, out float circ70);

            Assert.Equal(1F, stats.countedFraction);
            Assert.InRange(x, 1.8F, 2.2F);
            Assert.InRange(y, 0.8F, 1.2F);
            Assert.InRange(z, -3F, -1F);
        }

        [Fact]
        public void RoundMaskOnAFullSizePlateImageCoversOnlyOutsideTheCircle()
        {
            // 1536 px square is over the 2-megapixel bitmap limit of libgdiplus path regions.
            Bitmap image = Plate(new float[] { 20, 18, 24, 16, 22, 0 });
            Color mask = Color.FromArgb(255, 100, 155, 162);

            global::Halos.Halos.PaintRoudMask(image, Point.Empty, 1400, mask);

            Assert.Equal(mask.ToArgb(), image.GetPixel(5, 5).ToArgb());
            Assert.Equal(Lawn.ToArgb(), image.GetPixel(Size / 2, Size / 2).ToArgb());
        }
    }
}
