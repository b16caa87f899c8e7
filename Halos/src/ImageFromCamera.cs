using Halos.Data;
using System.Drawing.Imaging;
using HalosProcessTools;
using System;
using Halos.Properties;
using System.Threading;
using System.Drawing;
using System.Windows.Forms;
using Timer = System.Threading.Timer;
using System.Collections.Generic;


namespace Halos
{

    /// <summary>
    /// Camera source: every capture switches the LEDs on, sets exposure and gains on the current
    /// device, snaps, and switches the LEDs off again even when the capture throws.
    /// </summary>
    public class ImageFromCamera : IImageAcquisition, IDisposable
    {
        private const int NOMINAL_HEIGHT = 92;  //mm at z = 0
        private const double NOMINAL_DISTANCE = 200.0;   //mm at z = 0
        private const double R_EXPOSURE = 11.11;        //ms intensity nominal
        private const double R_BLUE_GAIN = 1.2;  //nominal relative gain for Blue channel in reflected light
        private const double R_RED_GAIN = 1.2;  //nominal relative gain for Red channel in reflected light
        private const double T_EXPOSURE = 6.18;    //ms intensity nominal
        private const double T_BLUE_GAIN = 1.2;        //nominal relative gain for Blue channel in transmitted light
        private const double T_RED_GAIN = 1.2;        //nominal relative gain for Red channel in transmitted light

        // Physical pixel Size is different from picture size in autoexposure.
        // Maximum horizontal and vertical accepted deviations in autoexposure in figure center
        private const int PXL_HEIGHT = 1944;
        private const int MAX_HOR_DEV = 10;
        private const int MAX_VERT_DEV = 10;

        private IcTools.IcManager _icManager;
        private IFlashDeviceControl _flashDevice;

        public IcTools.IcManager IcManager { get => _icManager; set => _icManager = value; }
        public IFlashDeviceControl FlashDevice { get => _flashDevice; set => _flashDevice = value; }

        // hide default constructor
        private ImageFromCamera() : base() { }
            
        public ImageFromCamera(IcTools.IcManager icManager) : this()
        {
            _icManager = icManager;
        }

        public ImageFromCamera(IcTools.IcManager icManager, IFlashDeviceControl flashDevice) : this()
        {
            _icManager = icManager;
            _flashDevice = flashDevice;
        }

        public string GetName()
        {
            return "camera";
        }

        public string GetSerialNumber()
        {
            return _icManager.GetCurrentDeviceSerialNumber();
        }

        public Image GetNewImage(Calibration calibration, double exposureTime)
        {
            return GetNewImage(true,   // topLight
                               false,  // backLight
                               calibration,
                               exposureTime);
        }

        /// <summary>
        /// Always auto-exposes, starting from the gains derived from the calibration colour levels,
        /// and records the exposure reached on the calibration.
        /// </summary>
        public Image GetNewImage(bool TopLight, bool BackLight, Calibration calibration)
        {

            // creating new image
            Bitmap bitmap = null;
            try
            {
                // power on the LEDs to get the current exposure     
                if (FlashDevice != null)
                {
                    FlashDevice.DevicePortInit();
                    FlashDevice.SetLight(TopLight, BackLight);
                }

                // getting exposure time for that frame
                float expIni; // initial exposure in ms
                double backLightIntensity = 0;  // This is intensity of back light on percentage
                if (BackLight)
                {
                    expIni = 3.09F;
                    backLightIntensity = calibration.TIntensity;
                }
                else
                {
                    expIni = 5.555F;
                    backLightIntensity = calibration.RIntensity;
                }
                // Exposure is scaled by 1/(1 + intensity/100); with intensity 50 the reference is
                // about 1/1.5 = 0.667, so a 0.004 s result is stored as 4 * 1.5 = 6 ms nominal.
                double Ieff = 1.000000030902139;
                double referenceEff = (100 + backLightIntensity) / 100;
                double referenceExp = Ieff / referenceEff;

                Dictionary<string, double> calibrationSettings = GetShotSettings(TopLight, BackLight, calibration, 0);
                float bGain = (float)calibrationSettings["bGain"];
                float rGain = (float)calibrationSettings["rGain"];
                // rGain and bGain are already integers stored as doubles, so the int casts drop
                // nothing.
                double currentExp = GetBestExposure(TopLight, BackLight, expIni, (int)rGain, 128, (int)bGain, out bitmap, GetImageRegion(new Size(1536, 1536), calibration));
                calibration.LastRealExposure = currentExp;
                // Converts seconds back to nominal ms, undoing the intensity scaling applied in
                // GetShotSettings.
                calibration.LastCalculatedExposure = currentExp * 1000 / referenceExp;
                // setting resolution of image for later assignment of precise mm values
                float mmImgSize = (float)calibration.mmNominalImageHeight * (calibration.MmNominalDistance - calibration.MmOffsetZ) / calibration.MmNominalDistance;
                // Dots per inch from pixels per mm: with 1944 px over a 92 mm height this is about
                // 537 dpi, and a positive Z offset shrinks the mm size and raises the dpi.
                float res = bitmap.Height / mmImgSize * 25.4F;
                bitmap.SetResolution(res, res);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                // turn light off
                if (FlashDevice != null)
                {
                    FlashDevice.SetLight(false, false);
                }
            }
            return bitmap;
        }

        /// <summary>
        /// An exposureTime of 0 means auto exposure with fixed gains of 153; any other value is
        /// nominal ms converted through the calibration.
        /// </summary>
        public Image GetNewImage(bool TopLight, bool BackLight, Calibration calibration, double exposureTime)
        {

            // creating new image
            Bitmap bitmap = null;
            try
            {
                // power on the LEDs to get the current exposure     
                if (FlashDevice != null)
                {
                    FlashDevice.DevicePortInit();
                    FlashDevice.SetLight(TopLight, BackLight);
                }

                // getting exposure time for that frame
                if (exposureTime == 0)  // auto exposure option
                {
                    //shot settings taken from checking post calibration settings where there's diffusion because of a sample after calibration
                    float expIni; // initial exposure in ms
                    int rGain;
                    int bGain;
                    double backLightIntensity = 0;  // This is intensity of back light on percentage
                    if (BackLight)
                    {
                        expIni = 3.09F;
                        // 153/128 is about 1.2, the same ratio as the nominal R and B gain
                        // constants.
                        rGain = 153; // no variation depending on the distance and light
                        bGain = 153;
                        backLightIntensity = calibration.TIntensity;
                    }
                    else
                    {
                        expIni = 5.555F;
                        rGain = 153;
                        bGain = 153;
                        backLightIntensity = calibration.RIntensity;
                    }
                    double referenceExp1 = (100 + backLightIntensity) / 100;
                    double referenceExp2 = 1.000000030902139 / referenceExp1;

                    double expInitial = GetBestExposure(TopLight, BackLight, expIni, rGain, 128, bGain, out bitmap, GetImageRegion(new Size(1536, 1536), calibration));
                    calibration.LastRealExposure = expInitial;
                    calibration.LastCalculatedExposure = expInitial * 1000 / referenceExp2;
                }
                else    // user specified this
                {
                    Dictionary<string, double> shotSettings = GetShotSettings(TopLight, BackLight, calibration, exposureTime);
                    // taking image with current settings
                    bitmap = (Bitmap)GetNewImage(TopLight, BackLight, shotSettings);
                }

                // setting resolution of image for later assignment of precise mm values
                float mmImgSize = (float)calibration.mmNominalImageHeight * (calibration.MmNominalDistance - calibration.MmOffsetZ) / calibration.MmNominalDistance;
                float res = bitmap.Height / mmImgSize * 25.4F;
                bitmap.SetResolution(res, res);

            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                // turn light off
                if (FlashDevice != null)
                {
                    FlashDevice.SetLight(false, false);
                }
            }
            return bitmap;
        }

        //gets the camera object to the home position
        public bool GoToHome()
        {
            // initialize the device port and turn the LEDs off
            try
            {
                if (FlashDevice != null)
                {
                    FlashDevice.DevicePortInit();
                    FlashDevice.SetLight(false, false);
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }

            return true;
        }

        private string SetCurrentDeviceProperties(float exposureTime, int redGain, int greenGain, int blueGain)
        {
            return _icManager.SetCurrentDeviceProperties(exposureTime, redGain, greenGain, blueGain);
        }

        private Timer balloonTipTimer = null;

        // if this interval passes after showing balloon tip, timer callback will dispose it
        private const int snapFrameBalloonTipTimeout = 6000;

        private void BalloonTipTimerCallback(object state)
        {
            balloonTipTimer?.Dispose();
            balloonTipTimer = null;
        }

        // time limit to avoid showing a balloon tip if SnapFrameFromCurrentDevice is not taking too long
        private const int snapFrameTooLongTimeout = 2000;

        private Timer snapFrameTimer = null;

        /// <summary>
        /// Runs on a thread-pool thread if a snap takes longer than snapFrameTooLongTimeout; the
        /// balloon timer stops a second tip from opening while one is still shown.
        /// </summary>
        private void SnapFrameTimerCallback(object state)
        {
            if (balloonTipTimer is object) return;
            balloonTipTimer = new Timer(BalloonTipTimerCallback, null, snapFrameBalloonTipTimeout, Timeout.Infinite);

            ShowBalloonTip(Resources.ImageDeliveryDelayed, Resources.Warning, ToolTipIcon.Warning, 6);
        }

        public void SnapFrameFromCurrentDevice(int timeoutInMs)
        {
            // Setting up the timer before the blocking snap lets it fire while the snap is still
            // running; disposing it in finally means fast snaps never show a tip.
            snapFrameTimer = new Timer(SnapFrameTimerCallback, null, snapFrameTooLongTimeout, Timeout.Infinite);
            try
            {
                _icManager.SnapFrameFromCurrentDevice(timeoutInMs);
            }
            finally
            {
                snapFrameTimer.Dispose();
                snapFrameTimer = null;
            }
        }

        /// <summary>
        /// The form runs its own modal loop on a new thread, so the caller returns at once; moved
        /// pushes the form 197 pixels further down.
        /// </summary>
        public void ShowBalloonTip(string text, string caption, ToolTipIcon icon, int timeout = 10, bool moved = false)
        {
            // running it on new thread so that camera video  does not freeze while balloon is displayed
            Thread thread = new Thread(() =>
            {
                NotifyForm form = new NotifyForm(text, caption, icon, timeout);
                if (moved)
                    form.Offset = new Size(form.Offset.Width, form.Offset.Height + 197);
                form.ShowDialog();
                return;
            });
            thread.Start();
        }

        /// <summary>
        /// Returns null without a camera manager. The first three snaps are thrown away so that the
        /// last frame is taken with the new settings and the light already on.
        /// </summary>
        private Image GetNewImage(bool TopLight, bool BackLight, Dictionary<string, double> shotSettings)
        {

            Image bitmap = null;
            if (_icManager != null)
            {
                SetCurrentDeviceProperties((float)shotSettings["realExposure"], (int)shotSettings["rGain"], (int)shotSettings["gGain"], (int)shotSettings["bGain"]);

                // four times to set iteratevely the exposure until it's synchronized with light 
                SnapFrameFromCurrentDevice(Settings.Default.SnapTimeout);
                SnapFrameFromCurrentDevice(Settings.Default.SnapTimeout);
                SnapFrameFromCurrentDevice(Settings.Default.SnapTimeout);
                SnapFrameFromCurrentDevice(Settings.Default.SnapTimeout);
                bitmap = _icManager.GetLastSnappedBitmap();
            }
            return bitmap;
        }
        /// <summary>
        /// Gains are 128 times the nominal ratio divided by the relative colour level; for example
        /// redLevel 20 gives 128 * 1.2 / 1.2 = 128, so a channel that read 20 % high is brought
        /// level with green.
        /// </summary>
        private Dictionary<string, double> GetShotSettings(bool TopLight, bool BackLight, Calibration calibration, double exposureTime)
        {
            Dictionary<string, double> settings = new Dictionary<string, double>();
            double backLightIntensity;  // This is intensity of back light on percentage
            double rGain;
            double bGain;
            double redLevel;  // relative red level on percentage
            double blueLevel;  // relative blue level on percentage
            if (BackLight)
            {
                rGain = T_RED_GAIN;
                bGain = T_BLUE_GAIN;
                backLightIntensity = calibration.TIntensity;
                redLevel = calibration.TRedLevel;
                blueLevel = calibration.TBlueLevel;
            }
            else
            {
                rGain = R_RED_GAIN;
                bGain = R_BLUE_GAIN;
                backLightIntensity = calibration.RIntensity;
                redLevel = calibration.RRedLevel;
                blueLevel = calibration.RBlueLevel;
            }
            double Ieff = 1.000000030902139;
            double referenceEff = (100 + backLightIntensity) / 100;
            double referenceExp = Ieff / referenceEff;
            // exposureTime is in ms and realExposure is in s: 10 ms at intensity 0 gives about
            // 0.01 s.
            double realExposure = exposureTime * referenceExp / 1000;
            //rgb gains
            double relativeRedChange = (100 + redLevel) / 100;
            int redGain = (int)(128 * rGain / relativeRedChange + 0.5);
            double relativeBlueChange = (100 + blueLevel) / 100;
            int blueGain = (int)(128 * bGain / relativeBlueChange + 0.5);

            settings.Add("realExposure", realExposure);
            settings.Add("rGain", redGain);
            settings.Add("gGain", 128);
            settings.Add("bGain", blueGain);
            return settings;
        }

        /// <summary>
        /// expIni is in ms and the return value is in s. The loop repeats until the exposure factor
        /// is within 5 % of 1 and throws after 11 shots; above 1 s it stops early without
        /// converging.
        /// </summary>
        public float GetBestExposure(bool TopLight, bool BackLight, float expIni, int rGain, int gGain, int bGain, out Bitmap bitmap, ImageRoi region)
        {
            float currentExp = expIni / 1000;   //ms -> s
            bitmap = null;
            float f = (float)0.0;

            Dictionary<string, double> shotSettings = new Dictionary<string, double>();

            int loop = 0;
            while (f > 1.05 || f < 0.95)
            {
                if (loop > 10)
                {
                    throw new ApplicationException(string.Format(Resources.AutoexposureFailed, loop));
                }

                shotSettings.Clear();
                shotSettings.Add("realExposure", currentExp);
                shotSettings.Add("rGain", rGain);
                shotSettings.Add("gGain", 128);
                shotSettings.Add("bGain", bGain);
                // taking image with current settings
                bitmap = (Bitmap)GetNewImage(TopLight, BackLight, shotSettings);

                if (region == null)
                {
                    // Without a region it measures a circle of radius 0.75 times the image height
                    // around the origin point.
                    region = ImageRoi.Circle(bitmap.Size, PointF.Empty, bitmap.Height * 0.75F);
                }
                f = GetExposureFactor(bitmap, region);
                // A factor of 0 means overexposed: the exposure is divided by 4, but if it has
                // fallen below 1 ms it resets to expIni, converted from ms to seconds.
                if (f == 0)
                {
                    if (currentExp < 0.001)
                    {
                        currentExp = expIni / 1000;
                    }
                    else
                    {
                        currentExp /= 4;
                    }
                }
                else currentExp *= f;

                if (currentExp > 1f)
                {
                    break;
                }

                loop++;
            }
            return currentExp;
        }
        /// <summary>
        /// Factor that brings the top 1/8 of channel samples to 220 or the top 1/64 to 256,
        /// whichever needs less gain. It returns 0 when over 5 % of channel samples are at 255.
        /// </summary>
        private static unsafe float GetExposureFactor(Bitmap bitmap, ImageRoi region)
        {
            int[] histogram = new int[256];
            int maxLum = 0;
            int sumLum = 0;
            int nPixs = 0;
            BitmapData data = bitmap.LockBits(new Rectangle(Point.Empty, bitmap.Size), ImageLockMode.ReadWrite, PixelFormat.Format32bppArgb);
            int* scan0 = (int*)data.Scan0;
            // Pairs of [xLow, xHigh) offsets into the pixel buffer, read as 32 bpp ints from
            // Scan0.
            int[] PxlRunX = region.PxlRunX;
            for (int l = 0; l < PxlRunX.Length;)
            {
                int xLow = PxlRunX[l++];
                int xHigh = PxlRunX[l++];

                for (int i = xLow; i < xHigh; i++)
                {
                    int argbColor = scan0[i];
                    int B = (byte)argbColor;
                    histogram[B]++;
                    if (B > maxLum)
                    {
                        maxLum = B;
                    }
                    sumLum += B;

                    int G = (byte)(argbColor >> 8);
                    histogram[G]++;
                    if (G > maxLum)
                    {
                        maxLum = G;
                    }
                    sumLum += G;

                    int R = (byte)(argbColor >> 16);
                    histogram[R]++;
                    if (R > maxLum)
                    {
                        maxLum = R;
                    }
                    sumLum += R;
                    nPixs++;
                }
            }
            bitmap.UnlockBits(data);
            // histogram counts three samples per pixel while nPixs counts pixels, so this is 5 %
            // of pixels, not of samples.
            if ((float)histogram[255] / nPixs > 0.05F)
            {
                // overexposed!
                return 0;
            }
            // lumLowThr: luminance reached by the brightest 1/64 of the samples
            // lumHighThr: luminance reached by the brightest 1/8 of the samples
            int sum = 0;
            int thrLow = nPixs / 64;
            int lumLowThr = 0;
            int lumHighThr = 0;
            int thrHigh = nPixs / 8;
            for (int l = 255; l >= 0; l--)
            {
                if (sum < thrLow)
                {
                    lumLowThr = l;
                }
                if (sum >= thrHigh)
                {
                    break;
                }
                sum += histogram[l];
                lumHighThr = l;
            }
            // A zero threshold gives an infinite quotient, which Math.Min does not pick over a
            // finite one.
            return Math.Min(220 / (float)lumHighThr, 256.0F / lumLowThr);
        }

        /// <summary>
        /// Order matters: back light first sets TIntensity and the T colour levels, then top light
        /// gives the XYZ offsets that later image regions and resolutions depend on, and then
        /// RIntensity and the R levels.
        /// </summary>
        public Calibration Calibrate(HalosContext context)
        {
            // for simplicity it is assumed that max possible sharpness applies...

            Calibration calibration = new Calibration();
            calibration.MmNominalDistance = (float)NOMINAL_DISTANCE;
            calibration.mmNominalImageHeight = NOMINAL_HEIGHT;

            context.CapturedImage = null;

            // There's no exposure change involved, so region mask won't need calibration.
            Bitmap transImg = (Bitmap)GetNewImage(false, true, calibration, 0);
            // Integer division truncates the pixels-per-mm value before it scales the 25 radius.
            float resolution = transImg.Height / NOMINAL_HEIGHT;
            ImageRoi region = ImageRoi.Circle(transImg.Size, 0, 0, resolution * 25);   // Facing ROI

            ColorStatistics stats = new ColorStatistics(transImg, region);

            // Compares against 6.18 ms nominal: a real exposure of 0.00309 s gives an intensity of
            // +100 %.
            calibration.TIntensity = (0.00618 / calibration.LastRealExposure - 1) * 100;   // nominal transmitted exposure in s

            calibration.TRedLevel = (stats.rAvg / stats.gAvg - 1) * 100;
            calibration.TBlueLevel = (stats.bAvg / stats.gAvg - 1) * 100;

            Image transmittedLight = GetNewImage(false, true, calibration);
            if (transImg != null)
            {
                context.CapturedImage = (Bitmap)transmittedLight.Clone();
                // showing frame before calibration is finalized
                context.FillWithPicture();
            }

            // getting the target image for background exposure
            Bitmap reflImg = (Bitmap)GetNewImage(true, false, calibration, 0);

            // getting image center offsets
            float offsetX = 0;
            float offsetY = 0;
            float offsetZ = 0;
            float circ70 = 0;
            try
            {
                stats.CalibrationOffsets(reflImg, NOMINAL_HEIGHT, (float)NOMINAL_DISTANCE, out offsetX, out offsetY, out offsetZ, out circ70);
            }
            catch (Exception ex)
            {
                // error gets thrown only if light has been turned on, so there's an image to display in case that showing frame is commanded.
                if (!ex.Message.Contains("Hole excentricity") && reflImg is object)
                {
                    context.CapturedImage = (Bitmap)reflImg.Clone();
                    context.FillWithPicture();
                }

                throw ex;
            }

            calibration.MmOffsetX = offsetX;
            calibration.MmOffsetY = offsetY;
            calibration.MmOffsetZ = offsetZ;
            calibration.Circularity70mm = circ70;

            //Analyze gray image
            region = ImageRoi.Ring(reflImg.Size, 0, 0, reflImg.Height * 75 / NOMINAL_HEIGHT, reflImg.Height * 40 / NOMINAL_HEIGHT);
            stats = new ColorStatistics(reflImg, region);
            // Fewer than 70 % of the ring pixels usable means the grey pattern was not found.
            if (stats.countedFraction < 0.7F)
            {
                throw new ApplicationException("Reflected light error: the image is too dark or too light or doesn't fit to the pattern");
            }

            calibration.RIntensity = (0.01111 / calibration.LastRealExposure - 1) * 100;   // nominal reflected exposure in s

            calibration.RRedLevel = (stats.rAvg / stats.gAvg - 1) * 100;
            calibration.RBlueLevel = (stats.bAvg / stats.gAvg - 1) * 100;

            calibration.UtcCreatedTime = DateTime.UtcNow;
            Image reflectedLight = GetNewImage(true, false, calibration);
            if (reflImg != null)
            {
                context.CapturedImage = (Bitmap)reflectedLight.Clone();
                // showing frame after calibration was over. This frame belongs to a patter image, so new variations will be particularly easy to detect (e.g. alignment)
                context.FillWithPicture();
            }
            return calibration;
        }

        private static ImageRoi GetImageRegion(Size pxlSize, Calibration calibration)
        {
            float xCenter = calibration.MmOffsetX;
            float yCenter = calibration.MmOffsetY;
            float zCenter = calibration.MmOffsetZ;
            float mmHoleDiameter = 95;    // For the time being we assume the eye can correct for small deviations with the aid of the external sample housing
            const float ORIGINAL_DISTANCE = 200;
            // Uses the nominal 200 mm distance, not the calibration's own, to scale the 92 mm
            // field by the Z offset.
            float mmSampleSize = NOMINAL_HEIGHT * (ORIGINAL_DISTANCE - zCenter) / ORIGINAL_DISTANCE;
            float pxlmmRatio = pxlSize.Height / mmSampleSize;
            PointF xyCenterPxl = new System.Drawing.PointF(xCenter * pxlmmRatio, yCenter * pxlmmRatio);
            // The hole diameter in pixels; Circle takes a diameter.
            float pxlDiameter = mmHoleDiameter * pxlmmRatio;
            ImageRoi region = ImageRoi.Circle(pxlSize, xyCenterPxl, pxlDiameter);
            return region;
        }

        public void Dispose()
        {
            _flashDevice?.Dispose();
        }
    }
}
