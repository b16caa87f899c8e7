// Stand-in for the camera SDK TIS.Imaging (the imaging control library of the USB camera), which is
// not to be had here. Only what IcTools.IcManager calls. The cameras are read from the program's
// appSettings "CameraStandIn.Devices" ("name|serial" entries separated by ';', empty for no camera),
// and a snap renders the newest image file of the folder "CameraStandIn.ImagesFolder" at the sensor
// size, brightened in proportion to the exposure and to each channel's white-balance gain.
using System;
using System.Configuration;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;

namespace TIS.Imaging
{
    public class Device
    {
        private readonly string _serial;

        internal Device(string name, string serial)
        {
            Name = name;
            _serial = serial;
        }

        public string Name { get; }

        public bool GetSerialNumber(out string serial)
        {
            serial = _serial;
            return !string.IsNullOrEmpty(serial);
        }

        public override string ToString()
        {
            return Name;
        }
    }

    public class ImageBuffer
    {
        internal ImageBuffer(Bitmap bitmap)
        {
            Bitmap = bitmap;
        }

        public Bitmap Bitmap { get; }
    }

    public class ICImagingException : Exception
    {
        public ICImagingException(string message) : base(message) { }
    }

    public class ICImagingControl : IDisposable
    {
        // Sensor of a 5 MP colour camera; frames always have this size.
        public const int ImageWidth = 2592;
        public const int ImageHeight = 1944;
        // Exposure (s) at which a stored image file is shown unchanged with unity gains (128).
        private const double ReferenceExposure = 1.0 / 180;

        private Bitmap _scene;
        private string _scenePath;
        private DateTime _sceneTime;

        public Device[] Devices
        {
            get
            {
                string list = Setting("CameraStandIn.Devices") ?? string.Empty;
                return list.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries)
                    .Select(entry => entry.Split('|'))
                    .Select(parts => new Device(parts[0].Trim(), parts.Length > 1 ? parts[1].Trim() : string.Empty))
                    .ToArray();
            }
        }

        public Device Device { get; set; }

        public bool DeviceValid
        {
            get { return Device != null && Devices.Any(d => d.Name == Device.Name && d.GetSerialNumber(out string sn) && Device.GetSerialNumber(out string own) && sn == own); }
        }

        /// <summary>Exposure time in seconds.</summary>
        public double Exposure { get; set; } = ReferenceExposure;

        public int WhiteBalanceRed { get; set; } = 128;
        public int WhiteBalanceGreen { get; set; } = 128;
        public int WhiteBalanceBlue { get; set; } = 128;

        public ImageBuffer ImageActiveBuffer { get; private set; }

        public void MemorySnapImage(int timeoutMs)
        {
            if (!DeviceValid)
            {
                throw new ICImagingException("No valid video capture device.");
            }
            DateTime start = DateTime.Now;
            Bitmap scene = GetScene();
            if (scene == null)
            {
                throw new ICImagingException("No image data available in " + ImagesFolder());
            }
            Bitmap frame = Expose(scene);
            if ((DateTime.Now - start).TotalMilliseconds > timeoutMs)
            {
                frame.Dispose();
                throw new ICImagingException("Snap timed out.");
            }
            ImageActiveBuffer?.Bitmap.Dispose();
            ImageActiveBuffer = new ImageBuffer(frame);
        }

        // Read from the config file on every call, so that cameras plugged in or out (the file
        // edited) are seen on the next enumeration.
        private static string Setting(string key)
        {
            return ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None).AppSettings.Settings[key]?.Value;
        }

        private static string ImagesFolder()
        {
            string folder = Setting("CameraStandIn.ImagesFolder") ?? "CameraFrames";
            return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, folder);
        }

        // What the lens sees: the newest image file of the folder, scaled to the sensor height and
        // centred on a black sensor.
        private Bitmap GetScene()
        {
            string folder = ImagesFolder();
            FileInfo newest = !Directory.Exists(folder) ? null : new DirectoryInfo(folder).GetFiles()
                .Where(f => new[] { ".bmp", ".png", ".jpg", ".jpeg", ".tif", ".tiff" }.Contains(f.Extension.ToLowerInvariant()))
                .OrderByDescending(f => f.LastWriteTimeUtc).ThenByDescending(f => f.Name).FirstOrDefault();
            if (newest == null)
            {
                return null;
            }
            if (_scene == null || newest.FullName != _scenePath || newest.LastWriteTimeUtc != _sceneTime)
            {
                _scene?.Dispose();
                _scene = new Bitmap(ImageWidth, ImageHeight, PixelFormat.Format32bppArgb);
                using (Image source = Image.FromFile(newest.FullName))
                using (Graphics g = Graphics.FromImage(_scene))
                {
                    g.Clear(Color.Black);
                    int width = source.Width * ImageHeight / source.Height;
                    g.DrawImage(source, (ImageWidth - width) / 2, 0, width, ImageHeight);
                }
                _scenePath = newest.FullName;
                _sceneTime = newest.LastWriteTimeUtc;
            }
            return _scene;
        }

        private Bitmap Expose(Bitmap scene)
        {
            double light = Exposure / ReferenceExposure;
            byte[][] lut = new[] { WhiteBalanceBlue, WhiteBalanceGreen, WhiteBalanceRed }
                .Select(gain => Enumerable.Range(0, 256).Select(v => (byte)Math.Min(255.0, Math.Round(v * light * gain / 128))).ToArray())
                .ToArray();
            Bitmap frame = (Bitmap)scene.Clone();
            Rectangle all = new Rectangle(0, 0, frame.Width, frame.Height);
            BitmapData data = frame.LockBits(all, ImageLockMode.ReadWrite, PixelFormat.Format32bppArgb);
            byte[] pixels = new byte[data.Stride * data.Height];
            Marshal.Copy(data.Scan0, pixels, 0, pixels.Length);
            for (int i = 0; i < pixels.Length; i += 4)
            {
                pixels[i] = lut[0][pixels[i]];
                pixels[i + 1] = lut[1][pixels[i + 1]];
                pixels[i + 2] = lut[2][pixels[i + 2]];
            }
            Marshal.Copy(pixels, 0, data.Scan0, pixels.Length);
            frame.UnlockBits(data);
            return frame;
        }

        public void Dispose()
        {
            ImageActiveBuffer?.Bitmap.Dispose();
            _scene?.Dispose();
        }
    }
}
